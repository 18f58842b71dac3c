/*
 * Shows a confirmation popup that spends premium currency, counted as the Gold resource, to boost,
 * finish or unlock something. The opener calls SetDataToUI with a case. That call works out
 * gemsAmount, may store the process being finished and fills the labels. The opener also assigns
 * OnSpendAction, which the spend button runs when the player can pay. Start then polls any stored
 * process and closes the popup once that process completes on its own. Awake and OnDestroy send a
 * matching pair of popup events to a RogueUIManager, when the scene's UIStackManager is one.
 */
using System.Collections;
using UnityEngine;
using System;
using MelroLor;

public class SpendGemsPopup : MonoBehaviour {

	public enum EPopupType
	{
		Boost,
		FinishNowResearch,
		FinishNowProduction,
		FinishUpgradeNow,
		FinishPlayerUpgradeNow,
		UnlockSlot
	}

	/// <summary>
	/// At most one of these two fields is set, depending on the case; when both are null, Start has
	/// nothing to wait for.
	/// </summary>
	private LastingProcess lastingProcess;
	private ProcessVariableProducts processVariableProducts;

	private int gemsAmount;
	private UIButton spendButton;
	private UILabel amountLabel;
	private UILabel explanationLabel;

	private UIStackManager uiManager;
	/// <summary>
	/// Cleared after the first hide, so the click handler and Start's polling loop do not both hide
	/// the window.
	/// </summary>
	private bool shouldHide = true;

	private void Awake () {
		uiManager = FindObjectOfType<UIStackManager>();
		if (uiManager is RogueUIManager) {
			(uiManager as RogueUIManager).RaiseShowPopupEvent(true);
		}

		spendButton = transform.FindChild("SpendButton").GetComponent<UIButton> ();
		amountLabel = spendButton.transform.FindChild ("AmountLabel").GetComponent<UILabel> ();
		explanationLabel = transform.FindChild ("ExplanationLabel").GetComponent<UILabel> ();

		UIEventListener.Get(spendButton.gameObject).onClick += delegate(GameObject go) {
			if(shouldHide)
			{
				// The popup is hidden before the balance check, so it is already closed when the
				// shortage popup appears or the action runs.
				uiManager.HideWindow(gameObject);
				shouldHide = false;
			}

			// The Gold resource is cast to int and compared with the price; an equal balance is
			// enough to spend.
			if((int)FarmClient.Instance.Context.Resources[EResourceType.Gold] >= gemsAmount)
			{
				OnSpendAction();
			}
			else
			{
				uiManager.ShowLackOfPremiumResPopup(gemsAmount);
			}
		};
	}

	/// <summary>
	/// Runs as a coroutine. It sees a process only if SetDataToUI has already stored one by the
	/// time Start runs.
	/// </summary>
	private IEnumerator Start()
	{
		if(processVariableProducts != null || lastingProcess != null)
		{
			// Keeps waiting while production is still running or the lasting process has not
			// finished, checking every 0.2 s of scaled game time.
			while( (processVariableProducts != null && processVariableProducts.IsProducing()) ||
			       (lastingProcess != null && !lastingProcess.IsFinished()) )
			{
				yield return new WaitForSeconds(0.2f);
			}

			if(shouldHide)
			{
				uiManager.HideWindow(gameObject);
				shouldHide = false;
			}
		}
	}

	public void SetDataToUI(EPopupType popupType) {
		switch (popupType) {
		case EPopupType.Boost:
			// Reads the selected object's state as a RoomGeneratorState; the boost price and
			// duration come from that state.
			RoomGeneratorState time = TownManager.Instance.SelectedDungeonObject.StateOfObject as RoomGeneratorState;
			EResourceType resourceType = time.Resource;
			uint boostTime = time.ObjectInfo.ProductionBoostDuration;
			gemsAmount = time.BoostProductionCost ();
			SetBoostPopupUI (resourceType, boostTime);
			break;
		case EPopupType.FinishNowProduction:
			// Stored so that Start can close the popup when the production queue finishes.
			processVariableProducts = TownManager.Instance.SkillFactory.StateOfObject.ProductionProcess;
			// The price is derived from the full remaining queue duration.
			gemsAmount = ConversionUtils.ConvertTimeToPremium (processVariableProducts.GetQueueDuration ());
			SetFinishNowProductionPopupUI ();
			break;
		case EPopupType.FinishNowResearch:
			LaboratoryState laboratoryState = TownManager.Instance.Laboratory.StateOfObject;
			lastingProcess = laboratoryState.ResearchProcess;
			// TimeLeft is truncated to int before it is converted into a price.
			gemsAmount = ConversionUtils.ConvertTimeToPremium ((int)lastingProcess.GetProgress ().TimeLeft);
			EResearchType researchType = laboratoryState.ResearchingType;
			string name = MelroLor.ObjectsConfig.Instance.GetObjectInfo (researchType).GetName ();
			SetFinishNowResearchPopupUI (name);
			break;
		case EPopupType.FinishUpgradeNow:
			DungeonObjectState objectState = TownManager.Instance.SelectedDungeonObject.StateOfObject;
			lastingProcess = objectState.UpgradeProcess;
			gemsAmount = ConversionUtils.ConvertTimeToPremium ((int)lastingProcess.GetProgress ().TimeLeft);
			// Level 0 means the object has not been built yet, so the text uses the "build"
			// wording instead of "upgrade".
			bool isConstruction = objectState.ObjectLevel == 0;
			SetFinishUpgradeNowPopupUI (objectState.ObjectInfo.GetName (), isConstruction);
			break;
		case EPopupType.FinishPlayerUpgradeNow:
			PlayerCharacterState playerState = FarmClient.Instance.Context.PlayerCharacter;
			string playerName = playerState.ObjectInfo.GetName();
			lastingProcess = playerState.UpgradeProcess;
			gemsAmount = ConversionUtils.ConvertTimeToPremium ((int)lastingProcess.GetProgress ().TimeLeft);
			// The player upgrade always uses the "upgrade" wording.
			SetFinishUpgradeNowPopupUI (playerName, false);
			break;
		case EPopupType.UnlockSlot:
			// MaxValue of the Slots resource is read as the current number of inventory slots.
			int currentInventory = FarmClient.Instance.Context.Resources[EResourceType.Slots].MaxValue;
			int futureInventory = currentInventory + 1;
			// The price is based on the slot count after unlocking: for example, a MaxValue of 10
			// prices slot 11.
			gemsAmount = ConversionUtils.ConvertInventoryCellToPremium (futureInventory);
			SetUnclokSlotPopupUI();
			break;
		default:
			break;
		}
	}

	private void SetUnclokSlotPopupUI()
	{
		explanationLabel.text = LocalizedStrings.Instance.GetFormatString ("unlock_inventory_slot_description", gemsAmount);
		amountLabel.text = gemsAmount.ToString();
	}

	private void SetFinishNowProductionPopupUI()
	{
		explanationLabel.text = LocalizedStrings.Instance.GetFormatString ("finish_brew_description", gemsAmount);
		amountLabel.text = gemsAmount.ToString();
	}

	private void SetFinishNowResearchPopupUI(string name)
	{
		explanationLabel.text = LocalizedStrings.Instance.GetFormatString ("finish_research_description", name, gemsAmount);
		amountLabel.text = gemsAmount.ToString();
	}

	private void SetFinishUpgradeNowPopupUI(string buildingName, bool isConstruction = false)
	{
		string buildKey = LocalizedStrings.Instance.GetString(isConstruction ? "build" : "upgrade");

		explanationLabel.text = LocalizedStrings.Instance.GetFormatString ("finish_now_description", buildKey, buildingName, gemsAmount);
		amountLabel.text = gemsAmount.ToString ();
	}

	private void SetBoostPopupUI(EResourceType resourceType, uint boostTime)
	{
		string resource = string.Empty;
		// Only Paint and Paper get a localized name; any other resource leaves that placeholder
		// empty.
		if(resourceType == EResourceType.Paint) {
			resource = LocalizedStrings.Instance.GetString("paint");
		}
		
		if(resourceType == EResourceType.Paper) {
			resource = LocalizedStrings.Instance.GetString("paper");
		}
		
		explanationLabel.text = LocalizedStrings.Instance.GetFormatString("boost_description", resource, Formatter.FormatDuration(boostTime), gemsAmount);
		amountLabel.text = gemsAmount.ToString();
		// Only the boost case relabels the spend button; the other cases keep its existing text.
		spendButton.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizedStrings.Instance.GetString("boost_button");
	}

	private void OnDestroy()
	{
		// Pairs with the true event raised in Awake, so the manager learns that the popup has
		// closed.
		if (uiManager is RogueUIManager) {
			(uiManager as RogueUIManager).RaiseShowPopupEvent(false);
		}
	}
	

	// Заменяем стандартный делегат на свой.
	// Это делается для того, чтобы показывать попап покупки гема,
	// если у игрока не хватает для покупки данного объекта
	// либо оставляем тот же делегат, что стандартный,
	// если хватает
	public System.Action OnSpendAction;
}
