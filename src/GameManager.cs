/*
 * Singleton that implements its base class's flow callbacks. play starts the round. reset rebuilds
 * the player with the chosen character and refills the spawner, then raises eventResetReady.
 * revive hands off to the spawner, and die ends the round. The playing flag it owns gates
 * movement, input and collisions elsewhere. Music runs at lowVol outside play and at normalVol
 * during it.
 */
using UnityEngine;

public class GameManager : VeltenixFlowImplementation {
	[HideInInspector]
	public static GameManager instance;
	public Camera cam;
	public GameObject triggersObject;
	[HideInInspector]
	public bool playing = false;

	[Header("Volumen")]
	public float normalVol = 1f;
	public float lowVol = 0.5f;

	[Header("Achievements")]
	// array de los puntos para achievements
	public int[] achievementScoreAmount = new int[5];
	public override void Awake(){

		// Set before base.Awake runs, so anything the base code does can already reach instance.
		instance = this;
		base.Awake ();
	}

	void Start () {

		Audio.instance.playName("music");
		Audio.instance.setVolume(lowVol);
	}

	public override void play(){

		playing = true;
		Audio.instance.setVolume(normalVol);
		if(Tutorial.instance){

			Tutorial.instance.CloseModal();	
		}
	}

	public override void reset(Character character){

		playing = false;
		// Player.reset clears the old objects before setCharacter spawns new ones, so this order
		// matters.
		Player.instance.reset();
		Player.instance.setCharacter(character);
		Spawner.instance.reset();
		if(Tutorial.instance)
			Tutorial.instance.gameObject.SetActive(true);

		eventResetReady.Invoke();
	}

	public override void revive(){

		Audio.instance.setVolume(normalVol);
		Spawner.instance.revived();
	}

	public override void switchSound(bool state){
	}
	
	public void die(){

		// With dontDie set, the round never ends here.
		if(!Player.instance.dontDie){
			playing = false;
			Audio.instance.setVolume(lowVol);
			eventFinish.Invoke();	
		}
	}
}
