/*
 * Replaces the text of a widget's label, or the name of its sprite, with the localized string for
 * Key. Localization runs at Start and again on every later enable.
 */
using UnityEngine;
using MelroLor;

[RequireComponent(typeof(UIWidget))]
public class LocalizeComponent : MonoBehaviour {
    public string Key;

    private bool started;

    /// <summary>
    /// OnEnable runs before Start on first activation, so the started flag skips it until Start has
    /// done the first pass.
    /// </summary>
    private void OnEnable () {
        if (started) {
            Localize ();
        }
    }

    void Start () {
        started = true;
        Localize ();
    }

    public void Localize() {
        LocalizedStrings localization = LocalizedStrings.Instance;
        UIWidget widget = GetComponent<UIWidget> ();

        UILabel label = widget as UILabel;
        UISprite sprite = widget as UISprite;

        // When Key is empty, the label's current text becomes the key and is stored, so later
        // passes look up that same original text.
        if (string.IsNullOrEmpty (Key) && label != null) {
            Key = label.text;
        }

        string localString = string.IsNullOrEmpty (Key) ? string.Empty : localization.GetString (Key, LocalizedStrings.ELocale.None);

        if (null != label) {
            UIInput input = NGUITools.FindInParents<UIInput>(label.gameObject);
            // A label that belongs to a UIInput gets the string as the input's default text
            // instead of its live text.
            if (null != input && input.label == label) {
                input.defaultText = localString;
            } else {
                label.text = localString;
            }
        } else if(null != sprite) {
            sprite.spriteName = localString;
            sprite.MakePixelPerfect ();
        }
		
	}
}
