/*
 * Extends the zoom restrictor for a FarmCamera by blending the perspective limits of the base
 * class with orthographic limits, weighted by the camera's ProjectionSwitchInterpolation.
 */
using UnityEngine;
using MelroLor;

public class CameraRestrictionFarm : CameraRestriction
{
    private FarmCamera farmCamera;

    public float MaxPhoneOrthoZoomConstraint;
    public float MinPhoneOrthoZoomConstraint;
    public float MaxTabletOrthoZoomConstraint;
    public float MinTabletOrthoZoomConstraint;

    public float MaxOrthoZoomConstraint;
    public float MinOrthoZoomConstraint;

    public void Awake()
    {
        // Null when the camera is not a FarmCamera, in which case UpdateRestrictions falls back to
        // the base behaviour.
        farmCamera = ZoomableCamera as FarmCamera;
    }

    public override void Start()
    {
        // Base first so the perspective limits are set too; device types other than phone and
        // tablet keep the inspector's ortho values.
        base.Start();

        if (ApplicationManager.DeviceType == EDeviceType.Phone)
        {
            MaxOrthoZoomConstraint = MaxPhoneOrthoZoomConstraint;
            MinOrthoZoomConstraint = MinPhoneOrthoZoomConstraint;
        }
        else if (ApplicationManager.DeviceType == EDeviceType.Tablet)
        {
            MaxOrthoZoomConstraint = MaxTabletOrthoZoomConstraint;
            MinOrthoZoomConstraint = MinTabletOrthoZoomConstraint;
        }
    }

    public override void UpdateRestrictions()
    {
        if (null == farmCamera)
        {
            base.UpdateRestrictions();
            return;
        }

        // Interpolation 0 keeps the perspective limit and 1 the ortho one; with MinZoomConstraint
        // 10, MinOrthoZoomConstraint 20 and 0.5 the minimum is 15.
        float TranformedMinZoomConstraint = Mathf.Lerp(MinZoomConstraint, MinOrthoZoomConstraint, farmCamera.ProjectionSwitchInterpolation);
        float TranformedMaxZoomConstraint = Mathf.Lerp(MaxZoomConstraint, MaxOrthoZoomConstraint, farmCamera.ProjectionSwitchInterpolation);

        // Lerp( min, max, x) = (1 - x) * min + x * max
        float PosValue = Mathf.Lerp(TranformedMinZoomConstraint, TranformedMaxZoomConstraint, (1 - ZoomableCamera.Zoom));

        //Calculate Position and Size of Camera Zoom Restrictor
        TransformUtils.SetPosition(transform, new Vector3(PosValue, 0, PosValue));
    }

}
