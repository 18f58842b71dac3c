/*
 * Runs every frame. It takes the player context from the farm or raid client to match the game
 * state and refreshes the character button: the level-up icon, the spinning gear and fist while
 * upgrading, an optional countdown label, and the level text. The XP capacity and the level shown
 * come from NetworkClient's context, not the one chosen by game state.
 */
using UnityEngine;
using MelroLor;

/// <summary>
/// Class controls character button properties. Currently it shows character level and level upgrade state.
/// </summary>
public class CharButtonController : MonoBehaviour
{
    [SerializeField]
    private GameObject levelUpIcon;

    [SerializeField]
    private GameObject gearIcon;

    [SerializeField]
    private GameObject fistIcon;

    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]    
    private UILabel timeLeftLabel;

    [SerializeField]
    private GameObject characterButton;

    public bool ShowTimer = true;

    public GameObject CharacterButton { get { return characterButton; } }

    public bool IsLevelUpShown()
    {
        return levelUpIcon.activeSelf;
    }

    #region Monobehaviour

    void Update()
    {
        // In any other game state, or when the matching client is missing, the context stays null
        // and upgrading and maxLevel both default to false.
        UserContext userContext = null;

        var state = ApplicationManager.Instance.GameState;
        if (state == EGameState.Farm && FarmClient.Instance != null)
        {
            userContext = FarmClient.Instance.Context;
        }
        else if (state == EGameState.Raid && RaidClient.Instance != null)
        {
            userContext = RaidClient.Instance.Context;
        }

        var upgrading = userContext != null ? userContext.PlayerCharacter.IsUpgrading() : false;
        var maxLevel = userContext != null ? userContext.PlayerCharacter.IsMaxLevel() : false;

        // The level-up icon shows when the XP resource has no available capacity left and the
        // character is neither upgrading nor at max level.
        bool needLevelUpShow = NetworkClient.Instance.Context.Resources[EResourceType.XP].AvailableCapacity <= 0 && !upgrading && !maxLevel;
        // SetActive is called only when the state changes, not on every frame.
        if (levelUpIcon.activeSelf != needLevelUpShow)
        {
            levelUpIcon.SetActive(needLevelUpShow);
        }

        if (gearIcon.activeSelf != upgrading)
        {
            gearIcon.SetActive(upgrading);
            // The fist icon is switched together with the gear, but the check is made on the
            // gear's state alone.
            fistIcon.SetActive(upgrading);
        }

        if (gearIcon.activeSelf)
        {
            // The gear spins at 65 degrees per second around the Z axis.
            gearIcon.transform.Rotate(Vector3.forward, Time.deltaTime * 65);
        }

        if (timeLeftLabel.gameObject.activeSelf != (ShowTimer && upgrading))
        {
            timeLeftLabel.gameObject.SetActive(ShowTimer && upgrading);
        }

        // The label was just made active only if upgrading is true, and that needs a non-null
        // userContext, so the dereference below has a context.
        if (timeLeftLabel.gameObject.activeSelf)
        {
            var uProcessProgress = userContext.PlayerCharacter.UpgradeProcess.GetProgress();
            timeLeftLabel.text = Formatter.FormatDuration((double)uProcessProgress.TimeLeft);
        }

        levelLabel.text = NetworkClient.Instance.Context.PlayerCharacter.CharacterLevel.ToString();
    }
    #endregion
}
