/*
 * Moves this restrictor object along the X=Z diagonal each LateUpdate to a distance set by the
 * camera's zoom, using limits chosen once in Start for the device type.
 */
using UnityEngine;

public class CameraRestriction : MonoBehaviour
{
    [SerializeField]
    private float MaxPhoneZoomConstraint;
    [SerializeField]
    private float MinPhoneZoomConstraint;
    [SerializeField]
    private float MaxTabletZoomConstraint;
    [SerializeField]
    private float MinTabletZoomConstraint;
    //
    public float MaxZoomConstraint;
    public float MinZoomConstraint;
    //
    public DraggableCamera ZoomableCamera;

    public virtual void Start()
    {
        // Other device types keep whatever MaxZoomConstraint and MinZoomConstraint were set in the
        // inspector.
        if (ApplicationManager.DeviceType == EDeviceType.Phone)
        {
            MaxZoomConstraint = MaxPhoneZoomConstraint;
            MinZoomConstraint = MinPhoneZoomConstraint;
        }
        else if (ApplicationManager.DeviceType == EDeviceType.Tablet)
        {
            MaxZoomConstraint = MaxTabletZoomConstraint;
            MinZoomConstraint = MinTabletZoomConstraint;
        }

    }

    public virtual void UpdateRestrictions()
    {
        // Lerp( min, max, x) = (1 - x) * min + x * max
        float PosValue = Mathf.Lerp(MinZoomConstraint, MaxZoomConstraint, (1 - ZoomableCamera.Zoom));

        //Calculate Position and Size of Camera Zoom Restrictor
        MelroLor.TransformUtils.SetPosition(transform, new Vector3(PosValue, 0, PosValue));
    }

    public virtual void LateUpdate()
    {
        UpdateRestrictions();
    }
}
