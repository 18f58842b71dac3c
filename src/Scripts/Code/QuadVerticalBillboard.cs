/*
 * Each frame turns the object to face a fixed world direction of minus forward plus minus right,
 * whatever the camera is doing.
 */
using UnityEngine;

public class QuadVerticalBillboard : MonoBehaviour
{
    public void LateUpdate()
    {
        transform.LookAt(transform.position - Vector3.forward - Vector3.right);
    }
}
