using UnityEngine;

// The ground ring showing a farm monster's aggro zone, sized to the zone's diameter.
public class AggroMarkerController : MonoBehaviour
{
    public FarmMonsterObject OwnerComponent;

    public float ScaleMultiplier
    {
        get { return transform.localScale.x; }
        set { transform.localScale = Vector3.one * value; }
    }
}
