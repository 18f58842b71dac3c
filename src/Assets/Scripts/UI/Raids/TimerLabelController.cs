/*
 * Shows the time left in the raid on this object's label, prefixed by a clock icon, and blanks it
 * once time runs out.
 */
using UnityEngine;

public class TimerLabelController : MonoBehaviour
{
		public TimerLabelController()
		{
		}
		
		private void Start()
		{
				timerLabel = GetComponent<UILabel>();
				timerLabel.text = string.Empty;
		}
		
		private void Update()
		{
				long timeLeft = RaidManager.Instance.TimeLeftToRaidFinish();
				// The label is redrawn only when the whole-second count changes: 5999 ms and 5001
				// ms both give 5.
				if (seconds != timeLeft / 1000L)
				{
						seconds = timeLeft / 1000L;
						timerLabel.text = timeLeft > 0L ? Constants.CLOCK_ICON + " " + Formatter.FormatDurationMilliseconds(timeLeft, true) : string.Empty;
				}
		}
		
		private UILabel timerLabel;
		private long seconds;
}
