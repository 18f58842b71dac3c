/*
 * Fills one property row (icon, header and value) from data the caller passes in, using child
 * widgets that Awake finds by name. The icon is shown either as an atlas sprite or as label text,
 * never both. When a tracked state is passed, a coroutine keeps the value text current.
 */
using UnityEngine;
using System.Collections;

public class PropertyLabelController : MonoBehaviour
{
    UISprite iconSprite;
    UILabel iconLabel;
    UILabel headerLabel;
    UILabel valueLabel;

	private void Awake()
	{
        iconLabel = transform.FindChild("FontIcon").GetComponent<UILabel>();
        iconSprite = GetComponentInChildren<UISprite>();
        headerLabel = transform.FindChild("Header").GetComponent<UILabel>();
        valueLabel = transform.FindChild("Value").GetComponent<UILabel>();
    }

    public void SetIconsAtlas(UIAtlas atlas)
    {
        iconSprite.atlas = atlas;
    }

    public void SetDataToUI(string icon, string header, string info, bool useSprite, MelroLor.DungeonObjectState trackedState = null)
    {
        iconLabel.enabled = !useSprite;
        iconSprite.enabled = useSprite;

        if (useSprite)
        {
            // The previous height is kept so that the newly named sprite is rescaled to match it.
            int oldHeight = iconSprite.height;
            iconSprite.spriteName = icon;
            ObjectPopupController.ScaleSprite(iconSprite, oldHeight, true);
            
        }
        else
        {
            iconLabel.text = icon;
        }
        headerLabel.text = header;
        valueLabel.text = info;
        valueLabel.fontSize = 32;

        if (trackedState != null)
        {
            StartCoroutine(updateValueCoroutine(trackedState));
        }
    }

    IEnumerator updateValueCoroutine(MelroLor.DungeonObjectState trackedState)
    {
        while (true)
        {
            if (trackedState != null)
            {
                valueLabel.text = (trackedState as MelroLor.RoomCollectableState).OutputContainer.CurValue.ToString();
            }
            
            // The value text refreshes twice a second for as long as the coroutine runs.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
