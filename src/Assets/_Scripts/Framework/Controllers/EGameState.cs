namespace MelroLor
{
	// Which part of the game is running; the network clients switch it before loading a level.
	public enum EGameState
	{
		UNDEFINED,
		Farm,
		Raid
	}
}
