/*
 * Spins the object about axis at speed degrees per second. When timed, the speed is scaled by
 * speedOfT over the first lifetime seconds, then goes on at full speed.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 axis = Vector3.up;
    public float speed = 100.0f;

    public bool timed;
    public float lifetime;
    public AnimationCurve speedOfT;

    Transform cTransform;

    private Transform cachedTransform
    {
        get
        {
            if (null == cTransform)
            {
                cTransform = transform;
            }
            return cTransform;
        }
    }

    float timer = 0;

    private void Update()
    {
        if (timed && timer <= lifetime)
        {
            // timer / lifetime runs from 0 to 1, so the curve is read over its unit range.
            cachedTransform.Rotate(axis, speed * Time.deltaTime * speedOfT.Evaluate(timer / lifetime));
            timer += Time.deltaTime;
        }
        else
        {
            cachedTransform.Rotate(axis, speed * Time.deltaTime);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // In the editor, draws the axis as a red line of gizmoLength.
        Gizmos.DrawLine(transform.position, transform.position + axis.normalized * gizmoLength);
    }

    public float gizmoLength = 1.5f;
}
