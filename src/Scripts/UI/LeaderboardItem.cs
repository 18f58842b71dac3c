/*
 * Fills one leaderboard row from its Data entry once, in Start. It finds child labels and sprites
 * by fixed paths, writes rank, name, level and medals, swaps the background for the player's own
 * row, and picks an avatar by level. Data must be set before Start runs, as LeaderboardPanel does
 * right after instantiating the row.
 */
using UnityEngine;
using MelroLor;

public class LeaderboardItem : MonoBehaviour {

    public LeaderboardEntry Data;

    private UILabel rankLabel;
    private UILabel nameLabel;
    private UILabel levelLabel;
    private UILabel medalsLabel;

    private UISprite background;
    private UISprite avatar;

    public void Start()
    {
        rankLabel = transform.FindChild("RankLabel").GetComponent<UILabel>();
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        levelLabel = transform.FindChild("LevelBackSprite/LevelLabel").GetComponent<UILabel>();
        medalsLabel = transform.FindChild("MedalsLabel").GetComponent<UILabel>();

        background = transform.FindChild("Background").GetComponent<UISprite>();
        avatar = transform.FindChild("AvatarSprite").GetComponent<UISprite>();

        rankLabel.text = Data.Rank.ToString();
        nameLabel.text = Data.Name;
        levelLabel.text = Data.Level.ToString();
        medalsLabel.text = Constants.MEDALS_ICON + Data.Medals.ToString();

        if (Data.IsPlayer)
        {
            background.spriteName = "leaderboard_plank_player";
        }
        // One portrait per five levels, capped at index 9: level 12 gives portrait_2, and level 60
        // gives portrait_9.
        avatar.spriteName = "portrait_" + System.Math.Min(Data.Level/5, 9);

        // Realigns the overlays after this row's contents have been filled.
        UIStackManager uiManager = FindObjectOfType<UIStackManager>();
        uiManager.AlignOverlays();
    }
}
