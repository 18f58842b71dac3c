/*
 * Client component for a raid monster. The first time its health change shows it dead, it may turn
 * off the hero's auto-attack: this happens when the home room is a damageable object that is still
 * alive and has no monsters left. A DropItem RPC plays the drop effect.
 */
using MelroLor;

using PNet;

public class RaidMonsterComponent : RaidCreatureComponent
{
    private bool deathProcessed;

    protected override RaidBaseState CreateStateOfObject()
    {
        return new RaidMonsterState(RaidClient.Instance.Context, transform);
    }

    protected override void ProcessHPChange()
    {
        base.ProcessHPChange();
        if (StateOfRaidObject.Deserialized && StateOfRaidObject.IsDead && !deathProcessed)
        {
            // This flag makes the death check run only once, even if health changes arrive later.
            deathProcessed = true;
            RaidUnfoldingState homeRaidRoom =
                StateOfRaidObject.RaidContext.SteeringRegistry[StateOfRaidObject.HomeRoomRaidKey] as RaidUnfoldingState;
            if (homeRaidRoom is IDamagableObject
                && !(homeRaidRoom as LootableObjectState).IsDead
                && !homeRaidRoom.HasMonsters())
            {
                (StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.RaidComponent as RaidCharacterComponent).AutoAttackEnabled = false;
            }
        }
    }

    [Rpc(Command.DropItem)]
    protected void DropItem(Lidgren.Network.NetIncomingMessage netIncomingMessage)
    {
        fxController.PlayDropFX();
    }
}
