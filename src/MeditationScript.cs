/*
 * Rising effect: each time it is enabled it returns to its start spot, floats up one unit per
 * second and hides after 2 seconds.
 */
using UnityEngine;

public class MeditationScript : MonoBehaviour {
	
	Vector3 startPosition;

	void Awake() {
		startPosition = transform.localPosition;
	}
	
	void OnEnable () {
		transform.localPosition = startPosition;
		Invoke("TurnOff", 2f);
	}

	void Update () {
		transform.Translate(Vector3.up * Time.deltaTime);
	}
	
	void TurnOff() {
		gameObject.SetActive(false);
	}
}
