using UnityEngine;

// Marks a bone of a hero model where an equipment item is attached.
public class AttachEquipmentPoint : MonoBehaviour
{
}
