/*
 * Tracks the player's equipment by id. An item's InventorySlot is Regular (bag), Surplus, or its
 * own configured slot, which means it is worn. Each action changes local state, sends an RPC,
 * resyncs the Slots resource from GetFilledSlots, and reruns CalcModifiers as needed.
 * CalcModifiers rebuilds the modifier totals from worn items plus any full-set bonus and raises
 * events. Looted items are kept in a separate list.
 */
using System;
using System.Collections.Generic;
using MelroLor;
using UnityEngine;
using System.Xml.Serialization;

namespace MelroLor
{
	public class InventoryManager
	{
		/// <summary>
		/// The minimum number of worn items, all from one set with one set skill, needed for the
		/// set bonus.
		/// </summary>
		public const int SET_ITEMS_COUNT = 4;
		public const int LOOT_ITEMS_MAX_NUMBER = 4;

		/// <summary>
		/// Receives the active set skill modifier, or None, after every recalculation.
		/// </summary>
		public event Action<EModifierType> OnCalcModifiers;

		public event Action<EquipItem> OnItemEquipped;

		public event Action<EEquipSlotType> OnItemUnequipped;

		/// <summary>
		/// Rebuilt from scratch on each CalcModifiers and read through GetModifierMagnitude.
		/// </summary>
		Dictionary<EModifierType, int> currentModifiers;

		public Dictionary<int, EquipItem> EquipItems { get; private set;}

		private EModifierType activeSetModifier;
		public EModifierType ActiveSetModifier {
			get {
				return activeSetModifier;
			}
		}

		UserContext currContext;

		public InventoryManager (UserContext context)
		{
			currContext = context;
			EquipItems = new Dictionary<int,EquipItem> ();
			currentModifiers = new Dictionary<EModifierType, int> ();
		}

		/// <summary>
		/// A duplicate id is logged and ignored. Modifiers are recalculated so that an item that is
		/// already worn counts at once.
		/// </summary>
		public void AddEquipItem (int id, EquipItem item)
		{
			if (!EquipItems.ContainsKey (id))
			{
				EquipItems.Add (id, item);
				CalcModifiers ();
			} else
			{
				Debug.LogError ("items must be unique");
			}
		}

		/// <summary>
		/// The price is for the new slot count; with 10 slots, cell 11 is priced. Capacity rises
		/// first, then gold is deducted and the server is told. On false nothing changes.
		/// </summary>
		public bool UnlockInventorySlot()
		{
			int currMaxSlots = currContext.Resources[EResourceType.Slots].MaxValue;
			int newMaxSlots = currMaxSlots + 1;
			
			int costPremium = ConversionUtils.ConvertInventoryCellToPremium(newMaxSlots);

			if (currContext.Resources[EResourceType.Gold].CurValue >= costPremium)
			{
				currContext.Resources[EResourceType.Slots].SetCapacity(newMaxSlots);

				currContext.Resources[EResourceType.Gold].CurValue -= costPremium;
				MelroLor.Rpc.Api.GlobalRpcApi.SendUnlockInventorySlot(PNetU.Net.Peer);
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Only bag items occupy slots; worn and surplus items do not.
		/// </summary>
		public int GetFilledSlots()
		{
			int counter = 0;
			foreach (var item in EquipItems.Values)
			{
				if (item.InventorySlot == EEquipSlotType.Regular)
					counter++;
			}
			return counter;
		}
		
		public bool HasSurplusItems()
		{
			foreach(var item in EquipItems.Values)
			{
				if (item.InventorySlot == EEquipSlotType.Surplus)
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// Returns the first item in that slot, or null.
		/// </summary>
		public EquipItem GetDressedItem(EEquipSlotType slotType)
		{
			foreach(var item in EquipItems.Values)
			{
				if (item.InventorySlot == slotType)
					return item;
			}

			return null;
		}

		/// <summary>
		/// An item at the character's own level can be worn; for example, level 5 with level 5 is
		/// allowed.
		/// </summary>
		public bool CanWear(EquipItem item)
		{
			return item.Info.Level <= currContext.PlayerCharacter.CharacterLevel;
		}
		
		public bool WearItem (int itemId)
		{
			if (EquipItems.ContainsKey (itemId) && CanWear(EquipItems[itemId]))
			{
				var equippingItem = EquipItems[itemId];

				// The worn item takes over the equipping item's old slot, so a swap keeps the bag
				// count unchanged. With nothing worn, the bag count drops by one.
				var itemToUndress = GetDressedItem(equippingItem.Info.SlotType);
				if (itemToUndress != null)
				{
					itemToUndress.InventorySlot = equippingItem.InventorySlot;
				}
				
				equippingItem.InventorySlot = equippingItem.Info.SlotType;
				
				MelroLor.Rpc.Api.GlobalRpcApi.SendWearItem(PNetU.Net.Peer, itemId);
				if (OnItemEquipped != null)
				{
					OnItemEquipped(equippingItem);
				}

				currContext.Resources[EResourceType.Slots].CurValue = GetFilledSlots();
				CalcModifiers ();
				
				
				// analytics
				LogItemPutOnEvent();
				return true;
			}
			return false;
		}

		public bool UndressItem(int itemId)
		{			
			// Needs free bag capacity, because the item moves to Regular.
			if (currContext.Resources[EResourceType.Slots].AvailableCapacity > 0 && EquipItems.ContainsKey (itemId))
			{
				var prevSlot = EquipItems[itemId].InventorySlot;
				EquipItems[itemId].InventorySlot = EEquipSlotType.Regular;
				
				MelroLor.Rpc.Api.GlobalRpcApi.SendUndressItem(PNetU.Net.Peer, itemId);
				
				currContext.Resources[EResourceType.Slots].CurValue = GetFilledSlots();
				CalcModifiers ();
				
				if (OnItemUnequipped != null)
				{
					OnItemUnequipped(prevSlot);
				}
				
				// analytics
				LogItemTakenOffEvent();
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Slot, info and type are captured before Remove because they are needed afterwards. Scrap
		/// resource is granted. The unequip event fires only if the item was worn. An unknown id
		/// does nothing.
		/// </summary>
		public void DestroyEquipItem(int itemId)
		{
			if (EquipItems.ContainsKey (itemId))
			{
				var prevSlot = EquipItems[itemId].InventorySlot;
				var itemInfo = EquipItems[itemId].Info;

				var itemType = EquipItems[itemId].Type;

				MelroLor.Rpc.Api.GlobalRpcApi.SendDestroyEquipItem(PNetU.Net.Peer, itemId);
				EquipItems.Remove(itemId);

				CalcModifiers();

				currContext.Resources[EResourceType.Slots].CurValue = GetFilledSlots();
				currContext.Resources[itemInfo.ScrapResource].CurValue += itemInfo.ScrapValue;

				if (prevSlot != EEquipSlotType.Regular && prevSlot != EEquipSlotType.Surplus && OnItemUnequipped != null)
				{
					OnItemUnequipped(prevSlot);
				}
				
				// analytics
				LogItemSoldEvent(itemType);
			}

		}

		//called from surplus items list
		public bool MoveSurplusItem(int itemId)
		{
			
			// The id must exist, because the dictionary indexer throws otherwise. A free bag slot
			// is preferred. Otherwise the item is worn if its slot is empty and its level allows.
			// Otherwise false is returned and nothing is sent.
			EEquipSlotType newSlot = EEquipSlotType.Surplus;
			var itemModifSlot = EquipItems[itemId].Info.SlotType;
			if (currContext.Resources[EResourceType.Slots].AvailableCapacity > 0)
			{
				newSlot = EEquipSlotType.Regular;
			}
			else if (IsSlotEmpty(itemModifSlot) && CanWear(EquipItems[itemId]))
			{
				newSlot = itemModifSlot;
			}
			else
			{
				return false;
			}

			EquipItems[itemId].InventorySlot = newSlot;
			
			MelroLor.Rpc.Api.GlobalRpcApi.SendMoveSurplusItem(PNetU.Net.Peer, itemId);
			// A bag move only changes the slot count, while wearing changes modifiers and fires
			// the equip event.
			if (newSlot == EEquipSlotType.Regular)
			{
				currContext.Resources[EResourceType.Slots].CurValue = GetFilledSlots();
			}
			else
			{
				CalcModifiers();
				if (OnItemEquipped != null)
				{
					OnItemEquipped(EquipItems[itemId]);
				}
			}
			return true;
		}

		bool IsSlotEmpty(EEquipSlotType slotType)
		{
			foreach (var item in EquipItems.Values)
			{
				if (item.InventorySlot == slotType)
					return false;
			}
			return true;
		}

		void CalcModifiers ()
		{
			currentModifiers.Clear ();
			foreach (var item in EquipItems.Values)
			{
				// An item counts as worn only when its InventorySlot equals its configured
				// SlotType.
				if (item.InventorySlot == item.Info.SlotType)
				{
					AddItemModifiers(item);
				}
			}

			var setModif = CheckSetModifiers();
			
			if (OnCalcModifiers != null)
			{
				OnCalcModifiers(setModif);
			}
		}

		void AddItemModifiers (EquipItem item)
		{
			foreach (var modifs in item.Info.Modifiers)
			{
				AddModifierValue(modifs.Key, modifs.Value.Magnitude);
			}
		}

		/// <summary>
		/// The first worn item sets the reference SetKey and skill, and any mismatch stops the
		/// scan. Example: four worn items from set A with the same skill give 4 &gt;= 4, so the
		/// bonus applies; three give None, and so do zero.
		/// </summary>
		EModifierType CheckSetModifiers ()
		{
			bool isSetApplied = true;
			int setItemsCount = 0;
			string prevItemType = null;
			var skillModifier = EModifierType.ItemBoundSkill;
			foreach (var item in EquipItems.Values)
			{
				if (item.InventorySlot == item.Info.SlotType)
				{
					//item is used
					if (prevItemType == null)
					{
						prevItemType = item.Info.SetKey;
						skillModifier = item.SetSkillType;
					}
					else if (item.Info.SetKey.CompareTo(prevItemType) != 0
					         ||	(item.SetSkillType != skillModifier))
					{
						isSetApplied = false;
						break;
					}
					setItemsCount++;
				}
			}

			if (setItemsCount >= SET_ITEMS_COUNT && isSetApplied)
			{
				ApplySetMods(prevItemType, skillModifier);
				activeSetModifier = skillModifier;
				return skillModifier;
			}
			activeSetModifier = EModifierType.None;
			return EModifierType.None;
		}

		/// <summary>
		/// Every set modifier's magnitude goes to the item's SetSkillType key, not to its own key.
		/// Magnitudes 3 and 2 add 5.
		/// </summary>
		void ApplySetMods (string setType, EModifierType setSkillType)
		{
			var setInfo = EquipmentConfig.Instance.GetSetInfo(setType);
			
			foreach (var modifs in setInfo.Modifiers)
			{
				AddModifierValue(setSkillType, modifs.Value.Magnitude);
			}
		}

		/// <summary>
		/// Sums values when several items share a modifier.
		/// </summary>
		void AddModifierValue (EModifierType modType, int value)
		{
			if (currentModifiers.ContainsKey (modType))
			{
				currentModifiers [modType] += value;
			} else
			{
				currentModifiers.Add (modType, value);
			}
		}

		/// <summary>
		/// An absent modifier yields 0.
		/// </summary>
		public int GetModifierMagnitude (EModifierType modKey)
		{
			if (currentModifiers.ContainsKey (modKey))
			{
				return currentModifiers [modKey];
			}
			return 0;
		}

		/// <summary>
		/// Only AddLootedItem appends to this list, and the getter returns the same list instance.
		/// </summary>
		List<EquipItem> lootedItems = new List<EquipItem> ();
		public List<EquipItem> LootedItems
		{
			get {
				return lootedItems;
			}
		}
		public void AddLootedItem (EquipItem item)
		{
			lootedItems.Add (item);
		}
		
		private void LogItemPutOnEvent()
		{
			ApplicationManager.Instance.AnalyticsApi.LogEvent("Item put on", null);
		}
		
		private void LogItemTakenOffEvent()
		{
			ApplicationManager.Instance.AnalyticsApi.LogEvent("Item taken off", null);
		}
		private void LogItemSoldEvent(string itemName)
		{
			// The item's Type key is sent as the Name value.
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", itemName);
			
			ApplicationManager.Instance.AnalyticsApi.LogEvent("Item sold", eventData);
		}
	}
}
