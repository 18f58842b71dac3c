/*
 * Rarity tiers with explicit byte values, from Common at 0 up to Unique at 3.
 */
namespace MelroLor {

    public enum ERarityType : byte {
        Common=0,
        Uncommon=1,
        Rare=2,
        Unique=3,
    }
}
