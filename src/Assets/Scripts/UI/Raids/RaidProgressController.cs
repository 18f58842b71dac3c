/// <summary>
/// Shows the loot still on offer and the medals at stake in a raid, kept current from RaidClient.
/// Start fills the labels from the client's current values and then subscribes. OnShowRaidActions
/// resets the loot totals and the medal labels, and OnLootUpdated shows those totals minus what has
/// been taken. Bot dungeons hide both medal labels and shrink the background. OnDestroy
/// unsubscribes both handlers.
/// </summary>
public class RaidProgressController : UnityEngine.MonoBehaviour
{
		public RaidProgressController()
		{
		}
		
		private void Start()
		{
				RaidClient client = RaidClient.Instance;
				HandleOnShowRaidActions(client.LootDefenceResource, client.LootAttackResource, client.MedalsWin, client.MedalsLose, client.IsDungeonTest, client.IsBotDungeon, client.MonstersData);
				RaidClient.Instance.OnLootUpdated += HandleOnLootUpdated;
				RaidClient.Instance.OnShowRaidActions += HandleOnShowRaidActions;
		}
		
		private void HandleOnShowRaidActions(int paperAmount, int paintAmount, int medalsWinAmount, int medalsLoseAmount, bool isDungeonTest, bool isBotDungeon, System.Collections.Generic.Dictionary<MelroLor.EDungeonObjectType, int[]> monsters)
		{
				// These totals are the baseline that HandleOnLootUpdated subtracts from, so each
				// new OnShowRaidActions resets what counts as remaining.
				AvailableLootPaper = paperAmount;
				AvailableLootPaint = paintAmount;
				goldLootLabel.text = Constants.GOLD_ICON + paperAmount.ToString();
				essenceLootLabel.text = Constants.ESSENCE_ICON + paintAmount.ToString();
				medalWinLabel.text = Constants.MEDALS_ICON + medalsWinAmount.ToString();
				medalLoseLabel.text = MelroLor.LocalizedStrings.Instance.GetString("medals_lose_info", MelroLor.LocalizedStrings.ELocale.None) + Constants.MEDALS_ICON + medalsLoseAmount.ToString();
				medalWinLabel.gameObject.SetActive(!isBotDungeon);
				medalLoseLabel.gameObject.SetActive(!isBotDungeon);
				if (isBotDungeon)
				{
						ReduceBackground();
				}
		}
		
		private void HandleOnLootUpdated(int paperAmount, int paintAmount)
		{
				// For example, 1000 paper available with 250 reported here shows 750.
				goldLootLabel.text = Constants.GOLD_ICON + (AvailableLootPaper - paperAmount).ToString();
				essenceLootLabel.text = Constants.ESSENCE_ICON + (AvailableLootPaint - paintAmount).ToString();
		}
		
		public void OnDestroy()
		{
				// Handlers are removed only while a client instance still exists.
				if (RaidClient.Instance != null)
				{
						RaidClient.Instance.OnLootUpdated -= HandleOnLootUpdated;
						RaidClient.Instance.OnShowRaidActions -= HandleOnShowRaidActions;
				}
		}
		
		private void ReduceBackground()
		{
				UISprite background = transform.FindChild("Background").GetComponent<UISprite>();
				// Moving the bottom anchor to the middle of its target halves the background.
				// updateAnchors is switched to OnUpdate only for this forced UpdateAnchors call,
				// then set back to OnStart so the anchor is not recomputed every frame.
				background.bottomAnchor.Set(0.5f, 0f);
				background.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
				background.UpdateAnchors();
				background.updateAnchors = UIRect.AnchorUpdate.OnStart;
		}
		
		[UnityEngine.SerializeField]
		private UILabel goldLootLabel;
		[UnityEngine.SerializeField]
		private UILabel essenceLootLabel;
		[UnityEngine.SerializeField]
		private UILabel medalWinLabel;
		[UnityEngine.SerializeField]
		private UILabel medalLoseLabel;
		private int AvailableLootPaper;
		private int AvailableLootPaint;
}
