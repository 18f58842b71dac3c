using UnityEngine;

// Tweens the "_Shininess" float of the materials of the object's renderers from -> to (the selection glow of a room).
public class TweenShaderShininess : UITweener
{
    public float from;
    public float to = 1f;

    static readonly int shininessId = Shader.PropertyToID("_Shininess");

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float value = Mathf.Lerp(from, to, factor);
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.material.SetFloat(shininessId, value);
        }
    }
}
