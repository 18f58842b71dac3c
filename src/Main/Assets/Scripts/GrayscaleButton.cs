using UnityEngine;

// A button that turns gray when disabled: besides the state sprite of UIButton, its GrayscaleSprites
// (its own and its children's) take the grayscale look. Setting isEnabled again refreshes them after a sprite change.
public class GrayscaleButton : UIButton
{
    public override bool isEnabled
    {
        get { return base.isEnabled; }
        set
        {
            base.isEnabled = value;
            foreach (GrayscaleSprite sprite in GetComponentsInChildren<GrayscaleSprite>(true))
            {
                sprite.IsEnabled = value;
            }
        }
    }
}
