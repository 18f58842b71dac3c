/*
 * Shows the daily reward days and pays the current day's gold when claimed. Awake labels each
 * child of ButtonsGrid as a day by its index and remembers the item matching
 * FarmClient.Instance.DailyLevel. The claim button adds that level's reward to gold, hides the
 * window, flies the camera to the entrance room and plays an icon flight from that item to the
 * premium bar.
 */
using UnityEngine;
using MelroLor;

public class DailyRewardController : MonoBehaviour
{
    [SerializeField]
    private GameObject premiumIconPrefab;

    private Transform currentItem;

	private void Awake()
	{
	    Transform rewardsGrid = transform.Find("ButtonsGrid");
	    for (int i = 0; i < rewardsGrid.childCount; i++)
	    {
	        Transform currentRewardItem = rewardsGrid.GetChild(i);
	        var dayLabel = currentRewardItem.Find("DayLabel").GetComponent<UILabel>();
            currentRewardItem.FindChildWithName("AmountLabel").GetComponent<UILabel>().text = DailyRewardsConfig.GetRewardByLevel(i).ToString();
            // The child index is the reward level. With DailyLevel 2, items 0 and 1 get
            // daily_previous, item 2 gets daily_current and later items get daily_next.
            currentRewardItem.Find("Background").GetComponent<UISprite>().spriteName = FarmClient.Instance.DailyLevel == i ? "daily_current" : FarmClient.Instance.DailyLevel < i ? "daily_next" : "daily_previous";

            // Day numbers start at 1 for index 0.
            dayLabel.text = LocalizedStrings.Instance.GetFormatString("day_label_format", i + 1);

            if (FarmClient.Instance.DailyLevel == i)
            {
                dayLabel.color = Color.yellow;
                currentItem = currentRewardItem;
            }
        }

        UIEventListener.Get(transform.Find("ClaimButton").gameObject).onClick += (go) => CloseCurrentDialog();
	}

    private void CloseCurrentDialog()
    {
        FarmClient.Instance.Context.Resources[EResourceType.Gold] += DailyRewardsConfig.GetRewardByLevel(FarmClient.Instance.DailyLevel);
        NGUITools.FindInParents<RogueUIManager>(gameObject).HideWindow(gameObject);

        FarmCamera.Instance.FlyToTheEntranceRoom(0.1f);

        var obj = Instantiate(premiumIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var effect = obj.GetComponent<CollectResourceEffectsIconScreenSpace>();
        effect.transform.parent = UIStackManager.Instance.OverlaysRoot.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;

        effect.begin = currentItem.FindChildWithName("AmountLabel").position;
        effect.end = GameObject.Find("PremiumProgressBar/PremiumSprite").transform.position;

        effect.Play();

        var cachedSliders = FindObjectOfType<ResourcesSlidersController>();
        // The slider controller is looked up once at claim time, and its gold animation runs when
        // the icon's flight tween finishes.
        effect.tFlight.AddOnFinished(() => cachedSliders.AnimateResourceAcquisition(EResourceType.Gold));

        UIStackManager.Instance.AlignOverlays();
    }
}
