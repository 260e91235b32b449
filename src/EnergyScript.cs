/*
 * A single energy icon; the energy bar switches its sprite between active and inactive.
 */
using UnityEngine;

public class EnergyScript : MonoBehaviour {
	public Sprite active;
	public Sprite inactive;
	UnityEngine.UI.Image myImage;

	void Start() {
		myImage = GetComponent<UnityEngine.UI.Image>();
	}
	
	public void MakeActive() {
		myImage.sprite = active;
	}
	
	public void MakeInactive() {
		myImage.sprite = inactive;
	}
}
