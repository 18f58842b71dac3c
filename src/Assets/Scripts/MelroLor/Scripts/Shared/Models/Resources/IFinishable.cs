/*
 * Contract for finishing at once: an availability check, a price query, and the finish.
 */
namespace MelroLor
{
	public interface IFinishable
	{
		bool CanFinishNow();
		void FinishNow();
		int GetFinishNowPrice();
	}
}
