/*
 * Behavior tree condition that fails until a delay has passed and then succeeds. The deadline is
 * kept as an absolute TimeManager time and sent with the ongoing data, so the receiver continues
 * the same countdown.
 */
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;

namespace MelroLor.BehaviorTree
{
    [XmlType("timeout")]
    public class TimeoutTask : Task
    {
        [XmlAttribute("Duration")]
        public float Duration;
        /// <summary>
        /// Zero means the timer isn't armed. The copy constructor leaves it at zero, so a cloned
        /// task starts a fresh countdown on its first run.
        /// </summary>
        private long activationTime;

        [XmlAttribute("Repeat")]
        public bool Repeat;

        public TimeoutTask(TimeoutTask task)
            : base(task)
        {
            Duration = task.Duration;
            Repeat = task.Repeat;
        }

        public TimeoutTask() {}

        public override Status Run()
        {
            if (activationTime == 0)
                Reset();
            if (TimeManager.CurrentUtcTime >= activationTime)
            {
                // Without Repeat the task keeps succeeding on every later run. With Repeat, each
                // success re-arms the timer for another full Duration.
                if (Repeat)
                    Reset();
                return Status.Success;
            }
            return Status.Failure;
        }

        public void Reset()
        {
            // Duration is multiplied by 1000 before it is added to the current time, so 2.5
            // becomes 2500.
            activationTime = TimeManager.CurrentUtcTime + (long)(Duration * 1000);
        }

        public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            base.OnSerializeOngoingData(ref message);
            ASerializable<LongSerializer, long>.Instance.Update(activationTime).OnSerialize(message);
        }

        public override void OnDeserializeOngoingData(ref NetIncomingMessage message)
        {
            base.OnDeserializeOngoingData(ref message);
            ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
            activationTime = ASerializable<LongSerializer, long>.Instance.Value;
        }

        public override int AllocSize
        {
            get
            {
                return
                    base.AllocSize +
                    ASerializable<LongSerializer, long>.Instance.AllocSize;
            }
        }
    }
}
