/*
 * Every second while enabled, shows a refill concealer when the skill factory needs a refill. If
 * the factory has queued production and needs no refill, it shows a finish-now button with a
 * premium price and total time instead. Both are hidden while the factory is missing or upgrading.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class RefillButton : MonoBehaviour {

	GameObject finishNow;

	GameObject concealer;

	[SerializeField]
	GameObject totalTimeSprite;
	
	[SerializeField]
	UILabel totalTimeLabel;

	protected void OnEnable() {
		StartCoroutine(UpdateCoroutine());
	}

	public IEnumerator UpdateCoroutine() {
		concealer = transform.FindChild("Concealer").gameObject;
		finishNow = transform.FindChild("FinishNow").gameObject;

		while(true) {
			var factory = TownManager.Instance.SkillFactory;
			bool activeConcealer = false, activeFinishNow = false;
			if (factory != null && !factory.IsUpgrading())
			{
				activeConcealer = factory.NeedsRefill();
				activeFinishNow = (factory.ProductionProcess != null) && (factory.ProductionProcess.Queue.Count > 0) && !factory.NeedsRefill();

				var productionQueue = factory.StateOfObject.ProductionProcess;
				if (activeFinishNow && productionQueue != null)
				{
					// The price is the queue's total duration converted to premium currency.
					var gemsAmount = ConversionUtils.ConvertTimeToPremium(productionQueue.GetQueueDuration());
					finishNow.transform.FindChild("PriceLabel").GetComponent<UILabel>().text = gemsAmount.ToString();
				}
			}

			
			// Visibility is set only when it differs from the current state, and the total-time
			// sprite and label follow the finish-now button.
			if (concealer.activeSelf != activeConcealer)
				concealer.SetActive(activeConcealer);

			if (finishNow.activeSelf != activeFinishNow)
			{
				finishNow.SetActive(activeFinishNow);
				if ((totalTimeSprite != null) && (totalTimeLabel != null))
				{
					totalTimeSprite.SetActive(activeFinishNow);
					totalTimeLabel.gameObject.SetActive(activeFinishNow);
				}
			}

			if ((totalTimeLabel != null) && activeFinishNow)
			{
				totalTimeLabel.text = Formatter.FormatDuration((double)factory.ProductionProcess.GetQueueDuration(), false);
			}

			yield return new WaitForSeconds(1);
		}
	}

}
