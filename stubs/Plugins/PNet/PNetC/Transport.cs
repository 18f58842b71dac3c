// Stand-in for PNetC's Lidgren transport namespace, which NetworkClient.cs imports; the transport itself is
// Lidgren.Network.NetConnection.
namespace PNetC.Transport.Lidgren
{
}
