/*
 * Drives the main menu scene: every screen is a UI panel, and SetStatus shows one by moving all
 * panels off to the side and bringing the chosen one back to the origin. Button handlers change
 * the static status and sometimes start a coroutine that runs once per frame while that status
 * holds. ShowPlayer and ShowItem follow the current choice, and Loading loads the game scene.
 * Coins, purchases, scores and settings go through PlayerPrefs, which the game scene also reads
 * and writes. Start shows the game-over panel only when a nonzero game_over_reason was stored, and
 * that panel clears the value again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public enum MenuStatus
{
	NULL, START, SETTING, SCORE, STORE, CREDITS, LOADING, OVER, SELECT
}

public class MenuManager : MonoBehaviour
{
		/// <summary>
		/// Base address and language code that ShareToTwitter joins with escaped query values.
		/// </summary>
		private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
		private const string TWEET_LANGUAGE = "en";

		private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
		private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

		public UIButton buttonUpgraded;
		public UIButton buttonFacebook;
		public UIButton buttonTwitter;
		public GameObject removeAds;
		public UIButton adsRemovedButton;
		public GameObject exitPrompt;

		public int distanceTravelled;
		public int naswarCollected;
		public int scoreTotal;
		/// <summary>
		/// Static, so the value is shared by every instance. ShowPlayer and ShowItem poll it to
		/// know when to stop.
		/// </summary>
		public static MenuStatus status = MenuStatus.START;
		public static float music_volume = 0.5f;
		public static float sound_volume = 0.5f;
		
		public int magnetPrice;
		public int shieldPrice;
		public int secondCharacterPrice;
		public int fivemeters = 500;
		
		
		public UILabel tip1;
		public UILabel tip2;
		public UILabel tip3;
		public UILabel tip4;
		public UILabel tip5;
		public UILabel tip6;
		public int tip;
		private Transform tarPlayer;
		private Transform tarItem;
		/// <summary>
		/// The store and character selection share the same selection state: cur_item is the item
		/// name used in the "Items/Item_" path and the "time_" key, and cur_price is what
		/// ClickOnBuy deducts.
		/// </summary>
		private string cur_item = string.Empty;
		private int cur_price = 0;
		/// <summary>
		/// Index of the character on screen, kept in the range 0 to 5 by ClickOnNext and
		/// ClickOnPrev. Index 0 is free and every other index costs secondCharacterPrice.
		/// </summary>
		private int cur_player = 0;
		/// <summary>
		/// Six display names, at indices 0 to 5.
		/// </summary>
		public string[] visualTexs = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		
		void Awake ()
		{
				// Volumes are loaded before the first panel is shown, so the settings sliders
				// filled by SetStatus see the stored values.
				LoadSettings ();
				SetStatus(MenuStatus.START);
		}
		
		void OnEnable ()
		{

		}
		
		void OnApplicationPause (bool paused)
		{

		}
		
		void OnDisable ()
		{

		}
		
		void Start ()
		{
				// The integer overload excludes the upper bound, so tip is 1 to 6, one value for
				// each tip label that Loading can fill.
				tip = UnityEngine.Random.Range(1,7);

				if(PlayerPrefs.GetInt("firstRunGooglePlay")==0)
				{
					PlayerPrefs.SetInt("firstRunGooglePlay",1);

				}
			
				distanceTravelled = PlayerPrefs.GetInt("Distance");
				naswarCollected = PlayerPrefs.GetInt ("total_coin");
				scoreTotal = PlayerPrefs.GetInt ("cur_score", 0);
				exitPrompt.SetActive(false);
				
				buttonUpgraded.isEnabled = false;
				
			// A nonzero reason means the menu was reached from a finished run. SetStatus(OVER)
			// shows its summary and resets the key to 0.
			if (PlayerPrefs.GetInt ("game_over_reason", 0) != 0)
				SetStatus (MenuStatus.OVER);
			else
				SetStatus (status);
		}
		
		void Update ()
		{
			 // GetKey is true on every frame the key is held. The prompt is shown and both share
			 // buttons are hidden until ClickOnExitNo restores them.
			 if(Input.GetKey(KeyCode.Escape))
			 {
				exitPrompt.SetActive(true);
				buttonFacebook.gameObject.SetActive(false);
				buttonTwitter.gameObject.SetActive(false);
			 }

		}
		
		/// <summary>
		/// Only one of the Day, Rain and Sunset keys is "On" at a time. Choosing "Night" sets all
		/// three to "Off", and any other string changes nothing.
		/// </summary>
		void OnSelectionChange (string selectedItem)
		{
				if (selectedItem == "Night") {
						PlayerPrefs.SetString ("Day", "Off");
						PlayerPrefs.SetString ("Rain", "Off");
						PlayerPrefs.SetString ("Sunset", "Off");		
				}
				if (selectedItem == "Day") {
						PlayerPrefs.SetString ("Day", "On");
						PlayerPrefs.SetString ("Rain", "Off");
						PlayerPrefs.SetString ("Sunset", "Off");		
				}
				if (selectedItem == "Rain") {
						PlayerPrefs.SetString ("Day", "Off");
						PlayerPrefs.SetString ("Rain", "On");
						PlayerPrefs.SetString ("Sunset", "Off");		
				}
				if (selectedItem == "Sunset") {
						PlayerPrefs.SetString ("Day", "Off");
						PlayerPrefs.SetString ("Rain", "Off");
						PlayerPrefs.SetString ("Sunset", "On");		
				}				
		}
		
		/// <summary>
		/// Stores exactly one of Easy, Medium and Hard as "On". An unknown string leaves all three
		/// keys unchanged.
		/// </summary>
		void OnDifficultyChange (string selectedDifficulty)
		{
				if (selectedDifficulty == "Easy") {
						PlayerPrefs.SetString ("Easy", "On");
						PlayerPrefs.SetString ("Medium", "Off");
						PlayerPrefs.SetString ("Hard", "Off");	
				}
				if (selectedDifficulty == "Medium") {
						PlayerPrefs.SetString ("Medium", "On");
						PlayerPrefs.SetString ("Easy", "Off");
						PlayerPrefs.SetString ("Hard", "Off");	
				}
				if (selectedDifficulty == "Hard") {
						PlayerPrefs.SetString ("Hard", "On");
						PlayerPrefs.SetString ("Medium", "Off");
						PlayerPrefs.SetString ("Easy", "Off");	
				}
		}

		void ClickOnLeaderboard ()
		{

		}

		void ClickOnRickshaw ()
		{						
				Application.OpenURL("market://details?id=//");

		}

		void ClickOnAchievements ()
		{



		}
		
		void ClickOnExitNo ()
		{
			exitPrompt.SetActive(false);
			buttonFacebook.gameObject.SetActive(true);
			buttonTwitter.gameObject.SetActive(true);
		}
		
		void onClickSignIn ()
		{

		}

		void OnClickRemoveAds ()
		{
			removeAds.SetActive(true);
		}

		void OnClickRemoveAdsOK ()
		{
			removeAds.SetActive(false);
		}
		
		void ClickOnExitYes ()
		{
				Application.Quit ();
		}
		
		void OnApplicationQuit ()
		{				
				SaveSettings ();
		}
		
		public void GetOnStart ()
		{
				SetStatus (MenuStatus.START);
		}
		
		public void GetOnSetting ()
		{
				SetStatus (MenuStatus.SETTING);
		}
		
		public void GetOnStore ()
		{
				SetStatus (MenuStatus.STORE);
				
				// The coroutine runs until status leaves STORE, so it must start after SetStatus
				// has set STORE, or its loop would exit at once.
				StartCoroutine (ShowItem ());
		}
		
		public void GetOnCredits ()
		{
				SetStatus (MenuStatus.CREDITS);
			
		}
		
		public void GetOnScore ()
		{
				SetStatus (MenuStatus.SCORE);
		}
		
		public void GetOnSelect ()
		{
				SetStatus (MenuStatus.SELECT);
		}
		
		public void ClickOnPlay ()
		{
				SetStatus (MenuStatus.SELECT);
				// Same ordering as the store: SELECT is set first so that ShowPlayer's loop runs.
				StartCoroutine (ShowPlayer ());
		}
		
		public void ClickOnStart ()
		{
				SetStatus (MenuStatus.LOADING);
				
				// Loading waits before it loads the scene, so the settings below are saved in the
				// same frame.
				StartCoroutine (Loading ());
				
				SaveSettings ();
		}
		
		public void ClickOnFacebook ()
		{
			Application.OpenURL("fb://page/100000000000000");

		}
		
		public void ClickOnTwitter ()
		{
			Application.OpenURL("twitter:///user?screen_name=example_user");
			
		}
		
		public void ClickOnExit ()
		{
				SaveSettings ();
				Application.Quit ();
		}
		
		/// <summary>
		/// In SELECT, this steps forward through characters 0 to 5 and wraps around: from 5 it goes
		/// to 0 at price 0, from 2 it goes to 3 at secondCharacterPrice. In STORE it always selects
		/// the shield, so Next and Prev switch between the only two items.
		/// </summary>
		public void ClickOnNext ()
		{
				if (status == MenuStatus.SELECT) {
						cur_player++;
						
						if (cur_player > 5)
						{
								cur_player = 0;
						}
						
						if (cur_player == 0)
						{
								cur_price = 0;
						}
						else
						{
								cur_price = secondCharacterPrice;
						}
				} else if (status == MenuStatus.STORE) {
						cur_item = "shield";
						cur_price = shieldPrice;
				}
		}
		
		/// <summary>
		/// Mirror of ClickOnNext: the index wraps from 0 to 5, and in STORE Prev selects the
		/// magnet.
		/// </summary>
		public void ClickOnPrev ()
		{
				if (status == MenuStatus.SELECT) {
						cur_player--;
						
						if (cur_player < 0)
						{
								cur_player = 5;
						}

						if (cur_player == 0)
						{
								cur_price = 0;
						}
						else
						{
								cur_price = secondCharacterPrice;
						}
				} else if (status == MenuStatus.STORE) {
						cur_item = "magnet";
						
						cur_price = magnetPrice;
				}
		}
		
		/// <summary>
		/// The balance is read again before the deduction. For example, 1200 coins and a price of
		/// 500 leave 700. In SELECT, buying sets buy_player_N, and ShowPlayer then shows Start
		/// instead of Buy. In STORE, buying sets time_&lt;item&gt; to 20, and any value other than
		/// 10 makes ShowItem show the Upgraded button.
		/// </summary>
		public void ClickOnBuy ()
		{
				if (status == MenuStatus.SELECT) {
						if (PlayerPrefs.GetInt ("total_coin", 0) < cur_price)
								return;
								
						PlayerPrefs.SetInt ("buy_player_" + cur_player, 1);
				} else if (status == MenuStatus.STORE) {
						if (PlayerPrefs.GetInt ("total_coin", 0) < cur_price)
								return;
						
						PlayerPrefs.SetInt ("time_" + cur_item, 20);
				}

				PlayerPrefs.SetInt ("total_coin", PlayerPrefs.GetInt ("total_coin") - cur_price);
		}

		IEnumerator ShowPlayer ()
		{
				// Starts on the character saved at the end of the last SELECT visit. When status
				// changes, the loop ends and the choice is saved again.
				cur_player = PlayerPrefs.GetInt ("cur_player", 0);
				cur_price = cur_player == 0 ? 0 : secondCharacterPrice;
				
				tarPlayer = GameObject.Find ("Characters/Player_0").transform;
				
				while (status == MenuStatus.SELECT) {
						Vector3 camPos = Camera.main.transform.position;
						tarPlayer = GameObject.Find ("Characters/Player_" + cur_player).transform;
						// Only x follows the character, so the camera slides sideways along the
						// row of Player_0 to Player_5 objects.
						Camera.main.transform.position = new Vector3 (tarPlayer.position.x, camPos.y, camPos.z);
						
						Debug.Log (">>> position 1");
						// Waits one frame per pass, so the labels and buttons refresh every frame
						// and see changes from ClickOnNext, ClickOnPrev and ClickOnBuy.
						yield return 0;
						
						FindUIObject ("Panel_Select/Label_Total").GetComponent<UILabel> ().text = "Total Coins : " + PlayerPrefs.GetInt ("total_coin");
						FindUIObject ("Panel_Select/Label_Price").GetComponent<UILabel> ().text = "Coins Required: " + cur_price;
						
						// Character 0 is always playable. Any other character shows Buy until its
						// buy_player_N flag is 1. FindUIObject uses Transform.Find, which still
						// reaches a button that was deactivated here.
						if (PlayerPrefs.GetInt ("buy_player_" + cur_player, 0) == 0 && cur_player != 0) {
								FindUIObject ("Panel_Select/Button_Start").SetActive (false);
							FindUIObject ("Panel_Select/Button_Buy").SetActive (true);
						} else {
							FindUIObject ("Panel_Select/Button_Start").SetActive (true);
							FindUIObject ("Panel_Select/Button_Buy").SetActive (false);
						}
				}
				
				PlayerPrefs.SetInt ("cur_player", cur_player);
		}
		
		/// <summary>
		/// Always opens on the magnet. The camera is placed at the fixed menu position, and the
		/// camera and the item turn to face each other on every frame.
		/// </summary>
		IEnumerator ShowItem ()
		{
				cur_item = "magnet";
				cur_price = magnetPrice;
				tarItem = GameObject.Find ("Items/Item_" + cur_item).transform;
				
				while (status == MenuStatus.STORE) {
						Camera.main.transform.position = new Vector3 (0, 0, -17);
						Camera.main.transform.LookAt(tarItem);
						tarItem.LookAt(Camera.main.transform);
						
						yield return 0;
						
						// Looked up again after each frame, because Next and Prev change cur_item
						// between magnet and shield.
						tarItem = GameObject.Find ("Items/Item_" + cur_item).transform;
						
						FindUIObject ("Panel_Store/Label_Total").GetComponent<UILabel> ().text = "Total Coins : " + PlayerPrefs.GetInt ("total_coin");
						FindUIObject ("Panel_Store/Label_Price").GetComponent<UILabel> ().text = cur_item + "\nCoins Required : " + cur_price;
						// A missing time_ key counts as 10, which shows the Upgrade button.
						if (PlayerPrefs.GetInt ("time_" + cur_item, 10) == 10) {
								FindUIObject ("Panel_Store/Button_Upgrade").SetActive (true);
								FindUIObject ("Panel_Store/Button_Upgraded").SetActive (false);
						} else {
								FindUIObject ("Panel_Store/Button_Upgraded").SetActive (true);
								FindUIObject ("Panel_Store/Button_Upgrade").SetActive (false);
						}
				}
		}
		
		void SaveSettings ()
		{
				PlayerPrefs.SetFloat ("volume-music", GameSetting.musVolume);
				
				PlayerPrefs.SetFloat ("volume-sound", GameSetting.sndVolume);
		}

		void LoadSettings ()
		{
				// Without stored values, both volumes default to 1.
				GameSetting.musVolume = PlayerPrefs.GetFloat ("volume-music", 1);
				
				GameSetting.sndVolume = PlayerPrefs.GetFloat ("volume-sound", 1);
				
				
				// Only active objects are returned, so buttons in inactive objects keep their old
				// volume.
				UIButtonSound[] btns = (UIButtonSound[])FindObjectsOfType (typeof(UIButtonSound));
				for (int i = 0; i < btns.Length; i++) {
						btns [i].volume = GameSetting.sndVolume;
				}
		}
		
		/// <summary>
		/// Only the label that matches tip gets its text. The scene load starts after three seconds
		/// of scaled time, which SetStatus(START) set to normal speed.
		/// </summary>
		IEnumerator Loading ()
		{
				if (tip == 1)
				{
						tip1.text="Tip: You can change difficulty\nlevel from Settings";
				}
				else if (tip == 2)
				{
						tip2.text="Tip: Real time shadows can be\nturned on from Settings";
				}
				else if (tip == 3)
				{
						tip3.text="Tip: Signin with your Google+ account to\naccess public Leaderboards";
				}
				else if (tip == 4)
				{
						tip4.text="Tip: Collecting Coin packets increases\nscore multiplier";
				}
				else if (tip == 5)
				{
						tip5.text="Tip: Sigin in with Google+ to unlock\ncool achievements";
				}
				else if (tip == 6)
				{
						tip6.text="Tips: Collect cricket bats and use them to\ncheat death";
				}

				yield return new WaitForSeconds (3.0f);
				
				Application.LoadLevelAsync ("_game");
		}
		
		/// <summary>
		/// Switches status after a delay, so a panel change can wait for an effect.
		/// </summary>
		IEnumerator SetStatusDelay (MenuStatus st, float duration)
		{
				yield return new WaitForSeconds (duration);
				
				SetStatus (st);
		}

		public void OnSliderMusic (float stepValue)
		{
				Debug.Log ("val : " + stepValue);
				// A step value of exactly 1 is ignored, so the stored volume keeps its previous
				// value.
				if (stepValue == 1)
						return;
						
				GameSetting.musVolume = stepValue;
		}

		public void OnSliderSound (float stepValue)
		{
				// As with music, a value of exactly 1 is ignored. Any other value is copied to
				// every active UIButtonSound.
				if (stepValue == 1)
						return;
						
				GameSetting.sndVolume = stepValue;
				
				UIButtonSound[] btns = (UIButtonSound[])FindObjectsOfType (typeof(UIButtonSound));
				for (int i = 0; i < btns.Length; i++) {
						btns [i].volume = GameSetting.sndVolume;
				}
		}
		
		public void SetStatus (MenuStatus st)
		{
				// Panels are moved rather than deactivated, so GameObject.Find and
				// FindObjectsOfType, which skip inactive objects, can still reach them. Only the
				// panel named in the switch returns to the origin.
				UIPanel[] panels = (UIPanel[])FindObjectsOfType (typeof(UIPanel));
				for (int i = 0; i < panels.Length; i++) {
						panels [i].transform.localPosition = Vector3.right * 1000;
				}
				
				status = st;
				
				switch (status) {
				case MenuStatus.START:
					// START also resets the camera position and rotation and the time scale, which
					// ShowPlayer, ShowItem and a paused game may have changed.
					Camera.main.transform.position = new Vector3(0,0,-17);
					Debug.Log(">>> position 2");
						ShowPanel ("Panel_Start");
						
						Camera.main.transform.rotation = Quaternion.identity;
						
						Time.timeScale = 1;
						
						break;

				case MenuStatus.SETTING:
						ShowPanel ("Panel_Setting");
					
							UISlider sdm = FindUIObject ("Panel_Setting/Slider_Music").GetComponent<UISlider> ();
							UISlider sds = FindUIObject ("Panel_Setting/Slider_Sound").GetComponent<UISlider> ();
							// Moves the sliders to the current volumes when the panel opens.
							sdm.sliderValue = GameSetting.musVolume;
							sds.sliderValue = GameSetting.sndVolume;
						
						break;

				case MenuStatus.SCORE:					
						ShowPanel ("Panel_Score");
				
							UILabel lblscore = FindUIObject ("Panel_Score/Label_Score").GetComponent<UILabel> ();
							lblscore.text = string.Empty;
							// Builds five lines from high_score_0 to high_score_4, numbered 1 to
							// 5. Missing scores show as 0.
							for (int i = 0; i < 5; i ++) {
									lblscore.text += i + 1 + ".          " + PlayerPrefs.GetInt ("high_score_" + i, 0) + "\n";
							}
				
						break;

				case MenuStatus.STORE:
						ShowPanel ("Panel_Store");
						break;

				case MenuStatus.CREDITS:
						ShowPanel ("Panel_Credits");
						break;
						
				case MenuStatus.SELECT:
						ShowPanel ("Panel_Select");
						break;
				
				case MenuStatus.LOADING:
						ShowPanel ("Panel_Loading");
						break;
				
				case MenuStatus.OVER:
							ShowPanel("Panel_Over");
							foreach (UISprite r in FindUIObject("Panel_Over").GetComponentsInChildren<UISprite>())
							{
								// The background sprite is skipped; every other sprite is hidden, so only
								// the reason's sprite below shows.
								if (r.name == "Sprite_Back") continue;
								r.enabled = false;
							}
					
							// The sprite is chosen by the stored reason: a reason of 2 shows
							// Sprite_Over_2.
							UISprite sprite = FindUIObject ("Panel_Over/Sprite_Over_" + PlayerPrefs.GetInt ("game_over_reason")).GetComponent<UISprite> ();
							sprite.enabled = true;
							UILabel lblscore1, lblcoin, lbldistance, lblbats;
				
							lblscore1 = FindUIObject ("Panel_Over/Label_Score").GetComponent<UILabel> ();
							lblcoin = FindUIObject ("Panel_Over/Label_Coin").GetComponent<UILabel> ();
							lbldistance = FindUIObject ("Panel_Over/Label_Distance").GetComponent<UILabel> ();
							lblbats = FindUIObject ("Panel_Over/Label_Bats").GetComponent<UILabel> ();
				
				
							lblscore1.text = "Score : " + PlayerPrefs.GetInt ("cur_score", 0);
							lbldistance.text = "Distance : " + PlayerPrefs.GetInt ("Distance", 0) + " Meters";
							lblcoin.text = "Coin collected : " + PlayerPrefs.GetInt ("cur_coin", 0);
							lblbats.text = "Bats Collected: " + PlayerPrefs.GetInt("CurBats");
				


							// Cleared after display, so the next time the menu starts it skips the
							// summary.
							PlayerPrefs.SetInt("game_over_reason", 0);
				
					break;
				}
		}
		
		void ShareToTwitter ()
		{
				// The share text embeds cur_score. Each part is escaped so that spaces and the "#"
				// are kept in the query string.
				Application.OpenURL (TWITTER_ADDRESS +
		                 	 "?text=" + WWW.EscapeURL ("I scored " + PlayerPrefs.GetInt ("cur_score", 0) + " points in #PathanRun game. Get it on your Android device: http://download.example/app") +
		                 	 "&lang=" + WWW.EscapeURL (TWEET_LANGUAGE));
		}
    
		void ShareToFacebook ()
		{
				// Builds a feed dialog address from app_id, link, name, caption, description,
				// picture and redirect_uri query values, each escaped except the app id.
				Application.OpenURL (FACEBOOK_URL + 
		                 		"?app_id=" + FACEBOOK_APP_ID +        
		                 		"&link=" + WWW.EscapeURL("http://download.example/app") +         
		                 		"&name=" + WWW.EscapeURL("Pathan Run for Android") +
		                 		"&caption=" + WWW.EscapeURL("Scored " + PlayerPrefs.GetInt("cur_score", 0) + " points") +
		                 		"&description=" + WWW.EscapeURL("Play Pathan run") +
		                 		"&picture=" + WWW.EscapeURL("http://images.example/share.png") +
		                 		"&redirect_uri=" + WWW.EscapeURL ("http://www.facebook.com/"));
		}
		
		/// <summary>
		/// Unlike SetStatus, this deactivates the panels. After that, FindUIPanel can no longer
		/// reach them through GameObject.Find.
		/// </summary>
		void HidePanels ()
		{
				UIPanel[] panels = (UIPanel[])FindObjectsOfType (typeof(UIPanel));
				for (int i = 0; i < panels.Length; i++) {
						InactiveObj (panels [i].gameObject);
				}
		}
		
		public UIPanel FindUIPanel (string path)
		{
				// The path is under the UI root anchor. GameObject.Find only matches active
				// objects, so the panel must be active.
				return GameObject.Find ("UI Root (2D)/Camera/Anchor/" + path).GetComponent<UIPanel> ();
		}

		public GameObject FindUIObject (string objName)
		{
				// Only the anchor has to be active. Transform.Find also returns inactive children,
				// which is why buttons hidden with SetActive(false) can be found again.
				return GameObject.Find ("UI Root (2D)/Camera/Anchor").transform.Find (objName).gameObject;
		}
		
		void ActiveObj (GameObject obj)
		{
				obj.SetActive (true);
		}
    
		void InactiveObj (GameObject obj)
		{
				obj.SetActive (false);
		}
		
		void ShowPanel (string path)
		{
				ShowPanel (FindUIPanel (path));
		}
		
		void HidePanel (string path)
		{
				HidePanel (FindUIPanel (path));
		}
		
		void ShowPanel (UIPanel panel)
		{
				panel.transform.localPosition = Vector3.zero;
		}
		
		void HidePanel (UIPanel panel)
		{
				// Moves the panel 1000 units to the right, the same off-screen spot that SetStatus
				// uses.
				panel.transform.localPosition = Vector3.right * 1000;
		}
}
