using UnityEngine;

// Keeps an interface object over a world object: each frame it is moved to where the object (plus the offsets) is
// seen on screen and scaled by ObjectScale (and by the camera's zoom when needsZoomScaling); an arrow pointer is
// also turned by ConstantRotation.
public class OffsetScaler : MonoBehaviour
{
    public GameObject ObjectToFollow;

    public Vector3 ConstantOffset = Vector3.zero;

    // Offset that grows and shrinks with the object's scale.
    public Vector3 ScalableOffset = Vector3.zero;

    public Vector3 ConstantRotation = Vector3.zero;

    public bool ArrowPointer = false;

    public float ObjectScale = 1f;

    public AnimationCurve ScaleOfZoom;

    public bool needsZoomScaling = false;

    protected DraggableCamera draggableCamera;

    protected virtual void Start()
    {
        draggableCamera = DraggableCamera.Instance;
    }

    public virtual void LateUpdate()
    {
        if (ObjectToFollow != null)
        {
            Vector3 finalPosition = ObjectToFollow.transform.position + ConstantOffset + ScalableOffset * ObjectScale;
            UIStackManager.Instance.RepositionInterfaceObject(finalPosition, gameObject.transform);
        }

        if (ArrowPointer)
        {
            transform.localEulerAngles = ConstantRotation;
        }

        float value = ObjectScale;
        if (needsZoomScaling)
        {
            value *= ScaleOfZoom.Evaluate(draggableCamera.Zoom);
        }
        transform.localScale = new Vector3(value, value, 1);
    }
}
