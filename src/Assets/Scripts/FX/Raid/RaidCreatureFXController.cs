/*
 * Base class for the visual effects of one raid creature. Awake finds the shared VFX overlay and
 * the UI manager, then looks up the child spawn points, creates the four status markers under them
 * and builds the highlight tween. Start reads the creature state's effects dictionary and
 * subscribes to its skill manager's skill-applied event. Each Update then keeps the markers, the
 * tint and the shadow in step with that dictionary and with visibility. Damage calls spawn pooled
 * blood and a pooled number marker, then blink the highlight. Subclasses supply the shadow
 * projector and the per-skill effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;
using MelroLor.PoolImplementations;

public abstract class RaidCreatureFXController : MonoBehaviour
{
	public Animator animator;
	
	protected RaidUIManager  raidUI;

    protected Transform      uiVfxOverlay;
	protected Projector      shadow       = null;

	private int attackHash;

	private Coroutine moveShadowCoroutine;

	/// <summary>
	/// Candidate values for the animator's attack-type integer; SwapAttack chooses among them while
	/// excluding the type just played.
	/// </summary>
	private int[] attackIds = { 1, 2, 3 };
	/// <summary>
	/// Reused by SwapAttack on every call, so each swap does not allocate a new list.
	/// </summary>
	private List<int> availableTypes = new List<int>();

	protected abstract Projector getShadow();
	
	protected SkillFXBase[] equippedSkills;

	protected GameObjectPool dmgMarkerPool = new GameObjectPool();

	[SerializeField]
	protected ParticleSystemPool bloodNormalPool = new ParticleSystemPool();
	[SerializeField]
    protected ParticleSystemPool bloodBigPool= new ParticleSystemPool();
    [SerializeField]
	protected Transform bloodSpawnPoint = null;        // z to spawn blood rain
    [SerializeField]
    protected Transform overheadSpawnPoint = null;     // where dmg numbers and overhead effect markers are attached
	[SerializeField]
    protected Transform groundSpawnPoint = null; 
	
	public RaidCreatureComponent CreatureComponent;

	/// <summary>
	/// Refers to the creature state's own dictionary, assigned in Start, so Update sees effects as
	/// they are added and removed.
	/// </summary>
	protected Dictionary<EEffectType, BaseEffect> effects = null;

	protected GameObject poisonMarker;
	protected GameObject stunMarker;
	protected GameObject slowMarker;
	protected GameObject burnMarker;

	[SerializeField]
	protected List<Renderer>  highlightableRenderers  = new List<Renderer>();
	[SerializeField]
	protected Color  defaultColor = Color.white;
	[SerializeField]
	protected Color  damageColor  = new Color(1.0f, 0.8f, 0.8f);
	[SerializeField]
	protected Color  poisonColor = Color.green;
	
	/// <summary>
	/// Drives the HighlightPower property through its name; it is added and configured in
	/// setupHighlights.
	/// </summary>
	private TweenFloatProperty      tHighlightPower = null;
	protected int                   mainColorHash;
	private int                     hlColorHash;
	private int                     lightHash;
	
	/// <summary>
	/// Holds the tint last written to materials. It starts as all-zero, which differs from both
	/// white and green, so the first updateColors call always writes a tint.
	/// </summary>
	private Color                   currentMainColor = new Color();

	protected SkillManager _skillManager;

    public Transform OverheadSpawnPoint
    {
        get
        {
            return overheadSpawnPoint;
        }
    }
	/// <summary>
	/// setupSpawnpoints must run before loadResources, because the markers are positioned at and
	/// parented to the spawn points it finds.
	/// </summary>
	public virtual void Awake()
	{
		// get global layer for vfx
		uiVfxOverlay    = GameObject.Find("VFXLayer").transform;
		raidUI          = FindObjectOfType(typeof(RaidUIManager)) as RaidUIManager;
		
		//setup obligatory spawn points

		setupSpawnpoints();
		loadResources();
		setupHighlights();
		
		attackHash     = Animator.StringToHash("DefaultAttackType");
	}
	
	public void Start()
	{
		shadow = getShadow();
		// CreatureComponent must already be assigned here; Update reads this dictionary every
		// frame without a null check.
		effects = CreatureComponent.StateOfRaidObject.Effects;
		animator = GetComponentInChildren<Animator>();
		// Subscribing goes through the lazy skillManager getter, which reads the skill manager
		// from CreatureComponent's state.
		SubscribeToSkills();
		// Collected here rather than in Awake; AbortSkillFX and subclasses iterate this array,
		// which stays null until Start runs.
		equippedSkills = GetComponentsInChildren<SkillFXBase>();
	}
	
	public virtual void Update()
	{

		// Each marker is compared with its current active state first, so SetActive is called only
		// when the state changes.
		bool shouldHasStun = effects.ContainsKey (EEffectType.Stun) ;
		if (shouldHasStun != stunMarker.activeSelf) {
			stunMarker.SetActive (shouldHasStun);

		}
		// The two poison effect types share a single marker, and updateColors applies the same
		// test.
		bool shouldHasPoison = effects.ContainsKey (EEffectType.CharacterPoison) || effects.ContainsKey(EEffectType.MonsterPoison);
		if (shouldHasPoison != poisonMarker.activeSelf) {
			poisonMarker.SetActive(shouldHasPoison);
		}

		bool shouldHasSlow = effects.ContainsKey (EEffectType.Slowdown);
		if (shouldHasSlow != slowMarker.activeSelf) {
			slowMarker.SetActive(shouldHasSlow);
		}

		// The Burning and Combustion effects share the burn marker.
		bool shouldHasBurn = effects.ContainsKey (EEffectType.Burning) || effects.ContainsKey (EEffectType.Combustion);
		if (shouldHasBurn != burnMarker.activeSelf) {
			burnMarker.SetActive(shouldHasBurn);
		}
		
		updateColors();
		
		// The shadow projector is shown only while the creature component reports itself visible.
		if (null != CreatureComponent && shadow.gameObject.activeSelf != CreatureComponent.Visible)
		{
			shadow.gameObject.SetActive(CreatureComponent.Visible);
		}
	}
	
	public virtual void PlayDropFX()
	{
	}
	
	/// <summary>
	/// A severity above 0.5 picks the large blood pool. The number is negated for display, so a hit
	/// of 40 shows as -40.
	/// </summary>
	public virtual void PlayDamageFX(bool playersHP, float dmgSeverity, int number)
	{
        BloodRain(dmgSeverity > 0.5f);
		showMarker(-number, playersHP);
		simpleDamageBlink();
	}

    void BloodRain(bool heavyRain = false)
    {
        ParticleSystemPool pool = heavyRain ? bloodBigPool : bloodNormalPool;
        ParticleSystem bloodFX = pool.Instantiate();
        // The blood is placed at bloodSpawnPoint and parented to this creature, so it moves with
        // it.
        bloodFX.transform.position = bloodSpawnPoint.position;
        bloodFX.transform.rotation = Quaternion.Euler(270, 0, 0);
        bloodFX.transform.parent = gameObject.transform;
        // Stop followed by Play restarts a pooled system only if it is not already playing.
        if (!bloodFX.isPlaying)
        {
            bloodFX.Stop();
            bloodFX.Play();
        }

        // The coroutine hands the particle system back to its pool. It runs on this component.
        StartCoroutine(FXUtils.CollectParticlesCoroutine(pool, bloodFX));
    }
	
	private void OnDeathAnimationStart()
	{
		// The handle ensures the drift starts at most once.
		if (null == moveShadowCoroutine)
		{
			moveShadowCoroutine = StartCoroutine(moveShadow());
		}
	}
	
	private void OnDeathAnimationEnd()
	{
		// The handle is not cleared after stopping, so a later OnDeathAnimationStart will not
		// start the drift again.
		if (null != moveShadowCoroutine)
		{
			StopCoroutine(moveShadowCoroutine);
		}
	}
	
	/// <summary>
	/// Moves the shadow backward at one local unit per second. At 60 frames per second that is
	/// about 0.0167 per frame, and it continues until stopped.
	/// </summary>
	private IEnumerator moveShadow()
	{
		while (true)
		{
			getShadow().transform.localPosition += Time.deltaTime * Vector3.back;
			yield return null;
		}
	}
	
	public void ShowHealMarker(int number)
	{
		showMarker(number);
	}
	
	/// <summary>
	/// Setting transform.parent keeps the world transform, which changes localScale under the
	/// overlay, so the scale is reset to one. The marker returns to its pool after its Duration.
	/// </summary>
	private void showMarker(int number, bool playersHP = false)
	{
		FXDmgMarker dmgMarker = dmgMarkerPool.Instantiate().GetComponent<FXDmgMarker>();
		dmgMarker.transform.parent = uiVfxOverlay;
		dmgMarker.transform.localScale = Vector3.one;
		
		dmgMarker.Play(overheadSpawnPoint.gameObject, playersHP, number);
		dmgMarker.StartCoroutine(FXUtils.CollectObjectCoroutine(dmgMarkerPool, dmgMarker.gameObject, dmgMarker.Duration));
	}

    private void setupSpawnpoints()
    {
        // Each lookup depends on a child of exactly that name existing.
        bloodSpawnPoint = findInChildren("BloodSpawnPoint");
		overheadSpawnPoint = findInChildren("OverheadSpawnPoint");
		groundSpawnPoint = findInChildren("GroundSpawnPoint");
    }

	
	private void loadResources()
	{
		
		// Each marker prefab is loaded and then replaced by a fresh instance, so every creature
		// gets its own markers.
		poisonMarker   = Resources.Load("Prefabs/Raid/FX/Skills/Effects/FXPoisonMarker",typeof(GameObject)) as GameObject;
		poisonMarker = Instantiate(poisonMarker) as GameObject;
		poisonMarker.transform.position = groundSpawnPoint.position;
		poisonMarker.transform.parent = groundSpawnPoint;

		stunMarker = Resources.Load ("Prefabs/Raid/FX/Skills/Effects/FXStunMarker",typeof(GameObject)) as GameObject;
		stunMarker = Instantiate (stunMarker) as GameObject;
		stunMarker.transform.position = overheadSpawnPoint.position;
		stunMarker.transform.parent = overheadSpawnPoint;

		slowMarker = Resources.Load ("Prefabs/Raid/FX/Skills/Effects/FXSlowMarker",typeof(GameObject)) as GameObject;
		slowMarker = Instantiate (slowMarker) as GameObject;
		slowMarker.transform.position = groundSpawnPoint.position;
		slowMarker.transform.parent = groundSpawnPoint;

		burnMarker = Resources.Load ("Prefabs/Raid/FX/Skills/Effects/FXBurnMarker",typeof(GameObject)) as GameObject;
		burnMarker = Instantiate (burnMarker) as GameObject;
		burnMarker.transform.position = groundSpawnPoint.position;
		burnMarker.transform.parent = groundSpawnPoint;

		// Only the prefab is assigned here; showMarker creates instances on demand.
		dmgMarkerPool.Prefab = Resources.Load("Prefabs/Raid/FX/UILayerFX/FXDmgMarker", typeof(GameObject)) as GameObject;
	}
	
	protected Transform findInChildren(string name)
	{
		return TransformUtils.FindChildWithName(transform, name);
	}
	
	
	public virtual void SetupParameters()
	{
	}

	
	/// <summary>
	/// If playedType is 2, the candidates are {1, 3}. Random.Range with integers excludes its
	/// maximum, so the index is 0 or 1. A type outside the list leaves all three as candidates.
	/// </summary>
	public void SwapAttack(int playedType)
	{
		availableTypes.Clear();
		foreach (int id in attackIds)
		{
			if (id != playedType)
			{
				availableTypes.Add(id);
			}
		}
		
		if (null != animator)
		{
			animator.SetInteger(attackHash, availableTypes[UnityEngine.Random.Range(0, availableTypes.Count)]);
		}
	}
	
	public void AbortSkillFX()
	{
		// Throws if called before Start, because equippedSkills is still null then.
		foreach (SkillFXBase skill in equippedSkills)
		{
			skill.Abort();
		}
	}

	
	public virtual void PlayDeathFX()
	{
	}
	
	public virtual void Unfold()
	{
	}
	
	
	/// <summary>
	/// The value is stored in the alpha of damageColor and also sent as the blend power. Accessing
	/// renderer.material gives each renderer its own material instance.
	/// </summary>
	[HideInInspector]
	public float HighlightPower
	{
		get { return damageColor.a; }
		set
		{
			damageColor.a = value;
			foreach (var renderer in highlightableRenderers)
			{
				renderer.material.SetColor(hlColorHash, damageColor);
				renderer.material.SetFloat(lightHash, value);
			}
		}
	}
	
	/// <summary>
	/// This property is write-only. currentMainColor keeps the last value so updateColors can skip
	/// writes that would change nothing.
	/// </summary>
	[HideInInspector]
	public Color MainColor
	{
		set
		{
			currentMainColor = value;
			foreach (var renderer in highlightableRenderers)
			{
				renderer.material.SetColor(mainColorHash, currentMainColor);
			}
		}
	}
	
	protected void setupHighlights()
	{
		mainColorHash = Shader.PropertyToID("_Tint");
		hlColorHash = Shader.PropertyToID("_HLCol");
		lightHash = Shader.PropertyToID("_BlendPower");

		// The curve rises from 0 to a peak of 1 at its midpoint and returns to 0. SmoothTangents
		// with weight 0 rounds each key.
		Keyframe[] k = new Keyframe[3];
		k[0] = new Keyframe(0.0f, 0.0f);
		k[1] = new Keyframe(0.5f, 1.0f);
		k[2] = new Keyframe(1.0f, 0.0f);
		
		var s = new AnimationCurve(k);
		for (int i = 0; i < s.keys.Length; i++)
		{
			s.SmoothTangents(i, 0.0f);
		}
		// The tween stays disabled until simpleDamageBlink restarts it, so no blink plays on
		// spawn.
		tHighlightPower = gameObject.AddComponent<TweenFloatProperty>();
		tHighlightPower.enabled = false;
		tHighlightPower.component = this;
		tHighlightPower.PropertyName = "HighlightPower";
		tHighlightPower.animationCurve = s;
		tHighlightPower.duration = 0.3f;
		tHighlightPower.from = 0f;
		tHighlightPower.to = 1f;
	}

	protected void simpleDamageBlink()
	{
		FXUtils.RestartTweener(tHighlightPower);
	}
	
	private void updateColors()
	{
		// A poisoned creature is tinted poisonColor; any other creature gets defaultColor.
		var c = effects.ContainsKey(EEffectType.CharacterPoison) || effects.ContainsKey(EEffectType.MonsterPoison) ? poisonColor : defaultColor;
		if (c != currentMainColor)
		{
			MainColor = c;
		}
	}
	
	protected SkillManager skillManager
	{
		get
		{
			// The lookup runs once, on first use, and requires CreatureComponent and its state to
			// be set.
			if (_skillManager == null)
			{
				_skillManager = CreatureComponent.StateOfRaidObject.SkillManager;
			}
			return _skillManager;
		}
	}

	// util functions for subclasses

	protected bool RightMoment
	{
		// True only when TimeManager.PredictionOffset is exactly zero.
		get { return TimeManager.PredictionOffset == 0; }
	}

	protected SkillBase currentSkill {get {return skillManager.CurrentSkill;}}
	protected void SubscribeToSkills()
    {
        skillManager.OnSkillApplied += OnSkillAppliedFX;
    }

    /// <summary>
    /// Returns null and logs a warning for any skill that is not a TargetRequiredSkill.
    /// </summary>
    protected RaidObjectState GetTargetState(SkillBase skill)
    {
		
        if ( !(skill is TargetRequiredSkill) )
        {
            Debug.LogWarning("skill doesn't require target");
            return null;
        }
		return (skill as TargetRequiredSkill).CurrentTarget;    
    }

	/// <summary>
	/// A creature target resolves to its component's GameObject and a lootable target to its Model.
	/// Every other case logs an error and returns null.
	/// </summary>
	protected GameObject GetTargetGO(SkillBase skill)
	{
		GameObject go = null;
		var targetRaidStateObject = GetTargetState(skill);
		if (null != targetRaidStateObject )
        {
            if (targetRaidStateObject is RaidCreatureState)
            {
                go = (targetRaidStateObject as RaidCreatureState).RaidComponent.gameObject;
            }
            else if (targetRaidStateObject is LootableObjectState)
            {
                go = (targetRaidStateObject as LootableObjectState).RaidComponent.Model;
            }
			else
			{
				Debug.LogError("invalid target");
			}
			if (null == go)
			{
				Debug.LogError("broken model link");
			}
		}
		else
		{
			Debug.LogError("couldn't get target's state");
		}
		return go;
    }


	protected abstract void OnSkillAppliedFX(SkillBase skill, bool defaultSkill);
}
