/*
 * Keeps one application controller alive across scenes. Awake makes the first instance the
 * singleton, starts analytics and spawns a curves library prefab. Start loads localized strings,
 * sets the frame rate and finds the UI stack manager that later popups use. Pausing schedules
 * object notifications, and resuming resyncs time and opens a short window in which a connection
 * failure reconnects without asking. Failures outside that window become a popup with a reconnect
 * button, and a protocol version mismatch becomes a popup whose button opens a store page and
 * quits. BlendingModifier fades a material colour's alpha as the camera zooms.
 */
using UnityEngine;
using System;
using System.IO;
using MelroLor;
using MelroLor.Shared.API;

public class ApplicationManager : MonoBehaviour
{
	UIStackManager uiManager;


	public AnalyticsApi AnalyticsApi;

	public bool ClearUserPrefs = false;

	public EGameState GameState;


	public bool enableDebugFX;

	long pauseReturnTimeout;

	public bool DisconnectedByNet = false;

	public int FrameRate = 60;

	[NonSerialized]
	public bool FirstConnection = true;


	// static members
	private static ApplicationManager instance = null;
	public static ApplicationManager Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		// A second copy destroys its own game object, and the check below then skips the prefab,
		// so the prefab is spawned only once.
		if (null == instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			ApplicationStarted();
		} else if (instance != this) {
			Destroy(gameObject);
		}

		if (instance == this) DontDestroyOnLoad(GameObject.Instantiate(Resources.Load("Prefabs/Farm/FX/CurvesLibrary", typeof(GameObject))));
	}

	public void ApplicationStarted() {
		AnalyticsApi = new AnalyticsApi();
		AnalyticsApi.Init();
	}

	void LogActivatedNotificationAndResetBadge() {
	}

	void Start() {

		using (TextReader configReader = ConfigFilesManager.GetConfigReader(@"Configs/strings.xml"))
		{
			LocalizedStrings.Instance.InitFromXML(configReader);
		}

		Application.targetFrameRate = FrameRate;

		Initialize();
		
		if (GameState == EGameState.UNDEFINED) {
			LoadingScreen.ShowAtStart(MelroLor.Tips.Instance.GetTip());
			GameState = EGameState.Farm;
		}
		LogActivatedNotificationAndResetBadge();
	}

	public static EDeviceType DeviceType {
		get {
			float diagonalInches = DiagonalInches;
			// More than 6 inches of diagonal counts as a tablet; for example, 1080 x 1920 at 440
			// dpi gives about 5.0 inches, which is a phone.
			if (diagonalInches > 6f) {
				return EDeviceType.Tablet;
			}
			return EDeviceType.Phone;
		}
	}

	public static float DiagonalInches {
		get {
			float dpi = Screen.dpi;
			// Screen.dpi is 0 when unknown. With the fallback of 85, a 1920 x 1080 screen works
			// out to about 25.9 inches and is reported as a tablet.
			if (dpi < 0.1f) {
				// "Untested device dpi is unknown. Defaulting to 2nd gen iPhone."
				dpi = 85f;
			}
			return new Vector2(Screen.width / dpi, Screen.height / dpi).magnitude;
		}
	}

	public void Initialize() {

		uiManager = FindObjectOfType<UIStackManager>();

	}

	void OnLevelWasLoaded(int level) {
		// A scene change replaces the UI, so the cached UIStackManager has to be looked up again.
		Initialize();

	}

	// Update is called once per frame
	void Update() {
		if (ClearUserPrefs) {
			PlayerPrefs.DeleteAll();
			ClearUserPrefs = false;
		}
	}

	public void OnApplicationPause(bool paused) {
		if (paused) {
			if (null != FarmClient.Instance) {
				FarmClient.Instance.ScheduleObjectNotifications();
			}
		} else {
			MelroLor.TimeManager.ForceSetTime();
			// A failure within the next 5000 units of TimeManager time is treated as caused by the
			// pause.
			pauseReturnTimeout = TimeManager.CurrentUtcTime + 5000;
			LogActivatedNotificationAndResetBadge();
		}
	}

	public void OnDisconnect(string s) {
		OnFailedToConnectToServer(s);
	}

	public void OnFailedToConnectToServer(string s) {
		if (null == TransitionScreen.Instance) {
			LoadingScreen.Hide();
		} else {
			TransitionScreen.Hide();
		}

		Debug.LogError("message key : " + s);

		if (s.StartsWith("wrong_version")) {
			// The prefix is the string key and the rest of the message becomes argument 1. For
			// example, "wrong_version2" gives the key "wrong_version" and rows "2". Argument 0 is
			// the local protocol version, or "0" when there is no config.
			string award = s.Substring(0, "wrong_version".Length);
			string rows = s.Substring(award.Length);
			string localVersion = (ApplicationConfig.Instance != null) ? ApplicationConfig.Instance.ProtocolVersion : "0";
			string msg = string.Format(LocalizedStrings.Instance.GetString(award), localVersion, rows);
			Debug.LogError(msg);
			
			uiManager.ShowMessagePopup(msg, LocalizedStrings.Instance.GetString("update_now"), delegate() {
				// this will open the app page
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.talnedex.mazemash");
				Application.Quit();
			});
			return;
		}

		DisconnectedByNet = true;

		// The resume window is used up by a single silent reconnect; a zero timeout means no
		// window is open.
		if (pauseReturnTimeout > 0 && TimeManager.CurrentUtcTime < pauseReturnTimeout) {
			TransitionScreen.Show(
				delegate() {
					NetworkClient.Instance.ReconnectToFarm();
				}
			);
			pauseReturnTimeout = 0;
		} else {		
			string msg = LocalizedStrings.Instance.GetString(s);
			// Falls back to the raw key when no localized text exists.
			msg = string.IsNullOrEmpty (msg) ? s : msg;
			Debug.LogError(msg);

			uiManager.ShowMessagePopup(msg,
				LocalizedStrings.Instance.GetString("reconnect_button"), 
				delegate() {
					Debug.Log("Reconnecting to farm");

					TransitionScreen.Show(
						delegate() {
					NetworkClient.Instance.ReconnectToFarm();
				});
			});
		}
	}
}

public class BlendingModifier : MonoBehaviour {

	int propertyHash;

	public void Start() {

		propertyHash = Shader.PropertyToID("_InterpolationColor");

	}

	void Update() {

		float proportion = 0f;

		if (DraggableCamera.Instance is FarmCamera) {
			// Alpha grows as the camera zooms out. A farm camera at height 36 gives (36 - 12) / 48
			// = 0.5, and InverseLerp clamps the result to the range 0 to 1.
			proportion = Mathf.InverseLerp(12.0f, 60.0f, DraggableCamera.Instance.TrackedCamera.transform.position.y);
		} else {
			proportion = Mathf.InverseLerp(5.0f, 20.0f, DraggableCamera.Instance.TrackedCamera.orthographicSize);
		}


		renderer.material.SetColor( propertyHash, new Color(1.0f, 1.0f, 1.0f, proportion));
	}


}
