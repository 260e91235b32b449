/*
 * Sets the mode button's look. Toggle switches between the pressed colour with its message shown
 * and white with the message hidden. Update forces the released look whenever energy falls below
 * minEnergy.
 */
using UnityEngine;

public class ModeButtonScript : MonoBehaviour {
	public Color pressedColor;
	public GameObject message;
	public int minEnergy;
	private UnityEngine.UI.Image myImage;
	private bool isPressed;

	void Start () {
		myImage = GetComponent<UnityEngine.UI.Image>();
		isPressed = false;
	}
	
	void Update () {
		if (GameManagerScript.energy < minEnergy) {
			TurnOff();
		}
	}
	
	public void Toggle() {
		if (isPressed) {
			myImage.color = Color.white;
			message.SetActive(false);
		} else {
			myImage.color = pressedColor;
			message.SetActive(true);
		}
		
		isPressed = !isPressed;
	}

	public void TurnOff() {
		myImage.color = Color.white;
		message.SetActive(false);
		isPressed = false;
	}
}
