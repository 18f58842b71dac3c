/*
 * Replaces a UILabel's design-time text with its localized string, using that text as the lookup
 * key. It re-applies the string whenever the locale changes or the strings finish loading, unless
 * localizeOnce is set.
 */
using UnityEngine;
using MelroLor;

[RequireComponent(typeof(UILabel))]
public class UILabelLocalizer : MonoBehaviour {

	[SerializeField] 
	private bool localizeOnce = false;

	private string key;
	private UILabel label;
	[SerializeField] 
    private bool awoken = false;

    public void Awake()
    {
        if (!awoken)
        {
            label = GetComponent<UILabel>();
            key = label.text;

            // With localizeOnce set, a subscription is only needed when strings aren't loaded yet,
            // so the load event can apply the text once.
            if (!localizeOnce || !LocalizedStrings.Instance.Initialized) {
                LocalizedStrings.Instance.OnLocaleChanged += OnLocaleChanged;
            }

            if (LocalizedStrings.Instance.Initialized)
            {
                OnLocaleChanged();
            }

            awoken = true;
        }
    }

    private void OnLocaleChanged()
    {
        label.text = LocalizedStrings.Instance.GetString(key);
        if (localizeOnce) {
            LocalizedStrings.Instance.OnLocaleChanged -= OnLocaleChanged;
        }
	}

	private void OnDestroy()
	{
		if (!localizeOnce || !LocalizedStrings.Instance.Initialized) {
			LocalizedStrings.Instance.OnLocaleChanged -= OnLocaleChanged;
		}
	}
}
