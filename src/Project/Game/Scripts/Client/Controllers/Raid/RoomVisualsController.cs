/*
 * Drives a room's building model visuals in both the farm and raid scenes: idle animation,
 * decorative particles, raise and lower tweens, slot open and close triggers, and a damage
 * highlight blink. Init caches animator hashes, the model, the particle systems under the Deco
 * child and the event FX component. Awake runs Init only in Raid, so elsewhere these fields stay
 * unset until Init is called. EnableParticles is the one switch for particles and event FX, and
 * the farm polling coroutine, raid unfolding, MoveBuilding and HideBuilding all go through it.
 * SetupBlinking creates the tween that DamageBlink restarts, so it has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class RoomVisualsController : MonoBehaviour
{
    private Transform shadowInternal;
    private GameObject buildingModel;
    private ParticleSystem[] persistentParticles;
    private RoomEventBasedFX eventFX;
    private int idleHash, showBuildingTriggerHash, buildingHiddenTriggerHash;
    private ParticleSystem buildingSlamPS;
    private RaidRoomComponent raidOwnerComponent;

    [HideInInspector]
    public bool IsMock;

    /// <summary>
    /// Last state passed to EnableParticles; it starts false, so an initial EnableParticles(false)
    /// does nothing.
    /// </summary>
    private bool isParticleEnabled;

    // Blinking Variables
    private TweenFloatProperty tHighlightPower;

    private int hlColorHash;
    private int powerHash;
    private int lightHash;

    /// <summary>
    /// Filled by SetupBlinking; until then HighlightPower reads 0 and writes nothing.
    /// </summary>
    private List<Renderer> highlightableRenderers = new List<Renderer>();

    protected Color defaultColor = Color.white;
    protected Color damageColor = new Color(1, 0.8f, 0.8f);

    public void Awake()
    {
        if (ApplicationManager.Instance.GameState == EGameState.Raid)
        {
            Init();
        }
    }
    
    public void Init()
    {
        idleHash = Animator.StringToHash("Idle");
        showBuildingTriggerHash = Animator.StringToHash("ShowBuildingTrigger");
        buildingHiddenTriggerHash = Animator.StringToHash("BuildingHiddenTrigger");

        shadowInternal = MelroLor.TransformUtils.FindChildWithName(transform, "ShadowInternal");

        if (ApplicationManager.Instance.GameState == EGameState.Raid)
        {
            raidOwnerComponent = GetComponent<RaidRoomComponent>();
        }
        
        // In Farm the model comes from RoomObjectBase; in any other state it comes from
        // raidOwnerComponent, which is only fetched in Raid.
        buildingModel = ApplicationManager.Instance.GameState == EGameState.Farm ? 
            GetComponent<RoomObjectBase>().Model : 
            raidOwnerComponent.Model;

        Transform decoTransform = MelroLor.TransformUtils.FindChildWithName(transform, "Deco");
        // Starts empty so the particle loops run zero times when there is no Deco child.
        persistentParticles = new ParticleSystem[] { };
        if (null != decoTransform)
        {
            persistentParticles = decoTransform.gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }

        foreach(ParticleSystem particle in persistentParticles)
        {
            // Stops the decorations from starting on their own, so only EnableParticles decides
            // when they play.
            particle.playOnAwake = false;
        }

        if (null != buildingModel)
        {
            if (ApplicationManager.Instance.GameState == EGameState.Raid)
            {
                Animator animator = buildingModel.GetComponent<Animator>();
                if (animator)
                {
                    animator.Play(idleHash);
                }

                // Raid only: a slam effect instance is parented to the model at the local origin,
                // at 2.5 times scale with no rotation, so it follows the building.
                GameObject loadedAsset = Instantiate(Resources.Load("Prefabs/Raid/FX/BuildingSlamFX", typeof(GameObject))) as GameObject;
                if (null != loadedAsset)
                {
                    buildingSlamPS = loadedAsset.GetComponent<ParticleSystem>();
                    if (null != buildingSlamPS)
                    {
                        buildingSlamPS.transform.parent = buildingModel.transform;
                        buildingSlamPS.transform.localPosition = Vector3.zero;
                        buildingSlamPS.transform.localScale = Vector3.one * 2.5f;
                        buildingSlamPS.transform.localRotation = Quaternion.identity;
                    }
                }
            }

            eventFX = buildingModel.GetComponent<RoomEventBasedFX>();
        }

        if (null != eventFX)
        {
            // Event FX stays off until EnableParticles(true) switches it on;
            // EnableParticles(false) does not switch it back off.
            eventFX.enabled = false;
        }
    }

    public void LaunchFarmVisuals()
    {
        if (EGameState.Farm == ApplicationManager.Instance.GameState && null != buildingModel)
        {
            if (!IsMock)
            {
                // Real rooms poll their busy state; mock rooms just play idle and show particles
                // immediately.
                StartCoroutine(farmUnfoldCoroutine());
            }
            else
            {
                Animator animator = buildingModel.GetComponent<Animator>();
                if (animator)
                {
                    animator.Play(idleHash);
                }
                EnableParticles(true);
            }
        }
    }

    private IEnumerator farmUnfoldCoroutine()
    {
        // After a one-second delay, particles are forced on, then the loop re-evaluates once per
        // second until the coroutine stops with its object.
        yield return new WaitForSeconds(1f);
        EnableParticles(true);

        RoomObjectBase roomObject = GetComponent<RoomObjectBase>();

        Animator animator = buildingModel.GetComponent<Animator>();
        
        while (true)
        {
            // A room counts as busy only while working and not upgrading; when not busy, particles
            // stop and the Idle animation is frozen with speed 0. EnableParticles ignores repeated
            // values, so this polling does not restart the particles every second.
            bool roomIsBusy = roomObject.IsBusy() && !roomObject.IsUpgrading();
            EnableParticles(roomIsBusy);

            if (animator)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                if (info.IsName("Idle"))
                {
                    animator.speed = roomIsBusy ? 1 : 0;
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public void RunRaidUnfoldingVisuals()
    {
        if (ApplicationManager.Instance.GameState == EGameState.Raid)
        {
            buildingModel.SetActive(true);
            EnableParticles(true);
        }
    }

    public void HideBuilding()
    {
        // A duration of 0.001 s makes the drop effectively instant, and CloseSlot runs when it
        // finishes. MoveBuilding turns particles on, so the following call is what leaves them
        // off.
        MoveBuilding(Vector3.down, 0.001f, CloseSlot);

        EnableParticles(false);
    }

    /// <summary>
    /// Each call adds a fresh TweenPosition to the model. The offset runs along local z, using
    /// direction.y times the room's ModelHeight: Vector3.down with ModelHeight 3 moves z by -3. It
    /// reads raidOwnerComponent, so it relies on Init having run in Raid.
    /// </summary>
    public void MoveBuilding(Vector3 direction, float duration = 1, EventDelegate.Callback callback = null)
    {
        TweenPosition testTR = buildingModel.AddComponent<TweenPosition>();
        // Kept disabled until RestartTweener starts it, after from, to and the curve are set.
        testTR.enabled = false;
        testTR.style = UITweener.Style.Once;
        testTR.from = buildingModel.transform.localPosition;
        testTR.to = buildingModel.transform.localPosition + new Vector3(0, 0, direction.y) * raidOwnerComponent.ModelHeight;
        testTR.duration = duration;
        testTR.animationCurve = CurvesLibrary.Instance.RaidRoomUnfoldMovement;

        testTR.AddOnFinished(callback);

        FXUtils.RestartTweener(testTR);

        EnableParticles(true);
    }
    
    private void CloseSlot()
    {
        Animator animator = raidOwnerComponent.Slot.GetComponent<Animator>();
        if (null != animator)
        {
            animator.SetTrigger(buildingHiddenTriggerHash);
        }
    }

    public void OpenSlot()
    {
        // When the slot exists it must carry a SlotRaidComponent; the animator is optional.
        if (null != raidOwnerComponent.Slot)
        {
            Animator animator = raidOwnerComponent.Slot.GetComponent<Animator>();
            if (animator)
            {
                animator.SetTrigger(showBuildingTriggerHash);
            }
            raidOwnerComponent.Slot.GetComponent<SlotRaidComponent>().RunOpenSlotFX();
        }
    }

    public void UnfoldingStarted()
    {
        if (ApplicationManager.Instance.GameState == EGameState.Raid && !isGuardRoom())
        {
            // The first owned object whose steering entry is a Monster hides the building, and the
            // return prevents a second hide.
            foreach (int data in raidOwnerComponent.StateOfRaidObject.OwnedRaidObjectsKeys)
            {
                if (RaidClient.Instance.Context.SteeringRegistry[data].ObjectKind == EObjectKind.Monster)
                {
                    HideBuilding();
                    return;
                }
            }
        }
    }

    public void EnableParticles(bool enabled)
    {
        if (isParticleEnabled != enabled)
        {
            isParticleEnabled = enabled;
            if (isParticleEnabled)
            {
                foreach (ParticleSystem particle in persistentParticles)
                {
                    particle.Play();
                }

                if (null != eventFX)
                {
                    eventFX.enabled = true;
                }
            }
            else
            {
                foreach (ParticleSystem particle in persistentParticles)
                {
                    particle.Stop();
                }
            }
        }
    }

    private bool isGuardRoom()
    {
        if (raidOwnerComponent)
        {
            EDungeonObjectType type = raidOwnerComponent.StateOfRaidObject.FarmRoom.ObjectType;
            // Includes every enum value numerically between GuardRoom1 and GuardRoom6, so it
            // depends on their declared order.
            return type >= EDungeonObjectType.GuardRoom1 && type <= EDungeonObjectType.GuardRoom6;
        }
        return false;
    }

    /// <summary>
    /// Driven by name through the TweenFloatProperty built in setupBlinkTweeners, so renaming it
    /// stops the blink. Reading .material gives each renderer its own material instance.
    /// </summary>
    public float HighlightPower
    {
        get
        {
            // Reads only the first renderer, since every renderer is written with the same value.
            return highlightableRenderers.Count > 0 ? highlightableRenderers[0].material.GetFloat(powerHash) : 0;
        }
        set
        {
            foreach(Renderer currentRenderer in highlightableRenderers)
            {
                // Every write also sets the highlight colour to damageColor, a light red tint.
                currentRenderer.material.SetColor(hlColorHash, damageColor);
                currentRenderer.material.SetFloat(powerHash, value);
                currentRenderer.material.SetFloat(lightHash, value);
            }

            return;
        }
    }

    public void SetupBlinking(RaidRoomComponent roomComponent)
    {
        // Includes inactive children. Only renderers using the two farm shaders are switched to
        // the raid highlight shader and recorded; once switched they no longer match, so a repeat
        // call skips them.
        Renderer[] allRenderers = roomComponent.Model.GetComponentsInChildren<Renderer>(true);

        var shaderFarmTransparency = Shader.Find(@"Farm/Diffuse Complex Geometry Transparency");
        var shaderFarmPotion = Shader.Find(@"Farm/Farm UpgradeBox");
        var shaderRaidHighlightable = Shader.Find(@"Raid/Highlightable");
        
        foreach (Renderer renderer in allRenderers)
        {
            Shader shader = renderer.material.shader;
            if (shaderFarmTransparency == shader || shaderFarmPotion == shader)
            {
                renderer.material.shader = shaderRaidHighlightable;
                highlightableRenderers.Add(renderer);
            }
        }

        if (null != shadowInternal)
        {
            // The shadow is switched too, but it is not added to the blinking set.
            shadowInternal.renderer.material.shader = Shader.Find(@"Transparent/Diffuse");
        }

        setupBlinkTweeners();

        return;
    }

    private void setupBlinkTweeners()
    {
        // The property IDs are set only here; before that the renderer list is empty, so
        // HighlightPower writes nothing.
        hlColorHash = Shader.PropertyToID(@"_HLCol");
        powerHash = Shader.PropertyToID(@"_HLPower");
        lightHash = Shader.PropertyToID(@"_BlendPower");

        // The normalised curve rises from 0 to 1 at the halfway point and falls back to 0, with
        // smoothed tangents.
        Keyframe[] hlPowerFrames = new Keyframe[3];
        hlPowerFrames[0] = new Keyframe(0f, 0f);
        hlPowerFrames[1] = new Keyframe(0.5f, 1f);
        hlPowerFrames[2] = new Keyframe(1f, 0f);

        var hlPowerCurve = new AnimationCurve(hlPowerFrames);

        for (int i = 0; i < hlPowerCurve.keys.Length; ++i)
        {
            hlPowerCurve.SmoothTangents(i, 0.0f);
        }

        tHighlightPower = gameObject.AddComponent<TweenFloatProperty>();
        tHighlightPower.enabled = false;
        tHighlightPower.component = this;
        tHighlightPower.PropertyName = "HighlightPower";
        tHighlightPower.animationCurve = hlPowerCurve;
        tHighlightPower.duration = 0.3f;
        tHighlightPower.from = 0.0f;
        // The tween maps the curve onto 0 to 0.6, so one 0.3 s blink peaks at 0.6 around 0.15 s
        // and ends at 0, leaving no tint.
        tHighlightPower.to = 0.6f;

        return;
    }

    public void DamageBlink()
    {
        // Restarting lets a new hit cut into a running blink and play it again from the beginning.
        FXUtils.RestartTweener(tHighlightPower);

        return;
    }
}
