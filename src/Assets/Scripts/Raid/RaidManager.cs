/*
 * Runs the client side of a raid scene. One RaidManager, found in the scene and cached, tracks a
 * countdown to a finish time, prepares the map before the hero arrives, plays the arrival sequence
 * and holds the current selection. FoldUpBeforeRaid must run before AppearingAnimation, because it
 * fills corridorsToUnfoldAtStart and sets the character and camera fields that the coroutine uses.
 * StartRaidTimer picks a Preview or a Raid countdown, and Update acts when the remaining time
 * reaches zero. StopRaid halts the steering game and sets RaidFinished, which mutes the
 * end-of-raid sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lidgren.Network;
using MelroLor;
using UnityEngine;
using PNet;

using MelroLor.Rpc.Api;

public class RaidManager : BaseEventManager
{
    /// <summary>
    /// When set, this prefab is instantiated once in Awake, and the copy is kept in
    /// unfoldingPSObject.
    /// </summary>
    public GameObject UnfoldingPSPrefab;
    public GameObject unfoldingPSObject;

    public GameObject UnfoldingPSObject { get { return unfoldingPSObject; } }

    public Action OnJumpedOut;

    public bool HasSurrenderedLocally;

    /// <summary>
    /// Inactive means Update ignores the clock. When a Preview countdown runs out, the attack is
    /// committed. When a Raid countdown runs out, the player surrenders locally.
    /// </summary>
    public enum ETimerState
    {
        Inactive,
        Preview,
        Raid
    }

    private ETimerState timerState;
    /// <summary>
    /// Compared against TimeManager.CurrentUtcTime, so it uses the same units as that clock.
    /// </summary>
    private long raidFinishTime;
    private static RaidManager instance;

    public static RaidManager Instance
    {
        get
        {
            // This test uses Unity's bool conversion, which is false for a destroyed object too,
            // so a destroyed manager causes a fresh scene search.
            if (instance)
            {
                return instance;
            }
            else
            {
                instance = FindObjectOfType(typeof(RaidManager)) as RaidManager;
                return instance;
            }
        }
    }

    RaidUIManager raidUI;
    public RaidUIManager RaidUI
    {
        get
        {
            // Cached after the first search. Unity's overloaded null comparison also treats a
            // destroyed manager as missing and searches again.
            if (null == raidUI)
            {
                raidUI = FindObjectOfType(typeof(RaidUIManager)) as RaidUIManager;
            }
            return raidUI;
        }
    }

    public bool RaidTimerIsOn
    {
        get
        {
            return ETimerState.Raid == timerState;
        }
    }

    public void Awake()
    {
        GridUtils.CreateRoot(RaidClient.Instance.Context);
        if (null != UnfoldingPSPrefab)
        {
            unfoldingPSObject = Instantiate(UnfoldingPSPrefab) as GameObject;
        }
    }

    public override void Start()
    {
        base.Start();
        if (null == RaidClient.Instance)
        {
            Debug.LogError("Failed to find RaidClient instance", this);
            enabled = false;
            return;
        }
    }

    public override void Update()
    {
        base.Update();

        // The state drops to Inactive before CommitAttack, so the attack is committed only once
        // per Preview countdown.
        if (timerState == ETimerState.Preview && TimeLeftToRaidFinish() == 0)
        {
            timerState = ETimerState.Inactive;
            RaidUI.CommitAttack();
        }
        else if (timerState == ETimerState.Raid && TimeLeftToRaidFinish() == 0)
        {

            // A result sound plays only if StopRaid has not already finished the raid and the main
            // character is alive. With LatestStars at 0, the second sound is chosen.
            if (!RaidFinished &&
                    !RaidClient.Instance.Context.SteeringRegistry.MainCharacter.IsDead)
            {
                if (RaidClient.Instance.LatestStars > 0)
                {
                    SoundManager.Instance.PlaySound("Raid/Events/vicotry");
                }
                else
                {
                    SoundManager.Instance.PlaySound("Raid/Events/fail");
                }
            }
            RaidUI.SurrenderLocally();
            
            // Normally FoldUpBeforeRaid has already set character; if not, it is looked up here so
            // the animator flag can be set.
            if (null == character)
            {
                character = FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;
            }
            character.GetComponent<RaidCreatureFXController>().animator.SetBool("EndRaidSad", true);
        }
    }
    
    public override void UpdateLogic()
    {
        base.UpdateLogic();
        // The steering registry is ticked after the base logic step.
        RaidClient.Instance.Context.SteeringRegistry.UpdateLogic();
    }

    public long TimeLeftToRaidFinish()
    {
        // The result is clamped at zero. For example, a finish time of 1000 with the clock at 1200
        // gives 0 rather than -200, and 0 is the value Update tests.
        return Math.Max(0, raidFinishTime - TimeManager.CurrentUtcTime);
    }

    public void StartRaidTimer(long endTime, bool isRaidTimer)
    {
        // A true isRaidTimer starts a Raid countdown; false starts a Preview countdown.
        raidFinishTime = endTime;
        if (isRaidTimer)
        {
            timerState = ETimerState.Raid;
        }
        else
        {
            timerState = ETimerState.Preview;
        }
    }

    public void StopRaidTimer()
    {
        // The time returns to 0, but the state is Inactive, so Update does not treat this as a
        // countdown that ran out.
        raidFinishTime = 0;
        timerState = ETimerState.Inactive;
    }

    RaidCharacterComponent character;
    RaidCamera raidCamera;
    public bool RaidFinished { get; private set; }

    /// <summary>
    /// Stops the simulation, moves the touch camera back to Preview and sets RaidFinished so the
    /// timer-end sounds are skipped.
    /// </summary>
    public void StopRaid()
    {
        RaidClient.Instance.Context.SteeringRegistry.StopGame();
        FindObjectOfType<AdventureTouchController>().CameraState = AdventureTouchController.EState.Preview;
        RaidFinished = true;
    }

    public void FoldUpBeforeRaid()
    {
        // All unfolding states are collected first, then handled in two separate passes.
        List<RaidUnfoldingState> raidUnfoldings = new List<RaidUnfoldingState>();
        foreach (var item in RaidClient.Instance.Context.SteeringRegistry)
        {
            if (item.Value is RaidUnfoldingState)
            {
                var unf = item.Value as RaidUnfoldingState;
                
                raidUnfoldings.Add(unf);
                
            }
        }

        // First pass: every unfolding object and every object it owns is hidden. A key missing
        // from the registry is logged and skipped.
        foreach (var unf in raidUnfoldings)
        {
           
            foreach (var key in unf.OwnedRaidObjectsKeys)
            {

                if (!RaidClient.Instance.Context.SteeringRegistry.ContainsKey(key))
                {
                    Debug.LogError("No key " + key + " in registry " + unf.ObjectKind);
                    continue;
                }
                
                var ro = RaidClient.Instance.Context.SteeringRegistry[key].Owner.GetComponent<RaidBaseComponent>();
                ro.Visible = false;
            }
            unf.Owner.GetComponent<RaidBaseComponent>().Visible = false;
        }

        // Second pass: rooms already unfolded are shown again along with their owned objects, and
        // missing keys are skipped without logging. Any other unfolded kind is queued so
        // AppearingAnimation can unfold it.
        foreach (var unf in raidUnfoldings)
        {
            if (unf.UnfoldingState == EUnfoldingState.Unfolded)
            {
                if (unf.ObjectKind == EObjectKind.Room)
                {
                    foreach (var key in unf.OwnedRaidObjectsKeys)
                    {
                        if (!RaidClient.Instance.Context.SteeringRegistry.ContainsKey(key))
                        {
                            continue;
                        }
                        var ro = RaidClient.Instance.Context.SteeringRegistry[key].Owner.GetComponent<RaidBaseComponent>();
                        ro.Visible = true;
                    }
                    unf.Owner.GetComponent<RaidBaseComponent>().Visible = true;
                }
                else
                {
                    corridorsToUnfoldAtStart.Add(unf.Owner.GetComponent<RaidUnfoldingComponent>());
                }
            }
        }
        
        character = FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;
        // Subscribes to the hero's damage events so a death can be logged once.
        character.StateOfRaidObject.OnGotDamage += LogHeroDeathEvent;
        raidCamera = FindObjectOfType(typeof(RaidCamera)) as RaidCamera;
        // The zoom range is set here, and the x value 0.05 is what AppearingAnimation later zooms
        // to. The starting zoom depends on whether the device is a phone.
        raidCamera.CameraZoomRange = new Vector2(0.05f, 0.6f);
        if (ApplicationManager.DeviceType == EDeviceType.Phone)
        {   
            raidCamera.Zoom = 0.145f;
        }
        else
        {
            raidCamera.Zoom = 0.13f;
        }
            
        var inputController = FindObjectOfType<AdventureTouchController>();
        inputController.CameraState = AdventureTouchController.EState.Interactive;
        raidCamera.transform.position = character.transform.position;
        
        // Cleared so that a new raid's timer end plays its sounds again.
        RaidFinished = false;
    }

    private void LogHeroDeathEvent(RaidCreatureState attacker, int damage, RaidObjectState sender)
    {
        // This handler runs on every hit but unsubscribes as soon as the hero is dead, so only the
        // killing blow is logged, along with the attacker's type.
        if (character.StateOfRaidObject.IsDead)
        {
            character.StateOfRaidObject.OnGotDamage -= LogHeroDeathEvent;
            var eventParameters = new Dictionary<string, object>
            {
                { "By monster", attacker.ObjectType.ToString()}
            };
            
            ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid hero killed", eventParameters);
        }
    }

    /// <summary>
    /// Filled by FoldUpBeforeRaid and drained by AppearingAnimation.
    /// </summary>
    private List<RaidUnfoldingComponent> corridorsToUnfoldAtStart = new List<RaidUnfoldingComponent>();

    /// <summary>
    /// A coroutine that plays the portal jump if one exists, then waits 0.6 s. It then enables
    /// input and skill buttons, unfolds the queued corridors with no callback, and tells the server
    /// the jump-out is finished. Next it has the camera follow and zoom to the range minimum, waits
    /// 1 s more, freezes the zoom animation and raises OnJumpedOut.
    /// </summary>
    public IEnumerator AppearingAnimation()
    {
        var jump = FindObjectOfType<PortalJump>();
        if (null != jump)
        {
            jump.Play();
        }
        yield return new WaitForSeconds(0.6f);
        FindObjectOfType<AdventureTouchController>().EnableInput(true);    
        (FindObjectOfType(typeof(RaidUIManager)) as RaidUIManager).SkillButtonsBlocker.enabled = false;
        foreach (var corridor in corridorsToUnfoldAtStart)
        {
            corridor.Unfold(null);
        }
        GlobalRpcApi.SendJumpOutFinished(PNetU.Net.Peer);
        raidCamera.StartFollowing(0);
        raidCamera.AnimateZoom(raidCamera.CameraZoomRange.x);
        yield return new WaitForSeconds(1f);
        raidCamera.debugStopZoomAnimation = true;
        if (null != OnJumpedOut)
        {
            OnJumpedOut();
        }
    }
    
    private RaidBaseComponent selectedObject;
    public RaidBaseComponent SelectedObject
    {
        get { return selectedObject; }
        // The previous object is always deselected first. Assigning null only deselects, and
        // assigning the same object deselects it and then selects it again.
        set
        {
            if (null != selectedObject)
            {
                selectedObject.Deselect();
            }
            selectedObject = value;
            if (null != selectedObject)
            {
                selectedObject.Select();
            }
        }
    }
}
