/*
 * While the renderer is enabled, sweeps one material's texture offset. For period seconds after
 * ScrollHighlight resets the timer, the offset grows by Speed scaled by SpeedOfTime; after that it
 * snaps back to InitialUV.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UVScroller : MonoBehaviour
{
    public int MaterialIndex;
    public string TextureName = string.Empty;
    public float period = 1.25f;
    public AnimationCurve SpeedOfTime;

    public Vector2 InitialUV = Vector2.zero;
    public Vector2 Speed = Vector2.zero;

    private Vector2 currentUVOffset = Vector2.zero;
    private float timer = 0.0f;

    public void ScrollHighlight()
    {
        this.currentUVOffset = Vector2.zero;
        this.timer = 0.0f;
    }

    void LateUpdate()
    {
        if (this.renderer.enabled)
        {
            this.timer += Time.deltaTime;

            if (this.timer <= period)
            {
                // With Speed (1, 0), a constant curve of 1 and a period of 1.25, the offset ends
                // near (1.25, 0). The timer starts at 0, so the sweep also plays once at startup.
                this.currentUVOffset += Speed * SpeedOfTime.Evaluate(this.timer / period) * Time.deltaTime;
            }
            else
            {
                this.currentUVOffset = Vector2.zero;
            }
            this.renderer.materials[this.MaterialIndex].SetTextureOffset(this.TextureName, this.InitialUV + this.currentUVOffset);
        }
    }
}
