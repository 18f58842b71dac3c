/*
 * Progress bar showing a percentage and a formatted time left, with an action icon chosen by
 * process type.
 */
using UnityEngine;
using MelroLor;

public class UpgradeProgressBar : ATProgressBar
{
	public enum EProcessType
	{
		Building					= 0,
		Summon						= 1,
		Upgrade						= 2
	}

	private EProcessType processType;
	public EProcessType ProcessType
	{
		get { return processType; }
		set
		{
			// The sprite changes only on a real change; the field starts at Building, so assigning
			// Building first keeps whatever sprite the prefab set.
			if(value != processType)
			{
				processType = value;
				switch(processType)
				{
					case EProcessType.Building:
						actionSprite.spriteName = "build_icon";
						break;
					case EProcessType.Upgrade:
						actionSprite.spriteName = "upgrade_icon";
						break;
					case EProcessType.Summon:
						actionSprite.spriteName = "summon_icon";
						break;
				}
			}
		}
	}

	[SerializeField]
	private UISprite actionSprite;

	public void UpdateData(float percentage, float timeLeft)
	{
		// Value and LabelText are inherited from ATProgressBar.
		Value = percentage;
		LabelText = Formatter.FormatDuration(timeLeft);
	}
}
