using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loading screen shown with a tip while the game starts (ApplicationManager) and hidden, as TransitionScreen
/// is, once the farm is loaded (FarmClient) or the connection failed.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    private static LoadingScreen staticInstance = null;

    public event Action OnHide;

    private bool hiding = false;

    private UILabel tipLabel;

    void Awake()
    {
        DontDestroyOnLoad(this);
        tipLabel = MelroLor.TransformUtils.FindChildWithName(transform, "TipLabel").GetComponent<UILabel>();
    }

    public static void ShowAtStart(string tip)
    {
        if (null == staticInstance)
        {
            staticInstance = (Instantiate(Resources.Load("Prefabs/UI/Loading/LoadingScreen")) as GameObject).GetComponentInChildren<LoadingScreen>();
        }
        staticInstance.tipLabel.text = tip;
    }

    /// <summary>
    /// Hide the loading screen; onHidden runs once it is hidden (at once when none is shown).
    /// </summary>
    public static void Hide(Action onHidden = null)
    {
        if (null == staticInstance)
        {
            if (null != onHidden)
            {
                onHidden();
            }
            return;
        }

        staticInstance.OnHide += onHidden;
        if (!staticInstance.hiding)
        {
            staticInstance.hiding = true;
            staticInstance.StartCoroutine(staticInstance.HideAndDestroy());
        }
    }

    private IEnumerator HideAndDestroy()
    {
        animation.Play("Hide");
        yield return new WaitForSeconds(animation["Hide"].length);

        staticInstance = null;
        if (OnHide != null)
        {
            OnHide();
        }
        Destroy(gameObject);
    }
}
