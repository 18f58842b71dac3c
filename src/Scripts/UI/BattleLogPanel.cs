/*
 * Lists every battle log entry by instantiating one item per entry into the scrolling grid, and
 * shows the empty-log label when there are none. It also stores the current UTC time under
 * lastBattleLogView, which BattleLogButton compares entry times against to count new ones.
 */
using UnityEngine;
using MelroLor;

public class BattleLogPanel : MonoBehaviour
{
    public GameObject ItemPrefab;

    public void Start()
    {
        PlayerPrefs.SetString("lastBattleLogView", TimeManager.CurrentUtcTime.ToString());

        var grid = transform.FindChild("ScrollablePanel/LogItemsGrid").GetComponent<UIGrid>();

        transform.FindChild("EmptyLogLabel").gameObject.SetActive(FarmClient.Instance.BattleLogs.Count == 0);

        foreach (var entry in FarmClient.Instance.BattleLogs)
        {
            var item = Instantiate(ItemPrefab) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Set right after Instantiate so it is in place before BattleLogItem.Start reads it.
            item.GetComponent<BattleLogItem>().LogEntry = entry;
        }

        var uiManager = FindObjectOfType<UIStackManager>();
        uiManager.AlignOverlays();
    }
}
