using UnityEngine;

// A sprite with a grayscale look for disabled items (store and build cards). The look is only this flag,
// as sprites are not drawn here.
public class GrayscaleSprite : UISprite
{
    [SerializeField]
    private bool isEnabled = true;

    // false shows the sprite in grayscale
    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }
}
