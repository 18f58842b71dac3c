using System;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

// Dresses a hero model (the raid hero, the stats doll) at its AttachEquipmentPoints. Putting item models on only
// draws, so it is not done here, and OnItemPutOn (raised for each item model put on) never fires.
public class AttachEquipmentController : MonoBehaviour
{
    // What an empty slot shows: the peasant set of Configs/equipment.
    public static readonly IDictionary<EEquipSlotType, string> DEFAULT_SET = new Dictionary<EEquipSlotType, string>
    {
        { EEquipSlotType.Helm, "PeasantHelm2" },
        { EEquipSlotType.Armor, "PeasantArmor2" },
        { EEquipSlotType.Sword, "PeasantSword2" },
        { EEquipSlotType.Shield, "PeasantShield2" },
    };

    public event Action<GameObject> OnItemPutOn;
}
