/*
 * Moves a pooled object down the screen while GameManager reports play and returns it to its
 * Spawner once it drops to y -7 or is consumed. reset frees the object's slot in the Spawner,
 * restores its start height and scale, clears children of DeathTrigger and Point objects and
 * deactivates it. A Point meeting the bottomTrigger while the player can die ends play and starts
 * its PointsDie animation. The other public methods pair a GameManager state change with reset.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour {
	public float fallingSpeed = 6f;
	[HideInInspector]
	public int column;
	[HideInInspector]
	public int currentObject;
	/// <summary>
	/// Captured in Start, so the height an object returns to is wherever it first became active.
	/// </summary>
	float beginingY;
	float currentY;
	public Vector3 scale;
	

	void Start () {
		beginingY = transform.position.y;
		currentY = beginingY;
		if(tag == "DeathTrigger" || tag == "Point"){
			GetComponent<Renderer>().enabled = true;
			GetComponent<Animator>().Play ("Idle", -1, 0f);
		}
		
	}
	
	void Update () {
		
		if(GameManager.instance.playing){
			// y advances from the stored currentY rather than from the transform, and x and z are
			// kept as they are.
			currentY -= fallingSpeed * Time.deltaTime;
			transform.position = new Vector3(transform.position.x, currentY, transform.position.z);
			
			if(transform.position.y <= -7f){
						
				reset();
			}
		}
	}

	public void reset(){

		// The Spawner must be the grandparent; the slot is freed by column and currentObject
		// before the object is deactivated.
		transform.parent.parent.GetComponent<Spawner>().setDespawned(column, currentObject);

		currentY = beginingY;
		if(tag == "DeathTrigger" || tag == "Point" ){

			if(transform.childCount > 0){
				// Destroy takes effect at the end of the frame, so childCount stays the same while
				// this loop runs.
				for(var i = 0; i < transform.childCount; i++){
					Destroy(transform.GetChild(i).gameObject);
				}
			}

			GetComponent<Renderer>().enabled = true;
			if(GetComponent<Animator>() != null){
				GetComponent<Animator>().Play ("Idle", -1, 0f);
			}
				
		}

		transform.localScale = scale;
		gameObject.SetActive(false);
	}

	public void revived(){
		
		GameManager.instance.playing = true;
		reset();
	}

	public void hitted(){

		GameManager.instance.die();
		reset();
	}
	public void diedFinished(){

		GameManager.instance.die();
	}

	void OnTriggerEnter2D(Collider2D collider){

		// A Point touching anything other than bottomTrigger, or any touch while dontDie is set,
		// just recycles the point.
		if(GameManager.instance.playing && tag == "Point"){
			if(!Player.instance.dontDie){
				if(collider.tag == "bottomTrigger"){
					Shake.instance.StartShake();

					Audio.instance.playName("target_hit");

					GameManager.instance.playing = false;
					// remover los hijos
					if(transform.childCount > 0){
						for(var i = 0; i < transform.childCount; i++){
							Destroy(transform.GetChild(i).gameObject);
						}
					}

					GetComponent<Animator>().Play("PointsDie", -1, 0f);
				}else{

					reset();
				}
			}else{
				reset();
			}
		}
	}
}
