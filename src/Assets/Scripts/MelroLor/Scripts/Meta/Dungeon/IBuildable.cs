/*
 * An empty marker interface that declares no members to implement.
 */
namespace MelroLor
{
	public interface IBuildable
	{
	}
}
