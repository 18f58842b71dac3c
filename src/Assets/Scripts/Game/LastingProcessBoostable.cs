/*
 * Extends a timed production queue with a speed boost: during a boost window, elapsed time counts
 * BoostRatio times over, so items finish sooner. GetEffectiveProductionTime is the core
 * calculation. GetProducedItems, GetProgress, BoostProcess, StealProduct and MoveProductToOutput
 * derive item counts or new end times from it. The boost times and leftover partial-item time are
 * shared fields. Serialization appends them after the base fields, so both directions must keep
 * the same order.
 */
namespace MelroLor {
  using System;
  using PNet;

  [Serializable]
  public class LastingProcessBoostable : LastingProcess {
    public float BoostRatio = 1.0f;
    
    public LastingProcessBoostable(uint normalDuration, float boostRatio, uint itemsCount) : base(normalDuration, itemsCount) {
      BoostRatio = boostRatio;
    }

    /// <summary>
    /// Builds the object entirely from a network message, relying on the base class's parameterless
    /// constructor.
    /// </summary>
    public LastingProcessBoostable(Lidgren.Network.NetIncomingMessage message) {
      OnDeserialize(message);
    }

    public override void OnSerialize(Lidgren.Network.NetOutgoingMessage message) {
      base.OnSerialize(message);

      // Write order (boost end, boost processed, ratio) must match the read order in
      // OnDeserialize.
      ASerializable<LongSerializer, long>.Instance.Update(boostEndTime).OnSerialize(message);
      ASerializable<LongSerializer, long>.Instance.Update(boostProcessedTime).OnSerialize(message);

      ASerializable<FloatSerializer, float>.Instance.Update(BoostRatio).OnSerialize(message);
    }

    public override void OnDeserialize(Lidgren.Network.NetIncomingMessage message) {
      base.OnDeserialize(message);
      
      ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
      boostEndTime = ASerializable<LongSerializer, long>.Instance.Value;

      ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
      boostProcessedTime = ASerializable<LongSerializer, long>.Instance.Value;

      ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
      BoostRatio = ASerializable<FloatSerializer, float>.Instance.Value;
    }

    /// <summary>
    /// Adds two longs for the boost times and one float for the ratio to the base size.
    /// </summary>
    public override int AllocSize {
      get {
        return base.AllocSize 
              + ASerializable<LongSerializer, long>.Instance.AllocSize * 2
              + ASerializable<FloatSerializer, float>.Instance.AllocSize;
      }
    }

    public bool IsBoosted() {
      return TimeManager.CurrentUtcTime < boostEndTime;
    }

    /// <summary>
    /// Later boosted time is measured from this point.
    /// </summary>
    protected void BoostStart() {
      boostProcessedTime = TimeManager.CurrentUtcTime;
    }
    
    protected override void ProductionStart() {
      BoostStart();
      base.ProductionStart();
    }

    /// <summary>
    /// Folds progress so far into a new end time at normal speed, then opens a fresh boost window.
    /// Example: 4 items of 1000 with 1500 effective progress gives endTime = now + 2500.
    /// </summary>
    public void BoostProcess(uint boostDuration) {
      long now = TimeManager.CurrentUtcTime;

      endTime = now + ItemsCount * ItemDuration - GetEffectiveProductionTime(now);
      boostEndTime = now + boostDuration;

      BoostStart();
    }

    public void FinishNow() {
      endTime = TimeManager.CurrentUtcTime;
    }

    public override ProgressInfo GetProgress() {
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

      // Only the part of the boost window between boostProcessedTime and the earlier of now and
      // boostEndTime counts; negative spans clamp to zero.
      long boostedTime = Math.Max(Math.Min(now, boostEndTime) - boostProcessedTime, 0);
      // Boosted time adds (BoostRatio - 1) extra on top of real elapsed time, so a ratio of 2
      // makes each boosted unit count twice; the bonus is truncated through int.
      ulong producedTime = (ulong)(int)((BoostRatio - 1) * boostedTime) + (ulong)Math.Min(now, endTime) - (ulong)startTime;
      pinf.PercentOfCurrentItem = (float)(producedTime % ItemDuration) / ItemDuration;
      pinf.TimeLeft = timeLeft / 1000;
      
      return pinf;
    }

    public override void Reset(long startTime) {
      boostProcessedTime = startTime;
      timeRemainder = 0;

      // Example: 3500 elapsed with ItemDuration 1000 gives 3 items.
      itemsCount = (uint)(TimeManager.CurrentUtcTime - startTime) / ItemDuration;

      base.Reset(startTime);
    }

    public override void StealProduct(ref LimitedValue<int> outputContainer) {
      long now = TimeManager.CurrentUtcTime;
      // A scratch container capped only by itemsCount counts everything produced, regardless of
      // the real container's space.
      LimitedValue<int> allProducedItems = new LimitedInt(0, (int)itemsCount);
      GetProducedItems(ref allProducedItems);

      GetProducedItems(ref outputContainer);
      if (0 < allProducedItems.CurValue) {
        int itemsLeft = allProducedItems.CurValue - (int)producedItems;

        boostProcessedTime = now;
        // Restarts the clock at now for the remaining items, crediting partial progress only when
        // not every item is finished.
        endTime = now + ItemDuration * (itemsCount - itemsLeft) - (allProducedItems.CurValue < itemsCount ? timeRemainder : 0);
      }
    }

    public override void MoveProductToOutput(ref LimitedValue<int> outputContainer) {
      if (itemsCount > 0) {
        long now = TimeManager.CurrentUtcTime;

        GetProducedItems(ref outputContainer);
        itemsCount -= producedItems;
        
        if (producedItems > 0) {
          boostProcessedTime = now;
          // Remaining items are rescheduled from now, keeping the partial progress on the next
          // item.
          endTime = now + ItemDuration * itemsCount - timeRemainder;
        }

        // When output space ran out, partial progress is dropped and remaining items restart from
        // now.
        if (containerOverflow) {
          endTime = now + ItemDuration * itemsCount;
        }  
      }
    }

    /// <summary>
    /// Start time is derived backwards from endTime. Example: start 0, now 3000, boost from 1000 to
    /// 2000 at ratio 3 gives 3000 + 2 * 1000 = 5000.
    /// </summary>
    public long GetEffectiveProductionTime(long now) {
      long startTime = endTime - ItemDuration * itemsCount;
      long boostedTime = Math.Max(Math.Min(now, boostEndTime) - boostProcessedTime, 0);
      
      return (long)((BoostRatio - 1) * boostedTime) + Math.Min(now, endTime) - startTime;
    }

    public override void GetProducedItems(ref LimitedValue<int> outputContainer) {
      long now = TimeManager.CurrentUtcTime;

      long effectiveProductionTime = GetEffectiveProductionTime(now);

      // producedItems and timeRemainder stay in fields that StealProduct and MoveProductToOutput
      // read after this call.
      producedItems = (uint)(effectiveProductionTime / ItemDuration);
      timeRemainder = (uint)(effectiveProductionTime % ItemDuration);

      // Delivery is limited by both queue size and free container space; containerOverflow records
      // when production exceeded that limit.
      uint availSpace = Math.Min(itemsCount, (uint)(outputContainer.AvailableCapacity));
      containerOverflow = availSpace < producedItems;
      if (containerOverflow) {
        producedItems = availSpace;
      }

      outputContainer = outputContainer + (int)producedItems;
    }

    protected long boostEndTime;
    protected long boostProcessedTime;
    protected uint timeRemainder;
  }
}
