/*
 * Points an arrow at a scene control and passes clicks on it to a callback. Start resolves the
 * control by ControlName if Control is unset. When BlockOtherControls is set, Start lifts the
 * control's widgets above the highlighter and enables the blocking collider. resetControlPosition
 * undoes this on Hide or on destruction.
 */
using System;
using static UIWidgetDepthExtension;
using UnityEngine;

public class TutorialUIHighlighter : MonoBehaviour
{
    public const string ARROW_SNAP_POINT = "TutorialArrowPoint";

    [SerializeField]
    private UISprite arrowSprite;

    public GameObject Control;
    public GameObject ClickableControl;

    public string ControlName = string.Empty;

    public bool ShouldCloseAfterClick = true;

    public bool BlockOtherControls;

    public Action OnButtonClick;

    /// <summary>
    /// Added to every widget of the control when blocking, and subtracted again on reset.
    /// </summary>
    private int depthOffset = 100000;

    private Collider blocker;
    
    void Awake()
    {
        arrowSprite.gameObject.SetActive(false);
        blocker = GetComponentInChildren<Collider>();
    }

	void Start()
	{
        if (Control == null)
        {
            Control = GameObject.Find(ControlName);
        }
        
        if (Control != null)
        {
            //move popup above highlighted control
            int depth = arrowSprite.depth - 1;

            if (BlockOtherControls)
            {
                UIWidget[] widgets = Control.GetComponentsInChildren<UIWidget>(true);
                if (widgets.Length == 0)
                {
                    Debug.LogError(Control + " has not widget component", Control);
                }
                else
                {
                    foreach (var w in widgets)
                    {
                        w.depth += depthOffset;
                        depth = Math.Max(w.depth, depth);
                    }
                }
            }


            // The child collider catches clicks outside the highlighted control only while
            // blocking.
            blocker.enabled = BlockOtherControls;

            UIEventListener.Get(ClickableControl).onClick += onButtonClick;

            SetupArrow(depth + 1);
        }
        else
        {
            Debug.LogError(string.Format("Control '{0}' - not found", ControlName), this);
        }
    }

    private void SetupArrow(int depth)
    {
        var pnt = Control.transform.FindChild(ARROW_SNAP_POINT);
        
        if (pnt != null)
        {
            arrowSprite.gameObject.SetActive(true);

            // Parented to the control's snap point so the arrow follows the control, and reset
            // moves it back under this object.
            arrowSprite.transform.parent = pnt;
            arrowSprite.depth = depth;

            //force arrow to point down
            arrowSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            Debug.LogError(string.Format("Arrow snap point in {0} - not found", Control), Control);
        }
    }

    public void Hide()
    {
        resetControlPosition();

        GameObject.FindObjectOfType<UIStackManager>().HideWindow(gameObject, null);
    }

    private void resetControlPosition()
    {
        //move button to base position
        if (Control != null)
        {
            UIEventListener.Get(ClickableControl).onClick -= onButtonClick;
            
            if (BlockOtherControls)
            {
                UIWidget[] widgets = Control.GetComponentsInChildren<UIWidget>(true);

                foreach (var w in widgets)
                {
                    w.depth -= depthOffset;
                }
            }
            // Clearing Control makes a second reset, such as Hide followed by OnDestroy, skip the
            // depth change, so the offset is removed only once.
            Control = null;
            ClickableControl = null;
        }

        if (arrowSprite != null)
        {
            arrowSprite.gameObject.SetActive(false);
            arrowSprite.transform.parent = transform;
        }
    }

    void onButtonClick(GameObject go)
    {
        // Hides before calling the callback, so the control's depths are already restored when
        // OnButtonClick runs.
        if (ShouldCloseAfterClick)
        {
            Hide();
        }

        if (OnButtonClick != null)
        {
            OnButtonClick();
        }
    }

    void OnDestroy()
    {
        resetControlPosition();
    }
}
