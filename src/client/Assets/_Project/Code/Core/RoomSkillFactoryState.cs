/*
 * Storage room that crafts skill items from a queue of mixed batches. Each enqueued batch charges
 * the skill's upgrade resource and reserves SkillSlots capacity. Finished items go straight into
 * per-skill global resources, not into an output container. Per-skill durations come from current
 * research levels through GetConfig and are fixed when the process is created or deserialized.
 * Gold can finish the whole queue at once, and cancelling refunds half the cost and frees the
 * slots. Upgrading is blocked while anything is queued.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;
using UnityEngine;

namespace MelroLor 
{
	[XmlType("SkillFactory")]
    public class RoomSkillFactoryState : RoomStorageState {
		/// <summary>
		/// Not written to XML. It is dropped once production stops, so the next batch picks up
		/// fresh durations.
		/// </summary>
		[XmlIgnore]
		public ProcessVariableProducts ProductionProcess = null;
        /// <summary>
        /// The skills GetConfig builds durations for, and so the only ones the process has timings
        /// for.
        /// </summary>
        public static readonly ESkillType[] BuildableSkills = new ESkillType[]
        {
	        ESkillType.CharacterPowerStrike,
	        ESkillType.CharacterSelfHeal,
	        ESkillType.CharacterWhirlwind,
	        ESkillType.CharacterPoisonStrike,
	        ESkillType.CharacterSprint,
	        ESkillType.CharacterShieldBash
        };

		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public RoomSkillFactoryState () : base() { }

		public RoomSkillFactoryState (int objectKey, UserContext context) : base (objectKey, context) {}

		public RoomSkillFactoryState (int objectKey, UserContext context, RoomStorageState source) : base (objectKey, context, source) { }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            bool processWasSerialized = (null != ProductionProcess);
            ASerializable<BoolSerializer, bool>.Instance.Update(processWasSerialized).OnSerialize(message);
            if (processWasSerialized) { ProductionProcess.OnSerialize(message); }
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
            ProductionProcess = (ASerializable<BoolSerializer, bool>.Instance.Value) ? new ProcessVariableProducts(GetConfig(), message) : null;
        }

        public override int AllocSize
        {
            get
            {
                return base.AllocSize +
                       ASerializable<BoolSerializer, bool>.Instance.AllocSize +
                       (ProductionProcess != null ? ProductionProcess.AllocSize : 0);
            }
        }

        /// <summary>
        /// Sums SlotCost × amount over queued batches. Example: 3 items costing 2 plus 1 item
        /// costing 4 gives 10 slots.
        /// </summary>
        public int GetQueueSlotCount() {
            int slots = 0;
            if (ProductionProcess != null) {
                foreach (ProcessVariableProducts.BatchInfo batchInfo in ProductionProcess.Queue) {
                    slots += ObjectsConfig.Instance.GetSkillInfo((ESkillType)batchInfo.type).SlotCost * batchInfo.amount;
                }
            }
            return slots;
        }

        public int GetQueueDuration()
        {
            if (ProductionProcess != null)
            {
                return ProductionProcess.GetQueueDuration();
            }
            return 0;
        }

        public void Update()
        {
            // Delivers finished products only while no upgrade is in progress.
            if (UpgradeProcess == null)
            {
                MoveProductToOutput();
            }
        }

        /// <summary>
        /// Maps each skill's int value to its duration in milliseconds at the level of its matching
        /// research type. Example: a level duration of 30 becomes 30000.
        /// </summary>
        private Dictionary<int, int> GetConfig()
        {
            Dictionary<int, int> config = new Dictionary<int, int>();

            foreach (ESkillType skill in BuildableSkills)
            {
                byte currentLevel = Context.GetLevel(ObjectsConfig.SkillToResearchType(skill));
                config.Add((int)skill, (int)ObjectsConfig.Instance.GetSkillInfo(skill).GetLevelInfo(currentLevel).UpgradeDuration * 1000);
            }

            return config;
        }

        /// <summary>
        /// A skill is unlocked when level 1's RequiredObjectLevel is at most the character level.
        /// The slot check comes first, and nothing happens if slots are short. Then the resource is
        /// paid in full, or with premium the shortfall is converted to Gold. Example: cost 300 with
        /// 100 held takes 100 of the resource plus ConvertResourceToPremium(200) in Gold.
        /// </summary>
        public virtual void AddProduction(ESkillType type, uint amount, bool usePremiumResource = false) {
            if (ProductionProcess == null) {
                ProductionProcess = new ProcessVariableProducts(GetConfig());
            }

            MoveProductToOutput();

            SkillInfo objectInfo = ObjectsConfig.Instance.GetSkillInfo(type);

            if (objectInfo.GetLevelInfo(1).RequiredObjectLevel <= Context.PlayerCharacter.CharacterLevel) {
                EResourceType costResource = objectInfo.UpgradeResource;
                int slotCost = objectInfo.SlotCost * (int)amount;
                byte level = Context.GetLevel(ObjectsConfig.SkillToResearchType(type));
                int resourceCost = objectInfo.GetLevelInfo(level).UpgradeCost * (int)amount;


	            if (Context.Resources[EResourceType.SkillSlots].AvailableCapacity >= slotCost)
                {
					if (Context.Resources[costResource].CurValue >= resourceCost)
					{
						Context.Resources[costResource].CurValue -= resourceCost;
						Context.Resources[EResourceType.SkillSlots].CurValue += slotCost;
						ProductionProcess.EnqueueItem((byte)type, amount);
					}
					else if (usePremiumResource)
					{
						int missedResource = resourceCost - Context.Resources[costResource].CurValue;
						int gemCost = ConversionUtils.ConvertResourceToPremium(missedResource);
						Context.Resources[EResourceType.Gold].CurValue -= gemCost;
						Context.Resources[costResource].CurValue -= resourceCost - missedResource;
						Context.Resources[EResourceType.SkillSlots].CurValue += slotCost;
						ProductionProcess.EnqueueItem((byte)type, amount);
					}
                }
			}
            else {
                Debug.LogWarning("Player is trying to produce undiscovered skill");
            }

        }

        public virtual void CancelProduction(ESkillType type, uint amount) {
            if (ProductionProcess != null) {
				MoveProductToOutput();
                SkillInfo objectInfo = ObjectsConfig.Instance.GetSkillInfo(type);
				// CancelItem returns how many items were actually removed, which may be fewer than
				// requested. Refunds and slot release use that count.
				int removedAmout = ProductionProcess.CancelItem((byte)type, amount);
                byte level = Context.GetLevel(ObjectsConfig.SkillToResearchType(type));
				// Refunds half the cost, rounded up. Example: cost 25 with 3 removed gives 37.5,
				// which becomes 38.
				Context.Resources[objectInfo.UpgradeResource].CurValue += (int)System.Math.Ceiling((objectInfo.GetLevelInfo(level).UpgradeCost * removedAmout * 0.5f));

				Context.Resources[EResourceType.SkillSlots].CurValue -= objectInfo.SlotCost * removedAmout;
            }
        }

        public void FinishProductionNow()
        {
            // Both log calls run before the charge, while the queue still exists, so they can
            // measure its duration.
            LogFinishNowEvent("production");
            LogPotionFinishNowEvent();
            if (ProductionProcess != null && Context.Resources[EResourceType.Gold].CurValue >= ProductionBoostCost())
            {
                Context.Resources[EResourceType.Gold] -= ProductionBoostCost();
                // Grants every queued product at once, keyed by skill, then drops the process.
                List<KeyValuePair<int, int>> products = ProductionProcess.FinishNowAllProducts();  

                foreach(KeyValuePair<int, int> kv in products) {
                    ESkillType skillType = (ESkillType)kv.Key;
                    Context.Resources[ResourcesManager.SkillToResourceType(skillType)] += kv.Value;

                }
                ProductionProcess = null;
            }
        }

        /// <summary>
        /// Drains every ready product, adding one unit each to the skill's resource. The process is
        /// dropped once it stops producing, so later durations come from a new GetConfig.
        /// </summary>
        public void MoveProductToOutput()
        {
            if (ProductionProcess != null && ProductionProcess.HasProduct())
            {
                while (ProductionProcess.HasProduct()) {
                    int productId = ProductionProcess.GetProduct();
                    ESkillType skillType = (ESkillType)productId;
                    Context.Resources[ResourcesManager.SkillToResourceType(skillType)] += 1;
                }
                if (!ProductionProcess.IsProducing())
                {
                    ProductionProcess = null;
                }
            }
        }
		
        /// <summary>
        /// Gold price of the whole remaining queue duration.
        /// </summary>
        public int ProductionBoostCost()
        {
            return ConversionUtils.ConvertTimeToPremium(GetQueueDuration());
        }

        public override bool CanUpgrade(bool isAbleToUsePremiumResource = false, bool buildFactory = false) {
            // Adds to the base rule that the queue must be empty, with zero remaining duration.
            return base.CanUpgrade(isAbleToUsePremiumResource, buildFactory) && 0 == GetQueueDuration();
        }

        private void LogPotionFinishNowEvent()
        {
            // Logs only when there is a queue and Gold is above the boost cost.
            if (ProductionProcess != null && Context.Resources[EResourceType.Gold].CurValue > ProductionBoostCost())
            {
                Dictionary<string, object> eventArgs = new Dictionary<string, object>();
                eventArgs.Add("Gems amount", AnalyticsHelper.GetGemsRange(ProductionBoostCost()));
                eventArgs.Add("Time skipped", AnalyticsHelper.GetTimeRange(ProductionProcess.GetQueueDuration()));

                string eventName = "Finish now potion";

                ApplicationManager.Instance.AnalyticsApi.LogEvent(eventName, eventArgs);
                Context.Resources.LogSpendGemsEvent(ProductionBoostCost(), eventName);
            }
        }
    }
}
