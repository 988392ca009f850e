/*
 * Shows a tutorial once: the first start freezes time and sets firstRun, and GotitButton unfreezes
 * it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour{
		
	public GameObject tutorialObject;
	void Start(){
		if(PlayerPrefs.GetInt("firstRun") == 0)
		{
			Time.timeScale = 0;
			tutorialObject.SetActive(true);
			PlayerPrefs.SetInt("firstRun", 1);
		}
		else
		{
			tutorialObject.SetActive(false);
		}
	}
	
	void GotitButton(){
		Time.timeScale = 1;
		tutorialObject.SetActive(false);	
	}
}
