/*
 * Drives two player objects, each switching between its own pair of lanes: triggers[0] and [1] for
 * the first, triggers[2] and [3] for the second. The second child of each trigger marks a
 * position. Input on the left half of the screen, or a left click or left arrow on WebGL, toggles
 * the first object's lane, and the right side toggles the second's. changeLine picks the target
 * lane and an animator trigger, and FixedUpdate then eases x toward it. Collisions score points,
 * add coins or stop play through GameManager. setCharacter must run after Awake.
 */
using UnityEngine;

public class Player : MonoBehaviour { 
	public static Player instance;
	public Camera mainCamera;
	[Range (0.1f, 5f)] public float speed = 2f;
	public int pointAdd = 1;
	public int coinAdd = 10;
	public bool dontDie;
	public GameObject[] triggers = new GameObject[4];

	public Spawner spawnerScript;
	Character charac;
	bool audioStop = false;
	
	
	GameObject[] spawns = new GameObject[2];
	GameObject[] cars = new GameObject[2];
	// objectivo del auto para el movimiento
	GameObject[] carsPosition = new GameObject[2];
	GameObject[] carsLastPosition = new GameObject[2];
	Animator[] carsAnimator = new Animator[2];

	bool[] isAnimating = new bool[2];
	
	float[] startTime = new float[2];
	float[] t = new float[2];

	void Awake(){
		instance = this;


		for(var i = 0; i < 2; i++){
			// Only triggers[0] and triggers[3] give spawn points, so the objects start in the
			// first lane of each pair.
			spawns[i] = triggers[3*i].transform.GetChild(1).gameObject;
			carsPosition[i] = triggers[3 * i];
			carsLastPosition[i] = spawns[i];
			t[i] = 0;

		}
	}

	public void reset(){
		
		audioStop = false;

		// remover los hijos
		for(var i = 0; i < transform.childCount; i++){
			var child = transform.GetChild(i);
			Destroy(child.gameObject);
		}
		spawnerScript.setDespawnedAll();


		// Sends both objects back to their spawn points and resets their targets to the starting
		// lanes; this needs at least two children.
		if(transform.childCount > 0){
			for(var i = 0; i < 2; i++){
				transform.GetChild(i).gameObject.transform.position = spawns[i].transform.position;

				isAnimating[i] = false;
				carsAnimator[i].SetTrigger("Idle");
				carsPosition[i] = triggers[3 * i];
			}
		}

	}

	public void setCharacter(Character character){
		// A Character of any other type makes this cast throw.
		BoatCharacter boatCharacter = (BoatCharacter) character;

		for(var i = 0; i < 2; i++){
			GameObject child;
			if(i == 0){
			 	child = Instantiate(boatCharacter.characterPrefab);
			}else{
				// Valid only because index 0 is spawned first; the second prefab comes from the
				// first object's SecondCar component.
				child = Instantiate(cars[0].GetComponent<SecondCar>().secondCar);
			}
			
			child.transform.position = spawns[i].transform.position;
			child.transform.parent = transform;
			child.name = "Player" + (i+1).ToString();
			cars[i] = child;

			isAnimating[i] = false;
			carsAnimator[i] = cars[i].GetComponent<Animator>();
			startTime[i] = 0f;

			// Each spawned object needs a ParticleSystem on its first child.
			cars[i].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
		}

	}

	void FixedUpdate(){
		if(GameManager.instance.playing){

			for(var i = 0; i < 2; i++){
				
				if(isAnimating[i]){
					t[i] += Time.fixedDeltaTime * speed;
					
					// SmoothStep blends from the current x each step, so easing compounds. With
					// speed 2 and a 0.02 fixed step, t is 0.04 after one step and reaches 1 after
					// 25 steps, when x lands on the target.
					cars[i].transform.position = new Vector3(Mathf.SmoothStep(cars[i].transform.position.x, carsPosition[i].transform.position.x, t[i]), cars[i].transform.position.y, cars[i].transform.position.z);
					// Within 0.1 units the object snaps to the lane and returns to Idle.
					if(Mathf.Abs(cars[i].transform.position.x - carsPosition[i].transform.position.x) <= 0.1f){
						t[i] = 0;
						isAnimating[i] = false;
						carsAnimator[i].SetTrigger("Idle");
						cars[i].transform.position = new Vector3(carsPosition[i].transform.position.x, cars[i].transform.position.y, cars[i].transform.position.z);
					}
				}
			}
		}
	}
	
	void Update () {
		if(GameManager.instance.playing){

			if (Application.platform == RuntimePlatform.WebGLPlayer){
				if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow)){
					changeLine(triggers[0]);
				}
				if(Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow)){
					changeLine(triggers[2]);
				} 
			}else{
				// verificar touch en la mobile
				for(var i = 0; i < Input.touchCount; i++){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						// Screen.width / 2 is integer division; a touch exactly on that value
						// moves neither object.
						if(Input.GetTouch(i).position.x < Screen.width / 2){
							changeLine(triggers[0]);
						}
						if(Input.GetTouch(i).position.x > Screen.width / 2){
							changeLine(triggers[2]);
						}
					}
				}
			}
		}
	}
	void changeLine(GameObject collider){
		Audio.instance.playName("character_change_riel");
		GameObject spawnyObjective;

		// verifica con cual se chocó
		if(collider.name == triggers[0].name || collider.name == triggers[1].name){
			startTime[0] = Time.time;
			t[0] = 0;

			// Toggles between the two lanes: at the first lane it heads right to the second,
			// otherwise it heads left to the first.
			if(carsPosition[0].name == triggers[0].name){
				spawnyObjective = triggers[1].transform.GetChild(1).gameObject;

				carsLastPosition[0] = triggers[0];
				carsPosition[0] = triggers[1];
				carsAnimator[0].SetTrigger("Right");

			}else{
				spawnyObjective = triggers[0].transform.GetChild(1).gameObject;
				
				carsLastPosition[0] = triggers[1];
				carsPosition[0] = triggers[0];
				carsAnimator[0].SetTrigger("Left");
			}
			isAnimating[0] = true;
		}else{
			startTime[1] = Time.time;
			t[1] = 0;

			if(carsPosition[1].name == triggers[2].name){
				spawnyObjective = triggers[3].transform.GetChild(1).gameObject;

				carsLastPosition[1] = triggers[2];
				carsPosition[1] = triggers[3];
				carsAnimator[1].SetTrigger("Right");
			}else{
				spawnyObjective = triggers[2].transform.GetChild(1).gameObject;
				
				carsLastPosition[1] = triggers[3];
				carsPosition[1] = triggers[2];
				carsAnimator[1].SetTrigger("Left");
			}
			isAnimating[1] = true;
		}
	}

	public void OnTriggerEnter2D(Collider2D other){

		if(GameManager.instance.playing){

			switch(other.tag){
				// Deathtrigger
				case "DeathTrigger":
					Audio.instance.playName("character_hit");

					// Without dontDie, play stops and the obstacle's PointsDie animation starts.
					if(!dontDie){
						Shake.instance.StartShake();
						
						GameManager.instance.playing = false;
						other.gameObject.transform.GetComponent<Animator>().Play("PointsDie", -1, 0f);
					}else{
						other.transform.GetComponent<FallingObject>().reset();
					}
					break;
				
				// por triggers
				case "Point":

					// overtaking
					if(Spawner.instance.textShowed && !audioStop){
						if(VeltenixFlow.instance.getScore() + 1 > SaveGameSystem.instance.getDailyHighScore() || VeltenixFlow.instance.getScore() + 1 > SaveGameSystem.instance.getHighScore()){ 
							Audio.instance.playName("break_high_score");
							audioStop = true;
						}
					}

					if(other.transform.childCount > 0){
						bool medal = false;
						for(var i = 0; i < other.transform.childCount; i++){

							// A medal child on the point adds an extra sound.
							if(other.transform.GetChild(i).tag == "medal"){
								medal = true;
							}else{
							}
						}

						if(medal){
							Audio.instance.playName("get_medal");
						}
					}
					
					Audio.instance.playName("get_target");

					GameManager.instance.eventAddScore.Invoke(pointAdd);

					// Runs after the score event, so achievements sees the score with this target.
					achievements();
					break;
					
				case "Coin":
					GameManager.instance.eventAddCoins.Invoke(coinAdd);
					break;
			}
		}
	}

	void achievements(){
		// Only the first matching entry reports, and only at an exact score. With pointAdd 1 and
		// entry 10, reaching 10 reports achievement 0; with pointAdd 2, a score that skips from 9
		// to 11 never matches.
		var points = VeltenixFlow.instance.getScore();

		if(points == GameManager.instance.achievementScoreAmount[0]){
			GameServices.instance.ReportProgress(0,100);
		}else if(points == GameManager.instance.achievementScoreAmount[1]){
			GameServices.instance.ReportProgress(1,100);
		}else if(points == GameManager.instance.achievementScoreAmount[2]){
			GameServices.instance.ReportProgress(2,100);
		}else if(points == GameManager.instance.achievementScoreAmount[3]){
			GameServices.instance.ReportProgress(3,100);
		}else if(points == GameManager.instance.achievementScoreAmount[4]){
			GameServices.instance.ReportProgress(4,100);
		}
	}
}
