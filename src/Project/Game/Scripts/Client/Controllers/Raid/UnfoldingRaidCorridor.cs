/*
 * Unfolds a corridor by raising each child tile from below in sibling order, one every 0.1 s, each
 * over 0.5 s. Only the last tile's tween calls OnAnimationFinished, which invokes the stored
 * callback. It then replays the TweenPosition on each tile's first child with a random delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class UnfoldingRaidCorridor : MonoBehaviour
{
    private Action animationFinishedCallback;

    private float unfoldingTime;

    const float ISLAND_HEIGHT = 5f;

    private RaidCorridorComponent corridorComponent;

	public IEnumerator StartAnimation (Action finishCallback)
	{
        unfoldingTime = 0.5f;
		animationFinishedCallback = finishCallback;

		int i = 0;
		// The child count is read once, so tiles added later are not animated. With 5 tiles the
		// last starts at 0.4 s and finishes at 0.9 s.
		int n = transform.childCount;

		while ( i < n )
		{
			Transform tileTransform = transform.GetChild(i);
			AnimateTile(tileTransform.gameObject, i == n - 1);
			yield return new WaitForSeconds(0.1f);
			++i;
		}
	}

    private void AnimateTile(GameObject tile, bool isLastTile)
	{
        // The start depth is the first child's y scale times ISLAND_HEIGHT below zero.
        Vector3 startPosition = new Vector3(tile.transform.localPosition.x, -tile.transform.GetChild(0).localScale.y*ISLAND_HEIGHT, tile.transform.localPosition.z);

        TweenPosition testTR = tile.AddComponent<TweenPosition>();
        testTR.from = startPosition;
        testTR.to = tile.transform.localPosition;
        testTR.duration = unfoldingTime;
        testTR.animationCurve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0));

        tile.transform.localPosition = startPosition;

        if (isLastTile)
        {
            testTR.SetOnFinished(OnAnimationFinished);
        }

        tile.SetActive(true);
        testTR.PlayForward(); 
	}

	public void OnAnimationFinished ()
	{
		// A null callback also skips the replay, which needs a TweenPosition on each tile's first
		// child.
		if (animationFinishedCallback != null)
        {
            animationFinishedCallback();

			foreach ( Transform child in transform )
			{
				TweenPosition tr = child.GetChild(0).GetComponent<TweenPosition>();
                tr.delay = UnityEngine.Random.Range(0.3f, 1.8f);
				tr.ResetToBeginning();
                tr.PlayForward();
			}
		}
	}
}
