/*
 * Login screen that collects a player id and server address, saves them and starts the game. The
 * Start buttons copy the fields into PlayerPrefs and the ConfigHolder, then load the Adventure
 * scene. Fields are prefilled from saved prefs, with the first configured network as the fallback.
 */
using UnityEngine;
using System.Text;
using MelroLor;

public class ServerSelect : MonoBehaviour
{
	public UIInput PlayerId;
	public UIInput ServerIp;
	public UIInput ServerPort;
	public UIButton StartButton;
	public UIButton StartNoTutorialButton;
	public ConfigHolder configHolder;
	
	
	// Use this for initialization
	void Start ()
	{
		// int.Parse throws on text that isn't a number; Update keeps StartButton disabled until
		// both numeric fields parse.
		UIEventListener.VoidDelegate start = (go) => {
			PlayerPrefs.SetString("serverIP", ServerIp.value);
			PlayerPrefs.SetInt("serverPort", int.Parse(ServerPort.value));
			
			configHolder.PlayerId = int.Parse(PlayerId.value);
			configHolder.ServerIp = ServerIp.value;
			configHolder.ServerPort = int.Parse(ServerPort.value);
			
			Application.LoadLevel("Adventure");
		};
		UIEventListener.Get(StartButton.gameObject).onClick += start;
		// The flag is set before the shared handler runs, so the ConfigHolder already carries it
		// when the scene loads.
		UIEventListener.Get(StartNoTutorialButton.gameObject).onClick += (go) => 
		{
			configHolder.SkipTutorial = true;
			start(go);
		};
		
		// Default values
		{
			NetConfigDictionary networks = ApplicationConfig.Instance.Networks;
			// The defaults come from whichever entry the dictionary enumerates first, so this
			// needs at least one configured network.
			var e = networks.GetEnumerator();
			e.MoveNext();
			var defaultValues = e.Current.Value;
		
			// When no id has been saved the field shows -1.
			PlayerId.value = PlayerPrefs.GetInt("userid", -1).ToString();
			ServerIp.value = PlayerPrefs.GetString("serverIP", defaultValues.Ip);
			ServerPort.value = PlayerPrefs.GetInt("serverPort", defaultValues.Port).ToString();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
		int playerId; int serverPort;
		StartButton.isEnabled = int.TryParse(PlayerId.value, out playerId) &&
			int.TryParse(ServerPort.value, out serverPort);
	}
}
