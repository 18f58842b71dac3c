// The menu a main store card opens (StoreCardItem.OpenMenuTarget, set on the card prefab).
public enum EMenuType
{
  /// <summary>
  /// A card left at Unknown logs an error on click and opens nothing.
  /// </summary>
  Unknown,
  Rooms,
  Monsters,
  Skills,
  Treasures,
  Upgrade,
  Equipment
}
