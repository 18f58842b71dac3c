/*
 * Gives a raid creature a CharacterSteeringBehavior, built over the context's steering registry
 * and bound to Character, as its behavior.
 */
using MelroLor.Steering;

namespace MelroLor
{
	public class CharacterSteering : ObjectSteering
	{
		public CharacterSteering(RaidContext context, RaidCreatureState owner)
			: base(context, owner)
		{
		}

		public override void CreateSteeringBehavior()
		{
			var steeringBehavior = new CharacterSteeringBehavior(context.SteeringRegistry);
			steeringBehavior.Character = Character;
			this.steeringBehavior = steeringBehavior;
		}
	}
}
