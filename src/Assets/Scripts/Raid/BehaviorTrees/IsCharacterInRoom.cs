/*
 * Condition task that succeeds while the main character stands inside the farm room tied to the
 * owner's home room, and otherwise calms the owner.
 */
using MelroLor.BehaviorTree;
using MelroLor.Steering;
using System.Xml.Serialization;

namespace MelroLor
{
    [XmlType("isPlayerInRoom")]
    public class IsCharacterInRoom : Task
    {
        private GridObjectState defaultRoom;

        private GridObjectState.ValuePair<int> characterGridPosition = new GridObjectState.ValuePair<int>();

        public IsCharacterInRoom(IsCharacterInRoom isCharacterInRoom)
            : base(isCharacterInRoom)
        {
        }

        public IsCharacterInRoom()
            : base()
        {
        }

        public override Status Run()
        {
            // The room is looked up once and cached; the home room key must resolve to a
            // LootableObjectState.
            if (defaultRoom == null)
            {
                LootableObjectState objectState = Owner.RaidContext.SteeringRegistry[Owner.HomeRoomRaidKey] as LootableObjectState;
                defaultRoom = objectState.FarmRoom;
            }
            StaticObject mainCharacterStaticObject = Context.SteeringRegistry.MainCharacter.StaticObject;
            // Converts the character's position into a grid cell, reusing one coordinate buffer on
            // every run.
            GridObjectState.Shape.GetCellCoordinate(mainCharacterStaticObject.Position, characterGridPosition);
            bool result = defaultRoom.ShapeOfObject.ContainsCell(characterGridPosition);
            if (result)
                return Status.Success;
            // Leaving the room clears every aggro flag, including CalledForBackup, so backup can
            // be called again later.
            this.Blackboard.AgroState = EAgroState.None;
            return Status.Failure;
        }
    }
}
