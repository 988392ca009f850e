/*
 * Plays the "_game" level through the Scene helpers: each test loads it, feeds command strings to
 * Program.Run, then checks animator states, colliders, shown objects, PlayerPrefs and the console
 * text captured in output. The helpers Is, Body and Clip read the player's animator, body collider
 * and effect animations by hierarchy path, so renaming those objects breaks every test that uses
 * them. The tests rely on the Scene constructor clearing PlayerPrefs and the static time, audio
 * and sound flags first, since values like Time.timeScale would otherwise leak from one test to
 * the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Scene
{
	static void LoadRun()
	{
		// With firstRun set the tutorial does not freeze time; the tutorial test shows that a load
		// without the key starts at timeScale 0.
		PlayerPrefs.SetInt("firstRun", 1);
		Load("_game");
	}

	/// <summary>
	/// Reads layer 0 only, so a state on another animator layer would not count.
	/// </summary>
	static bool Is(string state) => Get<Animator>("Road/Player").GetCurrentAnimatorStateInfo(0).IsName(state);
	static BoxCollider Body => Get<BoxCollider>("Road/Player/Body");
	static bool Clip(string effect, string clip) => Get<Animation>("Road/Player/" + effect).IsPlaying(clip);

	[Fact]
	public void Tutorial_FreezesTheFirstRunOnly_GotItResumes()
	{
		Load("_game");
		Assert.True(Time.timeScale == 0 && Shown("Tutorial/Panel_Tutorial"));
		Run("send Tutorial GotitButton");
		Assert.True(Time.timeScale == 1 && !Shown("Tutorial/Panel_Tutorial"));
		// PlayerPrefs is cleared only when the test class is built, so this second load sees
		// whatever the first run stored after Got it, and the tutorial must stay hidden.
		Load("_game");
		Assert.True(Time.timeScale == 1 && !Shown("Tutorial/Panel_Tutorial"));
	}

	[Fact]
	public void Pause_TogglesTimeAudioAndButtons_ResumeGivesBackTheEarlierSpeed_RestartReloadsUnpaused()
	{
		LoadRun();
		// A speed other than 1 is set first so the checks prove pausing restores this earlier
		// speed rather than resetting to 1.
		Time.timeScale = 0.5f;
		Run("send Pause ClickOnPause");
		Assert.True(Time.timeScale == 0 && AudioListener.pause && Shown("Pause/Button_Resume") && Shown("Pause/Button_Restart"));
		Run("send Pause ClickOnPause");
		Assert.True(Time.timeScale == 0.5f && !AudioListener.pause && !Shown("Pause/Button_Resume") && !Shown("Pause/Button_Restart"));
		// Pause is opened and then left through the resume button, not through a second
		// ClickOnPause toggle.
		Run("send Pause ClickOnPause", "send Pause ClickOnResume");
		Assert.True(Time.timeScale == 0.5f && !AudioListener.pause && !Shown("Pause/Button_Resume"));
		var road = Get<Road>("Road");
		Run("send Pause ClickOnPause", "send Pause ClickOnRestart");
		// A different Road instance proves the level was reloaded; the 0.5 speed afterwards shows
		// restart unpauses to the earlier speed.
		Assert.NotSame(road, Get<Road>("Road"));
		Assert.True(Time.timeScale == 0.5f && !AudioListener.pause);
	}

	[Fact]
	public void Running_JumpAndSlideByKeyOrSwipe_BackToRun_ColliderFollows_HorizontalSwipeDoesNothing()
	{
		LoadRun();
		Run("key Space");
		Assert.True(Is("Jump") && Body.center.y == 0.9f);
		// 1.1 seconds outlasts the jump, so the player is back in Run with the collider centre at
		// 0.
		Run("wait 1.1");
		Assert.True(Is("Run") && Body.center.y == 0);
		Run("swipe left");
		Assert.True(Is("Run"));
		Run("key DownArrow");
		Assert.True(Is("Slide") && Body.center.y == 0.6f);
		// Swiping up from Slide goes straight to Jump, and down from Jump straight to Slide, with
		// no wait for Run between.
		Run("swipe up");
		Assert.True(Is("Jump"));
		Run("swipe down");
		Assert.True(Is("Slide"));
	}

	[Fact]
	public void Running_ShowsTheCharacterChosenInTheMenu()
	{
		PlayerPrefs.SetInt("cur_player", 4);
		LoadRun();
		// Character 4 shows top_4, botom_4, fb_4 and hair_12, while the default character's top_0
		// stays hidden.
		Assert.True(new[] { "top_4", "botom_4", "fb_4", "hair_12" }.All(part => Shown("Road/Player/" + part)));
		Assert.False(Shown("Road/Player/top_0"));
	}

	[Fact]
	public void Death_PlaysTheClipThenSavesTheRun_ScoreTakesTheFirstSlotItBeats_TheRestMoveDown()
	{
		PlayerPrefs.SetInt("total_coin", 10);
		PlayerPrefs.SetInt("high_score_0", 10);
		PlayerPrefs.SetInt("high_score_1", 5);
		LoadRun();
		var road = Get<Road>("Road");
		road.score = 8;
		road.coins = 3;
		// At 0.9 s the death clip still plays on the road; by 1.1 s the menu is up, so the run is
		// saved somewhere between.
		Run("send Road/Player Die", "wait 0.9");
		Assert.True(Is("Death") && Shown("Road"));
		Run("wait 0.2");
		Assert.True(Shown("Menu"));
		// Worked numbers: total 10 + 3 coins = 13; score 8 loses to slot 0 (10) but beats slot 1
		// (5), so it takes slot 1 and 5 moves down to slot 2.
		Assert.Equal(new[] { 8, 3, 13, 10, 8, 5 },
			new[] { "cur_score", "cur_coin", "total_coin", "high_score_0", "high_score_1", "high_score_2" }.Select(key => PlayerPrefs.GetInt(key)));
	}

	[Fact]
	public void Coins_MagnetPullsInCoinsAhead_RoadCountsThem_CoinsBehindAreLeft()
	{
		LoadRun();
		// Both coins enter the magnet, yet coins and score count only 1, for the coin ahead at z
		// 5; the one at z -5 is left.
		Run("send Road/Player/Magnet GetItem magnet", "enter Road/Player/Magnet Coin_5", "enter Road/Player/Magnet Coin_-5");
		Assert.Equal((1, 1), (Get<Road>("Road").coins, Get<Road>("Road").score));
		Assert.Equal(("Score:1", "Coin:1"), (Text("HUD/Label_Score"), Text("HUD/Label_Coin")));
		Run("wait 0.5");
		// After 0.5 s the coin ahead has reached the magnet's exact position, while the coin
		// behind keeps z -5.
		Assert.Equal(GameObject.Find("Road/Player/Magnet").transform.position, GameObject.Find("Coin_5").transform.position);
		Assert.Equal(-5f, GameObject.Find("Coin_-5").transform.position.z);
	}

	[Fact]
	public void PowerUps_Magnet_LastsTimeMagnetSeconds_BlinksOnlyInTheLast2_AnotherStartsItOver()
	{
		// Worked timing with time_magnet 4: at 1.8 s the scale clip plays, at 2.2 s (past 4 - 2 =
		// 2) it blinks, at 3.8 s the magnet still works, at 4.1 s it is gone.
		PlayerPrefs.SetInt("time_magnet", 4);
		LoadRun();
		Run("send Road/Player/Magnet GetItem magnet", "wait 1.8");
		Assert.True(Get<Collider>("Road/Player/Magnet").enabled && Clip("Effect_Magnet", "scale"));
		Run("wait 0.4");
		Assert.True(Clip("Effect_Magnet", "blink"));
		Run("wait 1.6");
		Assert.True(Get<Collider>("Road/Player/Magnet").enabled);
		Run("wait 0.3");
		Assert.False(Get<Collider>("Road/Player/Magnet").enabled || Shown("Road/Player/Effect_Magnet"));
		// A second pickup at 3 s restarts the 4 s count: 3.8 s later the magnet still works and
		// blinks, though 6.8 s have passed since the first.
		Run("send Road/Player/Magnet GetItem magnet", "wait 3", "send Road/Player/Magnet GetItem magnet", "wait 3.8");
		Assert.True(Get<Collider>("Road/Player/Magnet").enabled && Clip("Effect_Magnet", "blink"));
	}

	[Fact]
	public void PowerUps_Shield_MakesThePlayerATrigger_CantRestartWhileItLasts()
	{
		LoadRun();
		Run("send Road/Player/Magnet GetItem shield");
		Assert.True(Body.isTrigger && Shown("Road/Player/Effect_Shield"));
		// The second shield comes at 5 s; the shield still holds at 9.6 s and is gone at 10.1 s.
		Run("wait 5", "send Road/Player/Magnet GetItem shield", "wait 4.6");
		Assert.True(Body.isTrigger);
		Run("wait 0.5");
		Assert.False(Body.isTrigger || Shown("Road/Player/Effect_Shield"));
		// Only one powerUp sound is logged for the two shield pickups.
		Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("play powerUp"));
	}

	[Fact]
	public void Sound_PlaysByNameAtTheSoundVolume_StopsAndReports_PlaySoundSilentWhenSoundIsOff()
	{
		// The volume is set before loading so the sound store reads 0.3; the log line carries it
		// as "at volume 0.3".
		GameSetting.sndVolume = 0.3f;
		LoadRun();
		Run("send AudioStore playSound powerUp");
		Assert.Contains("play powerUp at volume 0.3", output.ToString());
		Assert.True(AudioStore.isPlaying);
		Run("send AudioStore Stop");
		Assert.False(AudioStore.isPlaying);
		GameSetting.bSoundOff = true;
		// With sound off, playSound stays silent while Play still plays coin.
		Run("send AudioStore playSound jump", "send AudioStore Play coin");
		Assert.DoesNotContain("play jump", output.ToString());
		Assert.Contains("play coin", output.ToString());
	}
}
