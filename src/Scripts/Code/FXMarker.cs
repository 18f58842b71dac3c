/*
 * Attaches the marker to a player object through its OffsetScaler and replays every UI tweener
 * found under it from the start, so repeated Play calls restart the animation.
 */
using UnityEngine;

public class FXMarker : MonoBehaviour
{
    public float Duration = 1.0f;
    [SerializeField]
    protected OffsetScaler offsetScaler;

    private UITweener[] tweeners;
    /// <summary>
    /// Looked up once on first use and then cached, so children added later are not included.
    /// </summary>
    protected UITweener[] Tweeners
    {
        get
        {
            if (null == tweeners)
                tweeners = GetComponentsInChildren<UITweener>();
            return tweeners;
        }
    }

    public virtual void Play(GameObject playerGO)
    {
        offsetScaler.ObjectToFollow = playerGO;

        for(int i = 0, imax = Tweeners.Length; i<imax; ++i)
        {
            Tweeners[i].ResetToBeginning();
            Tweeners[i].PlayForward();
        }
    }
}
