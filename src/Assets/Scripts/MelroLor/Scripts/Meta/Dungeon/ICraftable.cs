/*
 * Crafting contract: an availability check, crafting a given amount, and stopping.
 */
namespace MelroLor
{
	public interface ICraftable
	{
		bool CanCraft();
		void Craft(int amount);
		void Stop();
	}
}
