/*
 * Holds a layer mask whose default of -1 sets every bit, selecting all layers.
 */
using UnityEngine;

public class LayerSet : MonoBehaviour
{
    public LayerMask Mask = unchecked((LayerMask)(-1));
}
