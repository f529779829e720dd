/*
 * Camera shake singleton. StartShake splits CS_duration into CS_shakeTimes equal waits. A
 * coroutine then nudges the position by a random amount in random directions on x and y at each
 * step. At the end it puts the object at (0, 0, -10).
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour { 
	public static Shake instance;

    [Tooltip("Camera Shake Duration")]
    public float CS_duration = 0.3f;
	[Tooltip("Camera Shake times")]
	public int CS_shakeTimes=20;
    [Tooltip("Camera Shake Intensity")]
    public float CS_minIntensity = 0.01f;
    public float CS_maxIntensity = 0.03f;

	void Awake(){

		instance = this;
	}
    public void StartShake()
    {
		
		// With 0.3 and 20 each wait is 0.015 seconds; zero shakes gives an infinite wait but an
		// empty loop.
		float wait = CS_duration / CS_shakeTimes;
		StartCoroutine(shakeStep(wait));
    }

	IEnumerator shakeStep(float waitTime){
		for(var i =0; i<CS_shakeTimes;i++){
			// Range(0, 2) on ints yields 0 or 1, so each sign is -1 or 1.
			int sign1 = Random.Range(0, 2) * 2 - 1;
			int sign2 = Random.Range(0, 2) * 2 - 1;
			
			var shakeVector = new Vector3(Random.Range(CS_minIntensity, CS_maxIntensity), Random.Range(CS_minIntensity, CS_maxIntensity), 0); 
			// Offsets add to the current position, so they build up until the final reset.
			transform.position = new Vector3 (transform.position.x + shakeVector.x*sign1, transform.position.y + shakeVector.y*sign2, transform.position.z);
            yield return new WaitForSeconds(waitTime);
		}
		transform.position = new Vector3(0f,0f,-10f);
	}
}
