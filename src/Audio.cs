using UnityEngine;

public class Audio : MonoBehaviour {
	public static Audio instance;

	void Awake(){

		instance = this;
	}

	// Each sound is an AudioSource on a child named after it.
	public void playName(string name){

		transform.Find(name).GetComponent<AudioSource>().Play();
	}

	public void setVolume(float volume){

		AudioListener.volume = volume;
	}
}
