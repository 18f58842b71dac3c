/*
 * Drives a raid monster's visual and sound effects. Awake switches some renderers to a
 * highlightable shader and collects the per-skill effect components from the children. Later calls
 * use those components: a skill effect when a skill is applied, a pooled marker in PlayDropFX, and
 * death effects in PlayDeathFX. SetupParameters reads the creature state (object type, level,
 * aggro radius), so it needs CreatureComponent.StateOfRaidObject to be filled in. Drop markers are
 * taken from dropMarkerPool and handed back by a coroutine once their duration ends.
 */
using System;
using MelroLor;
using UnityEngine;
using Object = UnityEngine.Object;

public class MonsterFXController : RaidCreatureFXController
{
    [SerializeField]
    protected FXSkeletonPowerStrike skeletonPowerStrike;
    [SerializeField]
    protected FXCobraPoison cobraPoisonStrike;
    [SerializeField]
    protected FXSpiderWebSpit webSpit;
    [SerializeField]
    protected FXKoboldDefault koboldDefault;
    [SerializeField]
    protected FXKoboldPower koboldPower;
    [SerializeField]
    protected FXPowerStrikeNew evilPowerStrike;
    [SerializeField]
    protected FXShamanDefault shamanDefault;
    [SerializeField]
    protected FXShamanHeal shamanHeal;
    [SerializeField]
    protected FXImpDefault impDefault;
    [SerializeField]
    protected FXImpSpell impSpell;
    [SerializeField]
    protected BossDeathWave deathFX;
    [SerializeField]
    protected GameObject lifeFX;
    private GameObject aggroMarker;

    protected GameObjectPool dropMarkerPool = new GameObjectPool();

    [SerializeField]
    protected SkinnedMeshRenderer evilArmorRenderer;
    [SerializeField]
    protected Texture[] sortedEvilArmorTextures;

    private TweenScale unfoldTweener;

    public override void Awake()
    {
        base.Awake();
        dropMarkerPool.Prefab = Resources.Load("Prefabs/Raid/FX/UILayerFX/FXDropMarker", typeof(GameObject)) as GameObject;

        // Only renderers whose shader is one of the three found below are switched to
        // Raid/Highlightable and added to highlightableRenderers. Reading r.material gives each
        // renderer its own material instance, so the swap affects only this monster.
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        Shader farmShader = Shader.Find("Farm/Diffuse Complex Geometry Transparency");
        Shader farmShaderAlphaCutout = Shader.Find("Farm/Diffuse Complex Geometry Transparency Alpha Cutout");
        Shader diffuseShader = Shader.Find("Diffuse");
        Shader highlightShader = Shader.Find("Raid/Highlightable");
        foreach (Renderer r in rs)
        {
            if (farmShader == r.material.shader || diffuseShader == r.material.shader || farmShaderAlphaCutout == r.material.shader)
            {
                highlightableRenderers.Add(r);
                r.material.shader = highlightShader;
            }
        }
        // These lookups replace any values assigned in the inspector with the first matching
        // component found among this object and its children.
        evilPowerStrike = GetComponentInChildren<FXPowerStrikeNew>();
        shamanDefault = GetComponentInChildren<FXShamanDefault>();
        shamanHeal = GetComponentInChildren<FXShamanHeal>();
        koboldDefault = GetComponentInChildren<FXKoboldDefault>();
        koboldPower = GetComponentInChildren<FXKoboldPower>();
        skeletonPowerStrike = GetComponentInChildren<FXSkeletonPowerStrike>();
        webSpit = GetComponentInChildren<FXSpiderWebSpit>();
        cobraPoisonStrike = GetComponentInChildren<FXCobraPoison>();
        impDefault = GetComponentInChildren<FXImpDefault>();
        impSpell = GetComponentInChildren<FXImpSpell>();
    }

    public void BaseAttackEventHandler(string monsterType)
    {
        // The sound path repeats the monster type twice; for "Kobold" it becomes
        // Raid/Monsters/Kobold/Kobold_base_attack.
        SoundManager.Instance.PlaySound(
            string.Format("Raid/Monsters/{0}/{0}_base_attack", monsterType),
            0, gameObject);
    }

    public override void PlayDropFX()
    {
        FXMarker marker = dropMarkerPool.Instantiate().GetComponent<FXMarker>();
        // The marker is placed under the UI overlay at unit scale and follows the overhead spawn
        // point.
        marker.transform.parent = uiVfxOverlay;
        marker.transform.localScale = Vector3.one;
        marker.Play(overheadSpawnPoint.gameObject);
        // The coroutine runs on the marker itself and returns its GameObject to the pool after
        // marker.Duration.
        marker.StartCoroutine(FXUtils.CollectObjectCoroutine<GameObject>(dropMarkerPool, marker.gameObject, marker.Duration));

        SoundManager.Instance.PlaySound("Raid/Events/chest_equip", 0, gameObject, false, 0.7f);
    }

    protected override void OnSkillAppliedFX(SkillBase skill, bool defaultSkill)
    {
        // Effects play only while RightMoment is true. Skill types not listed here reach the
        // default case and show nothing.
        if (RightMoment)
        {
            switch (skill.SkillType)
            {
                case ESkillType.OrcShamanRangedDefault:
                    shamanDefault.Play(skill);
                    break;
                case ESkillType.OrcShamanHeal:
                    shamanHeal.Play(skill);
                    break;
                case ESkillType.KoboldRangedDefault:
                    koboldDefault.Play(skill);
                    break;
                case ESkillType.KoboldSpellAttack:
                    koboldPower.Play(skill);
                    break;
                case ESkillType.SkeletonWarriorPowerAttack:
                    skeletonPowerStrike.Play(skill);
                    break;
                case ESkillType.SpiderSlowingDownAttack:
                    webSpit.Play(skill);
                    break;
                case ESkillType.CobraSpellAttack:
                    cobraPoisonStrike.Play(skill);
                    break;
                case ESkillType.EvilCharacterPowerAttack:
                    evilPowerStrike.Play(skill);
                    break;
                case ESkillType.ImpRangeDefault:
                    impDefault.Play(skill);
                    break;
                case ESkillType.ImpSpellAttack:
                    impSpell.Play(skill);
                    break;
                default:
                    break;
            }
        }
    }

    public override void PlayDeathFX()
    {
        // Each effect is used only if it is assigned: the life effect is hidden and the death wave
        // is played.
        if (null != lifeFX)
            lifeFX.SetActive(false);
        if (null != deathFX)
            deathFX.Play();
    }

    protected override Projector getShadow()
    {
        // The shadow projector is searched for under the parent object, not under this one.
        return transform.parent.gameObject.GetComponentInChildren<Projector>();
    }

    public override void Update()
    {
        base.Update();

        // The check passes only when the marker's active flag equals IsDead, meaning the two are
        // out of step. For example, a living monster with a hidden marker gets its marker shown
        // again.
        if(null != aggroMarker && aggroMarker.gameObject.activeSelf == CreatureComponent.StateOfRaidObject.IsDead)
            aggroMarker.gameObject.SetActive(!CreatureComponent.StateOfRaidObject.IsDead);
    }

    public override void SetupParameters()
    {
        base.SetupParameters();

        // The aggro marker is created only when debug effects are enabled; otherwise aggroMarker
        // stays null and Update skips it.
        if (ApplicationManager.Instance.enableDebugFX)
            setupAggro();

        if (EDungeonObjectType.HumanHeroMonster == CreatureComponent.StateOfRaidObject.ObjectType)
            configureEvilSkin();
    }

    private void setupAggro()
    {
        Vector3 emptyPos = transform.parent.position;
        // The marker sits just above the ground at y 0.02 and is rotated 90 degrees about x so it
        // lies flat.
        emptyPos.y = 0.02f;
        aggroMarker = Instantiate(Resources.Load("Prefabs/Raid/AggroMarker", typeof(GameObject)), emptyPos, Quaternion.Euler(new Vector3(90f, 0f, 0f))) as GameObject;
        aggroMarker.transform.parent = transform.parent;
        // The scale is a diameter: (aggro radius + object radius) × 2. For example, 3 + 0.5 gives
        // 7. The state is cast to RaidMonsterState to read AggroRadius.
        aggroMarker.transform.localScale = Vector3.one * ((CreatureComponent.StateOfRaidObject as RaidMonsterState).AggroRadius + CreatureComponent.StateOfRaidObject.StaticObject.Radius) * 2f;
    }

    private void configureEvilSkin()
    {
        if (null != evilArmorRenderer && 0 < sortedEvilArmorTextures.Length)
        {
            int monsterLevel = CreatureComponent.StateOfRaidObject.ObjectLevel;
            // Each 5 levels selects the next texture, capped at the last index. Level 4 gives 0;
            // level 12 with two textures gives min(2, 1) = 1.
            int textureNo = Mathf.Min(monsterLevel / 5, sortedEvilArmorTextures.Length - 1);
            evilArmorRenderer.material.mainTexture = sortedEvilArmorTextures[textureNo];
        }
    }

    public override void Unfold()
    {
        CreatureComponent.Visible = true;
        
        Vector3 point = transform.localScale;
        // Each call adds a new TweenScale component. It grows the object from zero height back to
        // its current scale over 0.3 seconds along the library curve, and stays disabled until
        // FXUtils.RestartTweener starts it.
        unfoldTweener = gameObject.AddComponent<TweenScale>();
        unfoldTweener.enabled = false;
        unfoldTweener.from = new Vector3(point.x, 0f, point.z);
        unfoldTweener.to = point;
        unfoldTweener.duration = 0.3f;
        unfoldTweener.animationCurve = CurvesLibrary.Instance.RaidMonsterUnfoldScale;
        FXUtils.RestartTweener(unfoldTweener);
    }
}
