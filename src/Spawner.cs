/*
 * Keeps a fixed pool of falling objects and releases them while the game is playing. Awake
 * instantiates one inactive copy of every prefab in objects under each column and records its
 * column and prefab index. Once per spawnTime, Update has spawn take, for each boat, one copy
 * whose slot in spawned is clear, mark it, move it to the column top and activate it. A slot stays
 * taken until setDespawned or setDespawnedAll clears it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each child is a column at a lane's x. Every column holds one copy of each prefab in objects,
/// and every spawnTime seconds one free copy falls in each boat's pair of columns.
/// </summary>
public class Spawner : MonoBehaviour {
	public static Spawner instance;
	public GameObject[] objects;
	public GameObject medal;
	public GameObject text;
	public float spawnTime = 1f;
	[HideInInspector]
	public bool textShowed;

	FallingObject[,] pool;
	/// <summary>
	/// Set from spawn until setDespawned or setDespawnedAll; reset leaves it alone.
	/// </summary>
	bool[,] spawned;
	int points;
	float timer;

	void Awake(){
		instance = this;

		pool = new FallingObject[transform.childCount, objects.Length];
		spawned = new bool[transform.childCount, objects.Length];
		for(var c = 0; c < transform.childCount; c++){
			for(var o = 0; o < objects.Length; o++){
				GameObject copy = Instantiate(objects[o]);
				copy.transform.position = transform.GetChild(c).position;
				copy.transform.parent = transform.GetChild(c);
				pool[c, o] = copy.GetComponent<FallingObject>();
				pool[c, o].column = c;
				pool[c, o].currentObject = o;
				copy.SetActive(false);
			}
		}
	}

	void Update(){
		// The && stops the timer from counting while not playing; setting it to 0 drops any
		// overshoot past spawnTime.
		if(GameManager.instance.playing && (timer += Time.deltaTime) >= spawnTime){
			timer = 0;
			// boat 0 takes columns 0 and 1, boat 1 columns 2 and 3
			for(var boat = 0; boat < 2; boat++){
				var free = new List<FallingObject>();
				foreach(var falling in pool){
					if(falling.column / 2 == boat && !spawned[falling.column, falling.currentObject]){
						free.Add(falling);
					}
				}
				if(free.Count > 0){
					spawn(free[Random.Range(0, free.Count)]);
				}
			}
		}
	}

	void spawn(FallingObject falling){
		spawned[falling.column, falling.currentObject] = true;
		falling.transform.position = transform.GetChild(falling.column).position;

		if(falling.tag == "Coin"){
			falling.GetComponent<Coin>().resetCoin();
		}
		if(falling.tag == "Point"){
			points++;
			// With milestones {1, 3, 5, 10, 20}, the 1st and 3rd targets of a run carry a medal;
			// points counts targets spawned, not caught.
			if(System.Array.IndexOf(GameManager.instance.achievementScoreAmount, points) >= 0){
				attach(medal, falling);
			}
			// the target that would beat today's best carries the text
			if(points == SaveGameSystem.instance.getDailyHighScore() + 1){
				attach(text, falling);
				textShowed = true;
			}
		}
		falling.gameObject.SetActive(true);
	}

	void attach(GameObject prefab, FallingObject falling){
		GameObject child = Instantiate(prefab);
		child.transform.position = falling.transform.position;
		child.transform.parent = falling.transform;
	}

	public void setDespawned(int column, int currentObject){
		spawned[column, currentObject] = false;
	}

	public void setDespawnedAll(){
		System.Array.Clear(spawned);
	}

	public void reset(){
		foreach(var falling in pool){
			if(falling.gameObject.activeSelf){
				falling.reset();
			}
		}
		points = 0;
		textShowed = false;
	}

	public void revived(){
		foreach(var falling in pool){
			if(falling.gameObject.activeSelf){
				falling.revived();
			}
		}
	}
}
