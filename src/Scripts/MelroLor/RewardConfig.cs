/*
 * Loads star thresholds and medal and matching settings from XML into one shared instance. Both
 * files are read again whenever the config files are reported as updated. Callers turn a result
 * percent into a star count, and a score into the reward parameters of its medal bracket. They
 * also turn a player level into the lowest and highest levels to match against, and from level 10
 * up that range works in tiers of five levels.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace MelroLor
{
    [XmlType("parameters")]
    public class ParametersInfo
    {
        [XmlAttribute("winWeight")]
        public int WinWeight;
        
        [XmlAttribute("lossWeight")]
        public int LossWeight;

        /// <summary>
        /// This value is kept when the XML omits the attribute, because the serializer starts from
        /// a default-constructed object.
        /// </summary>
        [XmlAttribute("matchingDelta")]
        public int MatchingDelta = 400;
    }

    [Serializable]
    [XmlType("MedalInfo")]
    public class MedalInfo
    {
        [XmlAttribute("minScore")]
        public int MinScore;
        [XmlElement("parameters", typeof(ParametersInfo))]
        public ParametersInfo Parameters;
    }
    
    [Serializable]
    [XmlType("MatchingInfo")]
    public class MatchingInfo
    {
        [XmlAttribute("diff")]
        public int Diff;
        /// <summary>
        /// These offsets, counted in tiers, set the matching range for levels of ten and above.
        /// </summary>
        [XmlAttribute("lowestTier")]
        public int LowestTierOffset = -1;
        [XmlAttribute("highestTier")]
        public int HighestTierOffset = 1;
    }

    [XmlRoot("Medals")]
    public class MedalsList
    {
        [XmlElement("MatchingInfo")]
        public MatchingInfo MatchingInfo;
        [XmlElement("MedalInfo")]
        public MedalInfo[] MedalsInfoArray;
    }

    [Serializable]
    [XmlType("StarInfo")]
    public class StarInfo
    {
        [XmlAttribute("threshold")]
        public int Threshold;
    }

    [XmlRoot("Stars")]
    public class StarsList : List<StarInfo>
    { 
    }

    public class RewardConfig
    {
        private const int TIER_SIZE = 5;
        private const int LOWEST_LEVEL = 1;

        private StarsList starsConfig;
        private MedalsList medalsConfig;

        private RewardConfig()
        {
            init();
            // The handler re-reads both files, replacing the configs that all later calls use.
            ConfigFilesManager.OnConfigUpdated += () => { init(); };
        }

        private static RewardConfig instance = new RewardConfig();
        public static RewardConfig Instance
        {
            get { return instance; }
        }

        private void init()
        {
            starsConfig = SerializationUtils.DeserializeXmlFile<StarsList>("Configs/stars.xml");
            medalsConfig = SerializationUtils.DeserializeXmlFile<MedalsList>("Configs/medals.xml");
        }

        /// <summary>
        /// Counts the thresholds at or below percent, in any order. With thresholds 30, 60 and 90,
        /// a percent of 70 gives 2 stars.
        /// </summary>
        public int GetStars(int percent)
        {
            int res = 0;
            foreach (var starConfig in starsConfig)
            {
                if (percent >= starConfig.Threshold)
                {
                    ++res;
                }
            }

            return res;
        }

        public ParametersInfo GetParametersInfo(int currentScore)
        {
            MedalInfo parameters = null;
            // The last entry in array order whose MinScore is at or below the score wins, so
            // brackets are expected in ascending order. With 0, 1000 and 2000 and a score of 1500,
            // the 1000 entry is chosen. At least one entry must qualify.
            foreach (var parametersInfo in medalsConfig.MedalsInfoArray)
            {
                if (parametersInfo.MinScore <= currentScore)
                {
                    parameters = parametersInfo;
                } 
            }

            return parameters.Parameters;
        }

        public int GetMatchingDiff()
        {
            return medalsConfig.MatchingInfo.Diff;
        }

        public int GetLowestLevel(int currentLevel)
        {
            if (currentLevel < TIER_SIZE)
            {
                return currentLevel - 1;
            }
            else if (currentLevel >= TIER_SIZE && currentLevel < 2 * TIER_SIZE)
            {
                return TIER_SIZE;
            }
            else
            {
                // For level 12 with offset -1: (12 / 5 - 1) * 5 = 5. Level 23 gives 15.
                return Mathf.Max(LOWEST_LEVEL, (currentLevel / TIER_SIZE + medalsConfig.MatchingInfo.LowestTierOffset) * TIER_SIZE);
            }
        }

        public int GetHighestLevel(int currentLevel)
        {
            if (currentLevel < TIER_SIZE)
            {
                return currentLevel + 1;
            }
            else if (currentLevel >= TIER_SIZE && currentLevel < 2 * TIER_SIZE)
            {
                return 2 * TIER_SIZE;
            }
            else
            {
                // Here Max applies before the multiplication. For level 12 with offset 1: (12 / 5
                // + 1 + 1) * 5 = 20. Level 23 gives 30.
                return Mathf.Max(LOWEST_LEVEL, currentLevel / TIER_SIZE + 1 + medalsConfig.MatchingInfo.HighestTierOffset) * TIER_SIZE;
            }
        }
    }
}
