/*
 * Saves the shadow setting in the Shadows pref: areOn when activated, areOff otherwise.
 */
using UnityEngine;

public class CheckboxShadow : MonoBehaviour {

	void Start()
	{
		
	}
	
	void OnActivate( bool isActive = false )
	{
		if( isActive )
		{
			print( "Shadows enabled" );
			PlayerPrefs.SetString("Shadows", "areOn");
		}
		else
		{
			PlayerPrefs.SetString("Shadows", "areOff");
			print( "Shadows disabled" );
		}
	}
	
	void Update()
	{
		
	}
}
