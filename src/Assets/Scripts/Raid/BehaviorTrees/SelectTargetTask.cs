/*
 * Behavior tree task that picks a target (the owner itself, the main character, or another monster
 * in the owner's room) and stores it on both the owner and the blackboard, where UseSkillTask
 * reads it. Only the monster search can fail: when no other monster shares the room, or when the
 * priority is neither Nearest nor Weakest. On failure the previous target is left unchanged.
 */
using System.Xml.Serialization;
using MelroLor.BehaviorTree;
using UnityEngine;

namespace MelroLor
{
    [XmlType("select")]
    public class SelectTargetTask : Task
    {
        [XmlAttribute("Target")]
        public EMonsterSkillTarget TargetType;
        /// <summary>
        /// Defaults to Nearest when the XML has no Prefer attribute.
        /// </summary>
        [XmlAttribute("Prefer")]
        public ESkillTargetPriority TargetPriority = ESkillTargetPriority.Nearest;

        public SelectTargetTask(SelectTargetTask task)
            : base(task)
        {
            TargetType = task.TargetType;
            TargetPriority = task.TargetPriority;
        }

        public SelectTargetTask() : base() {}

        public override void Initialize(RaidMonsterState ownerState, RaidContext context, Blackboard blackboard)
        {
            base.Initialize(ownerState, context, blackboard);
        }

        public override Status Run()
        {
            RaidObjectState resultTarget = null;
            switch (TargetType)
            {
                case EMonsterSkillTarget.Self:
                {
                    resultTarget = Owner;
                    break;
                }
                case EMonsterSkillTarget.Player:
                {
                    resultTarget = Context.SteeringRegistry.MainCharacter;
                    break;
                }
                case EMonsterSkillTarget.Monster:
                {
                    if (TargetPriority == ESkillTargetPriority.Nearest)
                        resultTarget = this.FindNearestMonster();
                    else if (TargetPriority == ESkillTargetPriority.Weakest)
                        resultTarget = this.FindWeakestMonster();
                    if (resultTarget == null)
                        return Status.Failure;
                    break;
                }
            }
            // Self and Player always reach this point, so those selections never fail.
            Owner.CurrentTarget = resultTarget;
            this.Blackboard.SelectedTarget = resultTarget;
            return Status.Success;
        }

        private RaidObjectState FindNearestMonster()
        {
            RaidMonsterState nearestMonster = null;
            float minDistance = 0;
            // Only monsters whose OwnerRoom is a Room-kind object and the same instance as the
            // owner's room are counted; the owner itself is skipped.
            foreach (RaidBaseState state in Context.SteeringRegistry.Values)
            {
                if (state is RaidMonsterState && state != Owner)
                {
                    RaidMonsterState otherMonster = state as RaidMonsterState;
                    GridObjectState roomState = otherMonster.OwnerRoom;
                    if (Owner.OwnerRoom != null && roomState != null && roomState.ObjectKind == EObjectKind.Room && Owner.OwnerRoom == roomState)
                    {
                        if (nearestMonster == null)
                        {
                            nearestMonster = otherMonster;
                            // Distances compare spawn positions, not current ones. They stay
                            // squared because only their order matters.
                            minDistance = (Owner.OriginalPosition - nearestMonster.OriginalPosition).LengthSquared;
                        }
                        float sqrDistance = (Owner.OriginalPosition - otherMonster.OriginalPosition).LengthSquared;
                        // The strict comparison keeps the first monster found on a tie, so
                        // registry iteration order decides ties. For example, squared distances 9
                        // then 4 select the second monster.
                        if (minDistance > sqrDistance)
                        {
                            minDistance = sqrDistance;
                            nearestMonster = otherMonster;
                        }
                    }
                }
            }
            return nearestMonster;
        }

        private RaidObjectState FindWeakestMonster()
        {
            RaidMonsterState weakestMonster = null;
            foreach (RaidBaseState state in Context.SteeringRegistry.Values)
            {
                if (state is RaidMonsterState && state != Owner)
                {
                    RaidMonsterState otherMonster = state as RaidMonsterState;
                    GridObjectState roomState = otherMonster.OwnerRoom;
                    if (Owner.OwnerRoom != null && roomState != null && roomState.ObjectKind == EObjectKind.Room && Owner.OwnerRoom == roomState)
                    {
                        if (weakestMonster == null)
                            weakestMonster = otherMonster;
                        // Compares health as a fraction of maximum: 30/100 = 0.3 beats 20/40 =
                        // 0.5, so the first monster is chosen even though it has more hit points.
                        // Ties keep the earlier monster.
                        if ((float)weakestMonster.HealthPoints / weakestMonster.HpMax > (float)otherMonster.HealthPoints / otherMonster.HpMax)
                            weakestMonster = otherMonster;
                    }
                }
            }
            return weakestMonster;
        }
    }
}
