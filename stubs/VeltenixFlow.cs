// Stand-in for the game-flow framework, its save system and the platform's game services, which
// can't be had here. It keeps the run's score and coins from the game's events, and the high scores
// of finished runs in memory; menus, shop, ads and sign-in are not rebuilt.
using System;
using UnityEngine;
using UnityEngine.Events;

public class Character : ScriptableObject {}

public abstract class VeltenixFlowImplementation : MonoBehaviour {
	public UnityEvent eventResetReady = new UnityEvent();
	public UnityEvent eventFinish = new UnityEvent();
	public UnityEvent<int> eventAddScore = new UnityEvent<int>();
	public UnityEvent<int> eventAddCoins = new UnityEvent<int>();

	public virtual void Awake(){
		SaveGameSystem.instance = new SaveGameSystem();
		VeltenixFlow.instance = new VeltenixFlow(this);
	}

	public abstract void play();
	public abstract void reset(Character character);
	public abstract void revive();
	public abstract void switchSound(bool state);
}

public class VeltenixFlow {
	public static VeltenixFlow instance;
	int score, coins;

	public VeltenixFlow(VeltenixFlowImplementation game){
		game.eventAddScore.AddListener(points => Console.WriteLine("score " + (score += points)));
		game.eventResetReady.AddListener(() => score = 0);
		game.eventAddCoins.AddListener(amount => Console.WriteLine("coins " + (coins += amount)));
		game.eventFinish.AddListener(() => {
			SaveGameSystem.instance.save(score);
			Console.WriteLine("finish score " + score + " best " + SaveGameSystem.instance.getHighScore());
		});
	}

	public int getScore(){ return score; }
}

public class SaveGameSystem {
	public static SaveGameSystem instance;
	int high, daily;
	DateTime day;

	public int getHighScore(){ return high; }
	public int getDailyHighScore(){ return day == DateTime.Today ? daily : 0; }

	public void save(int score){
		high = Math.Max(high, score);
		daily = Math.Max(getDailyHighScore(), score);
		day = DateTime.Today;
	}
}

public class GameServices {
	public static GameServices instance = new GameServices();
	public void ReportProgress(int achievement, int progress){ Console.WriteLine("achievement " + achievement + " " + progress); }
}
