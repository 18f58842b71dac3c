/*
 * Contract for objects that report whether they can be collected, then collect.
 */
namespace MelroLor
{
	public interface ICollectable
	{
		bool CanCollect();
		void Collect();
	}
}
