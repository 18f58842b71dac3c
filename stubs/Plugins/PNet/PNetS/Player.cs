// Stand-in for PNetS's Player: a client connected to the server half, with the Net that sends to it
// (pass Player.Net to the GlobalRpcApi senders).
namespace PNetS
{
	public class Player
	{
		internal bool Gone;

		internal Player(ushort id)
		{
			Id = id;
			Net = new global::Net();
			Net.PlayerId = id;
		}

		public ushort Id { get; private set; }
		public global::Net Net { get; private set; }

		public override string ToString()
		{
			return "Player " + Id;
		}
	}
}
