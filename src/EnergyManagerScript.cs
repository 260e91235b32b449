/*
 * Drives the energy bar. UpdateEnergies marks the first energy-count child icons active and the
 * rest inactive, and blinks once per point changed since the previous update.
 */
using UnityEngine;
using System.Collections;

public class EnergyManagerScript : MonoBehaviour {
	public Color blinkColor;
	UnityEngine.UI.Image myImage;
	int previousEnergy;
	
	void Start() {
		myImage = GetComponent<UnityEngine.UI.Image>();
		previousEnergy = GameManagerScript.energy;
	}
	
	public void UpdateEnergies() {
		int i = 0;
		StartCoroutine(Blink());

		foreach(Transform child in transform) {
			if (i < GameManagerScript.energy) {
				child.SendMessage("MakeActive");
			} else {
				child.SendMessage("MakeInactive");
			}
			
			i++;
		}
	}
	
	IEnumerator Blink() {
		// A change from 15 to 10 blinks five times, at 0.2 seconds each.
		for (int i = 0; i < Mathf.Abs(previousEnergy - GameManagerScript.energy); i++) {

				myImage.color = blinkColor;
				yield return new WaitForSeconds(.1f);
				Color tmp = Color.white;
				tmp.a = 0f;
				myImage.color = tmp;
				yield return new WaitForSeconds(.1f);

			
		}
	
		previousEnergy = GameManagerScript.energy;
		yield return null;
	}
}
