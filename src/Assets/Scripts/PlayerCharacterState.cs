/*
 * Tracks a player character's level and its timed upgrade. StartUpgrade pays the cost and starts a
 * LastingProcess. The cost is paid from the upgrade resource, or with gold for the shortfall.
 * UpdateLogic completes the upgrade when the timer ends, and FinishNowUpgrade completes it at once
 * for gold. Both deduct XP, raise the level and fire OnUpgradeFinished. StartUpgrade,
 * FinishNowUpgrade and CancelUpgrade also notify the server through GlobalRpcApi. Derived stats
 * combine the current level's config with inventory modifiers. Level, the running upgrade and the
 * object type travel over the network via INetSerializable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelroLor
{
    using System;
    using UnityEngine;
    using PNet;
    using MelroLor.Rpc.Api;
    using PNetU;


    public class PlayerCharacterState : INetSerializable
    {
        public byte CharacterLevel { get; private set; }
        public event Action OnUpgradeFinished;

        public InventoryManager InventoryManager { get; private set; }
        public LastingProcess UpgradeProcess = null;
        public EDungeonObjectType ObjectType { get; private set; }
        public BaseInfo ObjectInfo { get { return ObjectsConfig.Instance.GetObjectInfo(ObjectType); } }
        public ObjectBaseLevelInfo ObjectLevelInfo { get { return ObjectsConfig.Instance.GetObjectInfo(ObjectType) != null ? ObjectsConfig.Instance.GetObjectInfo(ObjectType).GetLevelInfo(CharacterLevel) : null; } }
        /// <summary>
        /// When ObjectsConfig has no info for ObjectType, this and TotalAttack return 0 instead of
        /// reading modifiers.
        /// </summary>
        public int MaxHp { get { return ObjectLevelInfo != null ? ObjectLevelInfo.Hp + InventoryManager.GetModifierMagnitude(EModifierType.Health) : 0; } }
        public int TotalAttack { get { return ObjectLevelInfo != null ? (ObjectLevelInfo as MonsterLevelInfo).GetDefaultSkillInfo().Damage + InventoryManager.GetModifierMagnitude(EModifierType.Attack) : 0; } }

        UserContext Context;

        public PlayerCharacterState(UserContext context)
        {
            Context = context;
            InventoryManager = new InventoryManager(Context);
        }

        public virtual bool IsEnoughResourceForUpgrade()
        {
            return (int)Context.Resources[ObjectInfo.UpgradeResource] >= ObjectLevelInfo.UpgradeCost;
        }

        public virtual bool IsMaxLevel()
        {
            // Example: with 10 configured levels, level 10 counts as max.
            return CharacterLevel >= ObjectsConfig.Instance.GetUpgradeLevelsCount(ObjectType);
        }

        public virtual bool IsUpgrading()
        {
            return ((UpgradeProcess != null) && !UpgradeProcess.IsFinished());
        }

        public virtual int UpgradeBoostCost()
        {
            // Returns 0 when no upgrade is running.
            return IsUpgrading() ? ConversionUtils.ConvertTimeToPremium((int)UpgradeProcess.GetProgress().TimeLeft) : 0;
        }

        /// <summary>
        /// Spends the cost only when it returns true. It returns false without spending at max
        /// level, during an upgrade, when short without premium, or when gold is too low.
        /// </summary>
        private bool TrySatisfyUpgradeRequirements(bool usePremium)
        {
            if (!IsMaxLevel() && !IsUpgrading())
            {
                bool enoughResources = IsEnoughResourceForUpgrade();
                if (enoughResources)
                {
                    Context.Resources[ObjectInfo.UpgradeResource] -= ObjectLevelInfo.UpgradeCost;
                    return true;
                }
                else if (usePremium)
                {
                    // Example: cost 500 with 300 held gives a difference of 200. That difference
                    // is converted to a gem cost, and the held 300 is spent by zeroing the
                    // resource.
                    int resourceDifference = ObjectLevelInfo.UpgradeCost - (int)Context.Resources[ObjectInfo.UpgradeResource];
                    int gemCost = ConversionUtils.ConvertResourceToPremium(resourceDifference);
                    // Gold must strictly exceed the gem cost; an exact match fails.
                    if ((int)Context.Resources[EResourceType.Gold] > gemCost)
                    {
                        Context.Resources[ObjectInfo.UpgradeResource].CurValue = 0;
                        Context.Resources[EResourceType.Gold] -= gemCost;
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual void StartUpgrade(bool usePremium = false)
        {
            // The server request goes out before the local check, so it is sent even when the
            // local upgrade fails.
            GlobalRpcApi.SendStartUpgradePlayerCharacter(PNetU.Net.Peer, usePremium);
            if (TrySatisfyUpgradeRequirements(usePremium))
            {
                // UpgradeDuration is multiplied by 1000, so 60 becomes 60000.
                UpgradeProcess = new LastingProcess(ObjectLevelInfo.UpgradeDuration * 1000, 1);
                // CharacterLevel is still the old level here, which is why both log methods report
                // CharacterLevel + 1.
                LogSeparateCharacterLevelUpEvent();
                LogCharacterLevelUpEvent();
            }
            else
            {
                Context.LogError(string.Format("Character cannot be upgraded (IsMaxLevel {0}, IsUpgrading {1}, IsEnoughResource {2}, usePremium {3})", IsMaxLevel(), IsUpgrading(), IsEnoughResourceForUpgrade(), usePremium));
            }
        }

        public virtual void FinishNowUpgrade()
        {
            // Requires gold strictly above the boost cost, like the premium path of
            // TrySatisfyUpgradeRequirements.
            if (IsUpgrading() && Context.Resources[EResourceType.Gold].CurValue > UpgradeBoostCost())
            {
                // Logging runs first because it reads the remaining time and the boost cost, and
                // both depend on the process still running.
                LogFinishNowEvent();
                GlobalRpcApi.SendFinishNowUpgradePlayerCharacter(PNetU.Net.Peer);
                // The cost is recomputed while UpgradeProcess is still set; once it is cleared,
                // UpgradeBoostCost returns 0.
                Context.Resources[EResourceType.Gold] -= UpgradeBoostCost();
                // XP comes from the current level's info, so it must be deducted before
                // CharacterLevel is incremented.
                Context.Resources[EResourceType.XP] -= ((ObjectLevelInfo as MonsterLevelInfo).Xp);
                // Example: with 10 levels, 9 becomes 10 and 10 stays 10.
                CharacterLevel = (byte)Mathf.Clamp(CharacterLevel + 1, 0, ObjectsConfig.Instance.GetUpgradeLevelsCount(ObjectType));
                if (OnUpgradeFinished != null)
                {
                    OnUpgradeFinished();
                }
                UpgradeProcess = null;
            }
        }

        private void LogFinishNowEvent()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("Action", "Character upgrade");
            dictionary.Add("Gems amount", AnalyticsHelper.GetGemsRange(UpgradeBoostCost()));
            dictionary.Add("Time skipped", AnalyticsHelper.GetTimeRange(UpgradeProcess.GetProgress().TimeLeft));
            ApplicationManager.Instance.AnalyticsApi.LogEvent("Finish now", dictionary);
            Context.Resources.LogSpendGemsEvent(UpgradeBoostCost(), "Finish now");
        }

        public virtual void CancelUpgrade()
        {
            if (IsUpgrading())
            {
                GlobalRpcApi.SendCancelUpgradePlayerCharacter(PNetU.Net.Peer);
                // Refunds the current level's full UpgradeCost to the upgrade resource.
                Context.Resources[ObjectInfo.UpgradeResource] += ObjectLevelInfo.UpgradeCost;
                UpgradeProcess = null;
            }
        }


        /// <summary>
        /// Polled each tick. It completes a finished upgrade like FinishNowUpgrade does, but
        /// without an RPC or a gold charge.
        /// </summary>
        public void UpdateLogic()
        {
            if ((UpgradeProcess != null) && (UpgradeProcess.IsFinished()))
            {
                UpgradeProcess = null;
                Context.Resources[EResourceType.XP] -= ((ObjectLevelInfo as MonsterLevelInfo).Xp);
                CharacterLevel = (byte)Mathf.Clamp(CharacterLevel + 1, 0, ObjectsConfig.Instance.GetUpgradeLevelsCount(ObjectType));
                if (OnUpgradeFinished != null)
                {
                    OnUpgradeFinished();
                }
            }
        }

        #region Implement INetSerializable

        public virtual void OnSerialize(Lidgren.Network.NetOutgoingMessage message)
        {
            // Write order: level byte, upgrading flag, the process only if present, then object
            // type. OnDeserialize must read in this same order.
            PNet.ByteSerializer.Instance.Update(CharacterLevel).OnSerialize(message);
            bool isUpgrading = (null != UpgradeProcess);
            PNet.BoolSerializer.Instance.Update(isUpgrading).OnSerialize(message);
            if (isUpgrading)
            {
                UpgradeProcess.OnSerialize(message);
            }
            PNet.ByteSerializer.Instance.Update((byte)ObjectType).OnSerialize(message);
        }

        public virtual void OnDeserialize(Lidgren.Network.NetIncomingMessage message)
        {
            // The singleton serializers hold one shared Value, so each value is read straight
            // after its OnDeserialize call.
            PNet.ByteSerializer.Instance.OnDeserialize(message);
            CharacterLevel = PNet.ByteSerializer.Instance.Value;
            PNet.BoolSerializer.Instance.OnDeserialize(message);
            UpgradeProcess = PNet.BoolSerializer.Instance.Value ? new LastingProcess(message) : null;
            PNet.ByteSerializer.Instance.OnDeserialize(message);
            ObjectType = (EDungeonObjectType)PNet.ByteSerializer.Instance.Value;
        }

        public virtual int AllocSize
        {
            // Two bytes (level and type) plus the flag, plus the process size only while one
            // exists.
            get { return (PNet.ByteSerializer.Instance.AllocSize * 2 + PNet.BoolSerializer.Instance.AllocSize + ((UpgradeProcess != null) ? UpgradeProcess.AllocSize : 0)); }
        }

        #endregion


        private void LogSeparateCharacterLevelUpEvent()
        {
            // Only levels 2 to 29 qualify, so this logs reaching level 3 to level 30.
            if (CharacterLevel > 1 && CharacterLevel < 30)
            {
                string levelNumber = (CharacterLevel + 1).ToString();
                ApplicationManager.Instance.AnalyticsApi.LogEvent(string.Format("Level up to {0} lvl", levelNumber), null);
            }
        }

        private void LogCharacterLevelUpEvent()
        {
            if (CharacterLevel > 1)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("Level", CharacterLevel + 1);
                ApplicationManager.Instance.AnalyticsApi.LogEvent("Level up", dictionary);
            }
        }
    }
}
