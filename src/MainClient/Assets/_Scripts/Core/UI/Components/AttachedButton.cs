/*
 * Provides a button overlay that follows a room object. Awake caches components, hides the
 * background, forwards presses to Pressed and deactivates the object. Init moves it under the
 * overlays root, makes OffsetScaler follow the room model, and picks the sprite, label and size
 * from the object type. UpdateObjectWithOverlay is then called repeatedly to tint, enable, and
 * show or hide the button through AnimatedOverlay.
 */
using UnityEngine;
using MelroLor;
using static UIWidgetDepthExtension;

[RequireComponent(typeof(AnimatedOverlay))]
public class AttachedButton : MonoBehaviour
{
    /// <summary>
    /// The empty default handler lets Pressed be raised without a null check, even when nothing
    /// subscribes.
    /// </summary>
    public event ButtonPressedDelegate Pressed = delegate
    {
    };

    private OffsetScaler offsetScaler;

    private AnimatedOverlay animatedOverlay;

    [SerializeField]
    private TweenHeight growTweener;

    [SerializeField]
    private TweenHeight shrinkTweener;

    private UISprite backgroundSprite;
    private UILabel label;
    private UIButton uiButton;

    private bool variableBackground;

    public void Awake()
    {
        offsetScaler = GetComponent<OffsetScaler>();
        animatedOverlay = GetComponent<AnimatedOverlay>();
        uiButton = GetComponent<UIButton>();
        backgroundSprite = GetComponent<UISprite>();
        // The background stays hidden until switchToTextBackground enables it, so an unhandled
        // object type leaves an invisible background.
        backgroundSprite.enabled = false;
        label = GetComponentInChildren<UILabel>();

        UIEventListener.Get(gameObject).onPress += delegate(GameObject go, bool isPressed)
        {
            Pressed(isPressed);
        };

        // The button starts inactive. Only UpdateObjectWithOverlay brings it into view.
        gameObject.SetActive(false);
    }

    public void Init(RoomObjectBase roomObj)
    {
        transform.parent = UIStackManager.Instance.OverlaysRoot.transform;
        offsetScaler.ObjectToFollow = roomObj.Model;
        EDungeonObjectType type = roomObj.StateOfObject.ObjectType;
		switch (type)
        {
            // Generator buttons use a fixed height of 80 and no label. They are flagged
            // variableBackground so that UpdateObjectWithOverlay tints them by press availability.
            case EDungeonObjectType.PaperGenerator:
                switchToTextBackground("collect_gold_button_unpressed");
                backgroundSprite.height = 80;
                growTweener.to = 80;
                shrinkTweener.from = 80;
                label.gameObject.SetActive(false);
                variableBackground = true;
                break;
            case EDungeonObjectType.PaintGenerator:
                switchToTextBackground("collect_essence_button_unpressed");
                backgroundSprite.height = 80;
                growTweener.to = 80;
                shrinkTweener.from = 80;
                label.gameObject.SetActive(false);
                variableBackground = true;
                break;
            // The text is set before ResizeForText because ResizeForText sizes the background from
            // the label's size.
            case EDungeonObjectType.SkillFactory:
                label.text = LocalizedStrings.Instance.GetString("brew_button");
                switchToTextBackground("loot_btn_frame_only");
                ResizeForText();
                break;
            case EDungeonObjectType.MonsterFactory:
                label.text = LocalizedStrings.Instance.GetString("train_button");
                switchToTextBackground("loot_btn_frame_only");
                ResizeForText();
                break;
            case EDungeonObjectType.Laboratory:
                label.text = LocalizedStrings.Instance.GetString("research_button");
                switchToTextBackground("loot_btn_frame_only");
                ResizeForText();
                break;
            default:
                // An unknown type only logs an error. The sprite, label and size stay as they
                // were, and the background stays disabled.
                Debug.LogError("No sprite for " + type);
                break;
        }
	}
	
	/// <summary>
	/// All four button states use the same sprite name, so hover and press do not swap the image.
	/// </summary>
	private void switchToTextBackground(string image)
	{
		backgroundSprite.enabled = true;
        uiButton.normalSprite = image;
        uiButton.hoverSprite = image;
        uiButton.pressedSprite = image;
        uiButton.disabledSprite = image;
	}

    private void ResizeForText()
    {
        backgroundSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        // The background pads the label by 20 in height and 30 in width; for example, a 40×100
        // label gives a 60×130 background. The grow and shrink tweeners use the same padded
        // height.
        backgroundSprite.height = label.height + 20;
        backgroundSprite.width = label.width + 30;
        growTweener.to = label.height + 20;
        shrinkTweener.from = label.height + 20;


        // The box collider is resized to match the background, so the clickable area follows the
        // text length.
        var boxCollider = backgroundSprite.collider as BoxCollider;
        boxCollider.size = new Vector3(backgroundSprite.width, backgroundSprite.height, 0);
    }

    public void UpdateObjectWithOverlay(bool needToBeActive, bool canPress)
    {
        if (variableBackground)
        {
            if (!canPress)
            {
                // A reddish dim tint marks a generator button that cannot be pressed. Only
                // variableBackground buttons are tinted.
                backgroundSprite.color = new Color(0.6f, 0.4f, 0.4f);
            }
            else
            {
                backgroundSprite.color = Color.white;
            }
        }

        uiButton.isEnabled = needToBeActive;

        if (animatedOverlay == null)
        {
            if (needToBeActive != gameObject.activeSelf)
            {
                gameObject.SetActive(needToBeActive);
            }
        }
        else
        {
            // Show is requested only from Idle, Hidden or HidingAnimation, so a hide in progress
            // is reversed. The object is activated first so the show can be seen. A request in any
            // other state, such as hiding during ShowingAnimation, does nothing on this call.
            if (needToBeActive && (animatedOverlay.State == AnimatedOverlay.EState.Idle || animatedOverlay.State == AnimatedOverlay.EState.Hidden || animatedOverlay.State == AnimatedOverlay.EState.HidingAnimation))
            {
                if (needToBeActive != gameObject.activeSelf)
                {
                    gameObject.SetActive(needToBeActive);
                }
                animatedOverlay.Show(null);
            }
            else if (!needToBeActive && animatedOverlay.State == AnimatedOverlay.EState.Presented)
            {
                // Deactivation waits for the hide callback so the hide animation can play out. The
                // captured needToBeActive is false here.
                animatedOverlay.Hide(delegate(bool shown, AnimatedOverlay _animatedOverlay)
                {
                    if (needToBeActive != gameObject.activeSelf)
                    {
                        gameObject.SetActive(needToBeActive);
                    }
                });
            }
        }
    }

    /// <summary>
    /// The handler receives true when the button goes down and false when it is released.
    /// </summary>
    public delegate void ButtonPressedDelegate(bool isPressed);
}
