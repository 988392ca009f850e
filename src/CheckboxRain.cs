/*
 * Saves the rain setting in the Rain pref: isOn when activated, isOff otherwise.
 */
using UnityEngine;

public class CheckboxRain : MonoBehaviour {

	void Start()
	{
		
	}
	
	void OnActivate( bool isActive = false )
	{
		if( isActive )
		{
			print( "Rainy weather enabled" );
			PlayerPrefs.SetString("Rain", "isOn");
		}
		else
		{
			PlayerPrefs.SetString("Rain", "isOff");
			print( "Rainy weather disabled" );
		}
	}
	
	void Update()
	{
		
	}
}
