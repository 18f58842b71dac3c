/*
 * Plays the box shown over a building while it upgrades. Show fades the box in and drops it into
 * place with a sound, or snaps it opaque when forced, then sets the animator's Upgrading flag and
 * starts the idle particles. Hide clears the flag, stops those particles and plays the finish
 * burst. OnUpgradeFinished fades the box out and, once that tween ends, disables the animator and
 * renderers; opacity reaches every child material through BoxColorAlpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeBoxController : MonoBehaviour
{
    private const string UPGRADING = "Upgrading";

    int upgradingHash;

    Animator boxAnimator;
    TweenFloatProperty floatTweener;
    TweenPosition positionTweener;
    Renderer[] renderers;
    List<Material> materials = new List<Material>();

    [SerializeField]
    private ParticleSystem psIdlePerimeter;
    [SerializeField]
    private ParticleSystem psIdleCenter;
    [SerializeField]
    private ParticleSystem psFinished;


    private void Awake()
    {
        boxAnimator = GetComponent<Animator>();
        floatTweener = GetComponent<TweenFloatProperty>();
        positionTweener = GetComponent<TweenPosition>();

        //fill animation hashes
        upgradingHash = Animator.StringToHash(UPGRADING);

        // Includes inactive children; renderer.materials hands back per-renderer material
        // instances, so alpha changes here do not touch shared assets.
        renderers = GetComponentsInChildren<Renderer>(true);
        foreach (var renderer in renderers)
        {
            materials.AddRange(renderer.materials);
        }

        //Tween Position
        floatTweener.component = this;
        // The tweener sets this property by name, so renaming BoxColorAlpha breaks the fade.
        floatTweener.PropertyName = "BoxColorAlpha";
        // The box falls from 40 units above its resting position down to zero.
        positionTweener.from = new Vector3(0, 40f, 0);
        positionTweener.to = Vector3.zero;

        Visible = false;
    }

    public bool Visible
    {
        // Only toggles renderers; alpha is left as it was.
        set
        {
            foreach (var renderer in renderers)
                renderer.enabled = value;
        }
    }

    Color boxColor = Color.white;
    public float BoxColorAlpha
    {
        get { return boxColor.a; }
        set
        {
            boxColor.a = value;
            foreach (var mat in materials)
            {
                mat.color = boxColor;
            }
        }
    }

    public void Show(bool force = false)
    {
        boxAnimator.enabled = true;
        Visible = true;

        if (force)
        {
            BoxColorAlpha = 1.0f;
        }
        else
        {
            floatTweener.duration = 0.2f;
            floatTweener.delay = 0.0f;
            floatTweener.enabled = true;
            floatTweener.Play();
            // Clearing right after Play drops any hide callback left by OnUpgradeFinished, so it
            // cannot hide a box that is being shown again.
            floatTweener.onFinished.Clear();

            positionTweener.enabled = true;
            positionTweener.ResetToBeginning();
            positionTweener.PlayForward();

            SoundManager.Instance.PlaySound("Farm/BuildUpgradeShred/building_upgrade_start_box_folling_down", 0f, gameObject, false, 0f);
        }

        boxAnimator.SetBool(upgradingHash, true);

        if (psIdleCenter != null)
        {
            psIdleCenter.Play();
        }
        if (psIdlePerimeter != null)
        {
            psIdlePerimeter.Play();
        }
    }

    public void Hide(bool force = false)
    {
        // Without force the box stays visible here; fading it out is left to OnUpgradeFinished.
        if (force)
        {
            BoxColorAlpha = 0f;
        }

        if (psFinished != null)
        {
            psFinished.Play();
        }
        if (psIdlePerimeter != null)
        {
            psIdlePerimeter.Stop();
        }
        if (psIdleCenter != null)
        {
            psIdleCenter.Stop();
        }

        boxAnimator.SetBool(upgradingHash, false);
    }

    public void OnUpgradeFinished()
    {
        //only play if it is visible
        if (BoxColorAlpha != 0f)
        {
            floatTweener.duration = 3.5f;
            floatTweener.delay = 0.5f;
            floatTweener.enabled = true;
            // Play(false) runs the alpha tween in reverse, fading out over 3.5 s after a 0.5 s
            // delay; the callback then turns off the animator and renderers.
            floatTweener.Play(false);
            floatTweener.onFinished.Clear(); 
            floatTweener.onFinished.Add(new EventDelegate(delegate()
            {
                boxAnimator.enabled = false;
                Visible = false;
            }));
        }
    }
}
