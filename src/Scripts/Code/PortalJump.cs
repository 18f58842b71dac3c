/*
 * Plays a character's jump out of a portal. Awake hides the model's renderers, equipment points
 * and shadow and moves the model to the start point. Play sets the animator flag and starts two
 * coroutines, and Update moves the model along curves for 0.8 seconds before snapping it to the
 * landing point. One coroutine turns the renderers and shadow back on at the end of the frame, and
 * the other fires the portal and landing particles on delays. Two seconds after landing the whole
 * object is destroyed, while Reset clears the timer and animator flag without touching position.
 */
using System.Collections;
using UnityEngine;

public class PortalJump : MonoBehaviour
{
    public const float EffectDuration = 0.8f;

    public Animator PlayerAnimator;
    public GameObject Model;
    [SerializeField]
    private AttachEquipmentWithSetFXController equipmentFXController;
    private Renderer[] itemsRenderers;
    private AttachEquipmentPoint[] equipAttachPoints;
    public GameObject Shadow;

    public Transform FlyingPoint;
    public Transform StartPoint;
    public Transform LandingPoint;
    public AnimationCurve YofT;
    public AnimationCurve DofT;

    public ParticleSystem portalPS;
    public ParticleSystem landingPS;

    public float portalDelay = 0.3f;
    public float landingDelay = 0.7f;
    private bool tweening;
    private float timer;
    private Vector3 newPos;

    public void Awake()
    {
        Model.transform.localPosition = StartPoint.localPosition;
        Shadow.GetComponent<Projector>().enabled = false;
        itemsRenderers = Model.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in itemsRenderers)
        {
            ren.enabled = false;
        }
        equipAttachPoints = Model.GetComponentsInChildren<AttachEquipmentPoint>();
        foreach (AttachEquipmentPoint point in equipAttachPoints)
            point.gameObject.SetActive(false);
    }

    public void Play()
    {
        if (null != equipmentFXController)
            equipmentFXController.HideMarker();

        tweening = true;
        PlayerAnimator.SetBool("PortalJump", true);
        StartCoroutine(particlesCoroutine());
        StartCoroutine(renderersCoroutine());
    }

    public void Update()
    {
        if (tweening)
        {
            // Once the duration has passed, the model snaps to the landing point and destruction
            // is scheduled, and clearing tweening keeps this branch from running again.
            if (timer >= EffectDuration)
            {
                tweening = false;

                Model.transform.localRotation = Quaternion.identity;
                Model.transform.position = LandingPoint.position;
                // The shadow stays 2 units above the model, as it does during flight.
                Shadow.transform.position = LandingPoint.position + Vector3.up * 2f;
                PlayerAnimator.SetBool("PortalJump", false);
                StartCoroutine(selfDestructCoroutine());
            }
            else
            {

                // Normalized time from 0 to 1, so at a timer of 0.4 dTimeScale is 0.5.
                float dTimeScale = Mathf.Clamp01(timer / EffectDuration);
                // A curve value of 0 keeps the full start offset and 1 brings the offset to zero.
                // X and Z share the single offset computed below.
                float yoffset = Mathf.Lerp(StartPoint.localPosition.x, 0f, YofT.Evaluate(dTimeScale));
                float XZoffset = Mathf.Lerp(StartPoint.localPosition.x, 0f, DofT.Evaluate(dTimeScale));
                newPos = new Vector3(XZoffset, yoffset, XZoffset);
                FlyingPoint.localPosition = newPos;

                Model.transform.position = FlyingPoint.transform.position;
                Shadow.transform.position = FlyingPoint.transform.position + Vector3.up * 2f;

                timer += Time.deltaTime;
            }
        }
    }

    public void Reset()
    {
        tweening = false;
        timer = 0;
        Model.transform.localRotation = Quaternion.identity;
        PlayerAnimator.SetBool("PortalJump", false);
    }

    IEnumerator particlesCoroutine()
    {
        yield return new WaitForSeconds(portalDelay);
        portalPS.Play();
        // Unparenting keeps the portal particles alive after this object is destroyed on landing,
        // and their ParticlesSelfDestruct is enabled from here on.
        portalPS.transform.parent = null;
        portalPS.GetComponent<ParticlesSelfDestruct>().enabled = true;
        // The delays add up from Play: with the defaults, the landing particles start at 0.3 + 0.7
        // = 1.0 seconds and the marker check runs at 1.3 seconds.
        yield return new WaitForSeconds(landingDelay);
        landingPS.Play();

        yield return new WaitForSeconds(portalDelay);
        if (null != equipmentFXController && equipmentFXController.ShowMarker())
            Shadow.GetComponent<Projector>().enabled = false;
    }

    IEnumerator selfDestructCoroutine()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    IEnumerator renderersCoroutine()
    {
        // Renderers, the shadow and the equipment points come back only at the end of the frame in
        // which Play ran.
        yield return new WaitForEndOfFrame();
        Shadow.GetComponent<Projector>().enabled = true;
        foreach (Renderer r in itemsRenderers)
        {
            r.enabled = true;
        }
        foreach (AttachEquipmentPoint p in equipAttachPoints)
            p.gameObject.SetActive(true);
    }
}
