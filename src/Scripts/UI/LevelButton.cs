/*
 * A level-select button that shows a level number, a lock, three stars and a gold and essence info
 * group. Awake finds the children by fixed names and hides the info group, stars, number and
 * pressed sprite, so the BotInfo, LevelNumber and isEnabled setters must run after Awake. Clicking
 * an enabled button toggles its pressed look, playing the AnimatedOverlay in or out, then calls
 * OnButtonClicked with this GameObject. FlipInfo mirrors the info group's tween positions
 * horizontally.
 */
using UnityEngine;
using MelroLor;

public class LevelButton : UIButton {

    /// <summary>
    /// OnButtonClicked receives this button's GameObject after each click on an enabled button.
    /// </summary>
    public delegate void OnButtonClickedDelegate(GameObject button);
    public OnButtonClickedDelegate OnButtonClicked;

    private const string STAR_EMPTY = "star_empty";
    private const string STAR_FULL = "star_full";

    private GameObject infoGroup;
    private GameObject starsGroup;
    private UILabel nameLabel;
    private GameObject lockSprite;
    private GameObject pressedButtonSprite;

    private UILabel goldLabel;
    private UILabel essenceLabel;

    private AnimatedOverlay animatedOverlay;

    private MelroLor.BotInfo botInfo;
    private int levelNumber;
    /// <summary>
    /// Awake replaces this array with the sprites found under the stars group, inactive ones
    /// included.
    /// </summary>
    private UISprite[] stars = new UISprite[3];

    /// <summary>
    /// Backing field for the isEnabled override.
    /// </summary>
    private bool enabled;
    private bool isPressed;

    private void Awake()
    {
        animatedOverlay = GetComponent<AnimatedOverlay>();

        infoGroup = transform.FindChild("InfoGroup").gameObject;
        starsGroup = transform.FindChild("StarsGroup").gameObject;
        nameLabel = transform.FindChild("NumberLabel").GetComponent<UILabel>();
        lockSprite = transform.FindChild("LockSprite").gameObject;
        pressedButtonSprite = transform.FindChild("PressedSprite").gameObject;

        goldLabel = infoGroup.transform.FindChild("GoldLabel").GetComponent<UILabel>();
        essenceLabel = infoGroup.transform.FindChild("EssenceLabel").GetComponent<UILabel>();

        stars = starsGroup.GetComponentsInChildren<UISprite>(true);

        infoGroup.SetActive(false);
        starsGroup.SetActive(false);
        nameLabel.gameObject.SetActive(false);
        pressedButtonSprite.SetActive(false);
    }

    public MelroLor.BotInfo BotInfo
    {
        set
        {
            this.botInfo = value;
            goldLabel.text = Constants.GOLD_ICON + this.botInfo.AvailableGold;
            essenceLabel.text = Constants.ESSENCE_ICON + this.botInfo.AvailableEssence;

            ShowStars(this.botInfo.BestStars);
        }
    }

    public int LevelNumber
    {
        get { return this.levelNumber; }
        set
        {
            levelNumber = value;
            nameLabel.gameObject.SetActive(true);
            // The number is shown one-based: LevelNumber 0 displays as 1.
            nameLabel.text = (levelNumber + 1).ToString();
        }
    }

    /// <summary>
    /// Replaces UIButton's enabled state with this field. Enabled shows the number and stars;
    /// disabled shows only the lock.
    /// </summary>
    public override bool isEnabled
    {
        get { return this.enabled; }
        set
        {
            enabled = value;
            nameLabel.gameObject.SetActive(enabled);
            lockSprite.SetActive(!enabled);
            starsGroup.SetActive(enabled);
        }
    }

    public bool IsPressed
    {
        get { return isPressed; }
        set
        {
            isPressed = value;
            if (isPressed)
            {
                infoGroup.SetActive(true);
                pressedButtonSprite.SetActive(true);
                animatedOverlay.Show();
            }
            else
            {
                // The info group and pressed sprite are hidden only when the overlay's hide
                // completes, so they stay visible while it animates out.
                animatedOverlay.Hide((bShown, overlay) =>
                {
                    infoGroup.SetActive(false);
                    pressedButtonSprite.SetActive(false);
                });
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (isEnabled)
        {
            // Toggles from the pressed sprite's current visibility, not from the isPressed field.
            IsPressed = !pressedButtonSprite.activeSelf;

            OnButtonClicked(gameObject);
        }
    }

    public void FlipInfo()
    {
        TweenPosition[] tweeners = infoGroup.GetComponentsInChildren<TweenPosition>(true);
        
        for (int i = 0; i < tweeners.Length; ++i)
        {
            Vector3 to = tweeners[i].to;
            Vector3 from = tweeners[i].from;

            // Reflects x around -5: 20 becomes -30 and -30 becomes 20, so calling FlipInfo twice
            // restores the original positions.
            to.x = -to.x - 10f;
            from.x = -from.x - 10f;

            tweeners[i].to = to;
            tweeners[i].from = from;
        }
    }

    private void ShowStars(int starsAmount)
    {
        // The first starsAmount stars are full and the rest empty; 2 gives full, full, empty, and
        // any value of 3 or more fills all three.
        for (int i = 0; i < 3; ++i)
        {
            if (i < starsAmount)
            {
                stars[i].spriteName = STAR_FULL;
            }
            else
            {
                stars[i].spriteName = STAR_EMPTY;
            }
        }
    }
}
