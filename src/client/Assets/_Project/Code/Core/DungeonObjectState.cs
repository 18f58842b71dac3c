/*
 * Holds a placed dungeon object's type, level and upgrade process, and caches the config entry for
 * its current level. The cache is cleared when the type or level changes and is rebuilt when the
 * config's Revision moves on. An upgrade goes CanUpgrade, then StartUpgrade (pays and creates the
 * process), then FinishUpgrade once the process is finished or FinishNowUpgrade for gold; both end
 * in CompleteUpgrade, which raises the level and fires OnUpgradeFinished. OnSerialize and
 * OnDeserialize write and read the fields in one fixed order, and remote changes to the process
 * fire the same events.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;
using UnityEngine;

namespace MelroLor
{
	[Serializable, XmlType("DungeonObject")]
	public class DungeonObjectState : GridObjectState
	{
		private EDungeonObjectType objectType;
		private byte objectLevel;
		/// <summary>
		/// Config revision the cached level info was built from.
		/// </summary>
		private int objectLevelInfoRevision;
		protected ObjectBaseLevelInfo objectLevelInfoCache;

		[XmlIgnore]
		public LastingProcess UpgradeProcess = null;

		/// <summary>
		/// Ignored by XML but sent over the network by OnSerialize.
		/// </summary>
		[XmlIgnore]
		public int MockObjectKey;

		public event Action OnUpgradeStarted;
		public event Action OnUpgradeFinished;

		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public DungeonObjectState() : base() {}

		public DungeonObjectState(int objectKey, UserContext context) : base(objectKey, context) {}

		public DungeonObjectState(int objectKey, UserContext context, DungeonObjectState source) : base(objectKey, context, source)
		{
			// The type is set before the level; both setters clear the cache.
			ObjectType = source.ObjectType;
			ObjectLevel = source.ObjectLevel;
		}

		// a live object (one with a context) takes the shape of its type from the config, keeping its position
		[XmlAttribute("type")]
		public EDungeonObjectType ObjectType
		{
			get { return objectType; }
			set
			{
				// Setting the same type returns early, so the shape and position are left alone.
				if (objectType == value)
				{
					return;
				}
				objectType = value;
				objectLevelInfoCache = null;
				// Without a context, or without a shape in the config, only the type changes.
				ObjectInfo info = Context != null ? ObjectInfo : null;
				if (info != null && info.Shape != null)
				{
					// The grid point is read before InitWithShape and moved back to after it, so
					// the object stays where it was under its new shape.
					int x = ShapeOfObject.X;
					int y = ShapeOfObject.Y;
					ShapeOfObject.InitWithShape(info.Shape);
					ShapeOfObject.MoveToPoint(x, y);
					ShapeOfObject.UpdateTransformPosition();
				}
			}
		}

		public virtual byte ObjectLevel
		{
			get { return objectLevel; }
			set
			{
				objectLevel = value;
				objectLevelInfoCache = null;
			}
		}

		public ObjectInfo ObjectInfo
		{
			get { return ObjectsConfig.Instance.GetObjectInfo(ObjectType) as ObjectInfo; }
		}

		public virtual ObjectBaseLevelInfo ObjectLevelInfo
		{
			get
			{
				// A null result is cached as null too, so a missing entry is looked up again on
				// every read.
				if (objectLevelInfoCache == null || objectLevelInfoRevision != ObjectsConfig.Instance.Revision)
				{
					objectLevelInfoRevision = ObjectsConfig.Instance.Revision;
					objectLevelInfoCache = ObjectInfo != null ? ObjectInfo.GetLevelInfo(ObjectLevel) : null;
				}
				return objectLevelInfoCache;
			}
		}

		public int ObjectVisualLevel
		{
			get { return ObjectLevelInfo != null ? ObjectLevelInfo.VisualLevel : 0; }
		}

		public string ObjectStringKey
		{
			// For example "PaperGenerator 12".
			get { return string.Format("{0} {1}", ObjectType, ObjectKey); }
		}

		public static EResourceType GetResourceFromDungeonType(EDungeonObjectType type)
		{
			switch (type)
			{
				case EDungeonObjectType.PaperGenerator:
				case EDungeonObjectType.PaperStorage:
					return EResourceType.Paper;
				case EDungeonObjectType.PaintGenerator:
				case EDungeonObjectType.PaintStorage:
					return EResourceType.Paint;
				case EDungeonObjectType.MonsterFactory:
					return EResourceType.Monsters;
				case EDungeonObjectType.SkillFactory:
					return EResourceType.SkillSlots;
				default:
					return EResourceType.Unknown;
			}
		}

		#region Upgrade

		public virtual bool IsUpgrading()
		{
			return UpgradeProcess != null && !UpgradeProcess.IsFinished();
		}

		public virtual bool IsUpgradeFinished()
		{
			return UpgradeProcess != null && UpgradeProcess.IsFinished();
		}

		public virtual bool IsMaxLevel()
		{
			// With 5 upgrade levels in the config, level 5 or above counts as max.
			return ObjectLevel >= ObjectsConfig.Instance.GetUpgradeLevelsCount(ObjectType);
		}

		// the level the upgrade leads to sets the player level it needs
		public virtual bool IsPlayerLevelEnoughForUpgrade()
		{
			// ObjectLevel + 1 is an int here; a level beyond the config gives null and so false.
			// The player's character level is checked against the next level's requirement.
			ObjectBaseLevelInfo nextLevelInfo = ObjectInfo.GetLevelInfo(ObjectLevel + 1);
			return nextLevelInfo != null && Context.PlayerCharacter.CharacterLevel >= nextLevelInfo.RequiredObjectLevel;
		}

		public virtual bool IsEnoughResourceForUpgrade(bool usePremium)
		{
			// The cost comes from the current level's info. With a cost of 500 and 350 on hand,
			// 150 is missing, and with premium allowed the gold must cover 150 converted.
			int missing = ObjectLevelInfo.UpgradeCost - Context.Resources[ObjectInfo.UpgradeResource].CurValue;
			return missing <= 0 || (usePremium && Context.Resources[EResourceType.Gold].CurValue >= ConversionUtils.ConvertResourceToPremium(missing));
		}

		public virtual bool CanUpgrade(bool isAbleToUsePremiumResource = false, bool buildFactory = false)
		{
			return !IsMaxLevel() && !IsUpgrading() && IsPlayerLevelEnoughForUpgrade() && IsEnoughResourceForUpgrade(isAbleToUsePremiumResource);
		}

		public virtual int UpgradeBoostCost()
		{
			// The time left is cut to whole units before conversion; not upgrading costs 0.
			return IsUpgrading() ? ConversionUtils.ConvertTimeToPremium((int)UpgradeProcess.GetProgress().TimeLeft) : 0;
		}

		// pays the upgrade cost (what the resource lacks, in gems when allowed) and starts the upgrade process
		public virtual void StartUpgrade(bool isAbleToUsePremiumResource = false, bool buildFactory = false)
		{
			if (!CanUpgrade(isAbleToUsePremiumResource, buildFactory))
			{
				Context.LogError(string.Format("Object {0} cannot be upgraded (IsMaxLevel {1}, IsUpgrading {2}, IsPlayerLevelEnough {3}, usePremium {4})", ObjectStringKey, IsMaxLevel(), IsUpgrading(), IsPlayerLevelEnoughForUpgrade(), isAbleToUsePremiumResource));
				return;
			}

			EResourceType resource = ObjectInfo.UpgradeResource;
			// Cost 500 with 350 on hand: 350 is paid from the resource, leaving 0, and gold pays
			// for the other 150.
			int paid = Mathf.Min(ObjectLevelInfo.UpgradeCost, Context.Resources[resource].CurValue);
			if (paid < ObjectLevelInfo.UpgradeCost)
			{
				Context.Resources[EResourceType.Gold] -= ConversionUtils.ConvertResourceToPremium(ObjectLevelInfo.UpgradeCost - paid);
			}
			Context.Resources[resource] -= paid;

			UpgradeProcess = new LastingProcess(ObjectLevelInfo.UpgradeDuration * 1000, 1);
			if (OnUpgradeStarted != null)
			{
				OnUpgradeStarted();
			}
		}

		public virtual void FinishUpgrade()
		{
			// Does nothing while the process is still running or when there is none.
			if (IsUpgradeFinished())
			{
				CompleteUpgrade();
			}
		}

		public virtual void FinishNowUpgrade()
		{
			int cost = UpgradeBoostCost();
			// Not upgrading, or too little gold, does nothing; the logging runs before the gold is
			// taken.
			if (IsUpgrading() && Context.Resources[EResourceType.Gold].CurValue >= cost)
			{
				LogFinishNowEvent("Upgrade");
				Context.Resources.LogSpendGemsEvent(cost, "Finish now");
				Context.Resources[EResourceType.Gold] -= cost;
				CompleteUpgrade();
			}
		}

		private void CompleteUpgrade()
		{
			UpgradeProcess = null;
			// The clamp keeps the level at the config's count even if CompleteUpgrade runs at max
			// level.
			ObjectLevel = (byte)Mathf.Clamp(ObjectLevel + 1, 0, ObjectsConfig.Instance.GetUpgradeLevelsCount(ObjectType));
			if (OnUpgradeFinished != null)
			{
				OnUpgradeFinished();
			}
		}

		protected void LogFinishNowEvent(string action)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Action", action);
			ApplicationManager.Instance.AnalyticsApi.LogEvent("Finish now", dictionary);
		}

		#endregion

		public void Remove()
		{
			// The subclass hook runs first, before Destroy.
			HandleRemoval();
			Destroy();
		}

		public virtual void HandleRemoval()
		{
		}

		#region NetSerializable

		public override void OnSerialize(NetOutgoingMessage message)
		{
			base.OnSerialize(message);

			// Order is level, upgrading flag, process (only when the flag is true), type,
			// MockObjectKey; OnDeserialize reads in exactly this order and AllocSize counts the
			// same fields.
			ASerializable<ByteSerializer, byte>.Instance.Update(ObjectLevel).OnSerialize(message);
			bool isUpgrading = (null != UpgradeProcess);
			ASerializable<BoolSerializer, bool>.Instance.Update(isUpgrading).OnSerialize(message);
			if (isUpgrading)
			{
				UpgradeProcess.OnSerialize(message);
			}
			ASerializable<ByteSerializer, byte>.Instance.Update((byte)ObjectType).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(MockObjectKey).OnSerialize(message);
		}

		// a process that appears or goes away here raises the same events as a local start or finish
		public override void OnDeserialize(NetIncomingMessage message)
		{
			base.OnDeserialize(message);

			// Taken before UpgradeProcess is replaced so the change can be detected below.
			bool wasUpgrading = (null != UpgradeProcess);
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			ObjectLevel = ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
			// A new process is built from the message each time, even when one already existed.
			UpgradeProcess = ASerializable<BoolSerializer, bool>.Instance.Value ? new LastingProcess(message) : null;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			ObjectType = (EDungeonObjectType)ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			MockObjectKey = ASerializable<IntSerializer, int>.Instance.Value;

			// The events fire only after every field is read, so handlers see the new level and
			// type. A process that is replaced by another fires nothing.
			if (!wasUpgrading && UpgradeProcess != null && OnUpgradeStarted != null)
			{
				OnUpgradeStarted();
			}
			else if (wasUpgrading && UpgradeProcess == null && OnUpgradeFinished != null)
			{
				OnUpgradeFinished();
			}
		}

		public override int AllocSize
		{
			get
			{
				// Two bytes (level and type), one bool, one int, and the process only when there
				// is one.
				return base.AllocSize
					+ ASerializable<ByteSerializer, byte>.Instance.AllocSize * 2
					+ ASerializable<BoolSerializer, bool>.Instance.AllocSize
					+ ASerializable<IntSerializer, int>.Instance.AllocSize
					+ (UpgradeProcess != null ? UpgradeProcess.AllocSize : 0);
			}
		}

		#endregion
	}
}
