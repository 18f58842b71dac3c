/*
 * Routes farm touches either to the farm camera or to a draggable object. A tap or long press
 * finds the nearest selectable and the nearest draggable object under the finger, which set the
 * town's selected object and the next drag target. A drag moves the selected object only when the
 * drag starts on it; otherwise it pans the camera. While an object is dragged, a finger near the
 * screen edge also scrolls the camera.
 */
using UnityEngine;
using MelroLor;
using System.Collections.Generic;

public class FarmTouchController : PPTouchController {

	public FarmCamera CameraToDrag;
	public IDraggableGameObject ObjectToDrag;

	public float BorderSize = 70.0f;

	protected override void Awake() {
		base.Awake();

		// The camera is the default drag target until a touch picks an object.
		ObjectToDrag = CameraToDrag;
	}

	protected override void HandleDraggingEnd(Vector2 position, Vector2 meanDirection) {
		ObjectToDrag.DragCompleted(position, meanDirection);

		// In single-room edit mode, the selected object's cell-snapped child becomes the next drag
		// target.
		if (TownManager.Instance.IsInSingleRoomEditMode) {
			ObjectToDrag = TownManager.Instance.SelectedObject.GetComponentInChildren<CellSnappedDraggableObject>();
		} 
	}

	protected override void HandleDragging(Vector2 currentPosition, Vector2 lastPosition) {

		if (ObjectToDrag != CameraToDrag && (CameraToDrag.InteractionState & DraggableCamera.EState.BlockScroll) == 0) {
			
			// Inside the border the clamped point equals the finger, so the camera gets an empty
			// drag. For example, with BorderSize 70 on a 1024 pixel wide screen, a finger at x
			// 1000 clamps to 954 and the camera receives a 46 pixel drag.
			CameraToDrag.Drag(currentPosition, ClampWithBoundaries(currentPosition));
			ObjectToDrag.Drag(ClampWithBoundaries(lastPosition), currentPosition);
		} else {
			ObjectToDrag.Drag(lastPosition, currentPosition);
		}


	}
	
	/// <summary>
	/// Each axis is clamped on its own to the range from BorderSize to the screen size minus
	/// BorderSize.
	/// </summary>
	private Vector2 ClampWithBoundaries(Vector2 lastPosition) {
		Vector2 clampedPosition = lastPosition;
		if (lastPosition.x < BorderSize) {
			clampedPosition.x = BorderSize;
		} else if (lastPosition.x > Screen.width - BorderSize) {
			clampedPosition.x = Screen.width - BorderSize;
		} 
		if (lastPosition.y < BorderSize) {
			clampedPosition.y = BorderSize;
		} else if (lastPosition.y > Screen.height - BorderSize) {
			clampedPosition.y = Screen.height - BorderSize;
		}
		return clampedPosition;
	}

	protected override void InteractionBegun() {

		CameraToDrag.AbortAnimation();

	}

	protected override void HandlePinchGesture(TouchManager.CustomTouch firstTouch, TouchManager.CustomTouch secondTouch ) {
		
		CameraToDrag.HandlePinch(firstTouch, secondTouch);
		
	}

	protected override void HandleDraggingStart(Vector2 currentPosition) {

		List<InteractiveObject> touchedObjects = ObjectsBelowPointer<InteractiveObject>(InteractiveObject.InteractiveObjects.ToArray(), currentPosition);

		InteractiveObject resultInteractiveObject = null;
		foreach (InteractiveObject touchedObject in touchedObjects) {
			if (touchedObject == TownManager.Instance.SelectedObject && touchedObject.RespondsForDragging()) {
				resultInteractiveObject = touchedObject;
				break;
			}
		}

		// An object is dragged only if it is both the selected one and under the finger; in every
		// other case the camera is dragged.
		if (ObjectToDrag != resultInteractiveObject) {
			if (null == TownManager.Instance.SelectedObject || TownManager.Instance.SelectedObject != resultInteractiveObject) {
				ObjectToDrag = CameraToDrag;
			}
			else {
				ObjectToDrag = resultInteractiveObject;
			}
		}

		ObjectToDrag.DragStarted();

	}
	
	protected override void HandleLongTouchPress(Vector2 currentPosition) {
		UpdateSelectedObject(currentPosition);
	}

	protected override void HandleOneTouchEnd(Vector2 currentPosition) {
		UpdateSelectedObject(currentPosition);
	}

	public void UpdateSelectedObject(Vector2 position) {

		if (!(TownManager.Instance.IsInSingleRoomEditMode)) {
			
			List<InteractiveObject> touchedObjects = ObjectsBelowPointer<InteractiveObject>(InteractiveObject.InteractiveObjects.ToArray(), position);

			InteractiveObject resultSelectableObject = null;
			foreach (InteractiveObject touchedObject in touchedObjects) {
				if (touchedObject.CanBeSelected()) {
					resultSelectableObject = touchedObject;
					break;
				}
			}

			InteractiveObject resultDraggableObject = null;
			foreach (InteractiveObject touchedObject in touchedObjects) {
				if (touchedObject.RespondsForDragging()) {
					resultDraggableObject = touchedObject;
					break;
				}
			}

			ObjectToDrag = null == resultDraggableObject 
				? (IDraggableGameObject)CameraToDrag : resultDraggableObject;

			// Tapping the already selected object or empty ground clears the selection. Tapping
			// another selectable object selects the first InteractiveObject found on it or in its
			// children.
			if (null != resultSelectableObject 
			    && TownManager.Instance.SelectedObject != resultSelectableObject) {
				var childObject = resultSelectableObject.GetComponentInChildren<InteractiveObject>();
				TownManager.Instance.SelectedObject = childObject;
			} else {
				TownManager.Instance.SelectedObject = null;
			}

		}
	}
}
