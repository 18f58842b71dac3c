/*
 * Runs a settings window. On Start it caches the sound and localization singletons, draws the
 * music and sound toggles, wires click handlers for four buttons, and fills the version labels.
 * The toggle handlers flip a SoundManager flag before redrawing, so the sprite and label show the
 * new state. The feedback and social-page handlers first hide the enclosing window through a
 * parent UI manager, then hand a URL to the operating system.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using MelroLor;

public class SettingsController : MonoBehaviour
{
	#region Editor fields

	[SerializeField]
	private GameObject sendFeedbackButton;
	[SerializeField]
	private GameObject musicButton;
	[SerializeField]
	private GameObject soundButton;
	[SerializeField]
	private GameObject facebookButton;

	[SerializeField]
	private GameObject disabledMusicSprite;
	[SerializeField]
	private GameObject disabledSoundSprite;
	[SerializeField]
	private UILabel musicLabel;
	[SerializeField]
	private UILabel soundLabel;

	[SerializeField]
	private UILabel buildNumberLabel;
	[SerializeField]
	private UILabel configBuildNumberLabel;

	#endregion

	private SoundManager soundManager;
	private LocalizedStrings localizer;

	private void Start()
	{
		// Both singletons have to be cached here, because the Update calls below and every click
		// handler read them.
		soundManager = SoundManager.Instance;
		localizer = LocalizedStrings.Instance;

		UpdateMusicUI ();
		UpdateSoundUI ();

		UIEventListener.Get (musicButton).onClick += delegate(GameObject go) {
			// The flag is flipped first so that UpdateMusicUI reads the new value.
			soundManager.MusicEnabled = !soundManager.MusicEnabled;
			UpdateMusicUI();
		};

		UIEventListener.Get (soundButton).onClick += delegate(GameObject go) {
			soundManager.FxEnabled = !soundManager.FxEnabled;
			UpdateSoundUI();
			soundManager.PlaySound("UI/button_click");
		};

		UIEventListener.Get (sendFeedbackButton).onClick += delegate(GameObject go) {
			SendEmail();
		};

		UIEventListener.Get (facebookButton).onClick += delegate(GameObject go) {
			OpenFacebookPage();
		};

		string version = ApplicationConfig.Instance.ProtocolVersion;
		buildNumberLabel.text = "v. "+version;

		string hash = ObjectsConfig.Instance.Version;
		if(!string.IsNullOrEmpty(hash))
		{
			// Example: a 40-character hash shows its first 8 characters followed by "..."; a hash
			// of 8 or fewer characters shows only "...".
			configBuildNumberLabel.text = string.Format("Config hash commit: {0}", (hash.Length > 8 ? hash.Remove (8) : String.Empty) + "...");
		}
	}

	private void UpdateMusicUI()
	{
		disabledMusicSprite.SetActive (!soundManager.MusicEnabled);
		// The on/off word is looked up with ELocale.None and inserted into the localized label
		// format; the sprite is active when music is off.
		musicLabel.text = localizer.GetFormatString("music_label", localizer.GetString(soundManager.MusicEnabled ? "on" : "off", LocalizedStrings.ELocale.None));
	}

	private void UpdateSoundUI()
	{
		disabledSoundSprite.SetActive (!soundManager.FxEnabled);
		soundLabel.text = localizer.GetFormatString("sound_label", localizer.GetString(soundManager.FxEnabled ? "on" : "off", LocalizedStrings.ELocale.None));
	}

	private void SendEmail()
	{
		CloseCurrentDialog ();

		string email = "support@talnedex.com";
		string subject = "Feedback for " + ApplicationConfig.Instance.Name;

		// The block appends device, locale and build details below two blank lines, leaving space
		// at the top of the message for the user's own text.
		string body = "\n\n---DO NOT DELETE PLEASE!---"
			+ "\nUTC Time: " + DateTime.UtcNow
			+ "\nGame: " + ApplicationConfig.Instance.Name
			+ "\nVersion: " + ApplicationConfig.Instance.ProtocolVersion
			+ "\nID: " + SystemInfo.deviceUniqueIdentifier
			+ "\nLanguage: " + LocalizedStrings.Instance.CurrentLocale.ToString()
			+ "\nDevice Type: " + SystemInfo.deviceModel
			+ "\nOS Version: " + SystemInfo.operatingSystem
			+ "\n--------------------------------------------";

		// EscapeURL encodes spaces as "+", which mailto URIs do not read as spaces, so each "+" is
		// replaced with %20.
		string escapedSubject = WWW.EscapeURL (subject).Replace ("+", "%20");
		string escapedBody = WWW.EscapeURL (body).Replace ("+", "%20");

		Application.OpenURL ("mailto:" + email + "?subject=" + escapedSubject + "&body=" + escapedBody);
	}

	private void OpenFacebookPage()
	{
		CloseCurrentDialog ();
		// The app scheme is tried first; if OpenURL returns within one second of real time, the
		// web page is opened as well.
		float timeBeforeOpening = Time.realtimeSinceStartup;
		Application.OpenURL ("fb://profile/YOUR_FACEBOOK_PAGE_ID");

		if (Time.realtimeSinceStartup - timeBeforeOpening <= 1f) // 1 second
		{
			Application.OpenURL ("https://www.facebook.com/your-game-page");
		}
	}

	private void CloseCurrentDialog()
	{
		// Expects a RogueUIManager among this object's parents and asks it to hide this window.
		NGUITools.FindInParents<RogueUIManager>(this.gameObject).HideWindow(this.gameObject);
	}
}
