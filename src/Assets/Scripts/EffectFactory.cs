/*
 * Builds a battle effect by reflection: the effect type's class name comes from ObjectsConfig,
 * gets a "MelroLor." prefix, and its constructor receives owner, caster, type and level. The
 * shorter overload uses level 1.
 */
namespace MelroLor
{
    using System;

    public static class EffectFactory
    {
        public static BaseEffect CreateEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType, byte effectLevel)
        {
            EffectInfo info = ObjectsConfig.Instance.GetEffectInfo(effectType);
            // The named class must have a constructor taking exactly these four arguments in this
            // order.
            return (BaseEffect)Activator.CreateInstance(Type.GetType("MelroLor." + info.TypeName), owner, caster, effectType, effectLevel);
        }

        public static BaseEffect CreateEffect(RaidCreatureState owner, RaidCreatureState caster, EEffectType effectType)
        {
            return CreateEffect(owner, caster, effectType, 1);
        }
    }
}
