/*
 * XML shapes for effect configuration: a dictionary from effect type to EffectInfo, each holding a
 * list of per-level records. Level records are polymorphic. Base entries carry a duration, DoT
 * entries add a tick period and damage, and speed entries add a multiplier. GetLevelInfo maps a
 * 1-based level onto that list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace MelroLor
{

    [XmlRoot("Effects")]
    public class EffectsDict : SerializableDictionary<EEffectType, EffectInfo>
    {
        protected override string ClassAutodetectionNamespace { get { return "MelroLor."; } }
    }

    [GenerateSerializers]
    public class EffectInfo
    {
        [XmlElement("levels", typeof(EffectLevelInfoList))]
        public EffectLevelInfoList LevelInfoList;

        [XmlAttribute]
        public string TypeName = "BaseEffect";

        public int LevelsCount
        {
            get
            {
                return LevelInfoList.LevelList.Count;
            }
        }

        public EffectBaseLevelInfo GetLevelInfo(byte effectLevel)
        {
            // Level 1 maps to index 0. With three entries, level 3 gives index 2 and level 4 gives
            // null.
            return ((LevelsCount > (effectLevel - 1)) ? LevelInfoList.LevelList[effectLevel - 1] : null);
        }

        public static implicit operator EffectLevelInfoList(EffectInfo objectInfo)
        {
            return objectInfo.LevelInfoList;
        }
    }

    public class EffectLevelInfoList
    {
        /// <summary>
        /// Each listed type lets the list hold that subclass, so each entry deserializes as its
        /// matching level class.
        /// </summary>
        [XmlElement(typeof(EffectBaseLevelInfo))]
        [XmlElement(typeof(DamageOverTimeEffectLevel))]
		[XmlElement(typeof(SpeedEffectLevel))]
        public List<EffectBaseLevelInfo> LevelList = new List<EffectBaseLevelInfo>();
    }

    [System.Serializable]
    [XmlType("EffectLevel")]
    public class EffectBaseLevelInfo
    {
        [XmlAttribute]
        public float Duration;
    }

    [System.Serializable]
    [XmlType("DoTEffectLevel")]
    public class DamageOverTimeEffectLevel : EffectBaseLevelInfo
    {
        [XmlAttribute]
        public float Tick;
        [XmlAttribute]
        public int DamagePerTick;
    }

    [System.Serializable]
    [XmlType("SpeedEffectLevel")]
    public class SpeedEffectLevel : EffectBaseLevelInfo
    {
        [XmlAttribute]
        public float SpeedMultiplier;
    }
}
