/*
 * Tracks a lootable raid object's health and loot, and on death grants experience and moves
 * resources to the raiding side. Damage arrives through ModifyHealth, either directly or via
 * SetHealth. When health reaches zero, GainXp and DoLoot run, and the looted flag limits resource
 * transfer to once. Full state and the ongoing health value are written and read in fixed orders
 * after the base class data.
 */
using System;
using PNet;
using UnityEngine;
using System.Collections.Generic;
using MelroLor;
using MelroLor.Steering;
using Lidgren.Network;

namespace MelroLor
{
	public class LootableObjectState : RaidUnfoldingState, IDamagableObject
	{
		private bool looted;
		private int maxHealthPoints;
		private int healthPoints;
		private int xpAmount;

		public bool Looted
		{
			get { return looted; }
		}

		public bool CanBeLooted
		{
			// Looting needs the unfolding state to be Unfolded and no earlier loot.
			get { return !Looted && EUnfoldingState.Unfolded == UnfoldingState; }
		}

		public Dictionary<EResourceType, int> Loot = new Dictionary<EResourceType, int>();

		public delegate void OnLootedHandler();

		public OnLootedHandler OnRoomLooted;

		public delegate void OnResourceLootedHandler(EResourceType type, int amount);

		public OnResourceLootedHandler OnResourceLooted;
		public OnResourceLootedHandler OnXpUpdated;

		public LootableObjectState(RaidContext context, Transform owner)
			: base(context, owner)
		{
			// Caches the owner's RaidRoomComponent, or null when there is no owner.
			raidComponent = owner != null ? owner.GetComponent<RaidRoomComponent>() : null;
		}

		/// <summary>
		/// Maximum health and the XP reward come from the dungeon object's level info, and health
		/// starts full.
		/// </summary>
		public LootableObjectState(int key, GridObjectState objectState, RaidContext context)
			: base(key, objectState, context)
		{
			maxHealthPoints = (objectState as DungeonObjectState).ObjectLevelInfo.Hp;
			HealthPoints = HpMax;
			xpAmount = (objectState as DungeonObjectState).ObjectLevelInfo.XpAmount;
		}

		public DungeonObjectState FarmRoom
		{
			get
			{
				return GridState as DungeonObjectState;
			}
		}

		public RaidRoomComponent RaidComponent
		{
			get
			{
				return raidComponent as RaidRoomComponent;
			}
		}

		/// <summary>
		/// A generator room with a production process gives whatever StealProduct leaves in the
		/// limited value built from the loot amount. Otherwise resources come from the defender's
		/// stock, capped at what the defender holds: with 30 in stock and 50 in Loot, 30 moves
		/// across.
		/// </summary>
		public void DoLoot()
		{
			if (!looted)
			{
				RoomGeneratorState room = null;
				if (FarmRoom is RoomGeneratorState && (FarmRoom as RoomGeneratorState).ProductionProcess != null)
				{
					room = FarmRoom as RoomGeneratorState;
				}
				foreach (var kvp in Loot)
				{
						if (room == null)
						{
							var value = Math.Min((int)RaidContext.DefenderContext.Resources[kvp.Key], kvp.Value);
							RaidContext.DefenderContext.Resources[kvp.Key] -= value;
							RaidContext.Resources[kvp.Key] += value;
							if (OnResourceLooted != null) OnResourceLooted(kvp.Key, value);
							RaidContext.Log("Looted storage for " + value + " " + kvp.Key);
						} else
						{
							LimitedValue<int> value = new LimitedInt(0, kvp.Value);
							room.ProductionProcess.StealProduct(ref value);
							RaidContext.Resources[kvp.Key] += value.CurValue;
							if (OnResourceLooted != null) OnResourceLooted(kvp.Key, value.CurValue);
							RaidContext.Log("Looted generator for " + value.CurValue + " " + kvp.Key);
						}
				}
				looted = true;
				if (OnRoomLooted != null) OnRoomLooted();
			}
		}

		private void GainXp()
		{
			RaidContext.Resources[EResourceType.XP] += xpAmount;

			if (OnXpUpdated != null)
			{
				OnXpUpdated(EResourceType.XP, xpAmount);
			}
		}

		/// <summary>
		/// A positive maxHealthPoints replaces the maximum before the change applies. The change
		/// goes through ModifyHealth as a difference, so clamping, damage callbacks and death
		/// handling still run; with 5 health, amount 12 and max 10, the result is 10.
		/// </summary>
		public void SetHealth(int amount, int maxHealthPoints = 0)
		{
			if (maxHealthPoints > 0)
			{
				this.maxHealthPoints = maxHealthPoints;
			}
			if (amount != healthPoints)
			{
				ModifyHealth(amount - healthPoints, null);
			}
		}

		/// <summary>
		/// While the building is hidden, the change is zeroed. Health is clamped to 0..max, and
		/// OnGotDamage receives the unclamped negative diff; health 10 with diff -15 becomes 0,
		/// which grants XP and loots.
		/// </summary>
		public void ModifyHealth(int diff, RaidCreatureState attacker)
		{
			if (buildingIsHidden)
			{
				diff = 0;
			}
			HealthPoints = Mathf.Clamp(HealthPoints + diff, 0, maxHealthPoints);
			if (diff < 0)
			{
				if (OnGotDamage != null)
					OnGotDamage(attacker, diff,this);
			}
			if (IsDead)
			{
				GainXp();
				DoLoot();
			}
		}

		public override bool IsDead
		{ 
			get
			{
				return HealthPoints <=0;
			}
		}

		public RaidCreatureState.OnGotDamageHandler OnGotDamage;

		public int HealthPoints
		{
			get { return healthPoints; }
			protected set { healthPoints = value; }
		}

		public int HpMax
		{
			get { return maxHealthPoints; }
		}

		/// <summary>
		/// Loot keys travel as bytes, and the order is base data, loot, health, then maximum
		/// health, matching OnDeserialize.
		/// </summary>
		public override void OnSerialize(Lidgren.Network.NetOutgoingMessage message)
		{
			base.OnSerialize(message);
			Dictionary<byte, int> dictionary = new Dictionary<byte, int>();
			foreach (var kvp in Loot)
				dictionary.Add((byte)kvp.Key, kvp.Value);
				
			new DictionarySerializer<byte, int>(dictionary).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(HealthPoints).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(maxHealthPoints).OnSerialize(message);
		}
		
		public override void OnDeserialize(Lidgren.Network.NetIncomingMessage message)
		{
			base.OnDeserialize(message);
			DictionarySerializer<byte, int> loot = new DictionarySerializer<byte, int>();
			loot.OnDeserialize(message);
			// The received entries replace Loot entirely rather than merging into it.
			Loot = new Dictionary<EResourceType, int>();
			foreach (var kvp in loot.dictionary)
				Loot.Add((EResourceType)kvp.Key, kvp.Value);
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			HealthPoints = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			maxHealthPoints = ASerializable<IntSerializer, int>.Instance.Value;
		}
		
		/// <summary>
		/// Per-tick data adds only current health after the base data.
		/// </summary>
		public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
		{
			base.OnSerializeOngoingData(ref message);
			ASerializable<IntSerializer, int>.Instance.Update(HealthPoints).OnSerialize(message);
		}
		
		public override void OnDeserializeOngoingData(NetIncomingMessage message)
		{
			base.OnDeserializeOngoingData(message);
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			HealthPoints = ASerializable<IntSerializer, int>.Instance.Value;
		}

		/// <summary>
		/// The format prints key, type, health, Looted and IsDead.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[LootableObjectState: ObjectKey={0}, ObjectType={7}, HealthPoints={5}, Looted={1}, IsDead={4}]", ObjectKey, Looted, CanBeLooted, RaidComponent, IsDead, HealthPoints, HpMax, FarmRoom == null ? EDungeonObjectType.Unknown : FarmRoom.ObjectType);
		}

	}
}
