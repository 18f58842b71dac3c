/*
 * Runs one research at a time in a laboratory room, held as a research type plus an optional timed
 * process. CanResearch checks the next level's config and the player's level. StartResearch then
 * records the type, creates the timer from the current level's duration and deducts the upgrade
 * resource, optionally covering a shortfall with Gold. Research ends through FinishResearch once
 * the timer is done, or through FinishNowResearch by paying Gold for the time left. Both raise the
 * type's level in Context.TypeLevels, fire OnResearchFinished and reset the type to Unknown.
 * Network serialization writes the type byte, a presence flag and then the process, and reads them
 * back in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;
using UnityEngine;

namespace MelroLor
{
    [Serializable]
    [XmlType("Laboratory")]
	public class LaboratoryState : RoomState
	{
		/// <summary>
		/// Null means no research is running, and IsResearchFinished counts null as finished, so a
		/// lab with no process may start research.
		/// </summary>
		public LastingProcess ResearchProcess = null;
		/// <summary>
		/// Set by StartResearch and reset to Unknown only by the two finish paths; CancelResearch
		/// leaves it as is. Cancel, finish and logging all read it to choose which type's level and
		/// cost to use.
		/// </summary>
		protected EResearchType researchingType;

		#region Events
		/// <summary>
		/// Raised after the level change but before researchingType resets, so handlers can still
		/// read the finished type through ResearchingType.
		/// </summary>
		public event Action OnResearchFinished;
		#endregion


		#region accessors
		public EResearchType ResearchingType { get { return researchingType; } }
		#endregion

		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public LaboratoryState() : base() { }

		public LaboratoryState(int objectKey, UserContext context) : base (objectKey, context) {}

		public LaboratoryState(int objectKey, UserContext context, LaboratoryState source) : base (objectKey, context, source)
		{
			
		}

        /// <summary>
        /// Looks up config for the next level, GetLevel(type) + 1, so a type at level 2 is checked
        /// against level 3. It returns false when there is no info for the type or for that level,
        /// for example past the last level. Otherwise research needs no unfinished process and a
        /// character level at least RequiredObjectLevel.
        /// </summary>
        public bool CanResearch(EResearchType type) {
            BaseInfo baseInfo = ObjectsConfig.Instance.GetObjectInfo(type);
            
            ObjectBaseLevelInfo levelInfo = baseInfo != null ? baseInfo.GetLevelInfo(Context.GetLevel(type) + 1) : null;

            if (levelInfo != null) {
                bool researchFinished = IsResearchFinished();
                bool enoughLevel = levelInfo.RequiredObjectLevel <= Context.PlayerCharacter.CharacterLevel;
                bool result = researchFinished && enoughLevel;
                return result;
            }

            return false;
        }

		/// <summary>
		/// The cost and duration come from the current level's info, GetLevel(type), while
		/// CanResearch checks requirements against the next level.
		/// </summary>
		public void StartResearch(EResearchType type, bool usePremiumResource = false)
		{
            if (!CanResearch(type)) {
                Context.LogError("Attempt to research type which cannot be researched at the moment");
                return;
            }
            
			researchingType = type;
			BaseInfo objectInfo = ObjectsConfig.Instance.GetObjectInfo(type);
			// Without premium, a shortfall returns here, after researchingType is assigned but
			// before any process is created or resource is charged.
			if (!usePremiumResource && Context.Resources[objectInfo.UpgradeResource].CurValue < objectInfo.GetLevelInfo(Context.GetLevel(type)).LaboratoryUpgradeCost) return;

			if (ResearchProcess == null)
			{
                // Config duration is in seconds and LastingProcess takes milliseconds, so 60
                // becomes 60000.
                uint duration = objectInfo.GetLevelInfo(Context.GetLevel(type)).LaboratoryUpgradeDuration;
                ResearchProcess = new LastingProcess(duration * 1000u, 1);
			}

			EResourceType usedResource = objectInfo.UpgradeResource;
            int cost = objectInfo.GetLevelInfo(Context.GetLevel(type)).LaboratoryUpgradeCost;

            if (Context.Resources[usedResource].CurValue >= cost)
            {
                Context.Resources[usedResource].CurValue -= cost;
            }
            else if (usePremiumResource)
            {
                // Example: cost 500 with 200 held gives missedResource 300. Gold drops by
                // ConvertResourceToPremium(300) and the resource drops by 500 - 300 = 200, which
                // leaves it at zero.
                int missedResource = cost - Context.Resources[usedResource].CurValue;
                int gemCost = ConversionUtils.ConvertResourceToPremium(missedResource);
                Context.Resources[EResourceType.Gold].CurValue -= gemCost;

                Context.Resources[usedResource].CurValue -= cost - missedResource;
            }

            LogStartResearchEvent();
		}

		/// <summary>
		/// Logs analytics first, while the process still exists, so the skipped time is measured
		/// before completion. If Gold is below ResearchBoostCost nothing changes. A finished or
		/// absent process costs 0, so it completes for free.
		/// </summary>
		public void FinishNowResearch()
		{
            LogFinishNowResearchEvent();
			if (Context.Resources[EResourceType.Gold].CurValue >= ResearchBoostCost())
			{
				Context.Resources[EResourceType.Gold] -= ResearchBoostCost();
				ChangeTypeLevelAndRemoveResearchProcess();
				if (OnResearchFinished != null) OnResearchFinished();
                researchingType = EResearchType.Unknown;
			}
		}

        /// <summary>
        /// Refunds the full cost at the current level of researchingType and drops the timer.
        /// Nothing happens when no process exists.
        /// </summary>
        public void CancelResearch()
        {
            if (ResearchProcess != null)
            {
                BaseInfo objectInfo = ObjectsConfig.Instance.GetObjectInfo(researchingType);
                EResourceType usedResource = objectInfo.UpgradeResource;
                int cost = objectInfo.GetLevelInfo(Context.GetLevel(researchingType)).LaboratoryUpgradeCost;
                ResearchProcess = null;
                Context.Resources[usedResource] += cost;
            }
        }


		/// <summary>
		/// Gold price of the time left on the process, converted by ConversionUtils. It is 0 when
		/// there is no process or it has finished, which also keeps ResearchProcess from being read
		/// while null.
		/// </summary>
		public int ResearchBoostCost()
		{
			return !IsResearchFinished() ? ConversionUtils.ConvertTimeToPremium((int)ResearchProcess.GetProgress().TimeLeft) : 0;
		}
        
		public bool IsResearchFinished()
		{
			return ResearchProcess == null || ResearchProcess.IsFinished();
		}

		public void FinishResearch()
		{
			if (IsResearchFinished())
			{
				ChangeTypeLevelAndRemoveResearchProcess();
				if (OnResearchFinished != null) OnResearchFinished();
                researchingType = EResearchType.Unknown;
			}
		}

		/// <summary>
		/// Sets the level to current + 1, clamped to [0, GetUpgradeLevelsCount], adding the key if
		/// missing or overwriting it. Example: level 4 with 5 levels becomes 5, and level 5 stays
		/// 5.
		/// </summary>
		private void ChangeTypeLevelAndRemoveResearchProcess()
		{
			ResearchProcess = null;
			if (!Context.TypeLevels.ContainsKey(researchingType))
			{
				Context.TypeLevels.Add(researchingType, (byte) Mathf.Clamp(Context.GetLevel(researchingType) + 1, 0, ObjectsConfig.Instance.GetUpgradeLevelsCount(researchingType)));
			}
			else
			{
				Context.TypeLevels[researchingType] = (byte) Mathf.Clamp(Context.GetLevel(researchingType) + 1, 0, ObjectsConfig.Instance.GetUpgradeLevelsCount(researchingType));
			}
		}

        /// <summary>
        /// Uses the same Gold check as FinishNowResearch, so only an affordable finish-now is
        /// logged. Monster types and potion types get different event names. Any other type logs an
        /// error and no gem-spend event.
        /// </summary>
        private void LogFinishNowResearchEvent() {
            LogFinishNowEvent("Research");
            if (Context.Resources[EResourceType.Gold].CurValue >= ResearchBoostCost()) {
                Dictionary<string, object> eventArgs = new Dictionary<string, object>();
                eventArgs.Add("Name", ResearchingType);
                eventArgs.Add("Gems amount", AnalyticsHelper.GetGemsRange(ResearchBoostCost()));
                eventArgs.Add("Time skipped", AnalyticsHelper.GetTimeRange(ResearchProcess.GetProgress().TimeLeft));

                string eventName = null;
                if (ResearchingType == EResearchType.Cobra ||
                    ResearchingType == EResearchType.Kobold ||
                    ResearchingType == EResearchType.Shaman ||
                    ResearchingType == EResearchType.SkeletonWarrior ||
                    ResearchingType == EResearchType.Spider ||
                    ResearchingType == EResearchType.Imp
                ) {
                    eventName = "Finish now monster upgrade";
                } else if (ResearchingType == EResearchType.PowerStrike ||
                    ResearchingType == EResearchType.PoisonStrike ||
                    ResearchingType == EResearchType.SelfHeal ||
                    ResearchingType == EResearchType.ShieldBash ||
                    ResearchingType == EResearchType.Sprint ||
                    ResearchingType == EResearchType.Whirlwind
                ) {
                    eventName = "Finish now potion upgrade";
                }

                if (eventName != null) {
                    ApplicationManager.Instance.AnalyticsApi.LogEvent(eventName, eventArgs);
                    Context.Resources.LogSpendGemsEvent(ResearchBoostCost(), eventName);
                }
                else {
                    Context.LogError("Unknown research type " + ResearchingType);
                }
            }
        }

        /// <summary>
        /// Runs after charging, while the level is still the current one, so level + 1 is the level
        /// being researched. "Levels difference" is character level minus that level's
        /// RequiredObjectLevel.
        /// </summary>
        private void LogStartResearchEvent()
        {
            Dictionary<string, object> eventArgs = new Dictionary<string, object>();
            int level = Context.GetLevel(ResearchingType) + 1;
            BaseInfo objectInfo = ObjectsConfig.Instance.GetObjectInfo(ResearchingType);
            int objectLevel = objectInfo.GetLevelInfo(level).RequiredObjectLevel;
            eventArgs.Add("Levels difference", (Context.PlayerCharacter.CharacterLevel - objectLevel));
            string eventName = "Upgrade " + ResearchingType;
            ApplicationManager.Instance.AnalyticsApi.LogEvent(eventName, eventArgs);
        }

        /// <summary>
        /// Wire order is base fields, type as one byte, presence bool, then the process only if
        /// present. OnDeserialize must read in exactly this order.
        /// </summary>
        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            ASerializable<ByteSerializer, byte>.Instance.Update((byte)researchingType).OnSerialize(message);
            bool researchInProgress = (null != ResearchProcess);
            ASerializable<BoolSerializer, bool>.Instance.Update(researchInProgress).OnSerialize(message);
            if (researchInProgress) { ResearchProcess.OnSerialize(message); }
        }
        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
            researchingType = (EResearchType)ASerializable<ByteSerializer, byte>.Instance.Value;
            ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
            // The process is rebuilt from the message when the flag is true. Otherwise it is set
            // to null, replacing any local process.
            ResearchProcess = ASerializable<BoolSerializer, bool>.Instance.Value ? new LastingProcess(message) : null;
        }
        public override int AllocSize
        {
            get
            {
                // Must match the bytes OnSerialize writes, so the process size counts only when a
                // process will be written.
                return base.AllocSize +
                       ASerializable<ByteSerializer, byte>.Instance.AllocSize +
                       ASerializable<BoolSerializer, bool>.Instance.AllocSize +
                       (ResearchProcess != null ? ResearchProcess.AllocSize : 0);
            }
        }
	}
}
