/*
 * Holds a number kept between zero and a maximum, and raises events only when the current value or
 * the maximum really changes. Every change to the maximum goes back through CurValue, so the
 * current value is re-clamped against the new limit. The arithmetic operators build new instances
 * rather than changing the one they are given.
 */
using System;
using System.Numerics;

namespace MelroLor
{
    public class LimitedValue<T> where T : INumber<T>
    {
        public T maxValue;
        private T curValue;

        /// <summary>
        /// Handlers receive (new value, old value).
        /// </summary>
        public event Action<T, T> OnValueChanged;
        public event Action<T, T> OnMaxChanged;

        public LimitedValue()
        {
        }

        public LimitedValue(T curValue, T maxValue)
        {
            Set(curValue, maxValue);
        }

        public T MaxValue
        {
            get { return maxValue; }
            set { SetCapacity(value); }
        }

        public T CurValue
        {
            get { return curValue; }
            set
            {
                T oldValue = curValue;
                // A negative maximum clamps as zero. With max 10, setting 15 stores 10 and setting
                // -3 stores 0.
                curValue = T.Clamp(value, T.Zero, T.Max(maxValue, T.Zero));
                if (curValue != oldValue && OnValueChanged != null)
                {
                    OnValueChanged(curValue, oldValue);
                }
            }
        }

        public int AvailableCapacity
        {
            // This truncates to int. For floats, 10 - 3.7 gives 6.
            get { return int.CreateTruncating(maxValue - curValue); }
        }

        public float RelativeValue
        {
            // Example: 3 of 4 gives 0.75. A zero maximum gives 0 instead of dividing by zero.
            get { return maxValue == T.Zero ? 0.0f : float.CreateTruncating(curValue) / float.CreateTruncating(maxValue); }
        }

        public void Set(T curValue, T maxValue)
        {
            // The capacity is set first so the new current value is clamped against the new
            // maximum. Setting (8, 10) over an old max of 5 would otherwise store 5.
            SetCapacity(maxValue);
            CurValue = curValue;
        }

        public void SetCapacity(T maxValue)
        {
            T oldMax = this.maxValue;
            this.maxValue = maxValue;
            if (maxValue != oldMax && OnMaxChanged != null)
            {
                OnMaxChanged(maxValue, oldMax);
            }
            // This re-clamps the current value. With current 8 and a new max of 5, the current
            // value becomes 5 and raises OnValueChanged(5, 8), after OnMaxChanged.
            CurValue = curValue;
        }

        public void AssignFrom(LimitedValue<T> source)
        {
            Set(source.CurValue, source.MaxValue);
        }

        // moves as much of source as fits here
        public void TransferFrom(ref LimitedValue<T> source)
        {
            // Example: here 7 of 10 and source 5 moves 3, leaving the source at 2.
            T amount = T.Min(source.CurValue, T.CreateTruncating(AvailableCapacity));
            CurValue += amount;
            source.CurValue -= amount;
        }

        public static LimitedValue<T> operator +(LimitedValue<T> value, T amount)
        {
            // The result is clamped by the constructor and has no event subscribers.
            return new LimitedValue<T>(value.CurValue + amount, value.MaxValue);
        }

        public static LimitedValue<T> operator -(LimitedValue<T> value, T amount)
        {
            return new LimitedValue<T>(value.CurValue - amount, value.MaxValue);
        }

        public static implicit operator T(LimitedValue<T> value)
        {
            return value.CurValue;
        }
    }

    /// <summary>
    /// The one-argument constructor starts the value at zero.
    /// </summary>
    public class LimitedInt : LimitedValue<int>
    {
        public LimitedInt(int maxValue) : base(0, maxValue)
        {
        }

        public LimitedInt(int curValue, int maxValue) : base(curValue, maxValue)
        {
        }
    }
}
