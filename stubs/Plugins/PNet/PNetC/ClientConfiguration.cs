// Stand-in for PNetC's ClientConfiguration: where the client connects (the bind port and app id are kept, unused over TCP).
namespace PNetC
{
	public class ClientConfiguration
	{
		public readonly string Ip;
		public readonly int Port;
		public readonly int BindPort;
		public readonly string AppIdentifier;

		public ClientConfiguration(string ip, int port, int bindPort, string appIdentifier)
		{
			Ip = ip;
			Port = port;
			BindPort = bindPort;
			AppIdentifier = appIdentifier;
		}
	}
}
