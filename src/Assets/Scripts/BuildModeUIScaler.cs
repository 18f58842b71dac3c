using UnityEngine;

/// <summary>
/// Custom ui scaler that adds in the extra offset related to the zoom level
/// to compensate for the perspective camera's perspective
/// </summary>
public class BuildModeUIScaler : OffsetScaler
{
    public AnimationCurve OffsetOfZoom;

    public override void LateUpdate()
    {
        if (ObjectToFollow != null)
        {
            Vector3 finalPosition = ObjectToFollow.transform.position + ConstantOffset + ScalableOffset * OffsetOfZoom.Evaluate(draggableCamera.Zoom);
            UIStackManager.Instance.RepositionInterfaceObject(finalPosition, gameObject.transform);
        }

        if (needsZoomScaling)
        {
            float value = ObjectScale * ScaleOfZoom.Evaluate(draggableCamera.Zoom);
            transform.localScale = new Vector3(value, value, 1); //*** x, y, z ***
        }
    }
}
