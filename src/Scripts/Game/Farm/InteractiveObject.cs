/*
 * Keeps a static registry of live interactive objects and answers the drag and select contract
 * with sound feedback. Awake caches the FarmDungeonObject on the same game object, preloads the
 * drag and select clips and registers the instance, while OnDestroy unregisters it. Drag start,
 * drag completion and selection then pick clips from the cached object's kind, so the sound paths
 * need that component to be present.
 */
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class InteractiveObject : MonoBehaviour, IDraggableGameObject {
    /// <summary>
    /// Shared by all instances; an object is listed from its Awake until its OnDestroy.
    /// </summary>
    public static List<InteractiveObject> InteractiveObjects = new List<InteractiveObject>();

    private FarmDungeonObject dungeonObject;

    public FarmDungeonObject DungeonObject
    {
        get
        {
            return dungeonObject;
        }
    }

    public bool HasDungeonObject
    {
        get
        {
            return null != dungeonObject;
        }
    }

    public virtual void Awake()
    {
        dungeonObject = gameObject.GetComponent<FarmDungeonObject>();

        SoundManager.Instance.PreloadSound("Farm/DragObjects/room_drag_started");
        SoundManager.Instance.PreloadSound("Farm/DragObjects/room_drag_finished");
        SoundManager.Instance.PreloadSound("Farm/SelectObjects/building_select");
        SoundManager.Instance.PreloadSound("Farm/SelectObjects/monster_select");

        // Walks every enum value from Cobra to TutorialHumanHeroMonster inclusive and formats its
        // name into the same path that PlaySelectSound builds for monsters.
        for (var i = (byte) EDungeonObjectType.Cobra; i <= (byte)EDungeonObjectType.TutorialHumanHeroMonster; i++)
        {
            SoundManager.Instance.PreloadSound(string.Format("Farm/SelectObjects/{0}_select", (EDungeonObjectType)i));    
        }

        InteractiveObjects.Add(this);
    }

    public virtual void OnDestroy()
    {
        InteractiveObjects.Remove(this);
    }

    #region IDraggableGameObject implementation

    public virtual void DragStarted()
    {
        PlayDragStartedSound();
    }

    public virtual void Drag(Vector2 previousScreenPos, Vector2 currentScreenPos)
    {
    }

    public virtual void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection)
    {
        PlayDragCompletedSound();
    }

    public virtual bool CanBeSelected()
    {
        return false;
    }

    public virtual void Selected(bool selected)
    {
        PlaySelectSound(selected);

        // Render queues are reset on both selection and deselection, while a sound plays only on
        // selection.
        ObjectsRenderQueueManager.Instance.ResetQueues(dungeonObject, selected);
    }

    public virtual bool RespondsForDragging()
    {
        return false;
    }

    #endregion

    #region Sound
    private void PlayDragStartedSound()
    {
        if (dungeonObject.StateOfObject.ObjectKind == EObjectKind.Room)
        {
            SoundManager.Instance.PlaySound("Farm/DragObjects/room_drag_started");
        }
    }

    private void PlayDragCompletedSound()
    {
        if (dungeonObject.StateOfObject.ObjectKind == EObjectKind.Room)
        {
            SoundManager.Instance.PlaySound("Farm/DragObjects/room_drag_finished");
        }
    }

    private void PlaySelectSound(bool selected)
    {
        if (selected)
        {
            var state = dungeonObject.StateOfObject;

            // Kinds other than Room and Monster play no sound.
            switch (state.ObjectKind)
            {
                case EObjectKind.Room:
                    SoundManager.Instance.PlaySound("Farm/SelectObjects/building_select");
                    break;
                case EObjectKind.Monster:
                    var monsterSelectsound = SoundManager.Instance.PlaySound(string.Format("Farm/SelectObjects/{0}_select", state.ObjectType));

                    // A null result means the type-specific clip did not play, so the generic
                    // monster clip is used instead.
                    if (null == monsterSelectsound)
                    {
                        SoundManager.Instance.PlaySound(string.Format("Farm/SelectObjects/monster_select", state.ObjectType));
                    }

                    break;
            }
        }
    }
    #endregion
}
