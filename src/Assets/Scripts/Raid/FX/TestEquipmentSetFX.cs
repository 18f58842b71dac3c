/*
 * Resets the inspector Play flag to false on the next frame it is set.
 */
using UnityEngine;
using MelroLor;

public class TestEquipmentSetFX : MonoBehaviour
{
	public EModifierType Modifier;
	public bool			 Play;
	
	void Update () 
	{
		if(Play)
		{		
			Play = false;
		}
	}
}
