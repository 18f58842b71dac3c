/*
 * Finds the HUD's resource progress bars by child name and binds each one to its resource in the
 * network client's context. Paper, paint, HP and XP use slider binders; gold and medals use label
 * text that is refreshed when the value changes. The health bar depends on the mode: in farm it
 * gets a live farm health bar, inside a matching popup it shows a full bar labelled with max HP,
 * and otherwise it gets a player health bar. In raids the same fill runs again whenever the raid
 * client resets its context. Start also wires the add-premium button to open the treasure menu.
 */
using UnityEngine;
using MelroLor;

public class ResourcesSlidersController : MonoBehaviour {
	private ATProgressBar XPSlider;
	private UISprite xpHighlight;
	private ATProgressBar MedalsSlider;
	private ATProgressBar DefensiveResourceSlider;
	private ATProgressBar OffensiveResourceSlider;
	private ATProgressBar HealthSlider;
	private ATProgressBar PremiumSlider;
	private GameObject addPremiumButton;
	
	void Start () {
		FillAndSubscribeResourcesControls();
		
		if (ApplicationManager.Instance.GameState == EGameState.Raid) {
			RaidClient.Instance.OnContextReset += FillAndSubscribeResourcesControls;
		}

		var addButtonTransform = transform.FindChild("PremiumBar/AddPremiumButton");
		if (addButtonTransform != null)
		{
			addPremiumButton = addButtonTransform.gameObject;
			var uiManager = FindObjectOfType(typeof(UIStackManager)) as UIStackManager;
			// Any other window is hidden first, and the treasure menu is then requested from the
			// callback given to HideLastWindow instead of directly.
			UIEventListener.Get(addPremiumButton).onClick += go => {
				// with no window open the last overlay is the HUD (the first), which holds this button: it stays
				if (uiManager.GetCurrentWindow() == uiManager.Overlays.First.Value && addPremiumButton.transform.IsChildOf(uiManager.GetCurrentWindow().transform))
					uiManager.RequestAction(addPremiumButton, UIStackManager.EAction.TreasureMenu, false, true);
				else
				uiManager.HideLastWindow( (bool shown, AnimatedOverlay animOverlay) => uiManager.RequestAction(addPremiumButton, UIStackManager.EAction.TreasureMenu, false, true) );
			};
		}
	}
	
	public void AnimateResourceAcquisition(MelroLor.EResourceType resourceType) {
		// Only gold plays an effect, the overlay animation on the premium bar; other resource
		// types are ignored.
		if (resourceType == MelroLor.EResourceType.Gold) {
			PremiumSlider.GetComponentInChildren<AnimatedOverlay>().Show(null);
		}
	}
	
	/// <summary>
	/// Searches this object's children for a transform with the given name and returns its progress
	/// bar, or null when no such child exists.
	/// </summary>
	public ATProgressBar FindChildSlider(string name) {
		var progressBarTransform = TransformUtils.FindChildWithName(transform, name);
		if (progressBarTransform != null) {
			return progressBarTransform.GetComponent<ATProgressBar>();
		}
		return null;
	}
	
	public void FillAndSubscribeResourcesControls() {
		// Each bar is looked up only while its field is still null, so later fills reuse bars
		// already found; a bar that is not found is skipped with no error.
		if (DefensiveResourceSlider == null) {
			DefensiveResourceSlider = FindChildSlider("DefenciveProgressBar");
		}
		if (DefensiveResourceSlider != null) {
			DefensiveResourceSlider.gameObject.AddComponent<LabledSliderBinder>().BindWith(
				NetworkClient.Instance.Context.Resources[EResourceType.Paper]);
		}

		if (OffensiveResourceSlider == null) {
			OffensiveResourceSlider = FindChildSlider("OffenciveProgressBar");
		}
		if (OffensiveResourceSlider != null) {
			OffensiveResourceSlider.gameObject.AddComponent<LabledSliderBinder>().BindWith(
				NetworkClient.Instance.Context.Resources[EResourceType.Paint]);
		}

		if (HealthSlider == null) {
			HealthSlider = FindChildSlider("HealthProgressBar");
		}
		if (HealthSlider != null) {
			if (ApplicationManager.Instance.GameState == EGameState.Farm)
			{
				HealthSlider.gameObject.AddComponent<LabledSliderBinder>().BindWith(NetworkClient.Instance.Context.Resources[EResourceType.HP]);
				HealthSlider.gameObject.AddComponent<FarmPlayerHealthBar>();	
			}
			else
				if (HealthSlider.gameObject.GetComponentInParent<MatchingPopupController>() != null)
				{
					// Inside a matching popup the bar is static: full, labelled with the
					// character's max HP, and given no binder.
					HealthSlider.Value = 1;
					HealthSlider.LabelText = NetworkClient.Instance.Context.PlayerCharacter.MaxHp.ToString();
					
				}
				else
					HealthSlider.gameObject.AddComponent<PlayerHealthBar>();	
		}

		if (XPSlider == null) {
			XPSlider = FindChildSlider("XPProgressBar");

			if (XPSlider != null)
			{
				// The highlight is searched for only below the XP bar, and only on the first
				// lookup; it stays null if absent.
				var xpHighlightTransform = TransformUtils.FindChildWithName(XPSlider.transform, "XPHighlight");
				if (xpHighlightTransform != null)
				{
					xpHighlight = xpHighlightTransform.GetComponent<UISprite>();
				}
			}
		}
		if (XPSlider != null) {
			var xpResource = NetworkClient.Instance.Context.Resources[EResourceType.XP];
			// On the XP bar an existing binder is reused rather than a new one added.
			var labeledSlider = XPSlider.GetComponent<LabledSliderBinder>();
			if (labeledSlider == null)
			{
				labeledSlider = XPSlider.gameObject.AddComponent<LabledSliderBinder>();
			}
			labeledSlider.BindWith(xpResource);
			// Both value and maximum changes re-check the highlight, since either can make XP full
			// or not full.
			xpResource.OnValueChanged += HandleXPBarChange;
			xpResource.OnMaxChanged += HandleXPBarChange;

			if (xpHighlight != null)
			{
				xpHighlight.gameObject.SetActive(xpResource.MaxValue == xpResource.CurValue);
			}
		}

		
		if (PremiumSlider == null) {
			PremiumSlider = FindChildSlider("PremiumProgressBar");
		}
		if (PremiumSlider != null) {
			PremiumSlider.LabelText = Formatter.FormatIntWithSeparator(NetworkClient.Instance.Context.Resources[EResourceType.Gold].CurValue, " ");
			NetworkClient.Instance.Context.Resources[EResourceType.Gold].OnValueChanged += SetDataToGoldLabel;
		}
		
		if (MedalsSlider == null) {
			MedalsSlider = FindChildSlider("MedalsProgressBar");
		}
		
		if (MedalsSlider != null) {
			MedalsSlider.LabelText = Formatter.FormatIntWithSeparator(NetworkClient.Instance.Context.Resources[EResourceType.Medals].CurValue, " ");
			NetworkClient.Instance.Context.Resources[EResourceType.Medals].OnValueChanged += SetDataToRatingLabel;
		}
	}
	
	private void SetDataToGoldLabel(int curvalue, int oldValue) {
		PremiumSlider.LabelText = Formatter.FormatIntWithSeparator(curvalue, " ");
	}
	
	private void SetDataToRatingLabel(int curvalue, int oldValue) {
		MedalsSlider.LabelText = Formatter.FormatIntWithSeparator(curvalue, " ");
	}
	
	/// <summary>
	/// Removes the gold and medal handlers through the farm client and the reset handler from the
	/// raid client, each only if that client instance exists.
	/// </summary>
	void OnDestroy() {
		if (FarmClient.Instance != null) {
			FarmClient.Instance.Context.Resources[EResourceType.Gold].OnValueChanged -= SetDataToGoldLabel;
			FarmClient.Instance.Context.Resources[EResourceType.Medals].OnValueChanged -= SetDataToRatingLabel;
		}
		if (RaidClient.Instance != null) {
			RaidClient.Instance.OnContextReset -= FillAndSubscribeResourcesControls;
		}
	}

	/// <summary>
	/// Ignores the values passed in and rereads the XP resource, so one handler serves both value
	/// and max change events.
	/// </summary>
	private void HandleXPBarChange(int newValue, int oldValue) {
		var xpResource = NetworkClient.Instance.Context.Resources[EResourceType.XP];

		if (xpHighlight != null)
		{
			xpHighlight.gameObject.SetActive(xpResource.CurValue == xpResource.MaxValue);
		}
	}
}
