/*
 * Builds the leaderboard list from FarmClient's entries, then scrolls so the player's row sits
 * near the middle. Each entry becomes an ItemPrefab instance under the grid, with a
 * SeparatorPrefab inserted wherever ranks are not consecutive. The player's entry gets the current
 * user name and character level before its row is created. The scroll runs in a coroutine one
 * frame later.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class LeaderboardPanel : MonoBehaviour {
    public GameObject ItemPrefab;
    public GameObject SeparatorPrefab;

    private UIGrid itemsGrid;

    public void Start()
    {
        itemsGrid = transform.FindChild("ScrollablePanel/ItemsGrid").GetComponent<UIGrid>();

        // Starting at 0 means no separator before a list that begins at rank 1, but one before a
        // first entry of any other rank.
        long prevRank = 0;
        int playerPosition = 0;
        foreach (var item in FarmClient.Instance.Leaderboard)
        {
            if (item.IsPlayer)
            {
                // This is the list index, later multiplied by the grid's cell height to get the
                // row's offset.
                playerPosition = FarmClient.Instance.Leaderboard.IndexOf(item);
                item.Name = FarmClient.Instance.Context.UserName;
                item.Level = FarmClient.Instance.Context.PlayerCharacter.CharacterLevel;
            }

            // A gap in ranks, such as rank 10 followed by rank 57, inserts a separator row.
            if (prevRank != item.Rank - 1)
            {
                GameObject separator = Instantiate(SeparatorPrefab) as GameObject;
                separator.transform.parent = itemsGrid.transform;
                // Position and scale are reset after reparenting so the grid controls the layout.
                separator.transform.localPosition = Vector3.zero;
				separator.transform.localScale = Vector3.one;
            }
            prevRank = item.Rank;

            GameObject go = Instantiate(ItemPrefab) as GameObject;
            go.transform.parent = itemsGrid.transform;
            go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
            LeaderboardItem itemScript = go.GetComponent<LeaderboardItem>();
            itemScript.Data = item;
        }

        UIStackManager uiManager = FindObjectOfType<UIStackManager>();
        uiManager.AlignOverlays();

        StartCoroutine(ScrollToPlayer(playerPosition));
    }

    IEnumerator ScrollToPlayer(int playerPosition)
    {
        // Waits one frame before measuring and scrolling.
        yield return null;
        float gridPosition = playerPosition * itemsGrid.cellHeight;
        UIPanel scrollablePanel = itemsGrid.transform.parent.GetComponent<UIPanel>();
        // Scrolls only when the row lies past half the panel height. For example, index 20 with
        // 50-pixel cells is at 1000, so a 400-high panel moves by 800.
        if (gridPosition > scrollablePanel.height/2f)
        {
            UIScrollView scrollView = scrollablePanel.GetComponent<UIScrollView>();
            scrollView.MoveRelative(new Vector3(0, gridPosition - scrollablePanel.height/2f, 0));
            // Clamps the view back inside the content bounds if the move went too far.
            scrollView.RestrictWithinBounds(true);
        }
    }
}
