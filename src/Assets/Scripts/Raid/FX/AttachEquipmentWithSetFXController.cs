using UnityEngine;
using MelroLor;

// An AttachEquipmentController that also shows a marker while the hero wears a whole set.
public class AttachEquipmentWithSetFXController : AttachEquipmentController
{
    [SerializeField]
    private GameObject setMarker;

    public void HideMarker()
    {
        if (null != setMarker)
        {
            setMarker.SetActive(false);
        }
    }

    // Shows the marker if a whole set is worn; returns whether it is shown.
    public bool ShowMarker()
    {
        bool show = null != setMarker
            && NetworkClient.Instance.Context.PlayerCharacter.InventoryManager.ActiveSetModifier != EModifierType.None;
        if (null != setMarker)
        {
            setMarker.SetActive(show);
        }
        return show;
    }
}
