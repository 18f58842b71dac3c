/*
 * A production queue of typed batches, where each type's duration per item comes from the config
 * dictionary. The queue keeps one batch per type in insertion order, and only the head item is
 * timed: nextItemProduced is when the head's next unit finishes. EnqueueItem starts the timer when
 * the queue was empty, GetProduct pops one unit and schedules the next from the previous deadline,
 * and CancelItem restarts the timer only when the head type changes. The deadline and the batch
 * list are sent over the network.
 */
namespace MelroLor {
  using System;
  using System.Collections.Generic;

  using PNet;

  [Serializable]
  public class ProcessVariableProducts : INetSerializable {
    /// <summary>
    /// config maps each type to its duration per item; every enqueued type needs an entry, or the
    /// dictionary lookups throw.
    /// </summary>
    public ProcessVariableProducts(Dictionary<int, int> config) {
      this.config = config;
    }

    public ProcessVariableProducts(Dictionary<int, int> config, Lidgren.Network.NetIncomingMessage message) : this(config) {
      OnDeserialize(message);
    }

    /// <summary>
    /// One queue entry: a type and how many units of it remain.
    /// </summary>
    public class BatchInfo : INetSerializable {
      public int type = default(int);
      public int amount = 1;

      public BatchInfo() {}

      public void OnSerialize(Lidgren.Network.NetOutgoingMessage message) {
        ASerializable<IntSerializer, int>.Instance.Update(type).OnSerialize(message);
        ASerializable<IntSerializer, int>.Instance.Update(amount).OnSerialize(message);
      }

      public void OnDeserialize(Lidgren.Network.NetIncomingMessage message) {
        ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
        type = ASerializable<IntSerializer, int>.Instance.Value;
        ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
        amount = ASerializable<IntSerializer, int>.Instance.Value;
      }

      public int AllocSize {
        get {
          return 2 * ASerializable<IntSerializer, int>.Instance.AllocSize;
        }
      }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the queue through it.
    /// </summary>
    public List<BatchInfo> Queue {
      get {
        return new List<BatchInfo>(queue);
      }
    }

    /// <summary>
    /// Timing starts only for the first batch; later batches wait behind the head.
    /// </summary>
    public void EnqueueItem(int type, uint amount) {
      if (queue.Count == 0) {
        nextItemProduced = TimeManager.CurrentUtcTime + config[type];
      }

      AddType(type, amount);
    }

    /// <summary>
    /// Merges into the existing batch of the same type, so no type appears twice; e.g. [A x2, B x1]
    /// plus A x3 gives [A x5, B x1], with A keeping its place.
    /// </summary>
    private void AddType(int type, uint amount) {
      List<BatchInfo> batches = new List<BatchInfo>();
      foreach (var item in queue) {
        if (type == item.type) {
          batches.Add(item);
        }
      }

      if (0 < batches.Count) {
        batches[0].amount += (int)amount;
      } else {
        queue.Add(new BatchInfo {type = type, amount = (int)amount});
      }
    }

    /// <summary>
    /// Records the head type before removing. If removal empties the head batch and a different
    /// type takes over, its timer restarts from now. The queue must not be empty, since queue[0] is
    /// read.
    /// </summary>
    public int CancelItem(int type, uint amount) {
      int currType = queue[0].type;
      int res = RemoveItem(type, amount);
      if (0 < queue.Count && currType != queue[0].type) {
        nextItemProduced = TimeManager.CurrentUtcTime + config[queue[0].type];
      }

      return res;
    }

    /// <summary>
    /// Takes up to amount units from the batch of the given type and drops the batch when it runs
    /// out. Returns how many units were removed, or 0 if no batch matched; e.g. a batch of 3 asked
    /// for 5 returns 3.
    /// </summary>
    private int RemoveItem(int type, uint amount) {
      BatchInfo found = null;
      foreach (BatchInfo item in queue) {
        if (type == item.type) {
          found = item;
          break;
        }
      }

      int removedAmount = 0;
      if (found != null) {
        if (amount >= found.amount) {
          queue.Remove(found);
          removedAmount = found.amount;
        } else {
          found.amount -= (int)amount;
          removedAmount = (int)amount;
        }
      }

      return removedAmount;
    }

    /// <summary>
    /// A product is ready once the current time reaches nextItemProduced.
    /// </summary>
    public bool HasProduct() {
      return 0 < queue.Count && !(TimeManager.CurrentUtcTime < nextItemProduced);
    }

    /// <summary>
    /// Returns the produced type, or -1 when nothing is ready. The next deadline is added to the
    /// previous one rather than to now, so after waiting past several deadlines, repeated calls
    /// yield several items.
    /// </summary>
    public int GetProduct() {
      int product = -1;

      if (HasProduct()) {
        int type = queue[0].type;
        product = type;

        RemoveItem(type, 1);

        if (0 < queue.Count) {
          nextItemProduced += config[queue[0].type];
        }
      }

      return product;
    }

    /// <summary>
    /// Sums every remaining unit's duration, subtracts the elapsed part of the head item and
    /// divides by 1000. E.g. with a head duration of 10000 and the deadline 4000 ahead, 6000 is
    /// subtracted.
    /// </summary>
    public int GetQueueDuration() {
      int time = 0;

      foreach (BatchInfo item in queue) {
        time += config[item.type] * item.amount;
      }

      if (0 < queue.Count) {
        time -= (int)(TimeManager.CurrentUtcTime - nextItemProduced + config[queue[0].type]);
      }

      return (time / 1000);
    }

    public float GetCurrentItemTimeLeft() {
      float itemSecs = 0.0f;

      if (queue.Count > 0) {
        itemSecs = (nextItemProduced - TimeManager.CurrentUtcTime) / 1000.0f;
      }

      return itemSecs;
    }

    public float GetCurrentItemProgress() {
      float percents = 0.0f;

      if (0 < queue.Count) {
        // The head item's finished fraction, computed from its time left over its full duration
        // and clamped to 0..1.
        percents = 1.0f - (float)(nextItemProduced - TimeManager.CurrentUtcTime) / (float)config[queue[0].type];
        percents = UnityEngine.Mathf.Clamp(percents, 0.0f, 1.0f);
      }

      return percents;
    }

    /// <summary>
    /// Empties the queue and returns each batch's type and amount in order; the timer is not
    /// changed.
    /// </summary>
    public List<KeyValuePair<int, int>> FinishNowAllProducts() {
      List<KeyValuePair<int, int>> finishUnits = new List<KeyValuePair<int, int>>();

      while (queue.Count > 0) {
        int type = queue[0].type;
        int amount = queue[0].amount;

        finishUnits.Add(new KeyValuePair<int, int>(type, amount));
        RemoveItem(type, (uint)amount);
      }

      return finishUnits;
    }

    public bool IsProducing() {
      return Queue.Count > 0;
    }

    /// <summary>
    /// Writes the deadline and then the batch list; OnDeserialize reads them in the same order.
    /// </summary>
    public void OnSerialize(Lidgren.Network.NetOutgoingMessage message) {
      ASerializable<LongSerializer, long>.Instance.Update(nextItemProduced).OnSerialize(message);

      ObjectArraySerializer<BatchInfo> queueSerializer = new ObjectArraySerializer<BatchInfo>(queue);
      queueSerializer.OnSerialize(message);
    }

    public void OnDeserialize(Lidgren.Network.NetIncomingMessage message) {
      ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
      nextItemProduced = ASerializable<LongSerializer, long>.Instance.Value;

      ObjectArraySerializer<BatchInfo> queueSerializer = new ObjectArraySerializer<BatchInfo>();
      
      queueSerializer.OnDeserialize(message);
      // Copies the items into a new list.
      queue = new List<BatchInfo>(queueSerializer.items);
    }

    /// <summary>
    /// The deadline as a long, an int count, and two ints for each batch.
    /// </summary>
    public int AllocSize {
      get {
        return ASerializable<LongSerializer, long>.Instance.AllocSize + sizeof(int) + new BatchInfo().AllocSize * queue.Count;
      }
    }

    private Dictionary<int, int> config;
    private long nextItemProduced;
    private List<BatchInfo> queue = new List<BatchInfo>();
  }
}
