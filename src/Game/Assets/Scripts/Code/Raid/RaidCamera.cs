/*
 * Raid camera that smoothly follows a target transform inside the restriction bounds. Dragging
 * stops the follow, and it resumes after a configured idle timeout. Drag and pinch gestures stamp
 * the interaction time and raise InteractionTimerStarted. LateUpdate reads that stamp and, while
 * following, SmoothDamps each axis toward the clamped target. After network initialization the
 * target becomes the raid character's camera pivot, and MoveCameraToObject retargets a reusable
 * placeholder object.
 */
using UnityEngine;
using System;
using MelroLor;


public class RaidCamera : DraggableCamera
{
    public GameObject CinematicPrefab;
    private AnimatedOverlay CinematicCameraInstance;
    public Transform TransformToFollow;

    /// <summary>
    /// Invoked on each assignment of LastInteractionTime, which happens on every drag or pinch
    /// step.
    /// </summary>
    public Action InteractionTimerStarted;

    private GameObject fakeTarget;
    private bool isFollowing;
    private long lastInteractionTimer;

    public long LastInteractionTime
    {
        get
        {
            return lastInteractionTimer;
        }
        private set
        {
            lastInteractionTimer = value;
            if (null != InteractionTimerStarted)
            {
                InteractionTimerStarted();
            }
        }
    }

    public void StartFollowing(float delay = 0f)
    {
        AbortAnimation();
        isFollowing = true;
    }

    /// <summary>
    /// Per-axis velocities that SmoothDamp carries between frames; damping is its smooth time,
    /// roughly how long the camera takes to reach a still target.
    /// </summary>
    private Vector3 currentMovementSpeed = Vector3.zero;
    protected float damping = 0.5f;

    public float Damping
    {
        get { return damping; }
        set { damping = value; }
    }

    public override void Awake()
    {
        base.Awake();

        StartFollowing();
    }

    protected override void UpdateCameraZoom()
    {
        // Zoom maps linearly onto orthographic size, for example 0.5 gives 50; Lerp clamps Zoom to
        // 0..1, so sizes stay within 0..100.
        TrackedCamera.orthographicSize = Mathf.Lerp(0, 100, Zoom);
    }

    protected override bool IsIntersectBuildingBounds()
    {
        return false;
    }

    public override void Start()
    {
        base.Start();

        // The follow target is set only once the raid client reports network initialization, and
        // the lookup expects a RaidCharacterComponent in the scene by then.
        RaidClient.Instance.OnNetworkInitialized += () =>
            {
                RaidCharacterComponent raidCharacterComponent = FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;
                TransformToFollow = raidCharacterComponent.CameraPivot;
                StartFollowing();
            };

    }

    public void ShowCinematic()
    {
        GameObject cinematicObject = Instantiate(CinematicPrefab) as GameObject;
        CinematicCameraInstance = cinematicObject.GetComponentInChildren<AnimatedOverlay>();

        CinematicCameraInstance.Show(null);
    }

    public void HideCinematic()
    {
        // Requires ShowCinematic to have run first, since CinematicCameraInstance is only assigned
        // there.
        CinematicCameraInstance.Hide(null);
    }


    public override void DragInProgress()
    {
        // Drags are ignored while the Overlay flag is set; otherwise the drag moves the camera,
        // stamps the time and stops following.
        if (0 == (InteractionState & EState.Overlay))
        {
            base.DragInProgress();

            LastInteractionTime = TimeManager.CurrentUtcTime;

            isFollowing = false;
        }
    }

    public override void PinchInProgress()
    {
        base.PinchInProgress();

        // Pinching refreshes the idle timer but, unlike dragging, leaves following switched on.
        LastInteractionTime = TimeManager.CurrentUtcTime;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        // Follow resumes once the last interaction is older than CameraFollowTimeout, and a
        // timeout of zero or less turns this off. Example: with timeout 5 and last interaction at
        // 100, following resumes once current time passes 105.
        if (false == isFollowing &&
            LastInteractionTime < TimeManager.CurrentUtcTime - ApplicationConfig.Instance.CameraFollowTimeout &&
            ApplicationConfig.Instance.CameraFollowTimeout > 0)
        {
            isFollowing = true;
        }

        if (null != TransformToFollow && isFollowing)
        {
            // Each axis of the target is clamped between the restriction corners, so the camera
            // heads only for positions inside that box.
            float x = Mathf.Clamp(TransformToFollow.position.x, BottomLeftRestriction.position.x, TopRightRestriction.position.x);
            float y = Mathf.Clamp(TransformToFollow.position.y, BottomLeftRestriction.position.y, TopRightRestriction.position.y);
            float z = Mathf.Clamp(TransformToFollow.position.z, BottomLeftRestriction.position.z, TopRightRestriction.position.z);

            TransformUtils.SetPosition(this.transform, new Vector3(Mathf.SmoothDamp(this.transform.position.x, x, ref currentMovementSpeed.x, damping), Mathf.SmoothDamp(this.transform.position.y, y, ref currentMovementSpeed.y, damping), Mathf.SmoothDamp(this.transform.position.z, z, ref currentMovementSpeed.z, damping)));
        }
    }

    public override void MoveCameraToObject(Vector3 objectPosition, float? duration = null)
    {
        if (null == fakeTarget)
        {
            // Created once and reused; moving it and making it the follow target lets LateUpdate's
            // damping carry the camera there.
            fakeTarget = new GameObject();
        }

        isFollowing = true;

        TransformUtils.SetPosition(fakeTarget.transform, objectPosition);
        TransformToFollow = fakeTarget.transform;
    }


    /// <summary>
    /// Overridden empty so the base class Update logic does not run for this camera.
    /// </summary>
    protected override void Update()
    {

    }
}
