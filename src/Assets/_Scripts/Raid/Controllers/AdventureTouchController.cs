/*
 * Turns raid touches into camera moves and character orders. Drags and pinches go straight to the
 * raid camera. In the interactive state, a tap picks the raid object under the finger and sends
 * the main character toward a monster, door or loot spot, or walks it to the tapped tile and
 * leaves a footprint marker. In the preview state, a tap only changes the target. Quick repeated
 * taps speed up the attack, and Update slows it again once tapping stops.
 */
using UnityEngine;
using System.Collections;
using MelroLor;
using System.Collections.Generic;
using MelroLor.Shared.API;

public class AdventureTouchController : PPTouchController {

	public RaidCamera CameraToDrag;
	public RaidCharacterComponent mainCharacter;

	public AnimatedOverlay FootPrintPrefab;
	public AnimatedOverlay SpawnedFootPrint;

	public System.Action InteractionCallback;

	private EState cameraState;

	private bool attackAccelerated = false;
	private int tappingAmount = 0;
	private const long ACCELERATION_TRIGGER_TIME = 500;
	private long lastTouchTime = 0;
	private long prevDeltaTime = 0;

	public enum EState {
		Preview,
		Interactive,
	}

	public EState CameraState {
		get { 
			return cameraState; 

		}
		set {
			cameraState = value;
			
			// Entering the interactive state starts camera following at once; leaving it does
			// nothing to the camera.
			if (value == EState.Interactive) {
				CameraToDrag.StartFollowing(0.0f);
			}
		}
	}

	private RaidObjectComponent[] raidObjects;

	protected void Start() {

		// wait until everything is bootstrapped
		RaidClient.Instance.OnNetworkInitialized += delegate() {
			
			// Runs only once the network is initialized, and mainCharacter is null until then,
			// which Update checks. Clearing raidObjects below makes the next tap search the newly
			// loaded objects.
			mainCharacter = FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;
			mainCharacter.CharacterState.OnTargetChanged += HandleOnTargetChanged;
			
			
			raidObjects = null;
		};
	}
	
	void HandleOnTargetChanged (SlimMath2d.Vector2 targetVector, MelroLor.RaidObjectState targetObject) {
		HidePreviousFootsteps();
		RaidManager.Instance.SelectedObject = targetObject != null ? targetObject.Owner.GetComponent<RaidObjectComponent>() : null;
		if (targetObject == null || !(mainCharacter.CharacterState.SkillManager.DefaultSkill as MelroLor.BasicAttackSkill).CheckDistance(targetObject)) {
			DeccelerateAttack();
		}
	}

	protected override void HandleDraggingStart(Vector2 currentPosition) {

		CameraToDrag.DragStarted();
		
	}
	
	protected override void HandleDraggingEnd(Vector2 position, Vector2 meanDirection) {

		CameraToDrag.DragCompleted(position, meanDirection);

	}
	
	protected override void HandleDragging(Vector2 currentPosition, Vector2 lastPosition) {

		CameraToDrag.Drag(lastPosition, currentPosition);

	}


	protected override void InteractionBegun() {

		if (InteractionCallback != null) {
			InteractionCallback();
		}

	}


	protected override void HandlePinchGesture(TouchManager.CustomTouch firstTouch, TouchManager.CustomTouch secondTouch ) {

		CameraToDrag.HandlePinch(firstTouch, secondTouch);

	}


	protected override void Update() {
		base.Update();

		long sinceLastTouch = TimeManager.CurrentUtcTime - lastTouchTime;
		if (sinceLastTouch > ACCELERATION_TRIGGER_TIME && null != mainCharacter && mainCharacter.CharacterState.SkillManager.AttackAccelerated) {
			DeccelerateAttack();
		}
	}

	void DeccelerateAttack() {
		mainCharacter.AccelerateAttack(false);
		attackAccelerated = false;
		mainCharacter.CharacterState.SkillManager.AccelerateAttack = false;
		mainCharacter.CharacterState.SkillManager.ChangeAttackSpeed();
	}

	bool isQuickTapping() {
		
		long currentTime = TimeManager.CurrentUtcTime;
		long timeDelta = currentTime - lastTouchTime;
		// Both the current gap and the one before it must be short. Taps at 0, 300 and 600 give
		// true at 600, while a single quick second tap does not. The stored times are updated
		// here, so this must be called once per tap.
		bool result = timeDelta < ACCELERATION_TRIGGER_TIME && prevDeltaTime < ACCELERATION_TRIGGER_TIME;

		lastTouchTime = currentTime;
		prevDeltaTime = timeDelta;
		
		return result;
	}

	public int TappingAmount {
		get {
			return tappingAmount;
		}
		// Accepts a new value only while the attack is not accelerated, so TappingAmount++ counts
		// once per acceleration run. It goes from 0 to 1, and further increments are dropped until
		// DeccelerateAttack clears the flag.
		private set {
			
			if (!attackAccelerated) {
				tappingAmount = value;
				attackAccelerated = true;
			}
		}
	}


	protected override void HandleOneTouchEnd(Vector2 position) {
		if (raidObjects == null) {
			raidObjects = GameObject.FindObjectsOfType<RaidObjectComponent>();
		}

		bool quickTapping = isQuickTapping();

		List<RaidObjectComponent> touchedObjects = ObjectsBelowPointer(raidObjects, position);
		bool lootTaken = false;


		var touchedObjectsEnumerator = touchedObjects.GetEnumerator();
		List<RaidObjectComponent> reorderedTouchedObjects = new List<RaidObjectComponent>();
		// Monsters move to the front so they win over other objects under the finger. Each is
		// inserted at index 0, so among monsters the farthest comes first, while other objects
		// keep their nearest-first order.
		while (touchedObjectsEnumerator.MoveNext()) {
			var element = touchedObjectsEnumerator.Current;
			if (element.StateOfRaidObject.ObjectKind == MelroLor.EObjectKind.Monster) {
				reorderedTouchedObjects.Insert(0, element);
			}else {
				reorderedTouchedObjects.Add(element);
			}
		}


		foreach (RaidObjectComponent raidObjectComponent in reorderedTouchedObjects) {
			// In the interactive state, only the first object whose room is reachable is acted on,
			// and the break below ends the loop even when that object triggers nothing. In the
			// preview state, each touched object becomes the target in turn, so the last one in
			// the reordered list wins.
			if (CameraState == EState.Interactive) {
				
				if (raidObjectComponent.StateOfRaidObject.ObjectKind == EObjectKind.Monster || 
					raidObjectComponent.StateOfRaidObject.ObjectKind == EObjectKind.Door) {

					// Quick tapping counts only for monsters, so doors never speed up the attack.
					quickTapping &= EObjectKind.Monster == raidObjectComponent.StateOfRaidObject.ObjectKind;

					int index = raidObjectComponent.StateOfRaidObject.HomeRoomRaidKey;

					// A home room key of 0 is taken as reachable; any other room must be unfolded,
					// or the loop moves on to the next object.
					if (index == 0 || (raidObjectComponent.StateOfRaidObject.RaidContext.SteeringRegistry[index] as RaidUnfoldingState)
						.UnfoldingState == EUnfoldingState.Unfolded) {
						
						mainCharacter.AccelerateAttack(quickTapping);
						if (quickTapping) {
							TappingAmount++;
						}
						mainCharacter.HeadFor(raidObjectComponent.StateOfRaidObject, true);
					
						ProcessCamera(lootTaken);
					} else {
						continue;
					}
				} else {
					RaidUnfoldingComponent raidUnfoldingComponent = raidObjectComponent as RaidUnfoldingComponent;
					if (null != raidUnfoldingComponent &&
						raidUnfoldingComponent.StateOfRaidObject.UnfoldingState == MelroLor.EUnfoldingState.Unfolded) {

						Vector3 pointOnTile = TouchCollider.Instance.GetTouchColliderPoint(position);

						GridObjectState.ValuePair<int> snappedPoint
						= GridObjectState.Shape.GetCellCoordinate(pointOnTile);
						
						// The tap is snapped to a grid cell, and a 1 x 1 shape at that cell is
						// tested against the object's lootable room shape.
						GridObjectState.Shape destinationShape = new GridObjectState.Shape(snappedPoint.x, snappedPoint.y, 1u, 1u);

						bool canBePlaced = raidUnfoldingComponent.FarmState.ShapeOfObject.CanFit(destinationShape, GridObjectState.EShape.LootableRoomShape);

						// A fitting, visible target sends the character to the object, and
						// lootTaken keeps ProcessCamera from re-pointing the camera at the
						// character.
						if (canBePlaced && !raidUnfoldingComponent.StateOfRaidObject.IsHidden()) {
							mainCharacter.AccelerateAttack(quickTapping);
							if (quickTapping) {
								TappingAmount++;
							}
							mainCharacter.HeadFor(raidObjectComponent.StateOfRaidObject, true);

							// this is only a temporary way of stopping the character, until
							// the movement algorithms are improved
							lootTaken = true;

						} else {
							DeccelerateAttack();
							mainCharacter.HeadFor(pointOnTile);
							pointOnTile.y = 0.03f;	// abstract out since this currently depends on widths of footsteps
							SpawnedFootPrint = Instantiate(FootPrintPrefab) as AnimatedOverlay;
							SpawnedFootPrint.transform.position = pointOnTile;
							SpawnedFootPrint.transform.LookAt(mainCharacter.transform, 
							                                     SpawnedFootPrint.transform.up);
							// LookAt faces the footprint toward the character, and the 180 degree
							// turn points it away.
							SpawnedFootPrint.transform.Rotate(Vector3.up * 180.0f);
							
							SpawnedFootPrint.Show();
							
							// The coroutine runs on the footprint itself, so StopAllCoroutines on
							// that footprint also ends this loop.
							SpawnedFootPrint.StartCoroutine(HideOnApproach(SpawnedFootPrint));
						}
						
						ProcessCamera(lootTaken);
					}
				}
				break;

			}

			// This is to show preview before we are allowed to click on the point
			HandleOnTargetChanged(SlimMath2d.Vector2.Zero, raidObjectComponent.StateOfRaidObject);

		}

		base.HandleOneTouchEnd(position);
	}

	public void ProcessCamera(bool headForLoot) {
		if (CameraState == EState.Interactive && null == TutorialController.Instance) {
			CameraToDrag.StartFollowing(0.0f);
			if (!headForLoot) {
				CameraToDrag.TransformToFollow = mainCharacter.CameraPivot;
			}
		}
		
	}

	public void HidePreviousFootsteps() {
		if (null != SpawnedFootPrint) {
			SpawnedFootPrint.StopAllCoroutines();
			SpawnedFootPrint.HideAndDestroy();
		}
	}


	public IEnumerator HideOnApproach(AnimatedOverlay footprint)
	{
		AnimatedOverlay overlay = footprint;


		while (true)
		{
			yield return null; 
			// Checked every frame; once the character is within 0.4 units, the footprint hides and
			// destroys itself.
			if (Vector3.Distance(mainCharacter.transform.position, overlay.transform.position) < 0.4f)
			{
				overlay.StopAllCoroutines();
				overlay.HideAndDestroy();
			}
		}
	}

}
