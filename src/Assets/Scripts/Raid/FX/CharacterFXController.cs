/*
 * Adds character effects on top of the shared creature effects controller. Awake collects the
 * renderers that can be highlighted, loads the pooled XP marker prefab and subscribes to network
 * setup and to equipment changes. Update stops the sprint effect when sprint ends. Once XP
 * tracking is set up, it also compares XP with the previous frame to show gain markers and the
 * full-bar effects. Applied skills play the self-heal or sprint effect.
 */
using UnityEngine;

public class CharacterFXController : RaidCreatureFXController
{
    [SerializeField] protected FXSelfHealNew selfHeal;
    [SerializeField] protected FXSprintNew sprint;
    [SerializeField] protected PortalJump portalJump;
    [SerializeField] protected FXFullXPBar fullXP;
    
    /// <summary>
    /// Sprint state in the previous and current frame; only a change from true to false acts.
    /// </summary>
    private bool sprintLastFrame;
    private bool sprintThisFrame;
    
    private int xpLastFrame;
    private int xpThisFrame;
    /// <summary>
    /// Stays false until setupXP runs on network initialization, so Update reads XP only after a
    /// baseline exists.
    /// </summary>
    private bool xpCheckReady;
    
    private MelroLor.ComponentPool<FXExpMarker> xpMarkerPool = new MelroLor.ComponentPool<FXExpMarker>();
    
    public override void Awake()
    {    
		base.Awake();
	
		//Refresh the list of renderers to highlight after resurrection and/or equipping new armor.
		UpdateHighlightableRenderers(null);

        GameObject xpMarkerPrefab = Resources.Load("Prefabs/Raid/FX/UILayerFX/FXExpMarker", typeof(GameObject)) as GameObject;
        xpMarkerPool.Prefab = xpMarkerPrefab.GetComponent<FXExpMarker>();
		
		RaidClient.Instance.OnNetworkInitialized += setupXP;
		GetComponent<AttachEquipmentController>().OnItemPutOn += UpdateHighlightableRenderers;
        
        selfHeal = GetComponentInChildren<FXSelfHealNew>();
        sprint = GetComponentInChildren<FXSprintNew>();
    }
	
	private void UpdateHighlightableRenderers(GameObject ignoredArg)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		highlightableRenderers.Clear();
		foreach (Renderer renderer in renderers)
		{
			// Children are searched even when inactive, and only renderers whose material has the
			// mainColorHash property are kept in the shared list.
			if (renderer.material.HasProperty(mainColorHash))
			{
				highlightableRenderers.Add(renderer);
			}
		}
	}
    
    public override void Update()
    {
        base.Update();
        
        sprintThisFrame = effects.ContainsKey(MelroLor.EEffectType.Sprint);
        if (!sprintThisFrame && sprintLastFrame)
            sprint.Stop();
        sprintLastFrame = sprintThisFrame;
        
        if (xpCheckReady)
        {
            MelroLor.LimitedValue<int> exp = RaidClient.Instance.Context.Resources[MelroLor.EResourceType.XP];
            xpThisFrame = exp.CurValue;
            // Only gains show a marker: going from 40 to 55 XP shows +15, while a drop shows
            // nothing and just moves the baseline.
            if (xpThisFrame > xpLastFrame)
            {
                ShowXPMarker(xpThisFrame - xpLastFrame);
                // This is checked only on a gain, so the full-bar effects play once when XP
                // reaches or passes its maximum, not on every frame it stays there.
                if (xpThisFrame >= exp.MaxValue)
                {
                    PlayFullXPBar();
                    raidUI.Show3DPopup("LevelUpAvailable");
                    SoundManager.Instance.PlaySound("Raid/level_up");
                }
            }
            xpLastFrame = xpThisFrame;
        }
    }
    
    public void Jump()
    {
        portalJump.Play();
    }
	
	protected override Projector getShadow()
	{
		return GetComponentInChildren<Projector>();
	}
    
    public override void PlayDamageFX(bool playersHP, float dmgSeverity, int number)
    {
        base.PlayDamageFX(playersHP, dmgSeverity, number);
    }
    
    public void ShowXPMarker(int xpGained)
    {
        FXExpMarker marker = xpMarkerPool.Instantiate();
        marker.transform.parent = uiVfxOverlay;
        marker.transform.localScale = Vector3.one;
        marker.Play(gameObject, xpGained);
        // Returns the marker to the pool once its duration ends.
        StartCoroutine(FXUtils.CollectObjectCoroutine(xpMarkerPool, marker, marker.Duration));
    }
    
    public void PlayFullXPBar()
    {
        fullXP.Play();
    }
    
    private void setupXP()
    {
        // Both frames start at the current XP, so XP already held at this point shows no marker.
        xpThisFrame = (int)RaidClient.Instance.Context.Resources[MelroLor.EResourceType.XP];
        xpLastFrame = xpThisFrame;
        xpCheckReady = true;
    }
    
    protected override void OnSkillAppliedFX(MelroLor.SkillBase skill, bool defaultSkill)
    {
        // Nothing plays unless RightMoment is true, and other skill types are ignored.
        if (RightMoment)
        {
            switch (skill.SkillType)
            {
                case MelroLor.ESkillType.CharacterSelfHeal:
                    selfHeal.Play(skill);
                    break;
                case MelroLor.ESkillType.CharacterSprint:
                    sprint.Play(skill);
                    break;
                default:
                    break;
            }
        }
    }
}
