/*
 * Holds the player id, server address and tutorial flag, and keeps them alive across scene loads.
 */
using UnityEngine;

public class ConfigHolder : MonoBehaviour
{
	public int PlayerId;
	public string ServerIp;
	public int ServerPort;
	
	public bool SkipTutorial = false;
	
	// Use this for initialization
	void Start ()
	{
		// Without this the values set on the server select screen would be lost when the next
		// scene loads.
		DontDestroyOnLoad(this);
	}
}
