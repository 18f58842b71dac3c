/*
 * Turns the tile on Awake by 0, 90 or 180 degrees about the Y axis, because the integer overload
 * of Random.Range excludes 3.
 */
using UnityEngine;

public class TileTexturePicker : MonoBehaviour
{
    public void Awake()
    {
        int randomRotation = Random.Range(0, 3);
        transform.Rotate(new Vector3(0, 90f * randomRotation, 0));
    }
}
