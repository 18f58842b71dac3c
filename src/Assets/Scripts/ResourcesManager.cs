/*
 * Keeps a user's limited integer resources and sends them over the network. Monsters, SkillSlots
 * and Slots live in dedicated public fields, and every other type is created on first use in a
 * dictionary. The indexer hides this split so callers have one way in. UpdateCapacity recomputes a
 * type's capacity from the storage rooms in the user's registry. Serialization writes and reads 19
 * resources as max/current pairs in one fixed order. The other helpers map skills to resources and
 * sort amounts into labels for analytics.
 */
using System.Collections.Generic;
using PNet;
using UnityEngine;

namespace MelroLor {
    public class ResourcesManager : INetSerializable
    {
        /// <summary>
        /// Holds the registry that UpdateCapacity scans; no other member here reads it.
        /// </summary>
        private readonly UserContext context;
        /// <summary>
        /// These three are reached directly as fields and also through the indexer, which sends
        /// their types here instead of to the dictionary. Each starts as a LimitedInt built with
        /// both arguments zero.
        /// </summary>
        public LimitedValue<int> MonstersAmount = new LimitedInt(0, 0);
        public LimitedValue<int> SkillSlotsAmount = new LimitedInt(0, 0);
        public LimitedValue<int> InventorySlotsAmount = new LimitedInt(0, 0);

        public ResourcesManager(UserContext userContext)
        {
            context = userContext;
        }
        
        /// <summary>
        /// Maps the six character skill resources to their skill types. This method and
        /// SkillToResourceType are inverses for exactly these six pairs, so a round trip through
        /// both returns the input.
        /// </summary>
        public static ESkillType ResourceToSkillType(EResourceType resourceType)
        {
            switch (resourceType)
            {
                case EResourceType.PowerStrike:
                    return ESkillType.CharacterPowerStrike;
                case EResourceType.SelfHeal:
                    return ESkillType.CharacterSelfHeal;
                case EResourceType.Whirlwind:
                    return ESkillType.CharacterWhirlwind;
                case EResourceType.PoisonStrike:
                    return ESkillType.CharacterPoisonStrike;
                case EResourceType.Sprint:
                    return ESkillType.CharacterSprint;
                case EResourceType.ShieldBash:
                    return ESkillType.CharacterShieldBash;
            }

            // Any other resource, such as Gold, logs an error and returns CharacterMeleeDefault
            // instead of throwing. No listed case yields that value, so callers can test for it.
            Debug.LogError("No conversion to skill type for resource " + resourceType);
            return ESkillType.CharacterMeleeDefault;
        }

        public static EResourceType SkillToResourceType(ESkillType skillType)
        {
            switch (skillType)
            {
                case ESkillType.CharacterPowerStrike:
                    return EResourceType.PowerStrike;
                case ESkillType.CharacterSelfHeal:
                    return EResourceType.SelfHeal;
                case ESkillType.CharacterWhirlwind:
                    return EResourceType.Whirlwind;
                case ESkillType.CharacterPoisonStrike:
                    return EResourceType.PoisonStrike;
                case ESkillType.CharacterSprint:
                    return EResourceType.Sprint;
                case ESkillType.CharacterShieldBash:
                    return EResourceType.ShieldBash;
            }
            
            // Unmatched skills, such as CharacterMeleeDefault, log an error and return HP. None of
            // the six cases produces HP, so a caller can spot the fallback by comparing against
            // it.
            Debug.LogError("No conversion to resource type for skill " + skillType);
            return EResourceType.HP;
        }
        
        /// <summary>
        /// Stores every resource type except Monsters, SkillSlots and Slots; an entry appears the
        /// first time the indexer touches its type.
        /// </summary>
        private Dictionary<EResourceType, LimitedValue<int>> resources = new Dictionary<EResourceType, LimitedValue<int>>();

        /// <summary>
        /// Reading never returns null: a missing type is added as a new LimitedInt(0, 0), so even a
        /// read grows the dictionary. For example, the first this[EResourceType.Gold] inserts Gold,
        /// and later reads return that same instance.
        /// </summary>
        public LimitedValue<int> this[EResourceType type]
        {
            get
            {
                if (type == EResourceType.Monsters) return MonstersAmount;
                if (type == EResourceType.SkillSlots) return SkillSlotsAmount;
                if (type == EResourceType.Slots) return InventorySlotsAmount;
                
                if(!resources.ContainsKey(type)) resources.Add(type, new LimitedInt(0, 0));
                return resources[type];
            }
            set
            {
                // The setter calls AssignFrom on the existing instance instead of storing the
                // given reference. Objects already handed out by the getter, or held in the three
                // fields, therefore remain the ones being updated.
                if (type == EResourceType.Monsters) MonstersAmount.AssignFrom(value);
                else if (type == EResourceType.SkillSlots) SkillSlotsAmount.AssignFrom(value);
                else if (type == EResourceType.Slots) InventorySlotsAmount.AssignFrom(value);
                else
                {
                    // This uses the same lazy insert as the getter, so assigning to an unseen type
                    // creates it before assigning into it.
                    if(!resources.ContainsKey(type)) resources.Add(type, new LimitedInt(0, 0));
                    resources[type].AssignFrom(value);
                }
            }
        }

        /// <summary>
        /// Recomputes a resource's capacity as the sum of Capacity over every RoomStorageState in
        /// the registry whose Resource matches. With no such storage the capacity becomes 0. For
        /// example, two Gold storages with capacities 500 and 1500 give Gold a capacity of 2000.
        /// </summary>
        public void UpdateCapacity(EResourceType resourceType)
        {
            int capacity = 0;

            foreach (KeyValuePair<int, GridObjectState> pair in context.Registry)
            {
                // Other grid objects, and storages for other resources, are skipped; each matching
                // storage adds the capacity from its current level info.
                if (pair.Value is RoomStorageState && (pair.Value as RoomStorageState).Resource == resourceType)
                {
                    RoomStorageState storage = pair.Value as RoomStorageState;
                    capacity += storage.ObjectLevelInfo.Capacity;
                }
            }
            
            // This goes through the indexer, so the three field-backed types update their fields
            // and any other type is created if missing.
            this[resourceType].SetCapacity(capacity);
        }

        /// <summary>
        /// Writes 19 resources, each as MaxValue then CurValue, through one shared IntSerializer
        /// instance that is updated and written for each value. This order is the wire format:
        /// OnDeserialize reads the same sequence and AllocSize counts the same 38 integers. Adding,
        /// removing or reordering a resource means changing all three together.
        /// </summary>
        public virtual void OnSerialize(Lidgren.Network.NetOutgoingMessage message)
        {
            // Reading through the indexer creates any of these entries that do not exist yet, so a
            // resource that was never set goes out with the values of a new LimitedInt(0, 0).
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Paper].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Paper].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Paint].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Paint].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Gold].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Gold].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.HP].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.HP].CurValue).OnSerialize(message);
            // Monsters and SkillSlots here, and Slots at the end, come from the dedicated fields
            // by way of the indexer.
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Monsters].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Monsters].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.SkillSlots].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.SkillSlots].CurValue).OnSerialize(message);
            // The order of the six skill resources is set by this method alone; it differs from
            // the switch order above, with Whirlwind before SelfHeal.
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.PowerStrike].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.PowerStrike].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Whirlwind].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Whirlwind].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.SelfHeal].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.SelfHeal].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.PoisonStrike].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.PoisonStrike].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Sprint].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Sprint].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.ShieldBash].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.ShieldBash].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Medals].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Medals].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.RaidWin].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.RaidWin].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.RaidLose].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.RaidLose].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.DefenceWin].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.DefenceWin].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.DefenceLose].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.DefenceLose].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.XP].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.XP].CurValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Slots].MaxValue).OnSerialize(message);
            ASerializable<IntSerializer, int>.Instance.Update(this[EResourceType.Slots].CurValue).OnSerialize(message);
        }

        /// <summary>
        /// Reads the 19 pairs in the order OnSerialize wrote them. In each pair the first integer
        /// is the maximum and the second is kept in inc; Set receives inc first and max second. A
        /// message written with a different order or count would put values on the wrong resources.
        /// </summary>
        public virtual void OnDeserialize(Lidgren.Network.NetIncomingMessage message)
        {
            // Each value is copied out of the shared instance right after it is read, before the
            // next OnDeserialize call reuses that instance.
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            int max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            int inc = ASerializable<IntSerializer, int>.Instance.Value;
            // Set runs on the instance the indexer returns, so Paper is created here first if it
            // was missing.
            this[EResourceType.Paper].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.Paint].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.Gold].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.HP].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            // Monsters resolves through the indexer to MonstersAmount, so the field's own object
            // receives the new values.
            this[EResourceType.Monsters].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.SkillSlots].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.PowerStrike].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.Whirlwind].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.SelfHeal].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.PoisonStrike].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.Sprint].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.ShieldBash].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.Medals].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.RaidWin].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.RaidLose].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.DefenceWin].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.DefenceLose].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            this[EResourceType.XP].Set(inc, max);
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            max = ASerializable<IntSerializer, int>.Instance.Value;
            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            inc = ASerializable<IntSerializer, int>.Instance.Value;
            // Slots is the last pair; any data after it in the message is left unread by this
            // method.
            this[EResourceType.Slots].Set(inc, max);
        }

        /// <summary>
        /// The size of 19 max/current pairs, 2 × 19 = 38 integers, matching what OnSerialize
        /// writes.
        /// </summary>
        public virtual int AllocSize 
        { 
            get
            {
                return ASerializable<IntSerializer, int>.Instance.AllocSize * 38;
            }
        }
        
         /// <summary>
         /// Reports a gem spend to analytics with the amount reduced to a bucket label from
         /// GetGemsRange, so spending 40 gems is logged as 26-50, along with the purpose.
         /// </summary>
         public void LogSpendGemsEvent(int amount, string purpose)
         {
             Dictionary<string, object> SpendGemsParams = new Dictionary<string, object>();
             SpendGemsParams.Add("Gems amount", GetGemsRange(amount));
             SpendGemsParams.Add("Purpose", purpose);
             ApplicationManager.Instance.AnalyticsApi.LogEvent("Gems spent", SpendGemsParams);
         }

        /// <summary>
        /// Sorts an amount into a bucket by inclusive upper bounds checked in ascending order, so
        /// the first bound the amount does not exceed decides the label. For example, 5 gives 1-5,
        /// 6 gives 6-25, 500 gives 301-500 and 501 gives 500+.
        /// </summary>
        public string GetGemsRange(int amount)
        {
            // Zero and negative amounts both map to 0.
            if (amount <= 0)
            {
                return "0";
            }
            else if (amount <= 5)
            {
                return "1-5";
            }
            else if (amount <= 25)
            {
                return "6-25";
            }
            else if (amount <= 50)
            {
                return "26-50";
            }
            else if (amount <= 100)
            {
                return "51-100";
            }
            else if (amount <= 120)
            {
                return "101-120";
            }
            else if (amount <= 150)
            {
                return "121-150";
            }
            else if (amount <= 200)
            {
                return "151-200";
            }
            else if (amount <= 300)
            {
                return "201-300";
            }
            else if (amount <= 500)
            {
                return "301-500";
            }
            else
            {
                return "500+";
            }
        }

        /// <summary>
        /// Uses the same scheme for resource amounts with wider bounds: 2500 gives 501-2.5k, 2501
        /// gives 2.5k-15k, and anything above 3000000 gives 3M+.
        /// </summary>
        public string GetResourceRange(int amount)
        {
            // Zero and negative amounts both give 0.
            if (amount <= 0)
            {
                return "0";
            }
            else if (amount <= 500)
            {
                return "1-500";
            }
            else if (amount <= 2500)
            {
                return "501-2.5k";
            }
            else if (amount <= 15000)
            {
                return "2.5k-15k";
            }
            else if (amount <= 100000)
            {
                // An exact bound falls in the lower bucket: 100000 is labelled 15k-100k and 100001
                // is labelled 100k-200k, even though both labels name 100k.
                return "15k-100k";
            }
            else if (amount <= 200000)
            {
                return "100k-200k";
            }
            else if (amount <= 500000)
            {
                return "200k-500k";
            }
            else if (amount <= 1000000)
            {
                return "500k-1M";
            }
            else if (amount <= 2000000)
            {
                return "1M-2M";
            }
            else if (amount <= 3000000)
            {
                return "2M-3M";
            }
            else
            {
                return "3M+";
            }
        }
    }
}
