/*
 * Registers itself as the shared instance; CloseModal hides its object.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public static Tutorial instance;

	void Awake(){

		instance = this;
	}

	public void CloseModal(){

		gameObject.SetActive(false);
	}
}
