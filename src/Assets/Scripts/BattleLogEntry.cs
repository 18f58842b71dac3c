/*
 * Holds one battle log record (attacker, resources, medals, stars and destroyed objects) and moves
 * it across the network with the PNet serializers. OnSerialize writes the fields in a fixed order
 * and OnDeserialize reads them back in exactly that order, so a change to one must be mirrored in
 * the other. The two enum-keyed dictionaries travel as byte-keyed dictionaries and are rebuilt
 * with enum keys on arrival.
 */
using Lidgren.Network;
using PNet;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
    public class BattleLogEntry : INetSerializable
    {
		public long Time;
		
		public byte AttackerLevel;
		public string AttackerName;

		public int DefenseResource;
		public int AttackResource;
		public int Medals;

		public byte Stars;
		public byte DestroyedRatio;

		public Dictionary<ESkillType, int> Skills = new Dictionary<ESkillType, int>();
		public Dictionary<EDungeonObjectType, int> DestroyedObjects = new Dictionary<EDungeonObjectType, int>();
		
        public virtual void OnSerialize(NetOutgoingMessage message)
		{
			// Each scalar goes through a shared singleton serializer. Update loads the value and
			// OnSerialize writes it at once, so nothing relies on what is left in the instance
			// afterwards.
			ASerializable<LongSerializer, long>.Instance.Update(Time).OnSerialize(message);
			
			ASerializable<ByteSerializer, byte>.Instance.Update(AttackerLevel).OnSerialize(message);
			ASerializable<StringSerializer, string>.Instance.Update(AttackerName).OnSerialize(message);
			
			ASerializable<IntSerializer, int>.Instance.Update(DefenseResource).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(AttackResource).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(Medals).OnSerialize(message);
			
			ASerializable<ByteSerializer, byte>.Instance.Update(Stars).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update(DestroyedRatio).OnSerialize(message);
				
			// Enum keys are narrowed to byte for the wire, so every ESkillType and
			// EDungeonObjectType value stored here must fit in 0-255.
			var skills = new Dictionary<byte, int>();
			foreach (var pair in Skills)
			{
				skills.Add((byte)pair.Key, pair.Value);
			}
			var skillSerializer = new DictionarySerializer<byte, int>(skills);
			skillSerializer.OnSerialize(message);
			
			var destroyedObjs = new Dictionary<byte, int>();
			foreach (var pair in DestroyedObjects)
			{
				destroyedObjs.Add((byte)pair.Key, pair.Value);
			}
			var objectsSerializer = new DictionarySerializer<byte, int>(destroyedObjs);
			objectsSerializer.OnSerialize(message);
		}
		
        public virtual void OnDeserialize(NetIncomingMessage message)
        {
			// Each value is copied out of the singleton right after it is read, because the next
			// read through the same serializer overwrites it.
			ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
			Time = ASerializable<LongSerializer, long>.Instance.Value;
			
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			AttackerLevel = ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<StringSerializer, string>.Instance.OnDeserialize(message);
			AttackerName = ASerializable<StringSerializer, string>.Instance.Value;
			
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			DefenseResource = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			AttackResource = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			Medals = ASerializable<IntSerializer, int>.Instance.Value;
			
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			Stars = ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			DestroyedRatio = ASerializable<ByteSerializer, byte>.Instance.Value;
			
			var skillSerializer = new DictionarySerializer<byte, int>();
			skillSerializer.OnDeserialize(message);
			// The dictionaries are replaced rather than cleared, so references taken to the old
			// Skills or DestroyedObjects keep their previous contents.
			Skills = new Dictionary<ESkillType, int>();
			foreach (var pair in skillSerializer.dictionary)
			{
				Skills.Add((ESkillType)pair.Key, pair.Value);
			}
			
			var objectsSerializer = new DictionarySerializer<byte, int>();
			objectsSerializer.OnDeserialize(message);
			DestroyedObjects = new Dictionary<EDungeonObjectType, int>();
			foreach (var pair in objectsSerializer.dictionary)
			{
				DestroyedObjects.Add((EDungeonObjectType)pair.Key, pair.Value);
			}
        }
		
        /// <summary>
        /// Sums one long, three ints and three bytes, matching the scalar fields, plus the
        /// serialized size of AttackerName. The two dictionaries are not part of this figure.
        /// </summary>
        public virtual int AllocSize
        {
			get
			{
				return
					ASerializable<LongSerializer, long>.Instance.AllocSize +
					ASerializable<IntSerializer, int>.Instance.AllocSize * 3 +
					ASerializable<ByteSerializer, byte>.Instance.AllocSize * 3 +
					new StringSerializer(AttackerName).AllocSize;
			}
        }
    }
}
