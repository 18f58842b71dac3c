/*
 * Forces a fixed world rotation every frame, after Update has run.
 */
using UnityEngine;

public class StunMarkerLookat : MonoBehaviour
{
	
    public void LateUpdate()
    {
        transform.rotation=Quaternion.Euler(0,135,30);
    }
}
