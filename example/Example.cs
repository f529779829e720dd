/*
 * Builds a scene of game objects for the frame loop in Engine and drives it from standard input,
 * one command per line. Main builds, runs one frame so every active component gets Awake and
 * Start, resets the game with the boat character, then reads lines until input ends. The first
 * word picks the action, and the second, read as an int, gives a count, an x or a button. Queued
 * Input is read by the next Engine.frame, which then clears it. The tests share the static game
 * and character fields, build and pool.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene that the engine would load, makes the flow's menu calls and
/// turns typed lines into the player's input.
/// </summary>
public static class Example {
	public static GameManager game;
	public static BoatCharacter character;
	/// <summary>
	/// Lane x positions, left to right; column i of the spawner and trigger i of the player both
	/// sit at lanes[i].
	/// </summary>
	static readonly float[] lanes = { -2.25f, -0.75f, 0.75f, 2.25f };

	public static void Main(){
		build();
		Engine.frame();
		game.reset(character);
		string line;
		while((line = Console.ReadLine()) != null){
			// The appended space makes words[1] exist even for a one-word line: "play" splits to
			// ["play", ""], so TryParse leaves n at 0, and "wait" with no count runs no frame.
			var words = (line + " ").Split(' ');
			int.TryParse(words[1], out var n);
			switch(words[0]){
				case "play": game.play(); break;
				case "reset": game.reset(character); break;
				case "revive": game.revive(); break;
				case "dontdie": Player.instance.dontDie = true; break;
				case "state": state(); break;
				case "wait":
					for(var i = 0; i < n; i++)
						Engine.frame();
					break;
				case "touch":
					Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(n, 0) });
					Engine.frame();
					break;
				case "click":
					Input.buttons.Add(n);
					webGL();
					break;
				case "key":
					// TryParse also turns a number such as "key 7" into a KeyCode with no name, so
					// IsDefined rejects values outside the enum.
					if(Enum.TryParse<KeyCode>(words[1], out var key) && Enum.IsDefined(key)){
						Input.keys.Add(key);
						webGL();
					}
					break;
			}
		}
	}

	static void webGL(){
		// Only Engine.clear sets the platform back to Android, so after a click or key every later
		// frame, touches included, runs as WebGL.
		Application.platform = RuntimePlatform.WebGLPlayer;
		Engine.frame();
	}

	static void state(){
		var camera = game.cam.transform.position;
		Console.WriteLine($"playing {game.playing} score {VeltenixFlow.instance.getScore()} volume {AudioListener.volume} tutorial {Tutorial.instance.gameObject.activeSelf}");
		Console.WriteLine($"camera size {game.cam.orthographicSize:0.##} at {camera.x:0.##} {camera.y:0.##} {camera.z}");
		for(var i = 0; i < Player.instance.transform.childCount; i++)
			Console.WriteLine($"boat {i} x {Player.instance.transform.GetChild(i).position.x:0.##}");
		// A Coin copy's first child is its pickup object, so coins print "with pickup", while a
		// target prints its medal, or its text when it has no medal.
		foreach(var falling in pool())
			if(falling.gameObject.activeSelf)
				Console.WriteLine($"{falling.tag} column {falling.GetComponent<FallingObject>().column} y {falling.position.y:0.##}" + (falling.childCount > 0 ? " with " + falling.GetChild(0).gameObject.name : ""));
	}

	// The Spawner's copies, three in each column: 0 Point, 1 DeathTrigger, 2 Coin. The tests read
	// them too.
	public static Transform[] pool() => Enumerable.Range(0, 12).Select(i => Spawner.instance.transform.GetChild(i / 3).GetChild(i % 3)).ToArray();

	// The scene that the engine would load. The tests build it too.
	public static void build(){
		Engine.clear();
		var camera = make("camera", 0, 0);
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<FitScreen>();
		camera.AddComponent<Shake>();

		var audio = make("audio", 0, 0);
		audio.AddComponent<Audio>();
		foreach(var sound in "music get_target get_medal get_coin break_high_score target_hit character_hit character_change_riel".Split(' '))
			make(sound, 0, 0, audio).AddComponent<AudioSource>();
		make("tutorial", 0, 0).AddComponent<Tutorial>();

		game = make("game", 0, 0).AddComponent<GameManager>();
		game.cam = camera.AddComponent<Camera>();
		game.achievementScoreAmount = new[] { 1, 3, 5, 10, 20 };

		var bottom = make("bottomTrigger", 0, -5);
		bottom.tag = "bottomTrigger";
		bottom.AddComponent<Collider2D>().size = new Vector2(20, 1);

		var spawner = make("spawner", 0, 6);
		foreach(var lane in lanes)
			make("column", lane, 6, spawner);
		// Awake runs only when the next frame wakes the scene, so objects, medal and text set just
		// below are in place when the Spawner copies its pool.
		var spawnerScript = spawner.AddComponent<Spawner>();
		spawnerScript.objects = new[] { falling("Point"), falling("DeathTrigger"), falling("Coin") };
		// Prefabs leave the scene, so only their copies run; medal and text reach the scene only
		// through the Spawner's Instantiate.
		spawnerScript.medal = prefab(make("medal", 0, 0), "medal");
		spawnerScript.text = prefab(make("text", 0, 0), "Untagged");

		var player = make("player", 0, 0);
		player.AddComponent<Rigidbody2D>();
		var playerScript = player.AddComponent<Player>();
		playerScript.spawnerScript = spawnerScript;
		game.triggersObject = make("triggers", 0, 0);
		for(var i = 0; i < 4; i++){
			// child 1 of each lane's trigger is the spawn point
			playerScript.triggers[i] = make("trigger" + i, lanes[i], -3.5f, game.triggersObject);
			make("mark", lanes[i], -3.5f, playerScript.triggers[i]);
			make("spawn", lanes[i], -3.5f, playerScript.triggers[i]);
		}
		character = new BoatCharacter { characterPrefab = boat("boat1", boat("boat2", null)) };
	}

	static GameObject make(string name, float x, float y, GameObject parent = null){
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.parent = parent?.transform;
		return g;
	}

	static GameObject prefab(GameObject g, string tag){
		g.tag = tag;
		Engine.prefab(g);
		return g;
	}

	// Point, DeathTrigger or Coin; "PointsDie" ends with the clip's event diedFinished.
	static GameObject falling(string tag){
		var g = make(tag, 0, 0);
		g.AddComponent<SpriteRenderer>();
		if(tag == "Coin"){
			g.AddComponent<CircleCollider2D>();
			g.AddComponent<Coin>();
			make("pickup", 0, 0, g).AddComponent<ParticleSystem>();
		}else{
			g.AddComponent<Collider2D>();
		}
		g.AddComponent<FallingObject>().scale = new Vector3(1, 1, 1);
		g.AddComponent<Animator>().events["PointsDie"] = "diedFinished";
		return prefab(g, tag);
	}

	// A boat whose SecondCar names the second boat's prefab.
	static GameObject boat(string name, GameObject second){
		var g = make(name, 0, 0);
		g.AddComponent<Collider2D>();
		g.AddComponent<Animator>();
		g.AddComponent<SecondCar>().secondCar = second;
		make("wake", 0, 0, g).AddComponent<ParticleSystem>();
		return prefab(g, "Player");
	}
}
