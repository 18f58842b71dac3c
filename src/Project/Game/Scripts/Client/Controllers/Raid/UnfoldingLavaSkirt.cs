/*
 * Raises this object from y = -2 times its y scale up to its current local position, over 1.25
 * times the given time, so 2 s becomes 2.5 s.
 */
using UnityEngine;

public class UnfoldingLavaSkirt : MonoBehaviour
{
	public void StartAnimation(float unfoldingTime)
	{
        Vector3 startPosition = new Vector3(transform.localPosition.x, -transform.localScale.y * 2, transform.localPosition.z);

        TweenPosition testTR = gameObject.AddComponent<TweenPosition>();
        testTR.from = startPosition;
        testTR.to = transform.localPosition;
        testTR.duration = unfoldingTime*1.25f;
        testTR.animationCurve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0));

        transform.localPosition = startPosition;
        testTR.PlayForward();       
	}
}
