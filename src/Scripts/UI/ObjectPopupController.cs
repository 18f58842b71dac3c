using UnityEngine;

// Base of the object popups (object info, card info, hero level-up). The popup prefab holds the shared
// ObjectPopupTemplate (placed under "UpgradePopupTemplateSpawner"); Start finds it and lets the subclass fill it
// in InitAndRepositionItems, whose base wires the close button and re-sorts the overlays' depths.
public class ObjectPopupController : MonoBehaviour
{
    [SerializeField]
    protected GameObject objectIconBig;
    [SerializeField]
    protected UIAtlas roomIconsAtlas;
    [SerializeField]
    protected UIAtlas monsterIconsAtlas;
    [SerializeField]
    protected UIAtlas skillIconsAtlas;

    protected ObjectPopupTemplate popupTemplate;
    protected UIStackManager uiManager;

    protected virtual void Start()
    {
        uiManager = UIStackManager.Instance;
        popupTemplate = GetComponentInChildren<ObjectPopupTemplate>();
        InitAndRepositionItems();
    }

    protected virtual void InitAndRepositionItems()
    {
        Transform closeButton = popupTemplate.transform.FindChild("CloseButton");
        UIEventListener.Get(closeButton.gameObject).onClick += (GameObject go) => uiManager.HideWindow(gameObject);
        uiManager.AlignOverlays();
    }

    // A value and what it becomes, as the "..._upgraded" strings show it: "100 (+20)".
    protected string ComposeInfoString(int cur, int next)
    {
        return string.Format("{0} (+{1})", cur, next - cur);
    }

    // Sizes the sprite to its atlas sprite's aspect ratio: fitted into a size x size box, or, with keepHeight,
    // size high and as wide as the ratio gives.
    public static void ScaleSprite(UISprite sprite, int size, bool keepHeight = false)
    {
        UISpriteData data = sprite.GetAtlasSprite();
        if (null == data || data.width <= 0 || data.height <= 0)
        {
            return;
        }

        float aspect = (float)data.width / data.height;
        int width = size;
        int height = size;
        if (keepHeight || data.height >= data.width)
        {
            width = Mathf.RoundToInt(size * aspect);
        }
        else
        {
            height = Mathf.RoundToInt(size / aspect);
        }

        sprite.aspectRatio = aspect;
        sprite.width = width;
        sprite.height = height;
    }
}
