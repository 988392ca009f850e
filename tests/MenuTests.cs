/*
 * Plays the "_menu" level: panel switching, volume sliders, weather and difficulty choices,
 * checkboxes, high scores, character buying, store upgrades, loading, results, exit and ad
 * prompts, links and statistics. Most tests seed PlayerPrefs before Load, send messages to the
 * Menu object through Run, and read labels, shown objects and saved prefs back. Front names the
 * panel that is currently forward.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	/// <summary>
	/// The forward panel is the one UIPanel at local x 0; Single throws if none or several are
	/// there, so each check also proves only one panel is forward.
	/// </summary>
	static string Front() =>
		UnityEngine.Object.FindObjectsOfType(typeof(UIPanel)).Single(p => ((UIPanel)p).transform.localPosition.x == 0).name;

	[Fact]
	public void Panels_OpenOnStartWithNoReason_AndEachComesForwardAlone()
	{
		Load("_menu");
		Assert.Equal("Panel_Start", Front());
		// The list ends with Start, so the loop also checks that going back to the start panel
		// works after every other.
		foreach (var panel in new[] { "Setting", "Score", "Credits", "Store", "Select", "Start" }) {
			Run("send Menu GetOn" + panel);
			Assert.Equal("Panel_" + panel, Front());
		}
	}

	[Fact]
	public void Volumes_LoadedShownSetAndSaved_AValueOf1Ignored()
	{
		// Only the music volume is seeded, so the sound slider shows 1, its value when the key is
		// missing.
		PlayerPrefs.SetFloat("volume-music", 0.3f);
		Load("_menu");
		Run("send Menu GetOnSetting");
		Assert.Equal(0.3f, Get<UISlider>("Slider_Music").sliderValue);
		Assert.Equal(1f, Get<UISlider>("Slider_Sound").sliderValue);
		// Sound is set to 0.6 and then to 1; the saved 0.6 shows that a value of 1 is ignored. The
		// prefs are read after ClickOnStart.
		Run("send Menu OnSliderMusic 0.4", "send Menu OnSliderSound 0.6", "send Menu OnSliderSound 1", "send Menu ClickOnStart");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("volume-music"));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("volume-sound"));
		// Every UIButtonSound in the scene must carry the 0.6 sound volume, not just one.
		Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(UIButtonSound)), s => Assert.Equal(0.6f, ((UIButtonSound)s).volume));
	}

	[Fact]
	public void WeatherAndDifficulty_StoreTheirKeys_UnknownOnesChangeNothing()
	{
		Load("_menu");
		// Fog and Insane are unknown, so Rain and Hard stay On, and Day, Sunset, Easy and Medium
		// read Off.
		Run("send Menu OnSelectionChange Rain", "send Menu OnDifficultyChange Hard", "send Menu OnSelectionChange Fog", "send Menu OnDifficultyChange Insane");
		Assert.Equal(new[] { "Off", "On", "Off", "Off", "Off", "On" },
			new[] { "Day", "Rain", "Sunset", "Easy", "Medium", "Hard" }.Select(key => PlayerPrefs.GetString(key)));
	}

	[Fact]
	public void Checkboxes_StoreRainAndShadows()
	{
		Load("_menu");
		// The words true and false reach the OnActivate bool parameter through the stub's
		// SendMessage conversion; Rain stores isOn and Shadows stores areOff.
		Run("send Checkbox_Rain OnActivate true", "send Checkbox_Shadow OnActivate false");
		Assert.Equal("isOn", PlayerPrefs.GetString("Rain"));
		Assert.Equal("areOff", PlayerPrefs.GetString("Shadows"));
	}

	[Fact]
	public void HighScores_ListedAsRanks1To5()
	{
		// Seeds scores 50, 40, 30, 20, 10 in slots 0 to 4.
		for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("high_score_" + i, 50 - 10 * i);
		Load("_menu");
		Run("send Menu GetOnScore");
		// Each rank is its number, a dot, ten spaces, the score and a newline.
		Assert.Equal("1.          50\n2.          40\n3.          30\n4.          20\n5.          10\n", Text("Panel_Score/Label_Score"));
	}

	[Fact]
	public void CharacterSelect_BuyWithEnoughCoinsAndSaveTheChoice()
	{
		PlayerPrefs.SetInt("total_coin", 300);
		Load("_menu");
		// With 300 coins, Next moves to character 1, which costs 200; buying it leaves 100.
		Run("send Menu ClickOnPlay", "send Menu ClickOnNext");
		Assert.Equal("Coins Required: 200", Text("Panel_Select/Label_Price"));
		Assert.True(Shown("Panel_Select/Button_Buy") && !Shown("Panel_Select/Button_Start"));
		Run("send Menu ClickOnBuy");
		Assert.Equal("Total Coins : 100", Text("Panel_Select/Label_Total"));
		Assert.True(Shown("Panel_Select/Button_Start") && !Shown("Panel_Select/Button_Buy"));
		// Character 2 cannot be bought with 100 coins, so buy_player_2 stays 0; cur_player still
		// reads 2 after GetOnStart.
		Run("send Menu ClickOnNext", "send Menu ClickOnBuy", "send Menu GetOnStart");
		Assert.Equal(new[] { 100, 1, 0, 2 }, new[] { "total_coin", "buy_player_1", "buy_player_2", "cur_player" }.Select(key => PlayerPrefs.GetInt(key)));
		// Going back through the store to selection shows a 200 price again, and the buy still
		// leaves buy_player_2 at 0.
		Run("send Menu GetOnStore", "send Menu ClickOnPlay", "send Menu ClickOnBuy");
		Assert.Equal("Coins Required: 200", Text("Panel_Select/Label_Price"));
		Assert.Equal(0, PlayerPrefs.GetInt("buy_player_2"));
	}

	[Fact]
	public void CharacterSelect_WrapsAtBothEnds_Character0IsFree()
	{
		Load("_menu");
		// Prev from character 0 wraps to the last one, priced 200, and Next wraps back to
		// character 0, priced 0.
		Run("send Menu ClickOnPlay", "send Menu ClickOnPrev");
		Assert.Equal("Coins Required: 200", Text("Panel_Select/Label_Price"));
		Run("send Menu ClickOnNext");
		Assert.Equal("Coins Required: 0", Text("Panel_Select/Label_Price"));
		Assert.True(Shown("Panel_Select/Button_Start"));
		Run("send Menu GetOnStart");
		// The default of -1 makes the 0 read back prove that cur_player was actually written.
		Assert.Equal(0, PlayerPrefs.GetInt("cur_player", -1));
	}

	[Fact]
	public void Store_UpgradeWithEnoughCoins_TooFewChangeNothing()
	{
		PlayerPrefs.SetInt("total_coin", 200);
		Load("_menu");
		Run("send Menu GetOnStore");
		// Worked numbers: with 200 coins, magnet costs 100 and shield 150; Next then Buy upgrades
		// shield and leaves 50.
		Assert.Equal("magnet\nCoins Required : 100", Text("Panel_Store/Label_Price"));
		Run("send Menu ClickOnNext", "send Menu ClickOnBuy");
		Assert.Equal("shield\nCoins Required : 150", Text("Panel_Store/Label_Price"));
		Assert.Equal("Total Coins : 50", Text("Panel_Store/Label_Total"));
		Assert.True(Shown("Panel_Store/Button_Upgraded") && !Shown("Panel_Store/Button_Upgrade"));
		Run("send Menu ClickOnPrev", "send Menu ClickOnBuy");
		// Back on magnet, 50 coins are too few for 100, so only time_shield moves, from the
		// default 10 to 20.
		Assert.Equal(new[] { 50, 20, 10 }, new[] { "total_coin", "time_shield", "time_magnet" }.Select(key => PlayerPrefs.GetInt(key, 10)));
		Assert.True(Shown("Panel_Store/Button_Upgrade") && !Shown("Panel_Store/Button_Upgraded"));
	}

	[Fact]
	public void StartRun_ShowsOneTipThenLoadsTheGameAfter3Seconds()
	{
		Load("_menu");
		Run("send Menu ClickOnStart");
		Assert.Equal("Panel_Loading", Front());
		// Exactly one of the six tip labels may hold text.
		Assert.Single(Enumerable.Range(1, 6), i => Text("Panel_Loading/Label_Tip" + i) != "");
		// At 2.8 s the menu is still up; by 3.1 s the road has loaded and the menu is gone.
		Run("wait 2.8");
		Assert.True(Shown("Menu"));
		Run("wait 0.3");
		Assert.True(Shown("Road") && !Shown("Menu"));
	}

	[Fact]
	public void Results_ShowTheRunAndTheReasonsSprite_ThenClearTheReason()
	{
		// Reason 2 with a score, coins, distance and bats makes the menu open on the results
		// panel.
		foreach (var (key, value) in new[] { ("game_over_reason", 2), ("cur_score", 42), ("cur_coin", 7), ("Distance", 120), ("CurBats", 3) })
			PlayerPrefs.SetInt(key, value);
		Load("_menu");
		Assert.Equal("Panel_Over", Front());
		Assert.Equal(new[] { "Score : 42", "Coin collected : 7", "Distance : 120 Meters", "Bats Collected: 3" },
			new[] { "Score", "Coin", "Distance", "Bats" }.Select(label => Text("Panel_Over/Label_" + label)));
		// Only the back sprite and Over_2, the one matching reason 2, are enabled.
		Assert.Equal(new[] { true, false, true, false, false },
			new[] { "Back", "Over_1", "Over_2", "Over_3", "Over_4" }.Select(sprite => Get<UISprite>("Panel_Over/Sprite_" + sprite).enabled));
		Assert.Equal(0, PlayerPrefs.GetInt("game_over_reason"));
	}

	[Fact]
	public void Exit_PromptHidesSocialButtons_NoUndoes_YesSavesAndQuits()
	{
		Load("_menu");
		Run("key Escape");
		Assert.True(Shown("Prompt_Exit") && !Shown("Button_Facebook") && !Shown("Button_Twitter"));
		Run("send Menu ClickOnExitNo");
		Assert.True(!Shown("Prompt_Exit") && Shown("Button_Facebook") && Shown("Button_Twitter"));
		// The music volume is changed just before Yes, so its line in PlayerPrefs.txt proves Yes
		// saves before quitting.
		Run("send Menu OnSliderMusic 0.25", "send Menu ClickOnExitYes");
		Assert.True(Host.quit);
		Assert.Contains("Single volume-music 0.25", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void RemoveAdsPrompt_OpensAndCloses()
	{
		Load("_menu");
		Run("send Menu OnClickRemoveAds");
		Assert.True(Shown("Prompt_RemoveAds"));
		Run("send Menu OnClickRemoveAdsOK");
		Assert.False(Shown("Prompt_RemoveAds"));
	}

	[Fact]
	public void LinksAndSharing_OpenTheirAddressesWithTheScoreEscaped()
	{
		PlayerPrefs.SetInt("cur_score", 42);
		Load("_menu");
		Run("send Menu ClickOnFacebook", "send Menu ClickOnTwitter", "send Menu ClickOnRickshaw", "send Menu ShareToTwitter", "send Menu ShareToFacebook");
		var opened = output.ToString().Split('\n').Where(line => line.StartsWith("open ")).ToArray();
		// Each opened line is cut after its first colon, so only the schemes are compared, in
		// order of the five calls.
		Assert.Equal(new[] { "open fb:", "open twitter:", "open market:", "open http:", "open http:" }, opened.Select(url => url.Substring(0, url.IndexOf(':') + 1)));
		// The score 42 appears in the share text with spaces as + and # as %23.
		Assert.Contains("?text=I+scored+42+points+in+%23", opened[3]);
		Assert.Contains("&caption=Scored+42+points&", opened[4]);
	}

	[Fact]
	public void Statistics_ShowTheCounters_MissingKeysAs0()
	{
		PlayerPrefs.SetInt("HighScore", 900);
		PlayerPrefs.SetInt("LongestDistance", 1500);
		Load("_menu");
		Assert.Equal("Highest Score: 900", Text("Statistics/Label_highestscore"));
		Assert.Equal("Longest Distance: 1500 m", Text("Statistics/Label_longestDist"));
		// Deaths by fire was never seeded, so its missing key shows as 0.
		Assert.Equal("Deaths by Fire: 0", Text("Statistics/Label_fire"));
	}
}
