/*
 * Hides its GameObject two seconds after each time it becomes active.
 */
using UnityEngine;

public class BlyaScript : MonoBehaviour {

	void OnEnable ()
    {
        Invoke("Deactivate",2);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
