/*
 * Shows a tutorial message bubble that can carry tap-to-continue text, an action button, a text
 * input with a confirm button, and a screen shade. Callers set the text and callbacks and choose
 * which controls are visible. Start then fixes the label layout for whichever control is showing
 * and wires up the clicks. Each click callback fires at most once: it is cleared after use and
 * ignored until BlockTime seconds have passed since Start.
 */
using System;
using static UIWidgetDepthExtension;
using UnityEngine;

public class TutorialMessagePopup : MonoBehaviour 
{
	[SerializeField]
	private UILabel messageLabel;

    [SerializeField]
    private UIInput textInput;

    [SerializeField]
    private UILabel tapToContinueLabel;

    [SerializeField]
    private UIButton actionButton;

    [SerializeField]
    private UIButton confirmButton;

    [SerializeField]
    private UISprite screenShade;

    private Transform messageBubble;

    private TypewriterEffect typewriterEffect;


    public string MessageText
    {
        get { return messageLabel.text; }
		set
        {
            messageLabel.text = value;
        }
    }

    /// <summary>
    /// Shows the shade and enables this object's BoxCollider together, so a modal popup also
    /// catches taps behind it. A BoxCollider must be present on this object.
    /// </summary>
    public bool Modal
    {
        get { return screenShade.gameObject.activeSelf; }
        set
        {
            screenShade.gameObject.SetActive(value);
            GetComponent<BoxCollider>().enabled = value;
        }
    }

    public string InputText
    {
        get { return textInput.value; }
    }

    public Action OnButtonClick;
    public Action OnPopupClick;

    /// <summary>
    /// Called with the popup and the current text on every change to the input.
    /// </summary>
    public Action<TutorialMessagePopup, string> OnInputTextChanged;

    /// <summary>
    /// Seconds after Start during which clicks are ignored. With BlockTime 1 and Start at 10s, a
    /// tap at 10.5s does nothing and a tap at 11.2s fires.
    /// </summary>
    public float BlockTime;

	/// <summary>
	/// Showing the input hides the action button, while hiding the input leaves the action button
	/// as it is.
	/// </summary>
	public void EnableTextInput(bool enable)
    {
        textInput.transform.parent.gameObject.SetActive(enable);

        if (enable)
        {
            actionButton.gameObject.SetActive(false);
        }
    }

	public void EnableConfirmButton(bool enable)
    {
        confirmButton.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The action button and the input and confirm pair are treated as alternatives, so enabling
    /// the button hides both.
    /// </summary>
    public void EnableActionButton(bool enable)
    {
        actionButton.gameObject.SetActive(enable);
        
        if (enable)
        {
            textInput.gameObject.SetActive(false);
            confirmButton.gameObject.SetActive(false);
        }
    }

    public void SetActionButtonText(string text, string spriteName = null)
    {
        actionButton.transform.FindChild("Label").GetComponent<UILabel>().text = text;
        if (!String.IsNullOrEmpty(spriteName))
        {
            actionButton.normalSprite = spriteName;
        }
    }

    public void BubbleOffset(Vector2 offset)
    {
        messageBubble.transform.localPosition += new Vector3(offset.x, offset.y, 0);
    }

    public void ShowTapToContinue()
    {
        tapToContinueLabel.gameObject.SetActive(true);
    }

    void Awake()
    {
        actionButton.gameObject.SetActive(false);
        typewriterEffect = messageLabel.GetComponent<TypewriterEffect>();

        // messageBubble is found only here, so BubbleOffset needs Awake to have run and this child
        // path to exist.
        messageBubble = transform.Find("CharacterSpriteContainer/MessageSprite");
    }

    /// <summary>
    /// Picks the label's bottom offset from the first visible control, checked in this order:
    /// tap-to-continue, action button, input container, then none. It runs once from Start, so
    /// visibility changes made later do not move the label.
    /// </summary>
    void Layout()
    {
        if (tapToContinueLabel.gameObject.activeSelf)
        {
            messageLabel.bottomAnchor.absolute = 177;
        }
        else if (actionButton.gameObject.activeSelf)
        {
            messageLabel.bottomAnchor.absolute = 163;
        }
        else if (textInput.transform.parent.gameObject.activeSelf)
        {
            messageLabel.bottomAnchor.absolute = 237;
        }
        else
        {
            messageLabel.bottomAnchor.absolute = 127;
        }
    }

    void Start()
    {
        Layout();
        
        // Every handler below measures its click delay from this moment.
        var currentTime = Time.time;
        UIEventListener.Get(gameObject).onClick += delegate(GameObject go)
        {
            // A tap while the text is still typing only completes the text, and the popup callback
            // needs a further tap.
            if (typewriterEffect != null && typewriterEffect.isActive)
            {
                typewriterEffect.Finish();
            }
            else if (OnPopupClick != null && (Time.time - currentTime > BlockTime))
            {
                OnPopupClick();
                OnPopupClick = null;
            }
        };

        // The action button, the confirm button and submit all share OnButtonClick, so whichever
        // fires first uses it up and the others then do nothing.
        UIEventListener.Get(actionButton.gameObject).onClick += delegate(GameObject go)
        {
            if (OnButtonClick != null && (Time.time - currentTime > BlockTime))
            {
                OnButtonClick();
                OnButtonClick = null;
            }
        };

        UIEventListener.Get(confirmButton.gameObject).onClick += delegate(GameObject go)
        {
            if (OnButtonClick != null && (Time.time - currentTime > BlockTime))
            {
                OnButtonClick();
                OnButtonClick = null;
            }
        };

        textInput.onChange.Add(new EventDelegate(delegate()
        {
            if (OnInputTextChanged != null)
            {
                OnInputTextChanged(this, textInput.value);
            }
        }));

        textInput.onSubmit.Add(new EventDelegate(delegate()
        {
            // Submitting text counts as a confirm only while the confirm button is shown.
            if (confirmButton.gameObject.activeSelf)
            {
                if (OnButtonClick != null && (Time.time - currentTime > BlockTime))
                {
                    OnButtonClick();
                    OnButtonClick = null;
                }
            }
        }));
    }
}
