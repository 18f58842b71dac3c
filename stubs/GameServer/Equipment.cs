// Stand-in for the game server's equipment handling: the hero's items (the account's InventoryManager) change as the
// client's InventoryManager changes them. Those methods send the very RPC from the client's peer (and log analytics),
// so the server takes their steps, with their checks, on its own copy; re-adding the items then lets the game's
// InventoryManager recount the hero's modifiers, and the Slots resource counts the items in the inventory.
using System.Collections.Generic;

namespace MelroLor.Server
{
	static class Equipment
	{
		public static void Wear(UserContext context, int itemId)
		{
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			EquipItem item;
			if (!inventory.EquipItems.TryGetValue(itemId, out item) || !inventory.CanWear(item))
				return;
			EquipItem worn = inventory.GetDressedItem(item.Info.SlotType);
			if (worn != null)
				worn.InventorySlot = item.InventorySlot;
			item.InventorySlot = item.Info.SlotType;
			Recount(context);
		}

		public static void Undress(UserContext context, int itemId)
		{
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			if (context.Resources[EResourceType.Slots].AvailableCapacity <= 0 || !inventory.EquipItems.ContainsKey(itemId))
				return;
			inventory.EquipItems[itemId].InventorySlot = EEquipSlotType.Regular;
			Recount(context);
		}

		// the item goes; its scrap value (equipment.xml) is paid
		public static void Destroy(UserContext context, int itemId)
		{
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			EquipItem item;
			if (!inventory.EquipItems.TryGetValue(itemId, out item))
				return;
			inventory.EquipItems.Remove(itemId);
			Recount(context);
			context.Resources[item.Info.ScrapResource].CurValue += item.Info.ScrapValue;
		}

		// from the surplus to the inventory when it has room, else on the hero when its slot is free and his level allows
		public static void MoveSurplus(UserContext context, int itemId)
		{
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			EquipItem item;
			if (!inventory.EquipItems.TryGetValue(itemId, out item))
				return;
			if (context.Resources[EResourceType.Slots].AvailableCapacity > 0)
				item.InventorySlot = EEquipSlotType.Regular;
			else if (inventory.GetDressedItem(item.Info.SlotType) == null && inventory.CanWear(item))
				item.InventorySlot = item.Info.SlotType;
			else
				return;
			Recount(context);
		}

		// one more inventory slot for the gems inventoryToPremium.xml asks for the new slot count
		public static void UnlockSlot(UserContext context)
		{
			LimitedValue<int> slots = context.Resources[EResourceType.Slots];
			LimitedValue<int> gold = context.Resources[EResourceType.Gold];
			int cost = ConversionUtils.ConvertInventoryCellToPremium(slots.MaxValue + 1);
			if (gold.CurValue < cost)
				return;
			slots.SetCapacity(slots.MaxValue + 1);
			gold.CurValue -= cost;
		}

		// an item found (a raid's drop): into the inventory when it has room, else into the surplus
		public static void Find(UserContext context, EquipItem item)
		{
			item.InventorySlot = context.Resources[EResourceType.Slots].AvailableCapacity > 0 ? EEquipSlotType.Regular : EEquipSlotType.Surplus;
			context.PlayerCharacter.InventoryManager.AddEquipItem(item.Id, item);
			Recount(context);
		}

		static void Recount(UserContext context)
		{
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			List<EquipItem> items = new List<EquipItem>(inventory.EquipItems.Values);
			inventory.EquipItems.Clear();
			foreach (EquipItem item in items)
				inventory.AddEquipItem(item.Id, item);
			context.Resources[EResourceType.Slots].CurValue = inventory.GetFilledSlots();
		}
	}
}
