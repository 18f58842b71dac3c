/*
 * Health contract: change HP by an int diff, naming the attacking creature.
 */
namespace MelroLor
{
	public interface IDamagableObject
	{
		void ModifyHealth(int diff, RaidCreatureState attacker);
		bool IsDead { get; }
		int HpMax { get; }
		int HealthPoints { get; }
	}
}
