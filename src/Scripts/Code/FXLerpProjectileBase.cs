/*
 * Moves a projectile in a straight line from where it was launched toward a target that may keep
 * moving. A tween component drives FlyProp from 0 to 1 over the flight time. Launch records the
 * start point and restarts the tween, and each FlyProp write re-reads the target's current
 * position plus VerticalOffset, so the path bends to follow the target. When the tween finishes,
 * EndFlight spawns the hit prefab, runs the callback and destroys the object. LateUpdate aborts
 * instead if the target disappears or the flight outlasts its time limit.
 */
using System;
using UnityEngine;

public class FXLerpProjectileBase : MonoBehaviour
{
    public const float LIFETIME_LIMIT = 10.0f;

    public GameObject OnHitPrefab;
    public GameObject TrackedTarget;
    public float ETA;
    public Vector3 VerticalOffset = Vector3.up * 0.5f;

    private bool flying;
    private float lifetimeTimer;

    private Vector3 startPoint;
    private Vector3 targetPosition { get { return TrackedTarget.transform.position + VerticalOffset; } }

    private TweenFloatProperty lerpTweener;

    /// <summary>
    /// Interpolates between the fixed start point and the live target position, so a value of 0.5
    /// places the projectile halfway along the current line.
    /// </summary>
    public float FlyProp { set { transform.position = Vector3.Lerp(startPoint, targetPosition, value); } }

    public Action OnHitAction;

    public void Awake()
    {
        lerpTweener = gameObject.AddComponent<TweenFloatProperty>();
        lerpTweener.component = this;
        lerpTweener.PropertyName = "FlyProp";
        lerpTweener.from = 0;
        lerpTweener.to = 1;
        lerpTweener.enabled = false;
        lerpTweener.onFinished.Add(new EventDelegate(EndFlight));
    }

    public void Launch(GameObject target, float skillTimeCalculation, Action _OnHitAction)
    {
        flying = true;
        TrackedTarget = target;
        ETA = skillTimeCalculation;
        startPoint = transform.position;
        OnHitAction = _OnHitAction;
        lerpTweener.duration = ETA;
        FXUtils.RestartTweener(lerpTweener);
    }

    private void LateUpdate()
    {
        if(flying)
        {
            if (null != TrackedTarget)
                transform.LookAt(TrackedTarget.transform.position + VerticalOffset, Vector3.up);
            lifetimeTimer += Time.deltaTime;
            // The limit is the smaller of 10 seconds and 1.5 times ETA, so with an ETA of 2 the
            // projectile is aborted after 3 seconds.
            if (null == TrackedTarget || Mathf.Min(LIFETIME_LIMIT, ETA * 1.5f) < lifetimeTimer)
            {
                Abort();
            }
        }
    }

    public void EndFlight()
    {
        if (null != OnHitPrefab)
        {
            // The hit prefab appears at the target's position, raised by the projectile's own
            // world height.
            Instantiate(OnHitPrefab, TrackedTarget.transform.position + Vector3.up * transform.position.y, Quaternion.identity);
        }

        if (null != OnHitAction)
        {
            OnHitAction();
        }
        Destroy(gameObject);
    }

    public void Abort()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }
}
