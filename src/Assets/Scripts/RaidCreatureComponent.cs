/*
 * Drives the visible side of a raid creature each frame from its RaidCreatureState. It sets the
 * collider, animator speed, death and hit layers, skill animation flags, and the damage, heal and
 * death effects and sounds. Update reads the state, feeds the animator, then runs ProcessHPChange
 * and ProcessSkillAnimation. HP changes are found by comparing current health with
 * CreaturePreviousHP, which is reseeded on network instantiation and on every steering data
 * update. InstantiationFinished sets up level-dependent model parts, attaches a movement smoother
 * and subscribes to RaidClient, and OnDestroy removes that subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;

public abstract class RaidCreatureComponent : RaidObjectComponent
{
    /// <summary>
    /// Set on a hit to 0 or a value in [0.5, 1], then drained each frame by the same amount that is
    /// added to the weight of animator layer 1.
    /// </summary>
    public float animationBlendAmount;

    private UnitMovementSmoother movementSmoother;
    protected Animator animatorController;
    public RaidCreatureFXController fxController;
    /// <summary>
    /// Health seen on the previous frame; its difference from current health is shown as damage or
    /// healing.
    /// </summary>
    public int CreaturePreviousHP;

    private int deathHash;
    private int speedHash;

    /// <summary>
    /// Set true the first frame death is seen, so death effects and Died run once; nothing here
    /// clears it again.
    /// </summary>
    private bool deadLastFrame;

    /// <summary>
    /// Layer weight change per second. At 100 and 60 fps one step is about 1.67, so after clamping
    /// the hit layer goes fully on or off within one frame.
    /// </summary>
    public float damageLevelIncrementSpeed = 100f;
    public float damageLevelDecrementSpeed = 100f;

    public RaidCreatureState StateOfRaidObject
    {
        get { return raidObjectState as RaidCreatureState; }
    }

    protected override void Awake()
    {
        base.Awake();
        animatorController = GetComponentInChildren<Animator>();
        fxController = GetComponentInChildren<RaidCreatureFXController>();
        fxController.CreatureComponent = this;

        // Hashing the parameter names once lets the per-frame animator calls skip string lookups.
        deathHash = Animator.StringToHash("Death");
        speedHash = Animator.StringToHash("Speed");
        
    }

    public virtual void Update()
    {
        collider.enabled = !StateOfRaidObject.IsDead;
        
        // Animation plays at the skill manager's time scale, so slowed or sped-up skills change
        // animation speed too.
        animatorController.speed = StateOfRaidObject.SkillManager.TimeScale;
        
        // Death is only applied once state has been deserialized, so default values cannot start
        // the death animation.
        if (StateOfRaidObject.Deserialized)
        {
            animatorController.SetBool(deathHash, StateOfRaidObject.IsDead);
            if (animatorController.layerCount > 2)
            {
                // Layer 2 is only touched when the animator has at least three layers; it is fully
                // on while dead and off otherwise.
                animatorController.SetLayerWeight(2, StateOfRaidObject.IsDead ? 1 : 0);
            }
            if (!deadLastFrame && StateOfRaidObject.IsDead)
            {
                fxController.AbortSkillFX();
                fxController.PlayDeathFX();
                deadLastFrame = StateOfRaidObject.IsDead;
                
                Died();
            }
        }

        // The animator Speed parameter gets the length of the kinematic velocity, so the static
        // object must be a KinematicObject.
        animatorController.SetFloat(speedHash, (StateOfRaidObject.StaticObject as MelroLor.Steering.KinematicObject).Velocity.Length);
        
        ProcessHPChange();
        ProcessSkillAnimation();
        
        if (StateOfRaidObject.IsDead && RaidManager.Instance.SelectedObject == this)
        {
            RaidManager.Instance.SelectedObject = null;
        }
        
    }

    protected virtual void Died() {}

    protected virtual void ProcessHPChange()
    {
        if (StateOfRaidObject.HealthPoints < CreaturePreviousHP)
        {
            int damage = CreaturePreviousHP - StateOfRaidObject.HealthPoints;
            // Example: previous 200, now 150 gives damage 50 and scale 0.25.
            float scale = Mathf.Clamp01((float)damage / CreaturePreviousHP);
            bool isHero = (EDungeonObjectType.Warrior == StateOfRaidObject.ObjectType);
            
            AnimatorStateInfo info = animatorController.GetCurrentAnimatorStateInfo(0);
            // A hit only blends in when the base-layer state is at least 80% done and is not Idle;
            // the scale 0.25 then becomes 0.5, because the blend amount is never below 0.5.
            animationBlendAmount = (info.normalizedTime >= 0.8f && !info.IsName("Idle")) ? Mathf.Max(scale, 0.5f) : 0f;
            
            fxController.PlayDamageFX(isHero, scale, damage);

            if (StateOfRaidObject.IsDead)
            {
                SoundManager.Instance.PlaySound(string.Format("Raid/Monsters/Death/{0}_death", StateOfRaidObject.ObjectType), 0f, gameObject);
            }
            else
            {
                SoundManager.Instance.PlaySound(string.Format("Raid/Monsters/Damage/{0}_damage", StateOfRaidObject.ObjectType), 3, 0.2f, gameObject);
            }
        }
        else if (StateOfRaidObject.HealthPoints > CreaturePreviousHP)
        {
            fxController.ShowHealMarker(StateOfRaidObject.HealthPoints - CreaturePreviousHP);
        }
        
        // Stored every frame, so the next frame only reacts to new changes.
        CreaturePreviousHP = StateOfRaidObject.HealthPoints;

        if (!StateOfRaidObject.IsDead && null != animatorController && animatorController.layerCount > 1)
        {
            float weight = animatorController.GetLayerWeight(1);
            
            if (animationBlendAmount > 0f)
            {
                // The amount taken off the blend is added to the layer weight, so weight rises
                // only while blend remains.
                float decrement = damageLevelIncrementSpeed * Time.deltaTime;

                animationBlendAmount -= decrement;
                weight += decrement;
            }
            else if (weight > 0)
            {
                weight -= damageLevelDecrementSpeed * Time.deltaTime;
            }

            weight = Mathf.Clamp(weight, 0f, 1f);
            
            animatorController.SetLayerWeight(1, weight);
        }
    }

    private void ProcessSkillAnimation()
    {
        // Skills have no animation keys to set until the skill manager is initialized.
        if (StateOfRaidObject.SkillManager.State == SkillManager.ESkillManagerState.NotInitialized)
            return;
        
        animatorController.SetBool(StateOfRaidObject.SkillManager.DefaultSkill.SkillAnimationKey, StateOfRaidObject.SkillManager.DefaultSkill.IsPerformingAnimation);
        if (StateOfRaidObject.SkillManager.InteractionSkill != null)
        {
            animatorController.SetBool(StateOfRaidObject.SkillManager.InteractionSkill.SkillAnimationKey, StateOfRaidObject.SkillManager.InteractionSkill.IsPerformingAnimation);
        }
        // Each owned skill gets an animator bool keyed by its own animation key, showing whether
        // it is performing.
        foreach (KeyValuePair<ESkillType, SkillManager.SkillAmount> pair in StateOfRaidObject.SkillManager.Skills)
        {
            animatorController.SetBool(pair.Value.Skill.SkillAnimationKey, pair.Value.Skill.IsPerformingAnimation);
        }
    }

    public virtual void SteeringTick(MelroLor.Steering.KinematicObject kinematicObject)
    {
        // The smoother only exists after InstantiationFinished; until then, or when smoothing is
        // off, the transform follows the kinematic object directly.
        if (null != movementSmoother && SteeringRegistry.SMOOTH_MOVEMENT)
        {
            movementSmoother.SteeringTick(kinematicObject);
        }
        else if (kinematicObject != null)
        {
            kinematicObject.UpdateTransform(transform);
        }
    }
    
    public event Action OnFinishedCreatingEvent;

    protected override void OnFinishedCreating()
    {
        base.OnFinishedCreating();
        
        if (OnFinishedCreatingEvent != null)
        {
            OnFinishedCreatingEvent();
        }
    }
    
    [PNet.Rpc(0)]
    protected override void InstantiationFinished(Lidgren.Network.NetIncomingMessage netIncomingMessage)
    {
        base.InstantiationFinished(netIncomingMessage);
        ConfigureModelForObjectLevel();
        
        // Seeding here stops the first frame from treating the whole health as damage.
        CreaturePreviousHP = StateOfRaidObject.HealthPoints;

        movementSmoother = gameObject.AddComponent<UnitMovementSmoother>();

        if (this is RaidCharacterComponent)
            RaidClient.Instance.InitStartSkills();

        // Keeps CreaturePreviousHP in step when steering data arrives; OnDestroy removes this
        // handler.
        RaidClient.Instance.OnSteeringDataUpdated += ResetCurrentData;

        fxController.SetupParameters();
    }

    protected virtual void ResetCurrentData()
    {
        CreaturePreviousHP = StateOfRaidObject.HealthPoints;
    }

    public virtual void SelectSkill(ESkillType skill, bool silent = false)
    {
    }

    public virtual void ConfigureModelForObjectLevel()
    {
        int upgradeLevelsCount = ObjectsConfig.Instance.GetUpgradeLevelsCount(StateOfRaidObject.ObjectType);
        int stateLevel = StateOfRaidObject.ObjectVisualLevel;

        const string multipleLevelSuffix = "Lvl";
        // Children whose names end in "Lvl" are split on '_', and every token except the first and
        // last is parsed as a level. "Armor_2_3_Lvl" is active at level 2 or 3; a token that is
        // not a number makes int.Parse throw.
        TransformUtils.ForEachChild(transform, 
            delegate(Transform child)
            {
                return child.name.EndsWith(multipleLevelSuffix);
            },
            delegate(Transform child)
            {
                string[] splitedName = child.name.Split('_');
                bool shouldBeActive = false;
                for (int i = 1, n = splitedName.Length - 1; i < n && !shouldBeActive; ++i)
                    shouldBeActive = (int.Parse(splitedName[i]) == stateLevel);

                if (shouldBeActive != child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(shouldBeActive);
                }
            });

        // A child ending in "_L" plus a number stays active while that number is at most the
        // visual level. With 3 upgrade levels and level 2, _L1 and _L2 are on and _L3 is off.
        for (int level = upgradeLevelsCount; level > 0; level--)
        {
            string levelSuffix = "_L" + level;
            bool shouldBeActive = (level <= stateLevel);

            TransformUtils.ForEachChild(transform, 
                delegate(Transform child)
                {
                    return child.name.EndsWith(levelSuffix);
                },
                delegate(Transform child)
                {
                    if (shouldBeActive != child.gameObject.activeSelf)
                    {
                        child.gameObject.SetActive(shouldBeActive);
                    }
                });
        }
    }

    public RaidRoomComponent RoomCurrentlyIn()
    {
        // For each room, casts a ray down from one unit above the creature against that room's
        // collider up to 100 units, and returns the first room hit, or null if none is hit.
        foreach (RaidObjectState state in StateOfRaidObject.RaidContext.SteeringRegistry.RaidObjects)
        {
            if (state.ObjectKind == EObjectKind.Room)
            {
                RaycastHit hit = new RaycastHit();
                if (state.Owner.collider.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out hit, 100f))
                    return state.Owner.GetComponent<RaidRoomComponent>();
            }
        }
        return null;
    }

    protected virtual void OnDestroy()
    {
        // RaidClient may already be gone during teardown, so the unsubscribe is skipped then.
        if (null != RaidClient.Instance)
        {
            RaidClient.Instance.OnSteeringDataUpdated -= ResetCurrentData;
        }
    }
}
