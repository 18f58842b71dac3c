/*
 * Represents one owned equipment item and moves it over the network. The item's config and set
 * data are looked up lazily from EquipmentConfig by its type key. Its four fields are written and
 * read in one fixed order through shared serializer singletons.
 */
using System;
using MelroLor;
using UnityEngine;
using System.Xml.Serialization;
using PNet;
using Lidgren.Network;

namespace MelroLor
{
	public class EquipItem : INetSerializable
	{
		public int Id { get; private set; }
		
		public string Type { get; private set; }
		
		/// <summary>
		/// Fetched from the config singleton by Type on first access, then cached.
		/// </summary>
		public EquipItemInfo Info
		{
			get
			{
				if (info == null)
				{
					info = EquipmentConfig.Instance.GetItemInfo(Type);
				}
				return info;
			}
		}
		
		/// <summary>
		/// Reading this also loads Info, because the set key comes from the item's config entry.
		/// </summary>
		public EquipSetInfo SetInfo
		{
			get{
				if (setInfo == null)
				{
					setInfo = EquipmentConfig.Instance.GetSetInfo(Info.SetKey);
				}
				return setInfo; 
			}
		}
		
		public EEquipSlotType InventorySlot;
		public EModifierType SetSkillType;
		
		EquipItemInfo info;
		EquipSetInfo setInfo;
		
		/// <summary>
		/// The field order (Id, Type, InventorySlot, SetSkillType) must match OnDeserialize
		/// exactly. The two enums go out as one byte each, so only values 0–255 round-trip.
		/// </summary>
		public virtual void OnSerialize(NetOutgoingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.Update((int) Id).OnSerialize(message);
			ASerializable<StringSerializer, string>.Instance.Update((string) Type).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte) InventorySlot).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte) SetSkillType).OnSerialize(message);
		}

		public virtual void OnDeserialize(NetIncomingMessage message)
		{
			// Each read lands in a shared serializer instance. Its Value is copied out before the
			// next read of the same type overwrites it.
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			Id = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<StringSerializer, string>.Instance.OnDeserialize(message);
			Type = ASerializable<StringSerializer, string>.Instance.Value;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			InventorySlot = (EEquipSlotType) ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			SetSkillType = (EModifierType) ASerializable<ByteSerializer, byte>.Instance.Value;
		}
		
		public virtual int AllocSize
		{
			get
			{
				// A fresh StringSerializer is built because the string's size depends on Type's
				// length.
				return 2 * ASerializable<ByteSerializer, byte>.Instance.AllocSize +
					ASerializable<IntSerializer, int>.Instance.AllocSize + 
					new StringSerializer(Type).AllocSize;
			}
		}
	}
}
