using MelroLor;

/// <summary>
/// Represents visualizator of dungeon object - castle
/// </summary>
public class RoomCastle : RoomObjectBase
{
}
