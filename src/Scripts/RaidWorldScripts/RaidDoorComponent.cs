/*
 * Drives a raid door that swings away from the first character inside its trigger and swings shut
 * once no character remains. Awake shows one door model chosen at random. Trigger events keep a
 * list of capsule colliders, and a once-per-second coroutine drops entries that have become null.
 * Update only moves the door after its state has been deserialized and while nothing is left to
 * unfold.
 */
using System.Collections.Generic;
using MelroLor;
using PNet;
using UnityEngine;

public class RaidDoorComponent : RaidObjectComponent
{
    public enum EDoorState
    {    
        OpenedInward,
        OpenedOutward,    
        Closed    
    }
    
    /// <summary>
    /// The door turns 170 degrees about Y, in either direction. Close tweens back to zero.
    /// </summary>
    readonly Vector3 OPEN_TWEEN_INWARD  = new Vector3(0, 170f, 0);
	readonly Vector3 OPEN_TWEEN_OUTWARD = new Vector3(0, -170f, 0);

    public TweenRotation doorRotation;
    private EDoorState doorState = EDoorState.Closed;
    /// <summary>
    /// Capsule colliders currently in the trigger, kept in entry order. The first one decides which
    /// way the door opens.
    /// </summary>
    private LinkedList<Collider> CharactersToWatch = new LinkedList<Collider>();
    /// <summary>
    /// Set on the first Open and never cleared by this component.
    /// </summary>
    private bool visited = false;

    [SerializeField] GameObject[] doors;
    private GameObject selectedDoor;

    public EDoorState DoorState
    {
        get
        {
            return doorState;
        }
        private set
        {
            doorState = value;
        }
    }

    public bool Visited
    {
        get { return visited; }
    }

    public RaidDoorState StateOfRaidObject
    {
        get { return raidObjectState as RaidDoorState; }
    }

    protected override RaidBaseState CreateStateOfObject()
    {
        return new RaidDoorState(RaidClient.Instance.Context, transform);
    }


    [Rpc(Command.InstantiateFinished)]
    protected override void InstantiationFinished(Lidgren.Network.NetIncomingMessage netIncomingMessage)
    {
        base.InstantiationFinished(netIncomingMessage);
        // The door is turned 90 degrees about Y when its state is marked rotated.
        transform.rotation = Quaternion.Euler(new Vector3(0, StateOfRaidObject.IsRotated ? 90 : 0, 0));
    }

    public GameObject RoomObject
    {
        get { return StateOfRaidObject.RaidRoomState.Owner.gameObject; }
    }

    public GameObject CorridorObject
    {
        get { return StateOfRaidObject.RaidCorridorState.Owner.gameObject; }
    }

    public bool Hidden
    {
        // Only the randomly chosen model is toggled, so Awake must have run first.
        get { return !selectedDoor.activeSelf; }
        set { selectedDoor.SetActive(!value); }
    }

    protected override void Awake()
    {
        base.Awake();
        foreach (var door in doors)
        {
            door.SetActive(false);
        }
        // The integer Random.Range excludes its upper bound, so any index of doors can be picked.
        // The array must not be empty.
        selectedDoor = doors[UnityEngine.Random.Range(0, doors.Length)];
        selectedDoor.SetActive(true);
    }

    public void Open(bool direction)
    {
        visited = true;
        // The tween starts from the door's current angle, so reversing mid-swing does not snap the
        // door.
        doorRotation.from = doorRotation.gameObject.transform.localRotation.eulerAngles;
        if (direction)
        {
            doorRotation.to = OPEN_TWEEN_OUTWARD;
            DoorState = EDoorState.OpenedOutward;
        }
        else
        {
            DoorState = EDoorState.OpenedInward;
            doorRotation.to = OPEN_TWEEN_INWARD;
        }
        doorRotation.enabled = true;
        // The tween is restarted from its new from value.
        doorRotation.ResetToBeginning();
    }

    public void Close()
    {
        doorRotation.from = doorRotation.gameObject.transform.localRotation.eulerAngles;
        doorRotation.to = Vector3.zero;
        doorRotation.enabled = true;
        doorRotation.ResetToBeginning();
        DoorState = EDoorState.Closed;
    }

    void Update()
    {
        if (!StateOfRaidObject.Deserialized)
        {
            return;
        }
        if (!StateOfRaidObject.HasSomethingToUnfold)
        {

            // The door only starts opening while closed, so a new character entering does not
            // retarget a door that is already open.
            if (CharactersToWatch.Count > 0 && doorState == EDoorState.Closed)
            {
                var positionToDoor = transform.InverseTransformPoint(CharactersToWatch.First.Value.gameObject.transform.position);
                // Atan2(x, z) is the angle from the door's local forward axis. A character at
                // local (0,0,2) gives 0 and opens with true (outward). A character at (0,0,-2)
                // gives π and opens with false (inward).
                var angle = Mathf.Atan2(positionToDoor.x, positionToDoor.z);
                Open(angle > -Mathf.PI / 2f && angle < Mathf.PI/2f);
            }

            if (CharactersToWatch.Count == 0 && doorState != EDoorState.Closed)
            {
                Close();
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(CollidersCheck());
    }
    /// <summary>
    /// Runs for as long as the component is enabled. The next node is taken before the current one
    /// is removed, so the walk through the list stays valid.
    /// </summary>
    System.Collections.IEnumerator CollidersCheck()
    {
        for (;;)
        {
            var item = CharactersToWatch.First;
            while (item != null)
            {
                if (null == item.Value)
                {
                    var prev = item;
                    item = item.Next;
                    CharactersToWatch.Remove(prev);
                }
                else
                {
                    item = item.Next;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only capsule colliders are tracked; other colliders that enter are ignored.
        var chCollider = other as CapsuleCollider;
        if (chCollider != null)
        {
            CharactersToWatch.AddLast(chCollider);
        }
    }

    void OnTriggerExit(Collider other)
    {
        var chCollider = other as CapsuleCollider;
        if (chCollider != null)
        {
            CharactersToWatch.Remove(chCollider);
        }
    }
    
}
