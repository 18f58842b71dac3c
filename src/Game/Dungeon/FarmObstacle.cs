/*
 * Removable obstacle for which upgrade completion means removal instead of a new level.
 * RemovingCompleted deselects it, cleans up its upgrade UI and destroys its state. The first time,
 * it also disables its particles and collider and starts a coroutine that shrinks the object
 * toward zero over 0.8 s and destroys it when the tween ends. The coroutine plays the detached
 * removal effect half a second in.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class FarmObstacle : FarmDungeonObject {

    [SerializeField]
    private ParticleSystem removeFX;
    [SerializeField]
    private AnimationCurve removeScaleCurve;

    private bool runVisuals = true; 

    /// <summary>
    /// The base upgrade logic is skipped entirely, so completion leads straight to removal.
    /// </summary>
    public override void UpgradeComplete(LastingProcess upgradeProcess) {	
		RemovingCompleted();
	}

    public override void UpgradeFinishNow() {
        // The base call finishes the upgrade and notifies the server before removal begins.
        base.UpgradeFinishNow();
        RemovingCompleted();
    }

    public void RemovingCompleted() {

        if (this.IsSelected) {
            TownManager.Instance.DeselectObject();
        }

        DungeonObjectUpgradeUI obj = this.GetComponentInChildren<DungeonObjectUpgradeUI>();
        if (null != obj) {
            obj.Cleanup();
        }

        this.StateOfObject.Destroy();

        // runVisuals lets the removal visuals run at most once, even if removal is reached from
        // both completion paths.
        if (runVisuals) {

            // removeFX is detached first, so it is not among the child particle systems turned off
            // just below.
            removeFX.transform.parent = null;
            ParticleSystem[] components = GetComponentsInChildren<ParticleSystem>();
            foreach (var c in components) {
                c.gameObject.SetActive(false);
            }

            runVisuals = false;
            this.collider.enabled = false;
            
            Destroy(this.gameObject.GetComponent<RoomSelection>());
            // The existing TweenScale is removed so the coroutine can add a fresh one with its own
            // settings.
            Destroy(this.gameObject.GetComponent<TweenScale>());
            StartCoroutine(this.obstacleDestroyCoroutine());
        }
	}

    private IEnumerator obstacleDestroyCoroutine() {

        yield return new WaitForEndOfFrame();
        removeFX.transform.parent = null;		

        TweenScale ts = this.gameObject.AddComponent<TweenScale>();
        if (null != ts) {
            ts.enabled = false;
            ts.onFinished.Clear();
            ts.animationCurve = this.removeScaleCurve;			    
            ts.style = UITweener.Style.Once;
            ts.from = this.transform.localScale;
            ts.to = new Vector3(0.001f, 0.001f, 0.001f);
            ts.duration = 0.8f;
            // destroyThis removes the GameObject when the shrink ends.
            ts.onFinished.Add(new EventDelegate(this.destroyThis));
            ts.ResetToBeginning();
            ts.enabled = true;
            ts.PlayForward();
        }
        // The removal effect starts 0.5 s into the 0.8 s shrink.
        yield return new WaitForSeconds(0.5f);
        removeFX.gameObject.SetActive(true);
        removeFX.GetComponent<ParticlesSelfDestruct>().enabled = true;
        removeFX.Play();		        
    }

    private void destroyThis() {
        Destroy(this.gameObject);
    }
}
