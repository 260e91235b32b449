/*
 * Gives static access to the AudioSource on the object that sets itself as instance in Awake.
 * ToggleAudio stops or starts it, and SlowDown lowers its pitch over time.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AudioManagerScript : MonoBehaviour {
	public static AudioManagerScript instance {get; private set;}
    AudioSource myAudio;
    
    void Awake() {
        instance = this;
        myAudio = GetComponent<AudioSource>();
    }

    public static void ToggleAudio() {
        if (instance.myAudio.isPlaying) {
            instance.myAudio.Stop();
        } else {
            instance.myAudio.Play();
        }
    }
    
    public static void SlowDown() {
        instance.StartCoroutine(instance.SlowMe());
    }
    
    IEnumerator SlowMe() {
        // Pitch drops by half a unit per second until it is 0.3 or below, so from 1 it takes about
        // 1.4 seconds.
        while (myAudio.pitch > 0.3f) {
            myAudio.pitch -= Time.deltaTime / 2f;
            yield return null;
        }
        
        yield return null;
    }
}
