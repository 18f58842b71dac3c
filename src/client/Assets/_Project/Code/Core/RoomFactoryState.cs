/*
 * Adds timed production to a collectable room. A boostable process makes items at ItemsPerHour,
 * and finished items are moved into OutputContainer before collecting and before queuing more.
 * AddProduction charges ProductionCost per item and caps the queue so that queued plus stored
 * items fit the container. Before an upgrade, the room collects. After the upgrade, the process
 * timing is rebuilt from the new level's rate and restarted from the upgrade end time. A Gold
 * boost speeds production for a configured duration.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lidgren.Network;
using UnityEngine;
using PNet;

namespace MelroLor
{
    [Serializable]
    [XmlType("Factory")]
    public class RoomFactoryState : RoomCollectableState
    {
		[XmlIgnore]
		public LastingProcessBoostable ProductionProcess = null;

		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public RoomFactoryState () : base() { }

		public RoomFactoryState (int objectKey, UserContext context) : base (objectKey, context) {}

		public RoomFactoryState (int objectKey, UserContext context, RoomFactoryState source) : base (objectKey, context, source) { }

		public RoomGeneratorLevelInfo ObjectLevelInfo { get { return (base.ObjectLevelInfo as RoomGeneratorLevelInfo); } }

        public virtual void MoveProductToOutput() {
            if (ProductionProcess != null) {
                ProductionProcess.MoveProductToOutput(ref OutputContainer);
            }
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            // Presence flag first, so OnDeserialize knows whether a process follows in the
            // message.
            bool processWasSerialized = (null != ProductionProcess);
            ASerializable<BoolSerializer, bool>.Instance.Update(processWasSerialized).OnSerialize(message);
            if (processWasSerialized) { ProductionProcess.OnSerialize(message); }
        }
        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
            ProductionProcess = (ASerializable<BoolSerializer, bool>.Instance.Value) ? new LastingProcessBoostable(message) : null;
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

        public override void StartUpgrade(bool isAbleToUsePremiumResource = false, bool buildFactory = false) {
            // Collects only when the upgrade is allowed and a process exists, so finished items
            // reach the global resource before the level, and with it the rate, changes.
            if (CanUpgrade(isAbleToUsePremiumResource, buildFactory) && ProductionProcess != null) {
                Collect();
            }
            base.StartUpgrade(isAbleToUsePremiumResource, buildFactory);
		}

		public override void FinishUpgrade()
		{
			if (IsUpgradeFinished())
			{
                // Reads the end time before base.FinishUpgrade clears UpgradeProcess, so
                // production resumes from when the upgrade ended rather than from now. It falls
                // back to the current time when there is no process.
                long upgradeEndTime = (UpgradeProcess != null) ? UpgradeProcess.EndTime : TimeManager.CurrentUtcTime;
				base.FinishUpgrade();
                resetProductionProcess(upgradeEndTime);
			}
		}

        public override void FinishNowUpgrade() {

            base.FinishNowUpgrade();

            resetProductionProcess(TimeManager.CurrentUtcTime);
        }

        private void resetProductionProcess(long upgradeEndTime) {
            if (ProductionProcess != null) {
                // Milliseconds per item is 3600000 / ItemsPerHour, using integer division, so 12
                // per hour gives 300000 ms (5 minutes). ItemsPerHour must be nonzero.
                ProductionProcess.ItemDuration = 3600 * 1000u / ObjectLevelInfo.ItemsPerHour;
                ProductionProcess.BoostRatio = ObjectInfo.ProductionBoostRatio;
                ProductionProcess.Reset(upgradeEndTime);
            }
        }

        public override void Collect()
        {
            // Moves ready items into the container before the base transfers it, so items finished
            // since the last tick are included.
            MoveProductToOutput();
            base.Collect();
        }

        /// <summary>
        /// Creates the process on first use even if nothing ends up queued. The amount is capped to
        /// the container's free space minus items already queued, floored at 0. Example: 10 free
        /// and 4 queued allows 6, so a request for 8 becomes 6. The whole batch is charged at once,
        /// and nothing is queued if the resource is short.
        /// </summary>
        public virtual void AddProduction(uint amount)
        {
			if (ProductionProcess == null)
			{
                ProductionProcess = new LastingProcessBoostable(3600 * 1000u / ObjectLevelInfo.ItemsPerHour, ObjectInfo.ProductionBoostRatio, 0);
			}
			MoveProductToOutput();
			amount = Math.Min(amount, (uint)Math.Max(0, OutputContainer.AvailableCapacity - ProductionProcess.ItemsCount));
			if (Context.Resources[ObjectLevelInfo.ProductionCostResource].CurValue >= ObjectLevelInfo.ProductionCost * (int) amount)
			{
				Context.Resources[ObjectLevelInfo.ProductionCostResource].CurValue -= ObjectLevelInfo.ProductionCost * (int) amount;
				ProductionProcess.AddItemsToQueue(amount);
			}
        }

        public void FinishProductionNow()
        {
            LogFinishNowEvent("production");
            // Finishes the process first so that MoveProductToOutput can move every completed item
            // into the container. No Gold is charged here.
            ProductionProcess.FinishNow();
			MoveProductToOutput();
        }

        public virtual void CancelProduction()
        {
            ProductionProcess.Clear();
        }

		public bool IsProductionInProgress()
		{
            return ProductionProcess != null && !ProductionProcess.IsFinished();
		}

        public bool HasBoostNow() {
            
            return ProductionProcess != null && ProductionProcess.IsBoosted();
        }

        public virtual bool CanBoostProduction() {

            // A boost is allowed only when none is active, production is unfinished and Gold
            // covers ProductionBoostPrice.
            return !HasBoostNow() && IsProductionInProgress() && IsGoldEnoughForProductionBoost();
		}

		public bool IsGoldEnoughForProductionBoost() {

			return Context.Resources[EResourceType.Gold].CurValue >= ObjectLevelInfo.ProductionBoostPrice;
		}

        public virtual void BoostProduction() {

            if (!CanBoostProduction()) {
                Context.LogWarning("Trying to boost production when it's not supposed to be so in room " + ObjectKey);
                return;
            }

            LogBoostProductionEvent();
            

            Context.Resources[EResourceType.Gold] -= ObjectLevelInfo.ProductionBoostPrice;
            // ProductionBoostDuration is in seconds and is converted to milliseconds for
            // BoostProcess.
            uint boostDuration = (ObjectsConfig.Instance.GetObjectInfo(ObjectType) as RoomInfo).ProductionBoostDuration * 1000u;
            ProductionProcess.BoostProcess(boostDuration);
        }

        public virtual int BoostProductionCost() {

            return ObjectLevelInfo.ProductionBoostPrice;
        }

        /// <summary>
        /// Only the two generator types have event names. Any other type logs an error and no
        /// gem-spend event.
        /// </summary>
        private void LogBoostProductionEvent() {

            Dictionary<string, object> eventArgs = new Dictionary<string, object>();
            eventArgs.Add("Gems amount", BoostProductionCost());

            string eventName = null;
            if (ObjectType == EDungeonObjectType.PaperGenerator) {
                eventName = "Boost gold mine";
            }
            else if (ObjectType == EDungeonObjectType.PaintGenerator) {
                eventName = "Boost essence pump";
            }

            if (eventName != null) {
                ApplicationManager.Instance.AnalyticsApi.LogEvent(eventName, eventArgs);
                Context.Resources.LogSpendGemsEvent(BoostProductionCost(), eventName);
            }
            else {
                Context.LogError("Unknown factory type " + ObjectType);
            }
        }

    }
}
