/*
 * Drives the player's raid hero on the client. Touch input and automatic targeting both go through
 * HeadFor. HeadFor applies the input to the local character state and sends the same input, with
 * its id and the current UTC time, to the server. When the destination changes, HeadFor restarts a
 * coroutine that lays ground markers along the steering path, aims them, then hides them one by
 * one. Update eases the camera pivot toward a target offset. Once the start delay and the
 * player-input timeout have run out, Update also picks the nearest usable target itself,
 * preferring monsters of the current room's farm room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using MelroLor.Steering;

public class RaidCharacterComponent : RaidCreatureComponent
{
    /// <summary>
    /// Seconds the pivot stays at the damage view before Update resets it; counted down with
    /// Time.deltaTime.
    /// </summary>
    private const float RETURN_DELAY = 10f;
    
    /// <summary>
    /// Added to TimeManager.CurrentUtcTime to space out automatic target searches.
    /// </summary>
    private const long AUTOATTACK_REFRESH_TIME = 1000L;
    /// <summary>
    /// After any player-chosen HeadFor, automatic targeting is suppressed until CurrentUtcTime
    /// passes this offset.
    /// </summary>
    private const long AUTOATTACK_PLAYER_INPUT_TIMEOUT = 2000L;

    public Transform CameraPivot;
    
    private AdventureTouchController touchController;

    /// <summary>
    /// Not serialized, so it never shows in the inspector; Update checks it before searching for a
    /// target.
    /// </summary>
    [NonSerialized] public bool AutoAttackEnabled = true;
    
    /// <summary>
    /// Captured from CameraPivot in Start and used as the resting view whenever targetPivotPosition
    /// is reset.
    /// </summary>
    private Vector3 originalPivotPosition;
    private Vector3 targetPivotPosition;
    
    /// <summary>
    /// Positive while the damage view should be held; ProcessHPChange sets it and Update counts it
    /// down.
    /// </summary>
    private float damageTimer;

    /// <summary>
    /// Per-axis velocity that SmoothDamp updates by ref; it must persist between frames for the
    /// easing to stay continuous.
    /// </summary>
    private Vector3 currentMovementSpeed = Vector3.zero;

    /// <summary>
    /// Each HeadFor overload sets one of targetPosition and targetObject and clears the other, so
    /// both are null only when the hero has no goal.
    /// </summary>
    private Vector2? targetPosition;
    private RaidObjectState targetObject;

    [SerializeField] private GameObject PathMarker;
    private GameObject HeroPath;
    private List<GameObject> pathMarkers;

    /// <summary>
    /// Initial 3-second delay before the first automatic search; it is only ever decreased, so
    /// after it runs out it no longer blocks searching.
    /// </summary>
    private float waitTimer = 3;

    /// <summary>
    /// Handle to the running DrawPath, kept so that a new path can stop the old one.
    /// </summary>
    private IEnumerator drawPathCoroutine;

    /// <summary>
    /// Set by GotDamage and read, then cleared, by ProcessHPChange on the next HP change.
    /// </summary>
    private bool gotDamageFromDot;

    private long refreshTimer;

    /// <summary>
    /// True while the current goal came from the player; in that case Update searches for a new
    /// target only when there is no goal at all.
    /// </summary>
    private bool playerTarget;
    private long playerInputTimeout;

    protected override RaidBaseState CreateStateOfObject()
    {
        return new RaidCharacterState(transform, RaidClient.Instance.Context);
    }

    /// <summary>
    /// Null if the state object is not a RaidCharacterState.
    /// </summary>
    public RaidCharacterState CharacterState
    {
        get { return StateOfRaidObject as RaidCharacterState; }
    }
    
    private void Start()
    {
        // May stay null; ProcessHPChange skips its camera handling in that case.
        touchController = FindObjectOfType(typeof(AdventureTouchController)) as AdventureTouchController;
        StateOfRaidObject.OnGotDamage += GotDamage;
        
        originalPivotPosition = targetPivotPosition = CameraPivot.localPosition;
    }
    
    /// <summary>
    /// Uses x and z as the 2D ground coordinates. id starts at -1 and is passed by ref to
    /// UserMovementInput; the value it holds afterwards goes into the server RPC.
    /// </summary>
    public virtual void HeadFor(Vector3 target)
    {
        playerTarget = true;
        //refresh the player input timeout each time he input the touch
        playerInputTimeout = TimeManager.CurrentUtcTime + AUTOATTACK_PLAYER_INPUT_TIMEOUT;
        
        SlimMath2d.Vector2 targetVector = new SlimMath2d.Vector2(target.x, target.z);
        int id = -1;
        CharacterState.UserMovementInput(targetVector, ref id);
        ObjectsRpcApi.SendUserInput(netView, RPCMode.Server, id, TimeManager.CurrentUtcTime, targetVector);
        
        targetPivotPosition = originalPivotPosition;

        // The comparison must run before targetPosition is overwritten. A first tap always redraws
        // the path; tapping (5, 0, 7) twice redraws only once.
        if (null == targetPosition || target.x != targetPosition.Value.x || target.z != targetPosition.Value.y)
        {
            StartDrawPathCoroutine();
        }
        targetPosition = new Vector2(target.x, target.z);
		targetObject = null;
	}

	/// <summary>
	/// Automatic calls from Update pass false, so they neither refresh the player-input timeout nor
	/// mark the goal as player-chosen.
	/// </summary>
	public virtual void HeadFor(RaidObjectState target, bool playerTarget = true)
    {
        this.playerTarget = playerTarget;
        if (playerTarget)
        {
            playerInputTimeout = TimeManager.CurrentUtcTime + AUTOATTACK_PLAYER_INPUT_TIMEOUT;
        }

        // Targeting the hero itself is ignored: nothing is sent and no state changes.
        if (target != CharacterState)
        {
            int id = -1;
    		CharacterState.UserMovementInput(target, ref id);
            ObjectsRpcApi.SendTargetSelected(netView, RPCMode.Server, id, TimeManager.CurrentUtcTime, target.ObjectKey);

            // Only doors reset the pivot here; other targets keep the current view.
            if (target is RaidDoorState)
                targetPivotPosition = originalPivotPosition;
            if (target != targetObject)
                StartDrawPathCoroutine();

            targetObject = target;
            targetPosition = null;
        }
    }
    
    public virtual void AccelerateAttack(bool accelerate)
    {
        int id = -1;
        CharacterState.UserAccelerationInput(accelerate, ref id);
        ObjectsRpcApi.SendAccelerateAttack(netView, RPCMode.Server, id, TimeManager.CurrentUtcTime, accelerate);
    }

    /// <summary>
    /// The skill is sent as a byte, so ESkillType values must fit in 0 to 255.
    /// </summary>
    public override void SelectSkill(ESkillType skill, bool silent = false)
    {
        int id = -1;
        CharacterState.UserSkillInput(skill, ref id, silent);
        ObjectsRpcApi.SendSkillSelected(netView, RPCMode.Server, id, TimeManager.CurrentUtcTime, (byte)skill);
    }

    private void StartDrawPathCoroutine()
    {
        // Stopping the previous run keeps two coroutines from toggling the same markers.
        if (null != drawPathCoroutine)
            StopCoroutine(drawPathCoroutine);

        drawPathCoroutine = DrawPath();
        StartCoroutine(drawPathCoroutine);
    }

    /// <summary>
    /// Unity runs a coroutine synchronously up to its first yield, so the path read here is the one
    /// just computed by UserMovementInput in HeadFor.
    /// </summary>
    private IEnumerator DrawPath()
    {
        // With no path, nothing is drawn and existing markers keep their state.
        if (null == StateOfRaidObject.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow)
            yield break;
        List<SlimMath2d.Vector2> pathPoints = StateOfRaidObject.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow.MarkerPoints;

        if (null == HeroPath)
        {
            HeroPath = new GameObject("HeroPath");
            pathMarkers = new List<GameObject>();

            foreach (SlimMath2d.Vector2 point in pathPoints)
                CreateMarker(point);
        }
        else
        {
            // Reuses existing markers. A 5-point path with 3 markers moves 3 and creates 2; a
            // 2-point path with 4 markers moves 2 and deactivates 2.
            int n = Math.Min(pathPoints.Count, pathMarkers.Count);
            for (int i = 0; i < n; i++)
            {
                pathMarkers[i].transform.position = new Vector3(pathPoints[i].X, 0.03f, pathPoints[i].Y);
                if (!pathMarkers[i].activeSelf)
                    pathMarkers[i].SetActive(true);
            }
            if (pathPoints.Count > n)
            {
                for (int i = n; i < pathPoints.Count; i++)
                    CreateMarker(pathPoints[i]);
            }

            for (int i = pathPoints.Count; i < pathMarkers.Count; i++)
            {
                if (pathMarkers[i].activeSelf)
                    pathMarkers[i].SetActive(false);
            }
        }

        // Each active marker faces the next one. The last active marker instead faces its
        // predecessor and turns 180 degrees, so it too points along the path.
        for (int i = 1, n = pathMarkers.Count; i < n; ++i)
        {
            if (!pathMarkers[i].activeSelf)
            {
                if (i > 1)
                {
                    pathMarkers[i - 1].transform.LookAt(pathMarkers[i - 2].transform, pathMarkers[i - 1].transform.up);
                    pathMarkers[i - 1].transform.Rotate(Vector3.up * 180f);
                }
                break;
            }
            pathMarkers[i - 1].transform.LookAt(pathMarkers[i].transform, pathMarkers[i - 1].transform.up);
        }

        // After 2 seconds, markers are hidden in path order, one every 0.1 s, stopping at the
        // first one that is already inactive.
        yield return new WaitForSeconds(2f);
        foreach (GameObject marker in pathMarkers)
        {
            if (!marker.activeSelf)
                break;
            marker.SetActive(false);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void CreateMarker(SlimMath2d.Vector2 point)
    {
        // Without a prefab no marker is created, so pathMarkers can end up shorter than the path.
        if (null != PathMarker)
        {
            GameObject marker = Instantiate(PathMarker, new Vector3(point.X, 0.03f, point.Y), new Quaternion()) as GameObject;
            marker.transform.parent = HeroPath.transform;
            pathMarkers.Add(marker);
        }
    }
    
    protected void GotDamage(RaidCreatureState attacker, int damage, RaidObjectState sender)
    {
        // Flags only damage whose attacker is this creature itself, and only when
        // TimeManager.PredictionOffset is zero.
        if (0 == TimeManager.PredictionOffset && attacker == StateOfRaidObject)
        {
            gotDamageFromDot = true;
        }
    }

    public override void Update()
    {
        base.Update();

        //smoothly change view
        const float smoothTime = 0.5f;
        // Each axis eases toward targetPivotPosition over roughly 0.5 s.
        CameraPivot.localPosition = new Vector3(
            Mathf.SmoothDamp(CameraPivot.localPosition.x, targetPivotPosition.x, ref currentMovementSpeed.x, smoothTime),
            Mathf.SmoothDamp(CameraPivot.localPosition.y, targetPivotPosition.y, ref currentMovementSpeed.y, smoothTime),
            Mathf.SmoothDamp(CameraPivot.localPosition.z, targetPivotPosition.z, ref currentMovementSpeed.z, smoothTime));

        // Once the timer reaches zero, the pivot target is forced back to the resting view on
        // every frame.
        if (damageTimer <= 0f)
            targetPivotPosition = originalPivotPosition;
        else
            damageTimer -= Time.deltaTime;

        RaidUnfoldingState target = targetObject as RaidUnfoldingState;
        // A hidden unfolding target is dropped, so the search below can replace it.
        if (null != target && target.IsHidden())
            targetObject = null;

        //stay where we are while in pattern Idle, if range was already reached
        if (CharacterState.ObjectSteering.SteeringBehavior.CurrentPattern == UnitSteeringBehavior.EPatternType.Idle && 
            CharacterState.ObjectSteering.ShouldStopDueToRange())
        {
            // Reaching range while idle ends a point goal, and also ends an object goal once that
            // object is dead or is a door with nothing left to unfold.
            targetPosition = null;
            RaidDoorState door = targetObject as RaidDoorState;
            if (null != targetObject && (targetObject.IsDead || (null != door && !door.HasSomethingToUnfold)))
                targetObject = null;
        }
                
        // A search runs when there is no goal, or when the refresh time has passed, the goal is
        // not player-chosen and it is not a monster; otherwise the wait timer keeps counting down.
        if ((null == targetPosition && null == targetObject) ||
            ((refreshTimer < TimeManager.CurrentUtcTime) && 
             (!playerTarget) && 
             !(targetObject is RaidMonsterState)))
        {
            //slowly react only on monsters to not interrupt battle animation
            if ((waitTimer <= 0f) && AutoAttackEnabled && playerInputTimeout < TimeManager.CurrentUtcTime)
            {
                refreshTimer = TimeManager.CurrentUtcTime + AUTOATTACK_REFRESH_TIME;
                GridObjectState.ValuePair<int> currentHeroCell = new GridObjectState.ValuePair<int>();
                GridObjectState.Shape.GetCellCoordinate(StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.StaticObject.Position, currentHeroCell);
                List<RaidObjectState> candidatesSorted = new List<RaidObjectState>();
                // Every RaidObjectState in the registry is a candidate before filtering.
                foreach (RaidBaseState instanceState in StateOfRaidObject.RaidContext.SteeringRegistry.Values)
                {
                    if (instanceState is RaidObjectState)
                        candidatesSorted.Add(instanceState as RaidObjectState);
                }
                // Sorts by squared distance to the main character; squaring keeps the same order
                // as true distance without a square root.
                candidatesSorted.Sort(
                    delegate(RaidObjectState x, RaidObjectState y)
                    {
                        float xd = (StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.StaticObject.Position - x.StaticObject.Position).LengthSquared;
                        float yd = (StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.StaticObject.Position - y.StaticObject.Position).LengthSquared;
                        return xd.CompareTo(yd);
                    });

                // Null when the hero's current room is not a LootableObjectState; FindTargetInRoom
                // then returns null.
                LootableObjectState room = StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.CurrentRoom as LootableObjectState;
                RaidObjectState nextTarget = FindTargetInRoom(candidatesSorted, room);
                
                if (null != nextTarget)
                {
                    // A target that is not yet unfolded is skipped this pass and retried after the
                    // next refresh.
                    if (nextTarget.UnfoldingState == EUnfoldingState.Unfolded)
                    {
                        HeadFor(nextTarget, false);
                    }
                }
                else
                {
                    // Fallback: the nearest unfolded or unfolding candidate that is a live monster
                    // or lootable object, or a door with something to unfold.
                    RaidObjectState next = candidatesSorted.Find(
                        delegate(RaidObjectState raidObject)
                        {
                            if (raidObject.UnfoldingState == EUnfoldingState.Unfolded || raidObject.UnfoldingState == EUnfoldingState.Unfolding)
                            {
                                if (raidObject is RaidMonsterState || raidObject is LootableObjectState)
                                {
                                    return !raidObject.IsDead;
                                }
                                else if (raidObject is RaidDoorState)
                                {
                                    RaidDoorState door = raidObject as RaidDoorState;
                                    return door.HasSomethingToUnfold;
                                }
                            }
                            return false;
                        });

                    if (next != null)
                    {
                        LootableObjectState chest = null;
                        RaidObjectState targetMonster = null;
                        if (next is LootableObjectState)
                        {
                            chest = next as LootableObjectState;
                        }
                        else if (next is RaidDoorState)
                        {
                            // A door is approached only once unfolded, and the search ends either
                            // way.
                            if (next.UnfoldingState == EUnfoldingState.Unfolded)
                                HeadFor(next, false);
                            return;
                        }
                        else if (next is RaidMonsterState)
                            targetMonster = next;
                        if (chest != null)
                        {
                            // For a chest, its farm room's nearest live monster is chosen first,
                            // otherwise the chest itself if it is not dead.
                            targetMonster = FindTargetInRoom(candidatesSorted, chest);
                        }
                        
                        if (targetMonster != null)
                        {
                            if (targetMonster.UnfoldingState == EUnfoldingState.Unfolded)
                            {
                                HeadFor(targetMonster, false);
                            }
                            return;
                        }
                    }
                }
            }
            else
                waitTimer -= (float)TimeManager.DeltaTime;
        }
        else
            waitTimer -= (float)TimeManager.DeltaTime;
    }

    /// <summary>
    /// Because the list is sorted, Find returns the nearest live monster whose owner is a Room-kind
    /// object equal to room.FarmRoom. Otherwise the room itself is returned if not dead, else null.
    /// </summary>
    private RaidObjectState FindTargetInRoom(List<RaidObjectState> sorted, LootableObjectState room)
    {
        if (null != room && null != room.FarmRoom)
        {
            RaidMonsterState farmMonster = null;
            farmMonster = (sorted.Find(
                        delegate(RaidObjectState raidObject)
                        {
                            if (raidObject is RaidMonsterState)
                            {
                                RaidMonsterState monster = raidObject as RaidMonsterState;
                                GridObjectState monsterRoom = monster.OwnerRoom;
                                return monsterRoom != null && monsterRoom.ObjectKind == EObjectKind.Room && room.FarmRoom == monsterRoom && !monster.IsDead;
                            }
                            return false;
                        })) as RaidMonsterState;
            if (null != farmMonster)
            {
                return farmMonster;
            }
        }

        if (null != room && !room.IsDead)
        {
            return room;
        }

        return null;
    }

    protected override void Died()
    {
        // Plays the fail sound only when LatestStars is zero or below and no DefenceTutorial is
        // running.
        if (RaidClient.Instance.LatestStars <= 0)
        {
            if (null == TutorialController.Instance || null == TutorialController.Instance.CurrentTutorial || !(TutorialController.Instance.CurrentTutorial is DefenceTutorial))
                SoundManager.Instance.PlaySound("Raid/Events/fail");
        }
    }
    
    protected override void ProcessHPChange()
    {
        // Reacts only to an actual HP change and only when a touch controller was found.
        if (StateOfRaidObject.HealthPoints != CreaturePreviousHP && null != touchController)
        {
            // Converting to Vector2 drops the depth, so only the 0 to 1 viewport bounds on x and y
            // decide whether the hero is off-screen.
            Vector2 converted = DraggableCamera.Instance.TrackedCamera.camera.WorldToViewportPoint(transform.position);
            bool isOutsideScreen = converted.x < 0f || converted.x > 1f || converted.y < 0f || converted.y > 1f;

            //show proper camera
            if (!gotDamageFromDot)
            {
                // A zero pivot is the damage view, held for RETURN_DELAY seconds before Update
                // restores the resting view.
                targetPivotPosition = Vector3.zero;
                damageTimer = RETURN_DELAY;
            }

            //finally, disable gestures and jump to that proper camera with zoom in/out
            if (!gotDamageFromDot && isOutsideScreen)
            {
                touchController.ProcessCamera(false);
            }
            // Cleared here so that a flagged damage event affects only this one HP change.
            gotDamageFromDot = false;
        }
        
        base.ProcessHPChange();
    }
}
