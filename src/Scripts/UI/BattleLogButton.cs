/*
 * Shows a counter of battle log entries newer than the time stored under lastBattleLogView,
 * rechecking every 0.35 seconds for as long as this component exists.
 */
using System.Collections;
using MelroLor;
using UnityEngine;

public class BattleLogButton : MonoBehaviour
{
    GameObject NewItemsCounter;

    public IEnumerator Start()
    { 
        NewItemsCounter = transform.FindChild("NewItemsCounter").gameObject;
        var newItemsLabel = NewItemsCounter.GetComponentInChildren<UILabel>();
        // A destroyed Unity object converts to false, which ends the loop.
        while (this)
        {
            int newItemsCount = 0;
            long lastView;
            // If the stored value does not parse, lastView is 0 and every entry with a positive
            // time counts as new.
            long.TryParse(PlayerPrefs.GetString("lastBattleLogView"), out lastView);
            foreach (var entry in FarmClient.Instance.BattleLogs)
            {
                if (lastView < entry.Time)
                    newItemsCount++;
            }
            NewItemsCounter.SetActive(newItemsCount > 0);
            if (NewItemsCounter.activeInHierarchy && NewItemsCounter.activeSelf)
            {
                newItemsLabel.text = newItemsCount.ToString();
            }
            yield return new WaitForSeconds(0.35f);
        }
    }
}
