/*
 * Shows the mission number out of 7, then destroys itself after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
	public Text myText;
	
    void Start ()
    {
    	myText.text = "Mission " + GameManagerScript.instance.LevelID.ToString() + " of 7";
        Destroy(gameObject, 3f);
    }
}
