using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using MelroLor;

///A basic camera controller class which allows controlling main elements of the camera - zooming, moving, and some modifications.
public abstract class DraggableCamera : MonoBehaviour, IDraggableGameObject {
	
	//Control the state of camera, blocking touches for exact type of interaction
	public enum EState {
		Normal = 0,
		BlockScroll = 1,
		BlockPinch = 2,
		Overlay = 4,
		TapEnabledDisabled = BlockScroll | BlockPinch
	};
	
	///Current instance of camera controller.
	private static DraggableCamera staticInstance;
	
	///Public accessor for the camera controller instance.
	public static DraggableCamera Instance {
		get {
			if (null == staticInstance) {
				staticInstance = FindObjectOfType(typeof(DraggableCamera)) as DraggableCamera;
			}
			
			return staticInstance;
		}
	}
	
	///Active controller over the camera position.
	protected TweenPosition CameraTweener;
	
	public EState InteractionState = EState.Normal;
	
	//When moving touch left/right, we are moving this much pixels
	public Vector2 TouchSensivity = new Vector2(.5f,.5f);
	
	//This is to adjust ZoomSensivity depending on current Zoom. Because it's different for Phone and Tablet
	public AnimationCurve SensitivityOfZoom;
	
	//Zoom sensivity at minimum and maximum zoom level, which are defined in ZoomSensivityRange curve.
	public Vector2 ZoomSensitivityRange = new Vector2(.025f,.03f);
	
	///Clamping range of permissible camera zoom
	public Vector2 CameraZoomRange = new Vector2(0f, 1f);
	
	///While pulling near a bounds, the camera can't go beyound them.
	public Transform BottomLeftRestriction;
	public Transform TopRightRestriction;
	
	[System.NonSerialized]
	///Clamping range of moving speed (in seconds), which depends on distance between end points to move.
	public Vector2 PositionTweenerDurationRestriction = new Vector2(1f, 1f);
	
	///Public accessor of the camera's actual component.
	public Camera TrackedCamera { get; protected set; }
	
	protected float zoom = 1;
	public float Zoom {
		get {
			return zoom;
		}
		set {
			zoom = Mathf.Clamp(value, CameraZoomRange.x, CameraZoomRange.y);
			
			UpdateCameraZoom();
		}
	}
	
	///Whether zoom is just an animation or real zoom
	private bool isZoomAnimating = false;
	
	///Debug in order to stop zoom animation while devices/simulator is shaking
	public bool debugStopZoomAnimation = false;
	
	///Actual zoom to be reached during zoom animation
	private float targetZoom = 0;
	
	///Variable to help calculate zoom animation
	private float zoomingVelocity = 0;
	
	
	protected abstract void Update();
	
	protected abstract void UpdateCameraZoom();
	
	protected abstract bool IsIntersectBuildingBounds();
	
	
	public virtual void Awake() {
		TrackedCamera = gameObject.GetComponentInChildren<Camera>();
		
		CameraTweener = gameObject.AddComponent<TweenPosition>();
		CameraTweener.animationCurve = new AnimationCurve(new Keyframe(0,0,2f,2f), new Keyframe(1,1,0,0));
		CameraTweener.enabled = false;
	}
	
	public virtual void Start() {
		//We should update zoom value on start in order to make camera vector and parameters have zoom
		Zoom = zoom;
	}
	
	///Simply decouple from controlling over position and height
	public virtual void AbortAnimation() {
		CameraTweener.enabled = false;
		
		isZoomAnimating = false;
		zoomingVelocity = 0;
	}
	
	///Accessor for the public method which updates camera's movement bounds. 
	public void UpdateRestrictions() {
		BottomLeftRestriction.GetComponentInChildren<CameraRestriction>().UpdateRestrictions();
		TopRightRestriction.GetComponentInChildren<CameraRestriction>().UpdateRestrictions();
	}
	
	///Provides forced focus on a single object, using its bounds and given zoom range.
	public void ForceFocusOnObject(object gameObject, Vector2 zoomRange) {
		ForceFocusOnObjects(new[] { gameObject }, zoomRange);
	}
	
	///Get the bounds-center from BottomLeft and TopRight of the objects' bounds
	public Vector3 PositionFromTheBounds(Bounds bounds) {
		return new Vector3((bounds.center.x + bounds.min.x) / 2, transform.position.y, (bounds.center.z + bounds.min.z) / 2);
	}
	
	///Same as above, using the collection of objects.
	public void ForceFocusOnObjects(object[] gameObjects, Vector2 zoomRange) {
		var bounds = GetBounds(gameObjects);
		var position = PositionFromTheBounds(bounds);
		
		targetZoom = Mathf.Clamp(GetZoom(bounds, position), zoomRange.x, zoomRange.y);
		
		transform.SetPosition(position);
		
		Zoom = targetZoom;
		
		UpdateRestrictions();
	}
	
	///Animates focus on the given object using camera tweener.
	public void AnimateFocusOnObject(object gameObject, Vector2 zoomRange) {
		AnimateFocusOnObjects(new[] { gameObject }, zoomRange);
	}
	
	public void AnimateFocusOnObjects(IEnumerable<object> gameObjects, Vector2 zoomRange) {
		var bounds = GetBounds(gameObjects);
		
		AnimateFocusOnBounds(bounds, zoomRange);
	}
	
	///Animates focus on the target bounds using camera tweener, with given zoom range.
	public void AnimateFocusOnBounds(Bounds bounds, Vector2 zoomRange) {
		var target = PositionFromTheBounds(bounds);

		AnimateZoom(Mathf.Clamp(GetZoom(bounds, target), zoomRange.x, zoomRange.y));

		MoveCameraToObject(target);
	}

	///Animates the transition to the bounds's center.
	public virtual void MoveCameraToObject(Vector3 objectPosition, float? duration = null) {
		if (!duration.HasValue) {
			//temp width|height of display
			var temp = 10f;
			
			var distance = Vector3.Distance(transform.position, objectPosition);
			
			//Some magic to make speed ranged from 0 to 1
			distance /= temp;   
			
			duration = Mathf.Lerp(PositionTweenerDurationRestriction.x, PositionTweenerDurationRestriction.y, distance);
		}
		
		tweenCameraPosition(objectPosition, duration.Value);
	}
	
	public void AnimateZoom(float zoomTarget) {
		targetZoom = zoomTarget;
		isZoomAnimating = true;
	}
	
	public MelroLor.GridObjectState.ValuePair<int> RootCoordinatesAtScreenCenter {
		get {
			var target = TouchCollider.Instance.GetTouchColliderPoint(new Vector3(Screen.width / 2, Screen.height / 2));
			
			var result = MelroLor.GridObjectState.Shape.GetCellCoordinate(target);
			
			return result;
		}
	}
	
	private void tweenCameraPosition(Vector3 target, float speed) {
		target.y = 0;
		
		CameraTweener.from = transform.position;
		CameraTweener.to = target;
		CameraTweener.duration = speed;
		CameraTweener.ResetToBeginning();
		CameraTweener.enabled = true;
	}
	
	public void HandlePinch (TouchManager.CustomTouch firstTouch, TouchManager.CustomTouch secondTouch) {
		if ((InteractionState & EState.BlockPinch) == 0 &&
			firstTouch.TouchState == TouchManager.CustomTouch.ETouchState.Moving &&
			secondTouch.TouchState == TouchManager.CustomTouch.ETouchState.Moving) {
			var currentFirstPosition = TouchCollider.Instance.GetTouchColliderPoint(firstTouch.Position);
			var currentSecondPosition = TouchCollider.Instance.GetTouchColliderPoint(secondTouch.Position);    
			var lastFirstPosition = TouchCollider.Instance.GetTouchColliderPoint(firstTouch.LastPosition);
			var lastSecondPosition = TouchCollider.Instance.GetTouchColliderPoint(secondTouch.LastPosition);
			var currentPositionDelta = currentFirstPosition - currentSecondPosition;
			var lastPositionDelta = lastFirstPosition - lastSecondPosition;
			
			var offsetLenght = lastPositionDelta.magnitude - currentPositionDelta.magnitude;

			var tempCurrentZoom = Zoom;
				
			Zoom += offsetLenght * (SensitivityOfZoom.Evaluate(Zoom) * (ZoomSensitivityRange.y - ZoomSensitivityRange.x) + ZoomSensitivityRange.x);
			
			if (IsIntersectBuildingBounds()) {
				Zoom = tempCurrentZoom;
			}
			
			PinchInProgress();
		}
	}
	
	public virtual void LateUpdate() {
		//Animate zoom restriction by resizing restrictions
		if (isZoomAnimating && !debugStopZoomAnimation) {
			Zoom = Mathf.SmoothDamp(Zoom, targetZoom, ref zoomingVelocity, 0.7f);
			UpdateRestrictions();
		}
		
		//touches.Length == 5
		if (Input.touches.Length == 5) {
			debugStopZoomAnimation = true;
		}
		
		//touches.Length == 3
		if (Input.touches.Length == 3) {
			debugStopZoomAnimation = false;
		}
		
		var tempPosition = transform.position;
		
		tempPosition.x = Mathf.Clamp(tempPosition.x, BottomLeftRestriction.position.x, TopRightRestriction.position.x);
		tempPosition.z = Mathf.Clamp(tempPosition.z, BottomLeftRestriction.position.z, TopRightRestriction.position.z);
		
		transform.SetPosition(tempPosition);
	}
	
	///Stops any running animation while dragging
	public virtual void DragInProgress() {
		AbortAnimation();
	}
	
	public virtual void PinchInProgress() {
		AbortAnimation();
	}
	
	public virtual void DragStarted() {
		DragInProgress();
	}
	
	public virtual void Drag(Vector2 previousScreenPos, Vector2 currentScreenPos) {
		if ((InteractionState & EState.BlockScroll) == 0) {
			var currentPointPosition = TouchCollider.Instance.GetTouchColliderPoint(currentScreenPos);
			var lastPointPosition = TouchCollider.Instance.GetTouchColliderPoint(previousScreenPos);
			
			//Compare two points relatively to each other, and move level by the compared result
			var positionDelta = lastPointPosition - currentPointPosition;
			
			//Copy the value and finally assign the one we need
			var actualPosition = transform.position;
			
			positionDelta.z	*= TouchSensivity.y;
			
			positionDelta.x *= TouchSensivity.x;
			
			actualPosition.z += positionDelta.z;
			
			actualPosition.x += positionDelta.x;
			
			//Apply this dragging to camera hard, while it's on handled state  
			transform.position = actualPosition;
			
			DragInProgress();
		}
	}
	
	///Longer way, which provides smooth moving over the near points after wand release
	public virtual void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection) {
		if ((InteractionState & EState.BlockScroll) == 0) {                              
			var screenTouchDirection = meanTouchDirection;
			
			var pointCurrentPosition = TouchCollider.Instance.GetTouchColliderPoint(screenPosition);
			
			var pointPositionBeforeSwipe = TouchCollider.Instance.GetTouchColliderPoint(screenPosition - screenTouchDirection);
			
			var positionDelta = pointPositionBeforeSwipe - pointCurrentPosition;
			
			var actualPosition = transform.position;
			
			actualPosition.z += positionDelta.z;
			
			actualPosition.x += positionDelta.x;
			
			//temp width|height of display
			var temp1 = 10f;
			
			var distance = Vector3.Distance(transform.position, actualPosition);
			
			//Some magic to make speed ranged from 0 to 1
			distance /= temp1;   
			
			var duration = Mathf.Lerp(PositionTweenerDurationRestriction.x, PositionTweenerDurationRestriction.y, distance);
			
			tweenCameraPosition(actualPosition, duration);
		}
	}
	
	public bool RespondsForDragging() {
		return true;
	}
	
	public bool CanBeSelected() {
		return false;
	}
	
	///Returns absolute bounds object of the container of several objects with UseForZoomCalculation marked parts, containing the given object
	public Bounds GetBounds(IEnumerable<object> gameObjects) {
		var bounds = new Bounds();
		var firstObjectMarked = true;
		
		GizmosDebugger.Instance.Clear();
		
		foreach (var obj in gameObjects) {
		
			var go = obj is MonoBehaviour ? (obj as MonoBehaviour).gameObject : (obj as GameObject);
			
			if (null == go) {
				Debug.LogError("Wrong object to get bounds from: " +  obj.GetType().Name);
				continue;
			}
			
			//Since we provide buildings of different types, some parts of objects will not be marked anyway
			var objectHasRendererForCalculation = false;
			
			var renderers = go.GetComponentsInChildren<Renderer>();
				
			foreach (var r in renderers) {
				if (!r.tag.Equals("UseForZoomCalculation")) {
					continue;
				}
				
				if (firstObjectMarked) {
					bounds = r.bounds;
					firstObjectMarked = false;
				} else {
					bounds.Encapsulate(r.bounds);
				}
				
				objectHasRendererForCalculation = true;
			}
			
			if (!objectHasRendererForCalculation) {
				Debug.LogWarning("You've tried to focus on object " + go.name + " without marking any part of it with UseForZoomCalculation tag", go);
			}
		}
		
		return bounds;
	}
	
	///Takes account of min and max zoom,calculates where to put camera so it will schow all bounded object
	public float GetZoom(Bounds bounds, Vector2 zoomRange) {
		//If camera shows this bounds' center - don't change position at all
		var center = new Vector3(bounds.center.x, transform.position.y, bounds.center.z);
		
		var zoom = GetZoom(bounds, center);
		
		zoom = Mathf.Clamp(zoom, zoomRange.x, zoomRange.y);
		
		return zoom;
	}

	///Takes account of min and max zoom,calculates where to put camera so it will schow all bounded object
	public float GetZoom(Bounds bounds, Vector3 fromPosition) {
		//First closure: whether the point is inside the camera's viewport
		var isBoundsResideIn = new System.Func<Vector3, bool> ((Vector3 point) => {
			var r = TrackedCamera.WorldToViewportPoint(point);
			
			return (0 < r.x && r.x < 1 && 0 < r.y && r.y < 1);
		});
		
		//Save previous data to set it back after this call
		var oldZoom = Zoom;
		var oldPosition = transform.position;
		
		//Change position to calculate zoom at that poin, while keeping the position and zoom of actual camera
		transform.SetPosition(fromPosition);
		
		var min = CameraZoomRange.x;
		var max = CameraZoomRange.y;
		
		//This is our max error in finding zoom level, level threshold
		var maxError = Mathf.Abs(min - max) / 100;
		
		//We need all points of the box around center
		var points = new Vector3[8];
		var i = 0;
		
		points[i++] = bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, bounds.extents.z);
		points[i++] = bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, -bounds.extents.z);
		points[i++] = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, bounds.extents.z);
		points[i++] = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, -bounds.extents.z);
		points[i++] = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, bounds.extents.z);
		points[i++] = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, -bounds.extents.z);
		points[i++] = bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, bounds.extents.z);
		points[i++] = bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, -bounds.extents.z);
		
		//While bounds resides in container, and error is bigger than our error threshold, we search for zoom level
		do {
			Zoom = (max + min) * .5f;
			
			//Bounds shows all points
			var cameIn = true;
			
			for (var index = 0; index < points.Length && cameIn; index++) {
				cameIn = cameIn && isBoundsResideIn(points[index]);
			}

			if (cameIn) {
				max = Zoom;
			} else {
				min = Zoom;
			}
		} while (Mathf.Abs(min - max) > maxError);
		
		//Restore the previous zoom and position
		Zoom = oldZoom;
		
		transform.SetPosition(oldPosition);
		
		return min;
	}
}
