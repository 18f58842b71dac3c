/*
 * Lifecycle states of a network peer, from not running to shutdown requested.
 */
namespace Lidgren.Network
{
	public enum NetPeerStatus
	{
		NotRunning,
		Starting,
		Running,
		ShutdownRequested
	}
}
