/*
 * Contract for paid boosts: an availability check, a price query, and the boost itself.
 */
namespace MelroLor
{
	public interface IBoostable
	{
		bool CanBoost();
		void Boost();
		int GetBoostPrice();
	}
}
