/*
 * Holds one player's session state. The constructor creates the object registry, resources,
 * character and build manager, handing the context to each. It also keeps research levels by type
 * and the list of bot dungeons, with lookups that fall back to 0 or null. Its logging methods
 * forward to Unity's Debug log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelroLor
{
    public class UserContext
    {
        public const EResourceType FIND_NEXT_RESOURCE = EResourceType.Paper;

        public readonly GridObjectRegistry Registry;
        public readonly ResourcesManager Resources;
        public readonly PlayerCharacterState PlayerCharacter;
        public readonly BuildManager BuildManager;

        public Dictionary<EResearchType, byte> TypeLevels { get; set; }
        public List<BotInfo> BotDungeons { get; set; }

        public event Action OnUserNameChanged;

        private string userName;

        /// <summary>
        /// Resources, PlayerCharacter and BuildManager get this context before TypeLevels and
        /// BotDungeons are assigned, so those two are still null during the three constructors.
        /// </summary>
        public UserContext()
        {
            Registry = new GridObjectRegistry();
            Resources = new ResourcesManager(this);
            PlayerCharacter = new PlayerCharacterState(this);
            BuildManager = new BuildManager(this);
            TypeLevels = new Dictionary<EResearchType, byte>();
            BotDungeons = new List<BotInfo>();
        }

        public string UserName
        {
            get { return userName; }
            // The event fires on every assignment, even when the name is unchanged.
            set
            {
                userName = value;
                if (OnUserNameChanged != null)
                {
                    OnUserNameChanged();
                }
            }
        }

        public byte GetLevel(EResearchType type)
        {
            byte level;
            // A type with no entry is level 0.
            return TypeLevels.TryGetValue(type, out level) ? level : (byte)0;
        }

        public BotInfo GetBotInfo(int botId)
        {
            // BotDungeons is settable and may be null, and then the result is null. Otherwise the
            // first bot with a matching id is returned.
            if (BotDungeons != null)
            {
                foreach (BotInfo info in BotDungeons)
                {
                    if (info.BotId == botId)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        public int GetFindNextCost()
        {
            CharacterLevelInfo levelInfo = PlayerCharacter.ObjectLevelInfo as CharacterLevelInfo;
            // Returns 0 when the character's level info is not a CharacterLevelInfo.
            return levelInfo != null ? levelInfo.FindNextCost : 0;
        }

        public void Log(string message)
        {
            Debug.Log(message);
        }

        public void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
