/*
 * Positions the child camera from the shared zoom value, switches it between perspective and
 * top-down orthographic views, lifts it away from room colliders, and flies it to rooms. Awake
 * builds a near-plane box collider on the camera and an inverse of HeightOfZoom. Start registers
 * the room-collider lookup for when the network is initialized, and picks the maximum height for
 * the device type. Update then uses that collider list to raise the zoom, and the base Zoom setter
 * calls UpdateCameraZoom to place the camera. A switch runs as a coroutine and blocks all
 * interaction until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FarmCamera : DraggableCamera {
	#region Constants
	/// <summary>
	/// Splits the planar distance equally between negative x and z so the XZ length stays as given;
	/// a delta of 10 gives x = z ≈ -7.07.
	/// </summary>
	protected readonly float ONE_DEVIDE_SQRT_TWO = 1f / Mathf.Sqrt(2);
	#endregion
	
	public enum EProjectionState {
		Perspective,
		Orthographic,
		InProgress,
	}
	
	/// <summary>
	/// InProgress is set only while the switch coroutine runs, and it makes SwitchProjection refuse
	/// new requests.
	/// </summary>
	private EProjectionState projectionState = EProjectionState.Perspective;
	
	#region Public members
	//Clamping range of camera's height for max and min zoom, respectively
	public Vector2 CameraHeightRange = new Vector2(5f, 50f);
	//Clamping range of camera's delta (the length of projection vector on XZ plane) for max and min zoom, respectively
	public Vector2 CameraDeltaRange = new Vector2(10f, 50f);
	
	public Vector2 OrthoCameraHeightRange = new Vector2(20f, 80f);
	
	/// <summary>
	/// Offsets added to the view distance when UpdateCameraZoom sets the near and far clip planes.
	/// </summary>
	[SerializeField]
	private Vector2 clipPlaneDistances = new Vector2(-30f, 100f);
	
	public float cameraZoomDamping = 0.05f;
	/// <summary>
	/// minHeightToAvoidBuildings is the height in world units that Update zooms back to once the
	/// camera box touches a room collider.
	/// </summary>
	[SerializeField]
	private float minHeightToAvoidBuildings = 16;
	/// <summary>
	/// Start copies one of these into CameraHeightRange.y, so the inspector value of that field is
	/// replaced on phones and tablets.
	/// </summary>
	public float MaxHeightPhone;
	public float MaxHeightTablet;

	
	/// <summary>
	/// How height of camera changes from minimal to maximal zoom.
	/// since Zoom is clamped [0...1], the curve changes just in this diapason
	/// </summary>
	public AnimationCurve HeightOfZoom;
	/// <summary>
	/// DeltaOfZoom gives the 0..1 factor into CameraDeltaRange; ProjectionCurve eases the position
	/// and rotation during a switch.
	/// </summary>
	public AnimationCurve DeltaOfZoom;
	public AnimationCurve ProjectionCurve;
	
	public bool IsSwitchingProjection {
		get { return EProjectionState.InProgress == projectionState; }
	}
	
	public float ProjectionSwitchDuration;
	
	/// <summary>
	/// Moves from 0 to 1 when switching to orthographic and from 1 to 0 when switching back.
	/// </summary>
	private float projectionSwitchInterpolation;
	public float ProjectionSwitchInterpolation {
		get { return projectionSwitchInterpolation; }
	}
	
	///Link to the camera buildings bounds
	protected List<CapsuleCollider> Buildings;
	#endregion
	
	
	/// <summary>
	/// Cooldown in seconds before another building check may trigger a zoom.
	/// </summary>
	public float lastBuildingAvoid = 0;
	
	/// <summary>
	/// Maps a 0..1 height fraction back to the zoom that produces it.
	/// </summary>
	private AnimationCurve inverse_HeightOfZoom;
	
	#region Singleton
	///Current instance of camera controller.
	protected static FarmCamera staticInstance;
	
	///Public accessor for the camera controller instance.
	public static new FarmCamera Instance {
		get {
			if (null == staticInstance) {
				staticInstance = FindObjectOfType(typeof(FarmCamera)) as FarmCamera;
			}
			return staticInstance;
		}
	}
	
	#endregion
	
	
	
	//Storage of default camera's rotation vector
	private Quaternion originalRotation;
	
	public override void Awake() {
		base.Awake();
		
		//set up near clip plane
		var collider = TrackedCamera.gameObject.AddComponent<BoxCollider>();
		var near = TrackedCamera.nearClipPlane;
		var view = TrackedCamera.fieldOfView * 0.5f;//half fov
		var angle = view * Mathf.Deg2Rad;
		// With a 60° field of view and near 1, h = 2·tan 30° ≈ 1.155; at 1920×1080, w =
		// 2·(1.155/1080)·1920 ≈ 4.11.
		var h = 2 * Mathf.Tan(angle) * near;
		var w = 2 * (h / TrackedCamera.pixelHeight) * TrackedCamera.pixelWidth;
		
		collider.size = new Vector3(w, h, near + 0.1f);
		// Centring at half the near distance makes the box run from the camera to just beyond the
		// near plane.
		collider.center = new Vector3(0, 0, TrackedCamera.nearClipPlane / 2);
		
		inverse_HeightOfZoom  = new AnimationCurve ();
		// Swapping key input and output lets Evaluate(height) return a zoom, sampled at steps of
		// 0.02.
		for (float zoom = 0.0f; zoom <= 1f; zoom += 0.02f) {
			inverse_HeightOfZoom.AddKey(HeightOfZoom.Evaluate(zoom), zoom);
		}
	}
	
	public override void Start () {
		base.Start();
		
		// Buildings stays null until this fires, so building checks report no intersection before
		// then.
		NetworkClient.Instance.OnNetworkInitialized += () => {
			Buildings = GetBuildingBounds();
		};
		
		if (ApplicationManager.DeviceType == EDeviceType.Phone) {
			CameraHeightRange.y = MaxHeightPhone;
		} else if (ApplicationManager.DeviceType == EDeviceType.Tablet) {
			CameraHeightRange.y = MaxHeightTablet;
		}
	}
	
	protected override void Update () {
		lastBuildingAvoid = Mathf.Max(0, lastBuildingAvoid-Time.deltaTime);
		if ( lastBuildingAvoid <= 0 && IsIntersectBuildingBounds() ) {
			lastBuildingAvoid = 0.5f;
			// With the default range of 5..50 and a height of 16, the fraction is (16-5)/45 ≈
			// 0.244, which the inverse curve turns into a target zoom.
			AnimateZoom(inverse_HeightOfZoom.Evaluate( (minHeightToAvoidBuildings - CameraHeightRange.x)/(CameraHeightRange.y-CameraHeightRange.x)));
		}
	}
	
	//Detects if camera's view is intersecting any building bounds
	protected override bool IsIntersectBuildingBounds () {
		if(Buildings == null)
			return false;
		
		foreach(var bounds in Buildings) {
			// Null entries are skipped.
			if( bounds != null) {
				var boxBounds = bounds.bounds;
				if(boxBounds.Intersects(TrackedCamera.collider.bounds))
			        return true;
			}
		}
		
		return false;
	}
	
	///Calculates camera's position depending on zoom value
	protected override void UpdateCameraZoom() {
		// Perspective uses y / cos(pitch) as the view distance; at y = 20 and 60° that is 40,
		// giving near = max(10, 1) = 10 and far = min(140, 600) = 140 with the default offsets.
		TrackedCamera.transform.localPosition = getCameraPosition(projectionState);
		var y = TrackedCamera.transform.localPosition.y;
		var projectionCoeff = projectionState == EProjectionState.Orthographic ? y :
			y / Mathf.Cos(TrackedCamera.transform.localRotation.eulerAngles.x * Mathf.Deg2Rad);
		TrackedCamera.nearClipPlane = Mathf.Max(projectionCoeff + clipPlaneDistances.x, 1);
		TrackedCamera.farClipPlane = Mathf.Min(projectionCoeff + clipPlaneDistances.y, 600);
	}
	
	protected Vector3 getCameraPosition(EProjectionState projection) {
		var height = HeightOfZoom.Evaluate(Zoom);
		var delta = 0f;
		// For InProgress neither branch runs, so the position is (0, raw curve value, 0).
		if (projection == EProjectionState.Perspective) {
			delta = -ONE_DEVIDE_SQRT_TWO * Mathf.Lerp(CameraDeltaRange.x, CameraDeltaRange.y, DeltaOfZoom.Evaluate(Zoom));
			height = Mathf.Lerp(CameraHeightRange.x, CameraHeightRange.y, height);
		} else if (projection == EProjectionState.Orthographic) {
			height = Mathf.Lerp(OrthoCameraHeightRange.x, OrthoCameraHeightRange.y, height);
		}
		return new Vector3(delta, height, delta);
	}
	
	///Switches camera's projection to the given mode
	private IEnumerator switchProjection (EProjectionState cameraProjection, System.Action OnProjectionSwitched = null) {
		//Save state to get back InProgressState case finishing
		var beforeStartCameraState = InteractionState;
		
		//Block all interaction while switching
		InteractionState = (EState)(-1);
		
		projectionState = EProjectionState.InProgress;
		
		if (cameraProjection == EProjectionState.Orthographic) {
			// Only the trip to orthographic saves the rotation, so the return trip restores the
			// last perspective pose.
			originalRotation = TrackedCamera.transform.rotation;
		}
		
		var srcPosition = TrackedCamera.transform.localPosition;
		var destPosition = getCameraPosition(cameraProjection);
		
		var srcRotation = TrackedCamera.transform.localRotation;
		var destRotation = cameraProjection == EProjectionState.Orthographic ? Quaternion.Euler(90, 0, 0) : originalRotation;
		
		var startTime = Time.time;
		// If ProjectionSwitchDuration is 0, this is 0/0 = NaN, the loop is skipped and the end
		// pose is applied at once.
		var relativeTime = (Time.time - startTime) / ProjectionSwitchDuration;
		while (relativeTime < 1) {
			projectionSwitchInterpolation = cameraProjection == EProjectionState.Orthographic ? relativeTime : 1 - relativeTime;
			TrackedCamera.transform.localPosition = Vector3.Lerp(srcPosition, destPosition, ProjectionCurve.Evaluate(relativeTime));
			TrackedCamera.transform.localRotation = Quaternion.Lerp(srcRotation, destRotation, ProjectionCurve.Evaluate(relativeTime));
			yield return null;
			relativeTime = (Time.time - startTime) / ProjectionSwitchDuration;
		}
		// Snaps to the exact end values, because the last loop frame stops short of relativeTime
		// 1.
		projectionSwitchInterpolation = cameraProjection == EProjectionState.Orthographic ? 1 : 0;
		TrackedCamera.transform.localPosition = destPosition;
		TrackedCamera.transform.localRotation = destRotation;
		projectionState = cameraProjection;
		
		// Interaction is restored before the callback runs and before the follow-up flight starts.
		InteractionState = beforeStartCameraState;
		
		if (null != OnProjectionSwitched) {
			OnProjectionSwitched();
		}		
		
		if (EProjectionState.Perspective == cameraProjection) {
			FlyToTheEntranceRoom();
		} else { 
			// The top-down view frames every room, padded by 10 units, with its zoom kept in
			// 0.2..1.
			var rooms = FindObjectsOfType(typeof(RoomObjectBase));
			var bounds = GetBounds(rooms);
			bounds.Expand(10);
			MoveCameraToObject(bounds.center);
			AnimateZoom(Mathf.Clamp(GetZoom(bounds, bounds.center), 0.2f, 1f));
		}
	}
	
	public void SwitchProjection (EProjectionState cameraProjection, System.Action OnProjectionSwitched = null) {
		if (projectionState != EProjectionState.InProgress) {
			StartCoroutine(switchProjection(cameraProjection, OnProjectionSwitched));
		} else {
			Debug.LogWarning("Attempt to change projection while previous task is not finished");
		}
	}
	
	///Fly straight to the entarance with zoom 0.1 , by default or custom parameter
	public void FlyToTheEntranceRoom(float zoom = 0.1f) {
		FlyToTheRoom(EDungeonObjectType.Entrance, zoom);
	}
	
	///Find OneRoom and zoom at it with a given value, defaulted 0.1 
	public void FlyToTheRoom(EDungeonObjectType roomType, float zoom = 0.1f) { 
		var allRooms = FindObjectsOfType<RoomObjectBase>();
		
		// Only the first room of the matching type is used.
		foreach (var room in allRooms) {
			if (roomType == room.StateOfObject.ObjectType) {
				AbortAnimation();
				
				AnimateZoom(zoom);

				var gameObjects = new[] {room.gameObject};
				
				var roomBounds = GetBounds(gameObjects);

				//Adjust to phone
				if (ApplicationManager.DeviceType == EDeviceType.Phone) {
					var sizeCoeff = Vector3.right + Vector3.forward;
					var size = roomBounds.size;
					size.Scale(sizeCoeff);
					// For a room of size (10, 4, 20), the centre shifts by (1,0,1) + (3,0,6) =
					// (4,0,7), and the flight lasts a fixed 3 seconds.
					roomBounds.center += sizeCoeff + size * .3f;
				}
				
				MoveCameraToObject(PositionFromTheBounds(roomBounds), 3);
				
				break;
			}
		}
	}
	
	#region CameraBuildingBounds
	///Get the raw data on the camera bounding objects
	protected List<CapsuleCollider> GetBuildingBounds() {
		var results = new List<CapsuleCollider>();
		
		var allRooms = FindObjectsOfType<RoomObjectBase>();
		
		foreach (var room in allRooms) {
			// Each room must have a child named CameraCollider; if none is found, FindChild
			// returns null and the GetComponent call throws.
			var collider = room.transform.FindChild("CameraCollider").GetComponent<CapsuleCollider>();
			results.Add(collider);
		}
		
		return results;
	}
	#endregion
}
