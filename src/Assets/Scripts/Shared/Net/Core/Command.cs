namespace MelroLor
{
	// The raid components' names for two object RPC ids; the ids are those of ObjectsRpc.
	public static class Command
	{
		public const byte InstantiateFinished = (byte)Rpc.ObjectsRpc.InstantiationFinished;
		public const byte DropItem = (byte)Rpc.ObjectsRpc.MonsterDropItem;
	}
}
