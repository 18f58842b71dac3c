// Stand-in for Unity's Projector (blob shadows): only its enabled flag; projects nothing.
namespace UnityEngine
{
	public sealed class Projector : Behaviour
	{
	}
}
