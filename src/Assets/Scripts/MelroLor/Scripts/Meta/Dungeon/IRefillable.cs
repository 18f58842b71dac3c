/*
 * Contract for objects that report, through a single query, whether they need refilling.
 */
namespace MelroLor
{
	public interface IRefillable
	{
		bool NeedsRefill();
	}
}
