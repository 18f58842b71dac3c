/*
 * Each LateUpdate scales this object and spreads its two side buttons according to the farm
 * camera's zoom.
 */
using UnityEngine;

public class UIScaler:MonoBehaviour
{
    public float minScale;
    public float maxScale;

    private float currentScale;
    private float variableScale;
    private FarmCamera draggableCamera;

    [SerializeField]
    private GameObject leftButton;
    [SerializeField]
    private GameObject rightButton;

    public float minOffset;
    private float prefabOffset;

    void Start()
    {
        draggableCamera = FarmCamera.Instance;
        variableScale = maxScale - minScale;

        // The base spacing is the right button's starting distance from the centre.
        prefabOffset = Mathf.Abs(rightButton.transform.localPosition.x);
    }

    private void LateUpdate()
    {
        // Zoom 0 gives maxScale and zoom 1 gives minScale; e.g. min 0.5, max 1, zoom 0.4 gives
        // 0.8. Min caps the result at maxScale for negative zoom.
        currentScale = Mathf.Min(maxScale, minScale + variableScale * (1.0f - draggableCamera.Zoom));
        transform.localScale = new Vector3(currentScale, currentScale, currentScale);

        // Offset is prefabOffset*0.8*(1.5-zoom), at least minOffset; e.g. prefabOffset 100 and
        // zoom 1 give 40.
        var offset = Mathf.Max(prefabOffset*0.8f*(1.5f-draggableCamera.Zoom),minOffset);
        leftButton.transform.localPosition = new Vector3(-offset,0,0);
        rightButton.transform.localPosition = new Vector3(offset,0,0);
    }
}
