/*
 * Converts the text content of XML elements into values of several game enums, as part of an
 * XmlSerializationReader subclass. Each public ReadObject method consumes one element from the
 * shared base Reader. It hands the element's string content to the matching private GetEnumValue
 * lookup and then consumes the end tag. The lookups compare against the exact enum member names,
 * case included, so any other text, including null, ends in the exception built by
 * CreateUnknownConstantException. The reader must be positioned at the element before a ReadObject
 * method is called.
 */
namespace Mono.GeneratedSerializers.Literal {
    public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {
        /// <summary>
        /// Maps a skill name to its ESkillType member with a plain string switch. Matching is
        /// ordinal and case-sensitive, so "characterSprint" does not match "CharacterSprint" and
        /// falls through to the throw below.
        /// </summary>
        private MelroLor.ESkillType GetEnumValue_ESkillType(string xmlName) {
            switch (xmlName) {
                case "None":
                    return MelroLor.ESkillType.None;
                case "CharacterInteraction":
                    return MelroLor.ESkillType.CharacterInteraction;
                case "CharacterMeleeDefault":
                    return MelroLor.ESkillType.CharacterMeleeDefault;
                case "CharacterPowerStrike":
                    return MelroLor.ESkillType.CharacterPowerStrike;
                case "CharacterWhirlwind":
                    return MelroLor.ESkillType.CharacterWhirlwind;
                case "CharacterRangedDefault":
                    return MelroLor.ESkillType.CharacterRangedDefault;
                case "CharacterSelfHeal":
                    return MelroLor.ESkillType.CharacterSelfHeal;
                case "CharacterPoisonStrike":
                    return MelroLor.ESkillType.CharacterPoisonStrike;
                case "CharacterShieldBash":
                    return MelroLor.ESkillType.CharacterShieldBash;
                case "CharacterSprint":
                    return MelroLor.ESkillType.CharacterSprint;
                case "SkeletonWarriorDefault":
                    return MelroLor.ESkillType.SkeletonWarriorDefault;
                case "SkeletonWarriorPowerAttack":
                    return MelroLor.ESkillType.SkeletonWarriorPowerAttack;
                case "KoboldRangedDefault":
                    return MelroLor.ESkillType.KoboldRangedDefault;
                case "KoboldSpellAttack":
                    return MelroLor.ESkillType.KoboldSpellAttack;
                case "OrcMeleeDefault":
                    return MelroLor.ESkillType.OrcMeleeDefault;
                case "OrcShamanRangedDefault":
                    return MelroLor.ESkillType.OrcShamanRangedDefault;
                case "OrcShamanHeal":
                    return MelroLor.ESkillType.OrcShamanHeal;
                case "SpiderMeleeDefault":
                    return MelroLor.ESkillType.SpiderMeleeDefault;
                case "SpiderSlowingDownAttack":
                    return MelroLor.ESkillType.SpiderSlowingDownAttack;
                case "HermitCrabMeleeDefault":
                    return MelroLor.ESkillType.HermitCrabMeleeDefault;
                case "SuccubusRangedDefault":
                    return MelroLor.ESkillType.SuccubusRangedDefault;
                case "CobraMeleeDefault":
                    return MelroLor.ESkillType.CobraMeleeDefault;
                case "CobraSpellAttack":
                    return MelroLor.ESkillType.CobraSpellAttack;
                case "ImpRangeDefault":
                    return MelroLor.ESkillType.ImpRangeDefault;
                case "ImpSpellAttack":
                    return MelroLor.ESkillType.ImpSpellAttack;
                case "EvilCharacterDefault":
                    return MelroLor.ESkillType.EvilCharacterDefault;
                case "EvilCharacterPowerAttack":
                    return MelroLor.ESkillType.EvilCharacterPowerAttack;
                case "TutorialSkeletonWarriorDefault":
                    return MelroLor.ESkillType.TutorialSkeletonWarriorDefault;
                case "TutorialSkeletonWarriorPowerAttack":
                    return MelroLor.ESkillType.TutorialSkeletonWarriorPowerAttack;
            }
            // Reached for any string that no case matched, including null, since a string switch
            // never matches null against a constant case. The exception names both the unmatched
            // text and the target enum type.
            throw base.CreateUnknownConstantException(xmlName, typeof(MelroLor.ESkillType));
        }
        
        /// <summary>
        /// Reads an element such as &lt;x&gt;Gold&lt;/x&gt; and returns EResourceType.Gold.
        /// ReadStartElement consumes &lt;x&gt;, ReadString returns "Gold", the lookup maps it, and
        /// ReadEndElement consumes &lt;/x&gt;.
        /// </summary>
        public MelroLor.EResourceType ReadObject_EResourceType(bool isNullable, bool checkType) {
            // Skips to the next content node and throws an XmlException if that node is not an
            // element start tag, so the caller must have the reader at or just before the element.
            base.Reader.ReadStartElement();
            // ReadString joins the element's text and keeps surrounding whitespace, so content
            // written as " Gold " would not match any case and would throw.
            MelroLor.EResourceType returnValue = this.GetEnumValue_EResourceType(base.Reader.ReadString());
            // The end tag is consumed only while the reader still reports a node. Once NodeType is
            // None, as at the end of input, there is no end tag left to read, and calling
            // ReadEndElement would throw.
            if ((base.Reader.NodeType != System.Xml.XmlNodeType.None)) {
                base.Reader.ReadEndElement();
            }
            return returnValue;
        }
        
        /// <summary>
        /// Same lookup shape for EResourceType. "Unknown" is an ordinary accepted name here and
        /// returns a member rather than throwing, while misspelled or differently cased text still
        /// throws.
        /// </summary>
        private MelroLor.EResourceType GetEnumValue_EResourceType(string xmlName) {
            switch (xmlName) {
                case "Paper":
                    return MelroLor.EResourceType.Paper;
                case "Paint":
                    return MelroLor.EResourceType.Paint;
                case "Gold":
                    return MelroLor.EResourceType.Gold;
                case "HP":
                    return MelroLor.EResourceType.HP;
                case "Monsters":
                    return MelroLor.EResourceType.Monsters;
                case "SkillSlots":
                    return MelroLor.EResourceType.SkillSlots;
                case "PowerStrike":
                    return MelroLor.EResourceType.PowerStrike;
                case "SelfHeal":
                    return MelroLor.EResourceType.SelfHeal;
                case "Whirlwind":
                    return MelroLor.EResourceType.Whirlwind;
                case "PoisonStrike":
                    return MelroLor.EResourceType.PoisonStrike;
                case "Sprint":
                    return MelroLor.EResourceType.Sprint;
                case "ShieldBash":
                    return MelroLor.EResourceType.ShieldBash;
                case "Medals":
                    return MelroLor.EResourceType.Medals;
                case "RaidWin":
                    return MelroLor.EResourceType.RaidWin;
                case "RaidLose":
                    return MelroLor.EResourceType.RaidLose;
                case "DefenceWin":
                    return MelroLor.EResourceType.DefenceWin;
                case "DefenceLose":
                    return MelroLor.EResourceType.DefenceLose;
                case "XP":
                    return MelroLor.EResourceType.XP;
                case "Slots":
                    return MelroLor.EResourceType.Slots;
                case "Unknown":
                    return MelroLor.EResourceType.Unknown;
            }
            throw base.CreateUnknownConstantException(xmlName, typeof(MelroLor.EResourceType));
        }
        
        /// <summary>
        /// Same start tag, text, optional end tag sequence as ReadObject_EResourceType, applied to
        /// the skill target kinds.
        /// </summary>
        public MelroLor.ECharacterSkillTargetType ReadObject_ECharacterSkillTargetType(bool isNullable, bool checkType) {
            base.Reader.ReadStartElement();
            MelroLor.ECharacterSkillTargetType returnValue = this.GetEnumValue_ECharacterSkillTargetType(base.Reader.ReadString());
            if ((base.Reader.NodeType != System.Xml.XmlNodeType.None)) {
                base.Reader.ReadEndElement();
            }
            return returnValue;
        }
        
        /// <summary>
        /// Accepts exactly "Enemy", "Self" and "Area"; any other text, such as "enemy" or
        /// "Enemies", reaches the throw.
        /// </summary>
        private MelroLor.ECharacterSkillTargetType GetEnumValue_ECharacterSkillTargetType(string xmlName) {
            switch (xmlName) {
                case "Enemy":
                    return MelroLor.ECharacterSkillTargetType.Enemy;
                case "Self":
                    return MelroLor.ECharacterSkillTargetType.Self;
                case "Area":
                    return MelroLor.ECharacterSkillTargetType.Area;
            }
            throw base.CreateUnknownConstantException(xmlName, typeof(MelroLor.ECharacterSkillTargetType));
        }
        
        /// <summary>
        /// Same read sequence again, here for effect types; the returned value comes entirely from
        /// GetEnumValue_EEffectType.
        /// </summary>
        public MelroLor.EEffectType ReadObject_EEffectType(bool isNullable, bool checkType) {
            base.Reader.ReadStartElement();
            MelroLor.EEffectType returnValue = this.GetEnumValue_EEffectType(base.Reader.ReadString());
            if ((base.Reader.NodeType != System.Xml.XmlNodeType.None)) {
                base.Reader.ReadEndElement();
            }
            return returnValue;
        }
        
        /// <summary>
        /// "None" maps to a real member like the effect names do, so an element whose text is
        /// "None" yields EEffectType.None instead of an exception. Only unmatched text throws.
        /// </summary>
        private MelroLor.EEffectType GetEnumValue_EEffectType(string xmlName) {
            switch (xmlName) {
                case "None":
                    return MelroLor.EEffectType.None;
                case "Stun":
                    return MelroLor.EEffectType.Stun;
                case "CharacterPoison":
                    return MelroLor.EEffectType.CharacterPoison;
                case "Sprint":
                    return MelroLor.EEffectType.Sprint;
                case "Slowdown":
                    return MelroLor.EEffectType.Slowdown;
                case "MonsterPoison":
                    return MelroLor.EEffectType.MonsterPoison;
                case "Combustion":
                    return MelroLor.EEffectType.Combustion;
                case "Burning":
                    return MelroLor.EEffectType.Burning;
            }
            throw base.CreateUnknownConstantException(xmlName, typeof(MelroLor.EEffectType));
        }
        
        /// <summary>
        /// InitCallbacks and InitIDs are abstract in XmlSerializationReader, so both need
        /// overrides. This empty body registers no read callbacks.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Also empty, so no names are added to the reader's name table before reading begins.
        /// </summary>
        protected override void InitIDs() {
        }
    }
}
