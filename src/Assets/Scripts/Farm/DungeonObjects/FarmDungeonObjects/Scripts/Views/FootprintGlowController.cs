/*
 * Animates a single rim-power value for one component in the scene. Activating tweens RimPower
 * from its current value to 1.2 over one second, shaped by AlphaOfTime, and when that rise ends it
 * starts a ping-pong pulse toward 0.75. Deactivating stops the pulse and tweens back to 0. Both
 * tweeners write the same RimPower property by name. ActiveState uses the rim tweener that
 * Initialize creates, so Instance, which calls Initialize, has to be read before the setter is
 * used.
 */
using UnityEngine;
using MelroLor;

public class FootprintGlowController : MonoBehaviour
{
    private static FootprintGlowController instance;

    public AnimationCurve AlphaOfTime;

    private TweenFloatProperty rimPowerTweener;
    private TweenFloatProperty pulseTweener;

    public static FootprintGlowController Instance
    {
        get
        {
            // Only the first access searches the scene and calls Initialize, so only one rim
            // tweener gets added; later reads return the cached component.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(FootprintGlowController)) as FootprintGlowController;
                instance.Initialize();
            }
            return instance;
        }
    }

    public void Initialize()
    {
        rimPowerTweener = this.gameObject.AddComponent<TweenFloatProperty>();
        rimPowerTweener.component = this;
        rimPowerTweener.PropertyName = "RimPower";
        rimPowerTweener.duration = 1f;
        // The curve shapes both the rise and the fall; the pulse tweener gets no curve.
        rimPowerTweener.animationCurve = AlphaOfTime;
        rimPowerTweener.enabled = false;
    }

    public bool ActiveState
    {
        set
        {
            if (value)
            {
                // Clearing first stops callbacks from earlier activations from piling up. The
                // startPulsing callback added after PlayForward then fires once this rise
                // finishes.
                rimPowerTweener.onFinished.Clear();
                // The tween starts from the current value, so reactivating halfway through a fade
                // at 0.4 rises from 0.4 to 1.2 instead of jumping.
                rimPowerTweener.from = RimPower;
                rimPowerTweener.to = 1.2f;
                rimPowerTweener.ResetToBeginning();
                rimPowerTweener.enabled = true;
                rimPowerTweener.PlayForward();
                rimPowerTweener.onFinished.Add(new EventDelegate(startPulsing));
            }
            else
            {
                // The pulse tweener only exists after a rise has finished at least once.
                if (null != pulseTweener)
                {
                    pulseTweener.enabled = false;
                }
                // Removing startPulsing here keeps a fade-out from starting the pulse when it
                // ends.
                rimPowerTweener.onFinished.Clear();
                rimPowerTweener.from = RimPower;
                rimPowerTweener.to = 0f;
                rimPowerTweener.ResetToBeginning();
                rimPowerTweener.enabled = true;
                rimPowerTweener.PlayForward();
            }
        }
    }

    private void startPulsing()
    {
        if (null == pulseTweener)
        {
            pulseTweener = this.gameObject.AddComponent<TweenFloatProperty>();
            pulseTweener.component = this;
            pulseTweener.PropertyName = "RimPower";
            pulseTweener.duration = 1.1f;
            pulseTweener.style = UITweener.Style.PingPong;
            pulseTweener.enabled = false;
        }

        // A pulse that is already running is left alone. Otherwise it swings from the current
        // value (1.2 after a full rise) to 0.75 and back, with 1.1 s per leg.
        if (!pulseTweener.enabled)
        {
            pulseTweener.from = RimPower;
            pulseTweener.to = 0.75f;
            pulseTweener.ResetToBeginning();
            pulseTweener.enabled = true;
            pulseTweener.PlayForward();
        }
    }

    /// <summary>
    /// Plain storage that the tweeners read and write through the property name "RimPower".
    /// </summary>
    public float RimPower
    {
        get; set;
    }
}
