/*
 * Shows and hides a marker overlay that follows a room object, driven by the AnimatedOverlay on
 * the same object. The object starts inactive; Init moves it under the overlays root and points
 * its OffsetScaler at the room object's model. UpdateObjectWithOverlay then either activates it
 * and plays the show animation, or plays the hide animation and sets the active flag when that
 * ends.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatedOverlay))]
public class UpgradeIndicator : MonoBehaviour
{

    OffsetScaler offsetScaler;

    AnimatedOverlay animatedOverlay;

    bool requestedState = false;

    public void Awake()
    {
        offsetScaler = GetComponent<OffsetScaler>();
        animatedOverlay = GetComponent<AnimatedOverlay>();

        gameObject.SetActive(false);
    }

    public void Init(RoomObjectBase roomObj)
    {
        transform.parent = UIStackManager.Instance.OverlaysRoot.transform;
        offsetScaler.ObjectToFollow = roomObj.Model;
    }

    public void UpdateObjectWithOverlay(bool needToBeActive)
    {
        //save desired state in order to avoid errors on overlay hide, i.e. race conditions
        requestedState = needToBeActive;
        if (null == animatedOverlay)
        {
            if (needToBeActive != gameObject.activeSelf)
            {
                gameObject.SetActive(needToBeActive);
            }
            return;
        }

        // Showing starts only from Hidden or Idle and hiding only from Presented; while an
        // animation is running, the last branch only sets the active flag.
        if (needToBeActive && (animatedOverlay.State == AnimatedOverlay.EState.Hidden || animatedOverlay.State == AnimatedOverlay.EState.Idle))
        {
            if (needToBeActive != gameObject.activeSelf)
            {
                gameObject.SetActive(needToBeActive);
            }
            animatedOverlay.Show();
        }
        else if (!needToBeActive && animatedOverlay.State == AnimatedOverlay.EState.Presented)
        {
            // The callback applies requestedState, the latest request, rather than the captured
            // value. For example, a request for false, then one for true before the hide ends,
            // leaves the object active, because the callback calls SetActive(true).
            animatedOverlay.Hide((bool shown, AnimatedOverlay _animatedOverlay) =>
                {
                    if (needToBeActive != gameObject.activeSelf)
                    {
                        gameObject.SetActive(requestedState);
                    }
                }
            );
        }
        else if (needToBeActive != gameObject.activeSelf)
        {
            gameObject.SetActive(needToBeActive);
        }
    }

}
