/*
 * Holds a door's parent room state; assigning ParentRoom also activates the door's GameObject.
 */
using MelroLor;
using PNet;

using UnityEngine;

public class DoorObject : MonoBehaviour {

	protected RoomState parentRoom;

	public RoomState ParentRoom {
		get { return this.parentRoom; }
		set {
			this.parentRoom = value;
            this.gameObject.SetActive(true);
        }
	}
}
