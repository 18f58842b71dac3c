/*
 * Sets the render queue on this renderer's material once, at Start.
 */
using UnityEngine;

public class ForceSetRenderqueue : MonoBehaviour
{
    public int ForcedRenderqueue;

    void Start()
    {
        GetComponent<Renderer>().material.renderQueue = ForcedRenderqueue;
    }
}
