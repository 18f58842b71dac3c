/*
 * Schedules and shows one-off tutorial hint popups that point the player at a HUD button.
 * StartReminders launches one waiting coroutine for each reminder whose cooldown has passed and
 * whose configured level cap the player has not exceeded. Each coroutine waits until only the
 * default overlays are open, then checks game state before showing. The public Show methods run
 * the same kind of checks when other code calls them. The static popupIsShown flag is shared by
 * every instance and keeps popups from stacking. Cooldowns are stored in PlayerPrefs as
 * millisecond timestamps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class Reminders : MonoBehaviour
{
	/// <summary>
	/// Appended to the enum name to form the PlayerPrefs key, so LevelUp is stored under
	/// "LevelUpReminder".
	/// </summary>
	private const string REMINDER_PREFS_SUFFIX = "Reminder";
	
	/// <summary>
	/// Filled by scanning the registry in WaitForCollectReminder; both stay null until a matching
	/// generator state is found.
	/// </summary>
	private RoomCollectableState defenceGenerator;
	private RoomCollectableState offenceGenerator;
	
	private RogueUIManager rogueUIManager;
	private UserContext context;
	private RemindersDictionary reminders;

	/// <summary>
	/// Set by ShowTutorialPopup and cleared only when that popup is clicked; most checks refuse to
	/// show a popup while it is true.
	/// </summary>
	private static bool popupIsShown = false;
	/// <summary>
	/// Kept so ShowLevelUpReminder can stop the pending level-up coroutine.
	/// </summary>
	private IEnumerator levelUpReminderCoroutine;
	
	/// <summary>
	/// True while the equipment chain runs, from its start until an item is equipped or the chain
	/// is skipped; CanLevelUp returns false meanwhile.
	/// </summary>
	public bool HasBlockingReminder { get; private set; }
	
	public void Awake()
	{
		HasBlockingReminder = false;
		rogueUIManager = GameObject.FindObjectOfType<RogueUIManager>();
	}
	
	/// <summary>
	/// Reads the config and the client context here, so both must be ready before this is called.
	/// Each qualifying reminder starts exactly one coroutine per call.
	/// </summary>
	public void StartReminders()
	{
		reminders = RemindersConfig.Instance.Reminders;
		context = FarmClient.Instance.Context;
		
		byte currentLevel = context.PlayerCharacter.CharacterLevel;
		
		// FTUE equipment reminder
		if (!PlayerPrefs.HasKey("HadFirstLoot")
			&& currentLevel <= reminders[EReminders.CheckEquipment].maxLevel)
		{
			// The equipment reminder has no cooldown; it is gated by the "HadFirstLoot" key and
			// only starts when the player already owns at least one equip item.
			if (NetworkClient.Instance.Context.PlayerCharacter.InventoryManager.EquipItems.Count > 0)
			{
				StartCoroutine(this.WaitForEquipmentReminder());
			}
		}
		
		if (CheckReminderTime(EReminders.LevelUp)
			&& currentLevel <= reminders[EReminders.LevelUp].maxLevel)
		{
			// The coroutine is stored so that ShowLevelUpReminder can stop it later.
			StartCoroutine(this.levelUpReminderCoroutine = WaitForLevelUpAvailable());
		}
		
		if (CheckReminderTime(EReminders.GoToRaid)
			&& currentLevel <= reminders[EReminders.GoToRaid].maxLevel)
		{
			StartCoroutine(WaitForRaidReminder());
		}
		
		if (CheckReminderTime(EReminders.SummonMonsters)
			&& currentLevel <= reminders[EReminders.SummonMonsters].maxLevel)
		{
			StartCoroutine(WaitForSummonMonstersReminder());
		}
		
		if (CheckReminderTime(EReminders.CollectResources)
			&& currentLevel <= reminders[EReminders.CollectResources].maxLevel)
		{
			StartCoroutine(WaitForCollectReminder());
		}
	}
	
	/// <summary>
	/// Runs a chain: popup, camera flight to the castle and a pulsing inventory button. Clicking
	/// that button starts WaitForCharacterEquip, whose handler OnItemEquipped shows the last popup
	/// and clears HasBlockingReminder.
	/// </summary>
	private IEnumerator WaitForEquipmentReminder()
	{
		// Set before any waiting so level-up checks are blocked during the delay too.
		HasBlockingReminder = true;
		yield return new WaitForSeconds(5f);
		
		// Polls every half second until the overlay count is back to the default, meaning no extra
		// window is open.
		while (rogueUIManager.Overlays.Count != TownManager.Instance.DefaultOverlaysCount)
			yield return new WaitForSeconds(0.5f);
		
		// Don't show this reminder when something like avatar selection, base selection, or victory popup is shown.
		// Or during any kind of tutorial
		if (!popupIsShown && (null == TutorialController.Instance))
		{
			TutorialMessagePopup popup = ShowTutorialPopup(EReminders.CheckEquipment, showTapToContinue:true, flipSprites:false);
			// Written as soon as the popup appears, so the reminder is not repeated even if the
			// chain is never finished.
			PlayerPrefs.SetString("HadFirstLoot", "true");
			// check for castle
			foreach (FarmDungeonObject dungeonObject in TownManager.Instance.DungeonObjects)
			{
				if (dungeonObject is RoomCastle)
				{
					// Only the first castle found is selected; the loop stops there.
					TownManager.Instance.SelectedObject = dungeonObject.GetComponent<InteractiveObject>();
					FarmCamera.Instance.FlyToTheRoom(EDungeonObjectType.Castle, 0.4f);
					break;
				}
			}

			// Waits 0.15 s before the inventory button is cloned into the popup.
			yield return new WaitForSeconds(0.15f);
			PulseUiObject("/RogueUI/Camera/HUD/BuildingButtonsPanel/InventoryButton", popup, delegate
			{
				StartCoroutine(WaitForCharacterEquip());
			});
		}
		else
		{
			// Skipped without setting "HadFirstLoot", so a later StartReminders call can try
			// again; clearing the flag unblocks the level-up checks.
			HasBlockingReminder = false;
		}
	}
	
	private IEnumerator WaitForCharacterEquip()
	{
		// Subscribed before the popup so an equip during the one-second wait still counts; the
		// handler unsubscribes itself, so it fires once.
		FarmClient.Instance.Context.PlayerCharacter.InventoryManager.OnItemEquipped += this.OnItemEquipped;
		yield return new WaitForSeconds(1f);
	
		ShowTutorialPopup(EReminders.EquipCharacter, showTapToContinue:true, flipSprites:true );
	}

	private void OnItemEquipped(EquipItem item)
	{
		ShowTutorialPopup(EReminders.AttackForEquipment, showTapToContinue:true, flipSprites: true);
		FarmClient.Instance.Context.PlayerCharacter.InventoryManager.OnItemEquipped -= this.OnItemEquipped;
		HasBlockingReminder = false;
	}
	
	/// <summary>
	/// Checks CanLevelUp only once after the waits; if that fails, nothing more happens in this run
	/// and no timestamp is written.
	/// </summary>
	private IEnumerator WaitForLevelUpAvailable()
	{
		yield return new WaitForSeconds(5f);
		
		while (rogueUIManager.Overlays.Count != TownManager.Instance.DefaultOverlaysCount)
			yield return new WaitForSeconds(0.5f);

		if (CanLevelUp())
		{
			TutorialMessagePopup popup = ShowTutorialPopup(EReminders.LevelUp, showTapToContinue:true);
			PulseUiObject("/RogueUI/Camera/HUD/CharButtonGroup", popup);
			SetReminderTime(EReminders.LevelUp);
			SetReminderTime(EReminders.LevelUpBeforeRaid); // mark this type as shown too, because if lvl up was possible, we just told about it
		}
	}
	
	/// <summary>
	/// Returns true only when a popup was shown. Setting both timestamps and stopping the scheduled
	/// coroutine keeps the player from getting a second level-up popup.
	/// </summary>
	public bool ShowLevelUpReminder()
	{
		if (CheckReminderTime(EReminders.LevelUpBeforeRaid) && CanLevelUp())
		{
			TutorialMessagePopup popup = ShowTutorialPopup(EReminders.LevelUpBeforeRaid, showTapToContinue:true);
			PulseUiObject("/RogueUI/Camera/HUD/CharButtonGroup", popup);
			SetReminderTime(EReminders.LevelUp);
			SetReminderTime(EReminders.LevelUpBeforeRaid); // mark this type as shown too, because if lvl up was possible, we just told about it
			StopCoroutine(levelUpReminderCoroutine);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Level-up counts as available when XP is full (current at or above max), upgrade resources
	/// suffice, no upgrade is running, and no popup, blocking reminder or tutorial is active.
	/// </summary>
	private bool CanLevelUp()
	{
		return !popupIsShown && !HasBlockingReminder
			&& (null == TutorialController.Instance) // not in a tutorial
			&& context.PlayerCharacter.CharacterLevel <= reminders[EReminders.LevelUp].maxLevel
			&& context.Resources[EResourceType.XP].MaxValue <= context.Resources[EResourceType.XP].CurValue
			&& context.PlayerCharacter.IsEnoughResourceForUpgrade()
			&& !context.PlayerCharacter.IsUpgrading();
	}
	
	public void ShowLevelUpToDressReminder()
	{
		if (CheckReminderTime(EReminders.LevelUpToDress)
			&& context.PlayerCharacter.CharacterLevel <= reminders[EReminders.LevelUpToDress].maxLevel)
		{
			ShowTutorialPopup(EReminders.LevelUpToDress, showTapToContinue:true);
			SetReminderTime(EReminders.LevelUpToDress);
		}
	}
	
	public void ShowFreeSpaceToUndressReminder()
	{
		if (CheckReminderTime(EReminders.FreeSpaceToUndress)
			&& context.PlayerCharacter.CharacterLevel <= reminders[EReminders.LevelUpToDress].maxLevel)
		{
			ShowTutorialPopup(EReminders.FreeSpaceToUndress, showTapToContinue:true);
			SetReminderTime(EReminders.FreeSpaceToUndress);
		}
	}

	/// <summary>
	/// Counts battle log entries newer than the stored "lastBattleLogView" time. A missing or
	/// unparsable value leaves lastVisit at 0, so every entry counts. The count is taken before the
	/// wait.
	/// </summary>
	public IEnumerator WaitForSummonMonstersReminder()
	{
		long lastVisit = 0;
		int newItemsCount = 0;

		long.TryParse(PlayerPrefs.GetString("lastBattleLogView"), out lastVisit);

		foreach (BattleLogEntry entry in FarmClient.Instance.BattleLogs)
		{
			if (lastVisit < entry.Time)
			{
				newItemsCount++;
			}
		}

		// wait some seconds in case they are leveling up
		yield return new WaitForSeconds(6f);

		while (rogueUIManager.Overlays.Count != TownManager.Instance.DefaultOverlaysCount)
			yield return new WaitForSeconds(1f);

		LimitedValue<int> monstersAmount = FarmClient.Instance.Context.Resources[EResourceType.Monsters];
		// Shows the popup only if there are new log entries, no monster build is running and the
		// monster count is below its maximum.
		if (!popupIsShown
			&& null == TutorialController.Instance // not in a tutorial
			&& newItemsCount > 0
			&& !context.BuildManager.IsMonsterBuilding()
			&& monstersAmount.CurValue < monstersAmount.MaxValue)
		{
			TutorialMessagePopup popup = ShowTutorialPopup(EReminders.SummonMonsters, showTapToContinue:true, flipSprites:true );
			PulseUiObject("/RogueUI/Camera/HUD/BuildButton", popup);
			SetReminderTime(EReminders.SummonMonsters);
		}
	}

	/// <summary>
	/// Counts consecutive qualifying seconds and resets on any failing second. For example, 29 idle
	/// seconds followed by one with a window open start the count again from 0. The popup appears
	/// after 30 in a row.
	/// </summary>
	private IEnumerator WaitForRaidReminder()
	{
		int timePassed = 0;
		
		do
		{
			yield return new WaitForSeconds(1f);
			
			if (null != TownManager.Instance.SkillFactory
				&& !TownManager.Instance.SkillFactory.IsBusy()
				&& context.Resources[EResourceType.XP].MaxValue > context.Resources[EResourceType.XP].CurValue
				&& rogueUIManager.Overlays.Count == TownManager.Instance.DefaultOverlaysCount
				&& TownManager.Instance.DoNothing)
			{
				++timePassed;
			}
			else
			{
				timePassed = 0;
			}
			
		} while (timePassed < 30);
		
		TutorialMessagePopup popup = ShowTutorialPopup(EReminders.GoToRaid, showTapToContinue:true);
		PulseUiObject("/RogueUI/Camera/HUD/PlayButton", popup);
		SetReminderTime(EReminders.GoToRaid);
	}
	
	/// <summary>
	/// Each second, checks whether either generator's output is full while its matching resource
	/// still has room, and whether the player is idle. A miss resets the count and adds a 60 s
	/// pause, so the next check comes about 61 s later. The popup appears after 60 qualifying
	/// seconds in a row.
	/// </summary>
	private IEnumerator WaitForCollectReminder()
	{
		int time = 0;

		do
		{
			yield return new WaitForSeconds(1f);
			
			// The lookup repeats on every pass while either generator is missing; a later registry
			// match overwrites an earlier one of the same type.
			if (null == this.defenceGenerator || null == this.offenceGenerator)
			{
				foreach (var registryItem in this.context.Registry)
				{
					DungeonObjectState dungeonState = registryItem.Value as DungeonObjectState;
					
					if (dungeonState != null)
					{
						if (dungeonState.ObjectType == EDungeonObjectType.PaperGenerator)
						{
							this.defenceGenerator = dungeonState as RoomCollectableState;
						}
						else if (dungeonState.ObjectType == EDungeonObjectType.PaintGenerator)
						{
							this.offenceGenerator = dungeonState as RoomCollectableState;
						}
					}
				}
			}

			if ((null != defenceGenerator && defenceGenerator.OutputContainer.CurValue == defenceGenerator.OutputContainer.MaxValue
				&& context.Resources[MelroLor.EResourceType.Paper].MaxValue > context.Resources[MelroLor.EResourceType.Paper].CurValue)
				||
				(null != offenceGenerator && offenceGenerator.OutputContainer.CurValue == offenceGenerator.OutputContainer.MaxValue
				&& context.Resources[MelroLor.EResourceType.Paint].MaxValue > context.Resources[MelroLor.EResourceType.Paint].CurValue))
			{
				if (rogueUIManager.Overlays.Count == TownManager.Instance.DefaultOverlaysCount && TownManager.Instance.DoNothing)
				{
					time++;
				}
				else
				{
					time = 0;
					yield return new WaitForSeconds(60f);
				}
			}
			else
			{
				time = 0;
				yield return new WaitForSeconds(60f);
			}
		}
		while (time < 60);

		// If another popup is open at this point, the reminder is dropped without writing a
		// timestamp, so it can come back on a later run.
		if (!popupIsShown)
		{
			ShowTutorialPopup(EReminders.CollectResources, showTapToContinue:true);
			SetReminderTime(EReminders.CollectResources);
		}
	}
	
	/// <summary>
	/// Returns true only when the popup was shown; every condition is checked at call time, with no
	/// waiting.
	/// </summary>
	public bool ShowNewPotionsReminder()
	{
		TownManager townManager = TownManager.Instance;
			
		if (!popupIsShown && null != townManager.SkillFactory
			&& !townManager.SkillFactory.IsBusy()
			&& townManager.GetNewItemsCount(EBuildTarget.Skill) > 0
			&& context.PlayerCharacter.CharacterLevel <= reminders[EReminders.BrewPotions].maxLevel
			&& context.Resources[EResourceType.SkillSlots].MaxValue > context.Resources[EResourceType.SkillSlots].CurValue
			&& townManager.DoNothing
			&& CheckReminderTime(EReminders.BrewPotions))
		{
			TutorialMessagePopup popup = ShowTutorialPopup(EReminders.BrewPotions, showTapToContinue:true, flipSprites:true );
			PulseUiObject("/RogueUI/Camera/HUD/BuildButton", popup);
			SetReminderTime(EReminders.BrewPotions);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only Paper and Paint are handled; any other type does nothing.
	/// </summary>
	public void ShowStorageReminder(EResourceType resType)
	{
		if (resType == EResourceType.Paper)
		{
			ShowResourcesReminder(resType, EReminders.BuildDefenceStorage, EReminders.UpgradeDefenceStorage);
		}
		else if (resType == EResourceType.Paint)
		{
			ShowResourcesReminder(resType, EReminders.BuildOffenceStorage, EReminders.UpgradeOffenceStorage);
		}
	}
	
	/// <summary>
	/// The level gate passes if either cap allows. With no storage the build reminder is shown;
	/// with a storage that is full and upgradable the upgrade reminder is shown instead.
	/// </summary>
	private void ShowResourcesReminder(EResourceType resType, EReminders buildReminder, EReminders upgradeReminder)
	{
		if (context.PlayerCharacter.CharacterLevel <= reminders[buildReminder].maxLevel
			|| context.PlayerCharacter.CharacterLevel <= reminders[upgradeReminder].maxLevel)
		{
			DungeonObjectState storageState = GetStorageState(resType);
			
			if (null == storageState && !popupIsShown && CheckReminderTime(buildReminder))
			{
				TutorialMessagePopup popup = ShowTutorialPopup(buildReminder, showTapToContinue:true, flipSprites:true );
				PulseUiObject("/RogueUI/Camera/HUD/BuildButton", popup);
				SetReminderTime(buildReminder);
			}
			else if (context.Resources[resType].MaxValue <= context.Resources[resType].CurValue
					 && null != storageState && storageState.CanUpgrade() && !popupIsShown && CheckReminderTime(upgradeReminder))
			{
				ShowTutorialPopup(upgradeReminder, showTapToContinue:true);
				SetReminderTime(upgradeReminder);
			}
		}
	}
	
	/// <summary>
	/// Returns the first matching storage state in registry order, or null when there is none.
	/// </summary>
	private DungeonObjectState GetStorageState(EResourceType resType)
	{
		foreach (var registryItem in this.context.Registry)
		{
			DungeonObjectState dungeonState = registryItem.Value as DungeonObjectState;
			
			if (dungeonState != null)
			{
				if ((resType == EResourceType.Paper && dungeonState.ObjectType == EDungeonObjectType.PaperStorage)
					|| (resType == EResourceType.Paint && dungeonState.ObjectType == EDungeonObjectType.PaintStorage))
				{
					return dungeonState;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Marks a popup as shown before requesting the window. The click handler hides the window,
	/// passes clickCallback on, and clears the flag.
	/// </summary>
	private TutorialMessagePopup ShowTutorialPopup( EReminders reminderType, AnimatedOverlay.AnimationFinished clickCallback = null, bool showTapToContinue = false, bool flipSprites = false)
	{
		popupIsShown = true;
		TutorialMessagePopup tutorialPopup = rogueUIManager.RequestAction(gameObject, UIStackManager.EAction.TutorialMessagePopup).GetComponent<TutorialMessagePopup>();

		if( flipSprites )
		{
			Transform characterSprite = tutorialPopup.transform.FindChild("CharacterSpriteContainer/CharacterSprite");
			// Mirrors the character around Y and moves its tween target to x = 1000; the message
			// background is mirrored as well.
			characterSprite.localRotation = Quaternion.Euler(0,180,0);
			TweenPosition tweenPositionScript = characterSprite.GetComponent<TweenPosition>();
			tweenPositionScript.to = new Vector3(1000, characterSprite.localPosition.y, characterSprite.localPosition.z);

			Transform messageSprite = tutorialPopup.transform.FindChild("CharacterSpriteContainer/MessageSprite/Background");
			messageSprite.localRotation = Quaternion.Euler(0,180,0);
		}

		// The configured message is a key that is passed to LocalizedStrings.
		string message = LocalizedStrings.Instance.GetString( RemindersConfig.Instance.Reminders[reminderType].message );
		tutorialPopup.MessageText = message;
		
		if(showTapToContinue )
		{
			tutorialPopup.ShowTapToContinue();
		}
		
		tutorialPopup.OnPopupClick += delegate
		{
			rogueUIManager.HideWindow(tutorialPopup.gameObject, clickCallback);
			popupIsShown = false;
		};
		return tutorialPopup;
	}
	
	/// <summary>
	/// Starts or re-enables a RaidPulser on the HUD object found by path, then clones that object
	/// into the popup. Clicking the clone hides the popup, disables the pulser once hidden, and
	/// runs onButtonClick.
	/// </summary>
	private void PulseUiObject(string obj, TutorialMessagePopup popup, Action onButtonClick = null)
	{
		// Pulser script
		GameObject pulseObj = GameObject.Find(obj);
		RaidPulser pulser = pulseObj.GetComponent<RaidPulser>();
		if (null == pulser)
		{
			pulser = pulseObj.AddComponent<RaidPulser>();
		}
		else
		{
			pulser.enabled = true;
		}
		
		// Copy its button
		GameObject clone = UnityEngine.Object.Instantiate(pulseObj) as GameObject;
		clone.transform.parent = popup.transform;
		clone.transform.localScale = pulseObj.transform.localScale;
		
		// The parents of the ui elements are moved down, so we need to factor that in.
		Vector3 parentLocation = pulseObj.transform.parent.transform.localPosition;
		// The clone is now parented to the popup, so the original's parent offset is added to its
		// position.
		clone.transform.localPosition = pulseObj.transform.localPosition + parentLocation;
		UIWidget[] widgets = clone.GetComponentsInChildren<UIWidget>();
		
		foreach (UIWidget widget in widgets)
		{
			// Raises each widget's depth by 15 so the clone draws above the popup's widgets.
			widget.depth = widget.depth + 15;
		}
		
		UIButton button = clone.GetComponentInChildren<UIButton>();
		button.gameObject.GetComponent<UISprite>().color = Color.white;
		
		UIEventListener.Get(button.gameObject).onClick += delegate
		{
			rogueUIManager.HideWindow(popup.gameObject, delegate { pulser.enabled = false; } );
			if (null != onButtonClick)
				onButtonClick();
		};
	}
	
	private bool CheckReminderTime(EReminders reminderType)
	{
		string prefsKey = reminderType + REMINDER_PREFS_SUFFIX;
		long lastReminderTimestamp = 0;
		long.TryParse(PlayerPrefs.GetString(prefsKey), out lastReminderTimestamp);
		// Converts the cooldown to milliseconds; for example, 24 h is 86,400,000 ms. With no
		// stored key the last time is 0, so the elapsed time equals the full current time.
		return (TimeManager.CurrentUtcTime - lastReminderTimestamp) > RemindersConfig.Instance.Reminders[reminderType].cooldownHours * 60 * 60 * 1000;
	}
	
	/// <summary>
	/// Using -1 means "now", while passing 0 effectively clears the cooldown.
	/// </summary>
	private void SetReminderTime(EReminders reminderType, long reminderTime = -1)
	{
		string prefsKey = reminderType + REMINDER_PREFS_SUFFIX;
		if (reminderTime < 0)
			reminderTime = TimeManager.CurrentUtcTime;
		
		PlayerPrefs.SetString(prefsKey, reminderTime.ToString());
	}
	
	/// <summary>
	/// Zeroes every configured reminder so all cooldowns pass on their next check; "HadFirstLoot"
	/// is not touched.
	/// </summary>
	public void ResetRemindersTimes()
	{
		foreach (EReminders reminderType in this.reminders.Keys)
		{
			this.SetReminderTime(reminderType, 0);
		}
	}
}
