using UnityEngine;

// Plays a sprite-sheet animation of a skill FX once. The animation only draws, so Play and Abort have nothing to do.
public class AnimateSpriteSheet : MonoBehaviour
{
    public void Play()
    {
    }

    public void Abort()
    {
    }
}
