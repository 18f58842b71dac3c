/*
 * Animates one icon's hop. The float tween tFlight drives JumpProp from its from value to its to
 * value. Each value is mapped through curves to a local x/y offset and to the alpha of movingGO's
 * material, and the icon destroys itself when the tween finishes.
 */
using UnityEngine;

public class CollectResourceEffectsIcon : MonoBehaviour
{
    public TweenFloatProperty tFlight;
    public float jumpDuration;

    public Vector2 yRange;
    public AnimationCurve yOfT;

    public float xRange;
    public float xRand;
    public AnimationCurve xOfT;
    public AnimationCurve aOfT;

    public Transform movingGO;

    /// <summary>
    /// x and y are overwritten on every step, so only z keeps its initial value of 0.
    /// </summary>
    Vector3 newPos = 400f * Vector3.down;
    int colHash = Shader.PropertyToID("_Color");
    Vector4 tint = Vector4.one;

    public float JumpProp
    {
        set
        {
            // Mathf.Lerp clamps its t to 0..1, so curve values outside that range stop at 0 or
            // xRand.
            newPos.x = Mathf.Lerp(0, xRand, xOfT.Evaluate(value));
            newPos.y = Mathf.Lerp(yRange.x, yRange.y, yOfT.Evaluate(value));
            movingGO.localPosition = newPos;
            if (movingGO.renderer != null)
            {
                tint.w = aOfT.Evaluate(value);
                movingGO.renderer.material.SetColor(colHash, tint);
            }
        }
    }

    public void Play(Transform src)
    {
        // The sideways reach is between a third of xRange and all of it, with a random sign. For
        // example, xRange 90 gives 30 to 90 to the left or right.
        xRand = Random.Range(xRange / 3, xRange) * (Random.value < 0.5f ? 1 : -1);

        tFlight.component = this;
        tFlight.PropertyName = "JumpProp";
        tFlight.duration = jumpDuration;
        tFlight.onFinished.Add(new EventDelegate(delegate() {
            Object.Destroy(gameObject);
        }));
        FXUtils.RestartTweener(tFlight);
    }
}
