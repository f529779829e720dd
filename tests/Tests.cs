/*
 * Plays the example scene under xUnit and checks what the game prints and where its objects end
 * up. start rebuilds the static scene with Example.build, redirects Console into printed, and sets
 * a spawnTime too long to reach, so objects fall only when a test activates a pool copy with drop.
 * count reads sounds, scores, coins and achievements back from the captured text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the example's scene, as the start does, and plays it as the player would.
public class Tests {
	StringWriter printed = new StringWriter();
	GameManager game => Example.game;
	Transform[] pool => Example.pool();

	void start(bool play = true){
		System.Console.SetOut(printed);
		Example.build();
		Engine.frame();
		game.reset(Example.character);
		// At 0.02 s a frame, the timer would need 50,000 frames to reach 1000 s.
		Spawner.instance.spawnTime = 1000;
		if(play)
			game.play();
	}

	static void frames(int n){
		for(var i = 0; i < n; i++)
			Engine.frame();
	}

	GameObject drop(int column, int o){
		// Indexes Example.pool, so drop(1, 1) is index 4, the DeathTrigger copy of column 1.
		// Activating it directly skips Spawner.spawn, so its spawned slot stays clear.
		var falling = pool[column * 3 + o].gameObject;
		falling.SetActive(true);
		return falling;
	}

	int onScreen() => pool.Count(t => t.gameObject.activeSelf);
	int carrying(string name) => pool.Sum(t => Enumerable.Range(0, t.childCount).Count(c => t.GetChild(c).gameObject.name == name));
	static float boat(int i) => Player.instance.transform.GetChild(i).position.x;
	/// <summary>
	/// The number of pieces after splitting, less one, is the number of occurrences: two "sound x"
	/// lines split into three pieces. A prefix also counts, so "achievement" matches "achievement 0
	/// 100".
	/// </summary>
	int count(string line) => printed.ToString().Split(line).Length - 1;

	void touch(float x){
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, 0) });
		frames(40);
	}

	[Fact]
	public void resetGivesOnePairOfBoats(){
		start(false);
		game.eventAddScore.Invoke(3);
		game.reset(Example.character);
		frames(1);
		Assert.Equal((2, -2.25f, 2.25f, 0), (Player.instance.transform.childCount, boat(0), boat(1), VeltenixFlow.instance.getScore()));
		Assert.Null(Player.instance.transform.GetChild(1).GetComponent<SecondCar>().secondCar);
	}

	[Fact]
	public void playRaisesVolumeAndClosesTutorial(){
		start(false);
		Assert.Equal((1, 0.5f, true), (count("sound music"), AudioListener.volume, Tutorial.instance.gameObject.activeSelf));
		game.play();
		Assert.Equal((true, 1f, false), (game.playing, AudioListener.volume, Tutorial.instance.gameObject.activeSelf));
	}

	[Fact]
	public void touchSwitchesTheBoatOfThatHalf(){
		start(false);
		// The touch before play, and later the one at x 540, are expected to move nothing; the
		// three touches after that each move one boat, with one sound each.
		touch(100);
		game.play();
		touch(540);
		Assert.Equal((-2.25f, 2.25f), (boat(0), boat(1)));
		touch(100);
		Assert.Equal(-0.75f, boat(0));
		touch(100);
		touch(1000);
		Assert.Equal((-2.25f, 0.75f, 3), (boat(0), boat(1), count("sound character_change_riel")));
	}

	[Fact]
	public void webGLClickAndKeySwitchTheBoats(){
		start();
		Application.platform = RuntimePlatform.WebGLPlayer;
		Input.buttons.AddRange(new[] { 0, 1 });
		frames(40);
		Assert.Equal((-0.75f, 0.75f), (boat(0), boat(1)));
		Input.keys.AddRange(new[] { KeyCode.LeftArrow, KeyCode.RightArrow });
		frames(40);
		Assert.Equal((-2.25f, 2.25f), (boat(0), boat(1)));
	}

	[Fact]
	public void objectsFallAndGoBackToTheSpawner(){
		start();
		var falling = drop(1, 1);
		frames(2);
		// Two frames at 0.02 s lower it by 0.24 from 6, to 5.76, so the expected fall is 6 units a
		// second.
		Assert.Equal(6f - 2 * 6f * Time.deltaTime, falling.transform.position.y, 3);
		// After 109 frames in all it has fallen about 13.08, to below -7, and is expected
		// inactive.
		frames(107);
		Assert.True(!falling.activeSelf && falling.transform.position.y <= -7f);
		// spawned five times a second, the pool runs dry unless fallen objects are freed
		Player.instance.dontDie = true;
		Spawner.instance.spawnTime = 0.2f;
		frames(300);
		Assert.True(onScreen() > 0);
	}

	[Fact]
	public void spawnerMarksMilestoneAndBestBeatingTargetsEachRun(){
		start();
		Spawner.instance.spawnTime = 0.2f;
		for(var run = 0; run < 2; run++){
			// six spawns a pair fill the pool: four targets, of which 1 and 3 are milestones
			frames(70);
			// The second run expects the same 12 copies, two medals and one text after reset and
			// play, so the target count must start over at reset.
			Assert.Equal((12, 2, 1, true), (onScreen(), carrying("medal"), carrying("text"), Spawner.instance.textShowed));
			game.reset(Example.character);
			game.play();
		}
	}

	[Fact]
	public void caughtTargetScoresWithMedalCueAndAchievement(){
		start();
		// A medal is attached by hand, as spawn would do for a milestone, and textShowed is set as
		// if this target carried the text.
		Object.Instantiate(Spawner.instance.medal).transform.parent = drop(0, 0).transform;
		Spawner.instance.textShowed = true;
		frames(80);
		Assert.Equal((1, 1, 1, 1, 1), (VeltenixFlow.instance.getScore(), count("sound get_target"), count("sound get_medal"), count("sound break_high_score"), count("achievement 0 100")));
		drop(0, 0);
		frames(80);
		Assert.Equal((2, true, 1, 1, 1), (VeltenixFlow.instance.getScore(), game.playing, count("sound get_medal"), count("sound break_high_score"), count("achievement")));
	}

	[Fact]
	public void missedTargetEndsTheRunAndReviveGoesOn(){
		start();
		drop(0, 0);
		drop(1, 0);
		frames(85);
		Assert.Equal((1, 1, 0.5f), (count("sound target_hit"), count("finish score 1 best 1"), AudioListener.volume));
		Assert.NotEqual(new Vector3(0, 0, -10), game.cam.transform.position);
		frames(25);
		Assert.Equal(new Vector3(0, 0, -10), game.cam.transform.position);
		game.revive();
		Assert.Equal((true, 1f, 0, 1), (game.playing, AudioListener.volume, onScreen(), VeltenixFlow.instance.getScore()));
	}

	[Fact]
	public void obstacleHitEndsTheRunUnlessDontDie(){
		start();
		drop(0, 1);
		frames(80);
		Assert.Equal((1, 1, false), (count("sound character_hit"), count("finish score 0"), game.playing));
		game.reset(Example.character);
		game.play();
		Player.instance.dontDie = true;
		var obstacle = drop(0, 1);
		frames(80);
		Assert.Equal((2, 1, true, false), (count("sound character_hit"), count("finish"), game.playing, obstacle.activeSelf));
	}

	[Fact]
	public void coinPickedUpIsHiddenUntilSpawnedAgain(){
		start();
		var coin = drop(0, 2);
		frames(120);
		Assert.Equal((1, 1, false), (count("coins 10"), count("sound get_coin"), coin.GetComponent<SpriteRenderer>().enabled));
		Spawner.instance.spawnTime = 0.2f;
		frames(70);
		Assert.True(coin.activeSelf && coin.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void fitScreenKeepsTheWidth(){
		start(false);
		// 6 * 1920 / 1080 * 0.5 is about 5.333 for the 1080 by 1920 screen.
		Assert.Equal(6f * 1920 / 1080 * 0.5f, game.cam.orthographicSize, 3);
	}
}
