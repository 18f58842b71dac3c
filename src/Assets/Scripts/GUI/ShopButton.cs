/*
 * Shows a badge counting new items in every build category plus open research items until the
 * research menu is visited. Start hooks UpdateNewItemsCounter to network initialisation, character
 * upgrade completion and town new-item changes; OnDestroy removes those hooks for whichever
 * singletons still exist.
 */
using UnityEngine;
using System;
using MelroLor;
using PNetU;
using MelroLor.Rpc.Api;

public class ShopButton : MonoBehaviour
{
    [SerializeField] private GameObject newItemsCounter;

    private UILabel newItemsLabel;

    private void Start()
    {
        newItemsLabel = newItemsCounter.GetComponentInChildren<UILabel>();
        FarmClient.Instance.OnNetworkInitialized += UpdateNewItemsCounter;
        FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += UpdateNewItemsCounter;
        TownManager.Instance.NewItemsChanged += UpdateNewItemsCounter;
    }

    private void UpdateNewItemsCounter()
    {
        // Hidden first so it stays hidden when no dungeon is loaded.
        newItemsCounter.SetActive(false);

        var townManager = TownManager.Instance;
        if (!townManager.IsDungeonLoaded)
            return;

        var totalItemsWaiting = 0;
        // Sums new-item counts over every EBuildTarget value.
        foreach (EBuildTarget category in Enum.GetValues(typeof (EBuildTarget)))
            totalItemsWaiting += townManager.GetNewItemsCount(category);
        if (!townManager.ResearchMenuVisited())
            totalItemsWaiting += townManager.GetOpenResearchItems();
        var shouldBeActive = totalItemsWaiting > 0;
        if (shouldBeActive != newItemsCounter.activeSelf)
            newItemsCounter.SetActive(shouldBeActive);
        // The label is written only while the badge is active in the hierarchy.
        if (newItemsCounter.activeInHierarchy && newItemsCounter.activeSelf)
            newItemsLabel.text = totalItemsWaiting.ToString();
    }

    public void OnDestroy()
    {
        if (null != FarmClient.Instance)
        {
            FarmClient.Instance.OnNetworkInitialized -= UpdateNewItemsCounter;
            FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= UpdateNewItemsCounter;
        }
        if (null != TownManager.Instance)
            TownManager.Instance.NewItemsChanged -= UpdateNewItemsCounter;
    }
}
