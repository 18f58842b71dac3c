/*
 * Models a fixed-rate production queue as just an end time and an item count. Items are produced
 * back to back, each taking ItemDuration, so the start is always derived as endTime minus
 * itemsCount times ItemDuration. AddItemsToQueue pushes the end back, and GetProducedItems counts
 * the finished items and clamps them to the output's free capacity. MoveProductToOutput or
 * StealProduct then adjust the bookkeeping, GetProgress reports state for display, and three
 * fields are sent over the network in a fixed order.
 */
namespace MelroLor {
  using System;
  using PNet;

  [Serializable]
  public class LastingProcess : INetSerializable {
    public LastingProcess() {}

    public LastingProcess(uint duration, uint items) {
      ItemDuration = duration;
      itemsCount = items;
      
      // Production starts now, so the queue ends once every item's duration has passed.
      endTime = TimeManager.CurrentUtcTime + ItemDuration * itemsCount;
      initialized = true;
    }

    public LastingProcess(Lidgren.Network.NetIncomingMessage message) {
      OnDeserialize(message);
    }

    public struct ProgressInfo {
      public int ItemsQueued;
      public bool Done;

      public float PercentOfCurrentItem;
      public float TimeLeft;
    }

    public uint ItemDuration;

    public uint ItemsCount {
      get {
        return itemsCount;
      }
    }

    public long EndTime {
      get {
        return endTime;
      }
    }

    public bool Initialized {
      get {
        return initialized;
      }
    }

    /// <summary>
    /// Called when adding to an empty queue, so that new items start from now instead of from an
    /// end time already in the past.
    /// </summary>
    protected virtual void ProductionStart() {
      endTime = TimeManager.CurrentUtcTime;
    }

    /// <summary>
    /// E.g. with an empty queue and ItemDuration 10, adding 3 items sets endTime to now + 30, and
    /// adding 2 more sets it to now + 50.
    /// </summary>
    public void AddItemsToQueue(uint items) {
      if (itemsCount == 0) {
        ProductionStart();
      }

      itemsCount += items;
      endTime += items * ItemDuration;
    }

    public void Clear() {
      itemsCount = 0;
      endTime = TimeManager.CurrentUtcTime;
    }

    /// <summary>
    /// Re-anchors the queue so that its items start at startTime.
    /// </summary>
    public virtual void Reset(long startTime) {
      endTime = startTime + itemsCount * ItemDuration;
    }

    /// <summary>
    /// Moves the finished items into the container without lowering itemsCount; instead endTime is
    /// pushed back by their duration, so those items have to be produced again. Taking the max with
    /// now first restarts that delay from the present when the queue had already ended.
    /// </summary>
    public virtual void StealProduct(ref LimitedValue<int> outputContainer) {
      long now = TimeManager.CurrentUtcTime;
      GetProducedItems(ref outputContainer);
      if (0 < producedItems)
      {
        endTime = Math.Max(endTime, now); //will remain the bigger time if not first steal
        endTime += ItemDuration * producedItems;
      }
    }

    /// <summary>
    /// Produced items leave the queue. Without overflow endTime stays put, so the derived start
    /// moves past the removed items. On overflow the remaining items restart from now; e.g. 5 left
    /// with duration 10 gives endTime = now + 50.
    /// </summary>
    public virtual void MoveProductToOutput(ref LimitedValue<int> outputContainer) {
      if (itemsCount > 0) {
        long now = TimeManager.CurrentUtcTime;
        GetProducedItems(ref outputContainer);
        itemsCount -= producedItems;
        if (containerOverflow) {
          endTime = now + ItemDuration * itemsCount;
        }
      }
    }

    /// <summary>
    /// Example: with ItemDuration 10, itemsCount 4 and endTime 100, the start is 60; at now 85, 25
    /// ticks have passed, which gives 2 items. With 1 free slot, producedItems becomes 1 and
    /// containerOverflow is set. Both fields are left for the caller to read.
    /// </summary>
    public virtual void GetProducedItems(ref LimitedValue<int> outputContainer) {
      long now = TimeManager.CurrentUtcTime;

      long startTime = endTime - ItemDuration * itemsCount;
      ulong producedTicks = (ulong)(Math.Min(now, endTime) - startTime);
      producedItems = (uint)(producedTicks / ItemDuration);

      uint availSpace = Math.Min(itemsCount, (uint)(outputContainer.AvailableCapacity));
      containerOverflow = availSpace < producedItems;
      if (containerOverflow) {
        producedItems = availSpace;
      }

      outputContainer = outputContainer + (int)producedItems;
    }

    /// <summary>
    /// An empty queue returns a default struct, and a finished one returns only Done. Otherwise
    /// PercentOfCurrentItem is the elapsed time modulo ItemDuration; e.g. 25 elapsed with duration
    /// 10 gives 0.5. TimeLeft is the remaining time divided by 1000 with long division, so any
    /// fraction is dropped.
    /// </summary>
    public virtual ProgressInfo GetProgress() {
      ProgressInfo pinf = new ProgressInfo();

      if (itemsCount == 0) {
        return pinf;
      }

      long timeLeft = endTime - TimeManager.CurrentUtcTime;
      if (timeLeft < 0) {
        pinf.Done = true;
        pinf.PercentOfCurrentItem = 0.0f;
        return pinf;
      }

      pinf.ItemsQueued = (int)itemsCount;

      long now = TimeManager.CurrentUtcTime;
      long startTime = endTime - ItemDuration * itemsCount;
      ulong producedTime = (ulong)(Math.Min(now, endTime) - startTime);
      pinf.PercentOfCurrentItem = (float)(producedTime % ItemDuration) / ItemDuration;
      pinf.TimeLeft = timeLeft / 1000;

      return pinf;
    }

    public bool IsFinished() {
      return endTime <= TimeManager.CurrentUtcTime;
    }

    /// <summary>
    /// The field order endTime, itemsCount, ItemDuration must match OnDeserialize.
    /// </summary>
    public virtual void OnSerialize(Lidgren.Network.NetOutgoingMessage message) {
      ASerializable<LongSerializer, long>.Instance.Update(endTime).OnSerialize(message);
      ASerializable<UIntSerializer, uint>.Instance.Update(itemsCount).OnSerialize(message);
      ASerializable<UIntSerializer, uint>.Instance.Update(ItemDuration).OnSerialize(message);
    }

    /// <summary>
    /// Uses the shared serializer instances and reads each value right after its deserialize call,
    /// before the next read overwrites it.
    /// </summary>
    public virtual void OnDeserialize(Lidgren.Network.NetIncomingMessage message) {
      ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
      endTime = ASerializable<LongSerializer, long>.Instance.Value;
      ASerializable<UIntSerializer, uint>.Instance.OnDeserialize(message);
      itemsCount = ASerializable<UIntSerializer, uint>.Instance.Value;
      ASerializable<UIntSerializer, uint>.Instance.OnDeserialize(message);
      ItemDuration = ASerializable<UIntSerializer, uint>.Instance.Value;

      // A deserialized process counts as initialized, just as one built by the counting
      // constructor does.
      initialized = true;
    }

    /// <summary>
    /// One long plus two uints, matching what OnSerialize writes.
    /// </summary>
    public virtual int AllocSize {
      get {
        return ASerializable<LongSerializer, long>.Instance.AllocSize
                + ASerializable<UIntSerializer, uint>.Instance.AllocSize * 2;
      }
    }

    protected bool containerOverflow;
    protected uint producedItems;

    protected long endTime;
    protected uint itemsCount;

    private bool initialized;
  }
}
