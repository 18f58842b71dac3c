/*
 * Plays a one-shot volcano sequence when the object starts. The object rises from below over three
 * seconds while a coroutine jitters it. It then spawns a particle explosion, waits for the
 * particles' duration and adds a tween back down. Control moves through tween finish callbacks:
 * the rise tween calls OnStartAnimationFinished, which stops the shaking and starts EndAnimation,
 * and the descent tween's callback raises OnAnimationFinished. unfoldingTime and pauseTime are set
 * by earlier steps and read by later ones.
 */
using PNet;
using System.Collections;
using UnityEngine;

public class VolcanoController : MonoBehaviour {

    #region LavaReaction visual

    [SerializeField]
    private GameObject explosionPrefab;

    public delegate void OnAnimationFinishedDelegate();

    public OnAnimationFinishedDelegate OnAnimationFinished;

    #endregion LavaReaction visual

    //=========================================
    // Unity Methods
    //=========================================


    private void Start() {
        StartAnimation();
    }

    //=========================================
    // Private Methods
    //=========================================

    #region LavaReaction visual
    private bool isShaking = false;
    private float unfoldingTime = 0f;
    private float pauseTime = 0f;

    private void StartAnimation() {
        isShaking = true;
        unfoldingTime = 3f;
        // The start y is minus twice the local Y scale whatever the current y is (scale 1.5 gives
        // y = -3); x and z are kept.
        Vector3 startPos = new Vector3(transform.localPosition.x, (-transform.localScale.y * 2f), transform.localPosition.z);
        var tweener = gameObject.AddComponent<TweenPosition>();
        tweener.from = startPos;
        // The current resting position is captured as the target before the object is moved to
        // startPos below.
        tweener.to = transform.localPosition;
        tweener.duration = unfoldingTime;
        // The curve starts steep with tangent 2 and ends with zero slope, so the rise slows as it
        // arrives.
        tweener.animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0) });
        tweener.SetOnFinished(OnStartAnimationFinished);

        // This is done after the tween's target is read, so the tween still ends at the original
        // position.
        transform.localPosition = startPos;
        tweener.PlayForward();

        StartCoroutine(Shake());
    }
    //Rumble
    private IEnumerator Shake() {
        float timeStep = 0.05f;
        // With 3 s and 0.05 s steps this gives 60 steps, over which the amplitude fades linearly.
        float totalCount = unfoldingTime/ timeStep;
        float A = 0.4f;
        float count = 0;
        while (isShaking) {
            count++;
            float fading = (totalCount - count) / totalCount;
            float shake = A * fading * Mathf.Sin(Time.time);
            // The integer Random.Range returns -2, -1, 0 or 1, scaled by the fading sine of game
            // time. Offsets are added onto the current position at each step.
            float x = Random.Range(-2, 2) * shake;
            float y = 0;
            float z = Random.Range(-2, 2) * shake;
            transform.localPosition += new Vector3(x, y, z);
            yield return new WaitForSeconds(timeStep);
        }
    }


    private void PlayLavaExplosion() {
        Vector3 offset = new Vector3(0, 2f, 0);
        GameObject go = Instantiate(explosionPrefab) as GameObject;
        Transform goTran = go.transform;
        goTran.parent = transform;
        goTran.localPosition = offset;
        goTran.localScale = Vector3.one;
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        // The explosion's duration is kept so EndAnimation waits for the burst before descending.
        pauseTime = particles.duration;
        particles.Play();
    }

    private IEnumerator EndAnimation() {
        yield return new WaitForSeconds(pauseTime);
        // The object descends to the same y it started from, minus twice its local Y scale.
        Vector3 endPos = new Vector3(transform.localPosition.x, (-transform.localScale.y * 2f), transform.localPosition.z);
        var tweener = gameObject.AddComponent<TweenPosition>();
        tweener.from = transform.localPosition;
        tweener.to = endPos;
        tweener.duration = unfoldingTime;
        tweener.animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0) });
        tweener.SetOnFinished(OnEndAnimationFinished);
    }

    public void OnStartAnimationFinished() {
        PlayLavaExplosion();
        // Clearing the flag ends the Shake loop at its next step.
        isShaking = false;
        StartCoroutine(EndAnimation());
    }

    public void OnEndAnimationFinished() {
        if (OnAnimationFinished != null)
            OnAnimationFinished();
    }


    #endregion LavaReaction visual

}
