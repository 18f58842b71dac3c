/*
 * Creates a loot button for a raid room in the UI overlay and makes it follow the room's model. It
 * shows an icon chosen from the room's loot and sends the main character to the room when clicked.
 * Update shows the button only while the room's state is deserialized, unfolded and not dead, and
 * OnDestroy removes the button. SetupLootSprite must run first, because Update does nothing while
 * the room and state fields are still null.
 */
using MelroLor;
using UnityEngine;

[RequireComponent(typeof(RaidRoomComponent))]
public class LootSprite : MonoBehaviour
{
    private OffsetScaler offsetScaler;
    private RaidRoomComponent room;
    private GameObject lootButton;
    private LootableObjectState stateOfRoom;

    public void SetupLootSprite()
    {
        room = GetComponent<RaidRoomComponent>();
        stateOfRoom = room.StateOfRaidObject;
        lootButton = Instantiate(Resources.Load("Prefabs/UI/LootButton", typeof(GameObject))) as GameObject;
        lootButton.transform.parent = FindObjectOfType<UIStackManager>().OverlaysRoot.transform;
        offsetScaler = lootButton.GetComponent<OffsetScaler>();
        offsetScaler.ObjectToFollow = room.Model;
        string iconName = "destroyIcon";
        // Paint loot takes priority over paper, so a room with both shows the essence icon, and a
        // room where neither count is positive gets the destroy icon.
        if (stateOfRoom.Loot.ContainsKey(EResourceType.Paint) && 0 < stateOfRoom.Loot[EResourceType.Paint])
            iconName = "essenceIcon";
        else if (stateOfRoom.Loot.ContainsKey(EResourceType.Paper) && 0 < stateOfRoom.Loot[EResourceType.Paper])
            iconName = "goldIcon";
        lootButton.transform.FindChild(iconName).gameObject.SetActive(true);
        UIEventListener.Get(lootButton.GetComponentInChildren<UISprite>().gameObject).onClick += (go) =>
        {
            //onLootButtonClicked
            AdventureTouchController controller = FindObjectOfType<AdventureTouchController>();
            controller.mainCharacter.HeadFor(stateOfRoom, true);
        };
        // The button stays hidden until Update finds the room visible.
        lootButton.SetActive(false);
    }

    private void Update()
    {
        if (null != stateOfRoom && null != room)
        {
            bool buttonVisibility = stateOfRoom.Deserialized && EUnfoldingState.Unfolded == stateOfRoom.UnfoldingState &&
                                    !room.StateOfRaidObject.IsDead;
            // SetActive is called only when the wanted visibility differs from the current one.
            if (buttonVisibility != offsetScaler.gameObject.activeSelf)
                offsetScaler.gameObject.SetActive(buttonVisibility);
        }
    }

    void OnDestroy()
    {
        if (null != lootButton)
            Destroy(lootButton);
    }
}
