/*
 * Holds the premium-currency reward for each daily reward level. It is loaded from XML in the
 * static constructor and reloaded when ConfigFilesManager raises OnConfigUpdated. A level is an
 * index into RewardLevels, and levels past its end give a reward of 0.
 */
namespace MelroLor
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using UnityEngine;


    public class DailyRewards
    {
        /// <summary>
        /// Root object of dailyRewards.xml; its RewardLevels element holds one Level entry per
        /// reward step.
        /// </summary>
        public DailyRewardsList RewardLevels;
    }

    [XmlType("RewardLevels")]
    public class DailyRewardsList : List<DailyLevel>
    {
    }

    [XmlType("Level")]
    public class DailyLevel
    {
        [XmlAttribute]
        public int PremiumReward;
    }

    public static class DailyRewardsConfig
    {
        private static DailyRewards dailyRewards;

        static DailyRewardsConfig()
        {
            init();
            ConfigFilesManager.OnConfigUpdated += () => init();
        }

        static void init()
        {
            dailyRewards = SerializationUtils.DeserializeXmlFile<DailyRewards>("Configs/dailyRewards.xml");
        }

        public static int GetRewardByLevel(int level)
        {
            if (level < dailyRewards.RewardLevels.Count)
            {
                return dailyRewards.RewardLevels[level].PremiumReward;
            }
            else
            {
                return 0;
            }
        }

        public static int RewardLevelsCount()
        {
            return dailyRewards.RewardLevels.Count;
        }
    }
}
