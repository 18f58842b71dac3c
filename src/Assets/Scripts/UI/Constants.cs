/*
 * Holds icon tokens, each a name in parentheses, for currencies, monsters, medals, stats and
 * timings, and picks the token that goes with a resource type.
 */
using MelroLor;

public class Constants
{
    public static readonly string GOLD_ICON = "(gold_icon)";
    public static readonly string ESSENCE_ICON = "(essence_icon)";
    public static readonly string GEM_ICON = "(gem_icon)";
    public static readonly string MONSTER_ICON = "(monster_icon)";
    public static readonly string MEDALS_ICON = "(medal_icon)";
    public static readonly string CLOCK_ICON = "(clock_icon)";
    public static readonly string XP_ICON = "(xp_icon)";
    public static readonly string HP_ICON = "(hp_icon)";
    public static readonly string MP_ICON = "(mp_icon)";
    public static readonly string DAMAGE_ICON = "(damage_icon)";
    public static readonly string COOLDOWN_ICON = "(cooldown_icon)";
    public static readonly string CURE_ICON = "(cure_icon)";
    public static readonly string DURATION_ICON = "(duration_icon)";
    public static readonly string SLOWDOWN_ICON = "(slowdown_icon)";
    public static readonly string SPEEDUP_ICON = "(speedup_icon)";
    

    /// <summary>
    /// Paper maps to the gold token, Paint to essence, Monsters to the monster token, Gold to the
    /// gem token and SkillSlots to the MP token. Any other value yields an empty string, so the
    /// caller gets no token rather than an exception.
    /// </summary>
    public static string GetResourceSpriteName(EResourceType resourceType) {
        switch (resourceType) {
            case EResourceType.Paper:
                return GOLD_ICON;
            case EResourceType.Paint:
                return ESSENCE_ICON;
            case EResourceType.Monsters:
                return MONSTER_ICON;
            case EResourceType.Gold:
                return GEM_ICON;
            case EResourceType.SkillSlots:
                return MP_ICON;
            default:
                return string.Empty;
        }
    }
}
