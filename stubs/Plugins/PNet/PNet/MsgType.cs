// Stand-in for PNet's message kinds: the first byte of every message between a PNetU client and a PNetS server.
namespace PNet
{
    internal enum MsgType : byte
    {
        Hail,               // client: what WriteHailMessage wrote
        Approved,           // server: ushort player id
        Refused,            // server: string reason, then the link ends
        Disconnect,         // both: string reason, then the link ends
        ChangeRoom,         // server: string room
        RoomChangeFinished, // client: nothing
        Rpc,                // both: byte rpc id, payload
        Instantiate,        // server: string resource path, ushort view id, ushort owner, 3 floats position, 4 floats rotation
        ObjectRpc,          // both: ushort view id, byte rpc id, payload
        Stream,             // server: ushort view id, payload
        Remove              // server: ushort view id
    }
}
