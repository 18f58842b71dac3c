/*
 * Each LateUpdate turns the object so its forward and up match the main camera's, which is cached
 * at Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuadBillboard : MonoBehaviour
{
    Camera mainCamera;
    public QuadBillboard() : base()
    {
    }

    public void Start()
    {
        mainCamera = Camera.main;
    }

    public void LateUpdate()
    {
        transform.LookAt(transform.position - mainCamera.transform.rotation*Vector3.back, mainCamera.transform.rotation*Vector3.up);
    }
}
