/*
 * Moves the camera. At rest it drifts toward random nearby points. CenterCamera and PositionCamera
 * glide it to a target through PlaceIt, and dragging pans it within the board. cameraMoving pauses
 * the drift while a glide or drag is under way.
 */
using UnityEngine;
using System.Collections;

public class MainCameraScript : MonoBehaviour {
	GameObject hero;
	Vector3 tmpDirection;
	bool cameraMoving;
	
	void Start() {
		hero = GameObject.FindGameObjectWithTag("Hero");
		// Uses integer division: a 1080-pixel screen gives a size of 20, and a 1000-pixel screen
		// gives 18.
		Camera.main.orthographicSize = Screen.height / 54;
		CenterCamera();
		NewTmpDirection();
	}
	
	void Update() {
		if (!cameraMoving) {
			// A new drift target is picked once the camera is within about 0.32 units, the square
			// root of 0.1.
			if ((transform.position - tmpDirection).sqrMagnitude > 0.1f) {
				transform.position = Vector3.Lerp(transform.position, tmpDirection, Time.deltaTime / 3f);
			} else {
				NewTmpDirection();
			}
		}
	}
	
	void NewTmpDirection() {
		tmpDirection = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);
	}
	
	public void CenterCamera() {
		if (GameManagerScript.playersTurn) {
			cameraMoving = true;
			StartCoroutine("PlaceIt", hero.transform.position);
		}
	}
	
	public void PositionCamera(Vector2 pos) {
		cameraMoving = true;
		StartCoroutine("PlaceIt", new Vector3(pos.x, pos.y, 0));
	}
	
	public void DragCamera(UnityEngine.EventSystems.BaseEventData data) {
		if (GameManagerScript.playersTurn) {
			UnityEngine.EventSystems.PointerEventData pointerData = data as UnityEngine.EventSystems.PointerEventData;
			Vector3 myNewPos = transform.position;
			// Pointer pixels are divided by 50 and subtracted, so the view follows the finger. A
			// move that would leave the board is dropped.
			myNewPos.x -= pointerData.delta.x / 50;
			myNewPos.y -= pointerData.delta.y / 50;
			if (GameManagerScript.IsOnBoard(myNewPos))
				transform.position = myNewPos;
		}
		
		cameraMoving = false;
		NewTmpDirection();
	}
	
	IEnumerator PlaceIt(Vector3 destination) {
		float startTime = Time.time;
		float timeFactor = 0;
		Vector3 start = transform.position;
		Vector3 end = destination;
		end.z = start.z;
	
		while (timeFactor < 1) {
			// Reaches the target in about a third of a second. Lerp clamps factors above 1, so the
			// last frame lands exactly on the target.
			timeFactor = (Time.time - startTime) * 3;
			transform.position = Vector3.Lerp(start, end, timeFactor);
			yield return null;
		}
		
		cameraMoving = false;
		NewTmpDirection();

		yield return null;
	}
}
