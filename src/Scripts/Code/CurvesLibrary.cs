using UnityEngine;

// Holds the animation curves the raid's unfolding tweens use (set on the prefab Prefabs/Farm/FX/CurvesLibrary,
// which ApplicationManager instantiates).
public class CurvesLibrary : MonoBehaviour
{
    private static CurvesLibrary instance;

    public AnimationCurve RaidRoomUnfoldMovement = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    public AnimationCurve RaidMonsterUnfoldScale = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

    public static CurvesLibrary Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CurvesLibrary>();
            }

            return instance;
        }
    }
}
