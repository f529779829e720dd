/*
 * Pickup that reacts to a Player-tagged collider by playing the particle system on its first child
 * and a sound, then hides itself by disabling its collider and renderer until resetCoin turns them
 * back on.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public GameObject _PS;
	CircleCollider2D _CL;
	SpriteRenderer _SR;

	/// <summary>
	/// Both components are cached here, so coinPickedUp and resetCoin need Awake to have run.
	/// </summary>
	void Awake() {

		_CL = GetComponent<CircleCollider2D> ();
		_SR = GetComponent<SpriteRenderer> ();
	}
	
	void OnTriggerEnter2D(Collider2D other){
		
		if(other.tag == "Player"){
			
			GameObject PS = transform.GetChild(0).gameObject;
			PS.GetComponent<ParticleSystem>().Play();
			coinPickedUp();
		}
	}
	
	public void coinPickedUp() {
		Audio.instance.playName("get_coin");
		_CL.enabled = false;
		_SR.enabled = false;
	}
	
	public void resetCoin() {
		_CL.enabled = true;
		_SR.enabled = true;
	}
}
