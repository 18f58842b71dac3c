/*
 * Sets the child Animator's IdleType each frame to 1, except that about every four seconds it has
 * a fancyIdleProbability chance of setting a random value from 2 to fancyIdleClipsNumber + 1 for
 * that single frame.
 */
using UnityEngine;

public class IdleRandomizer : MonoBehaviour {

    [SerializeField]
    private float fancyIdleProbability = 0.5f;
    [SerializeField]
    private int fancyIdleClipsNumber;

    private Animator animator;
    private float timer;
    private int idleType;

    public void Awake() {
        this.animator = this.GetComponentInChildren<Animator>();
    }

    public void Update() {
        this.idleType = 1;
        this.timer += Time.deltaTime;

        if (this.timer > 4f) {
            this.timer = 0f;

            if (Random.Range(0f, 1f) < this.fancyIdleProbability) {
                // The integer Random.Range excludes its upper bound, so with 3 clips this picks 2,
                // 3 or 4.
                this.idleType = Random.Range(2, fancyIdleClipsNumber + 2);
            }
        }

        this.animator.SetInteger("IdleType", this.idleType);
    }
}
