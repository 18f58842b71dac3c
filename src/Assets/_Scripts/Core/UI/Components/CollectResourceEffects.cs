/*
 * Plays a resource-collection burst for XP or Paint. It sets the amount label, recolours the
 * label's fade tweeners and the particle start colour for that type, and starts the particles. It
 * then shows and hides the label overlay and destroys the whole effect when the hide ends. After
 * launchDelay it spawns nOfIcons flying icons as children of the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class CollectResourceEffects : MonoBehaviour {
    public GameObject goldPrefab;
    public GameObject essencePrefab;
    public ParticleSystem collectPS;
    public UILabel amountLabel;
    public AnimatedOverlay labelAnimation;
    
    public Color32 PaperOpaque = Color.white;
	public Color32 PaperTransp = Color.white;

    public Color32 PaintOpaque = Color.white;
	public Color32 PaintTransp = Color.white;

    public int nOfIcons = 3;
    public float launchDelay = 0.2f;

    public void PlayEffects(EResourceType resourceType, int amount, GameObject originRoom)
    {
        amountLabel.text = amount.ToString();

        // A tweener in tweenGroup 1 is taken as the fade-in and any other group as the fade-out.
        // If several share a role, the last one found wins.
        TweenColor[] tweeners = GetComponentsInChildren<TweenColor>();
        
        TweenColor fadeIn = null, fadeOut = null;
        foreach(var t in tweeners)
        {
            if(t.tweenGroup == 1)
                fadeIn = t;
            else
                fadeOut = t;
        }

        // Only XP and Paint are handled. Any other type returns here, before the label animation,
        // particles or icons start.
        if(resourceType == EResourceType.XP)
        {
            fadeIn.from = PaperTransp;
            fadeIn.to = PaperOpaque;

            fadeOut.from = PaperOpaque;
            fadeOut.to = PaperTransp;

            collectPS.startColor = PaperOpaque;
        }
        else if(resourceType == EResourceType.Paint)
        {
            fadeIn.from = PaintTransp;
            fadeIn.to = PaintOpaque;

            fadeOut.from = PaintOpaque;
            fadeOut.to = PaintTransp;

            collectPS.startColor = PaintOpaque;
        }
        else return;

        // Because the icons are parented under this object, destroying it after the hide also
        // removes any icons still in flight.
        labelAnimation.Show(delegate(bool shown_1, AnimatedOverlay animatedOverlay_1) {
            animatedOverlay_1.Hide(delegate(bool shown_2, AnimatedOverlay _animatedOverlay_2) {
                DestroyObject(gameObject);
            });
        });

        collectPS.Play();

        StartCoroutine(fxCoroutine(resourceType, originRoom));
    }

    IEnumerator fxCoroutine(EResourceType resourceType, GameObject originRoom)
    {
        yield return new WaitForSeconds(launchDelay);

        for(int i=0; i<nOfIcons; i++)
        {
            // XP spawns goldPrefab; anything else that gets this far (Paint) spawns essencePrefab.
            GameObject iconGO = (resourceType==EResourceType.XP ? 
                Instantiate(goldPrefab, transform.position, Quaternion.identity) :
                Instantiate(essencePrefab, transform.position, Quaternion.identity)
            )as GameObject;

            CollectResourceEffectsIcon icon = iconGO.GetComponent<CollectResourceEffectsIcon>();
            // Each icon is reparented and then reset to zero local position and unit scale, so
            // every icon starts at the effect's origin at its own size.
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
            icon.Play(originRoom.transform);
        }

        UIStackManager.Instance.AlignOverlays();
    }
}
