// Stand-in for Unity's RPCMode (who receives a networked call), used with PNet's NetworkView.
namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		All = 2,
		OthersBuffered = 5,
		AllBuffered = 6
	}
}
