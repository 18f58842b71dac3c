/*
 * Behavior tree task that casts the owner's skill for a basic or advanced behavior type at the
 * blackboard's selected target. It returns only Running or Failure, so a parent composite resumes
 * it on the next tick.
 */
using MelroLor.BehaviorTree;
using System.Xml.Serialization;

namespace MelroLor
{
    [XmlType("use")]
    public class UseSkillTask : Task
    {
        [XmlAttribute("Skill")]
        public EBehaviorSkillType behaviorSkillType;

        private ESkillType skillType;

        public UseSkillTask(UseSkillTask task)
            : base(task)
        {
            behaviorSkillType = task.behaviorSkillType;
        }

        public UseSkillTask() : base() {}

        public override Status Run()
        {
            // Reads as (Advanced and OverallTimeout) or (Basic and DefaultSkillAnimation). While
            // the matching phase is in progress, the task only reports Running.
            if (behaviorSkillType == EBehaviorSkillType.Advanced && Owner.SkillManager.State == SkillManager.ESkillManagerState.OverallTimeout ||
                behaviorSkillType == EBehaviorSkillType.Basic && Owner.SkillManager.State == SkillManager.ESkillManagerState.DefaultSkillAnimation)
                return Status.Running;
            // None marks the skill as unresolved; the mapping is looked up once and cached.
            if (skillType == ESkillType.None)
                skillType = Owner.GetSkillByBehaviorType(behaviorSkillType);
            Owner.SkillManager.SelectSkill(skillType);
            if (!Owner.SkillManager.CurrentSkill.CanBeApplied(Blackboard.SelectedTarget))
                return Status.Failure;
            Owner.SkillManager.ApplyCurrentSkill(Blackboard.SelectedTarget);
            return Status.Running;
        }
    }
}
