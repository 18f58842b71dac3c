/*
 * Mirrors a source camera onto this one in each LateUpdate, copying its local position, local
 * rotation and near and far clip planes; nothing is copied while no source is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CloneCamera : MonoBehaviour
{
    [SerializeField]
    private Camera sourceCamera;
    private Camera targetCamera;

    public void Awake()
    {
        targetCamera = this.GetComponent<Camera>();
    }

    public void LateUpdate()
    {
        if (null != sourceCamera)
        {
            this.transform.localPosition = sourceCamera.transform.localPosition;
            this.transform.localRotation = sourceCamera.transform.localRotation;

            targetCamera.nearClipPlane = sourceCamera.nearClipPlane;
            targetCamera.farClipPlane = sourceCamera.farClipPlane;
        }
    }
}
