/*
 * Animates an icon along a path in world space. JumpProp, driven by the tFlight tween, lerps
 * movingGO's world position from begin to end with separate x and y curves. It also applies a
 * uniform scale curve and writes one alpha curve to both a renderer material and an NGUI sprite.
 * The object destroys itself when the tween ends.
 */
using UnityEngine;

public class CollectResourceEffectsIconScreenSpace : MonoBehaviour
{
    public TweenFloatProperty tFlight;
    public float jumpDuration;

    public Vector2 begin;
    public Vector2 end;

    public AnimationCurve yOfT;
    public AnimationCurve xOfT;
    public AnimationCurve sOfT;
    public AnimationCurve aOfT;
    public Transform movingGO;

    Transform srcPoint;

    int colHash = Shader.PropertyToID("_Color");
    Vector4 tint = Vector4.one;

    public float JumpProp
    {
        set
        {
            // The position is absolute world space with z forced to 0, unlike the local offset
            // used by the non-screen-space icon.
            Vector3 pos = Vector3.zero;
            pos.x = Mathf.Lerp(begin.x, end.x, xOfT.Evaluate(value));
            pos.y = Mathf.Lerp(begin.y, end.y, yOfT.Evaluate(value));
            movingGO.position = pos;

            // One curve value is used for all three axes, so the icon scales without distortion.
            float s = sOfT.Evaluate(value);
            movingGO.localScale = new Vector3(s, s, s);

            if (movingGO.renderer != null)
            {
                tint.w = aOfT.Evaluate(value);
                movingGO.renderer.material.SetColor(colHash, tint);
            }

            // Alpha is also pushed to a UISprite, which covers NGUI widgets that have no renderer.
            // The sprite is looked up again on every tween step.
            UISprite sprite = movingGO.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.alpha = aOfT.Evaluate(value);
            }
        }
    }

    /// <summary>
    /// begin and end are read on every step, so they must hold the wanted path before the tween
    /// runs.
    /// </summary>
    public void Play()
    {
        tFlight.component = this;
        tFlight.PropertyName = "JumpProp";
        tFlight.duration = jumpDuration;
        tFlight.onFinished.Add(new EventDelegate(delegate()
        {
            Object.Destroy(gameObject);
        }));
        FXUtils.RestartTweener(tFlight);
    }
}
