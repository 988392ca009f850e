/*
 * Fills nine labels once at start with lifetime counters read from PlayerPrefs, each shown as 0
 * when its key is missing.
 */
using UnityEngine;

public class Statistics : MonoBehaviour{
		
	public UILabel highestscore;
	public UILabel fire;
	public UILabel chaarpai;
	public UILabel zombies;
	public UILabel gutter;
	public UILabel totalgames;
	public UILabel totalcoins;
	public UILabel totalbats;
	public UILabel longestDist;
	
	void Start(){
		highestscore.text = "Highest Score: " + PlayerPrefs.GetInt("HighScore");
		fire.text = "Deaths by Fire: " + PlayerPrefs.GetInt("FireDeaths");
		totalgames.text = "Total Games: "+ PlayerPrefs.GetInt("TotalGames");
		totalcoins.text = "Total Coins: "+ PlayerPrefs.GetInt("total_coin");
		totalbats.text = "Total Bats: "+ PlayerPrefs.GetInt ("BatsCollected");
		gutter.text = "Deaths by Gutter: " + PlayerPrefs.GetInt("GutterDeaths");
		chaarpai.text = "Deaths by Chaarpai: " + PlayerPrefs.GetInt("ChaarpaiDeaths");
		zombies.text = "Deaths by Zombies: " + PlayerPrefs.GetInt("zombieDeaths");
		longestDist.text = "Longest Distance: "+PlayerPrefs.GetInt("LongestDistance") + " m";

	}
	
	void Update () {
		
	}
}
