using System;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>The rules a Randomizer draws by.</summary>
    public static class RandomizerRules
    {
        /// <summary>
        /// A pool of the values min..max not blocked; draws take values out of it. An empty pool is refilled
        /// at once when autoRefill is on, otherwise by Reset or, at the latest, by the next draw.
        /// </summary>
        public abstract class RandomRule
        {
            private readonly List<int> pool = new List<int>();
            private readonly HashSet<int> blocks = new HashSet<int>();
            private int min;
            private int max;
            private bool autoRefill;
            private bool hasLast;
            private int last;

            /// <summary>True when a draw must not give the value given just before, if another one is possible.</summary>
            protected virtual bool AvoidsRepeatInARow
            {
                get { return false; }
            }

            internal void Init(int min, int max, bool autoRefill)
            {
                this.min = min;
                this.max = max;
                this.autoRefill = autoRefill;
                Reset();
            }

            public bool hasNumbersLeft()
            {
                return pool.Count > 0;
            }

            public int getNumbersLeft()
            {
                return pool.Count;
            }

            /// <summary>Refills the pool with every value that is not blocked.</summary>
            public void Reset()
            {
                pool.Clear();
                pool.AddRange(AllowedValues());
            }

            /// <summary>Keeps a value out of every later draw, across refills.</summary>
            public void addBlock(int value)
            {
                blocks.Add(value);
                pool.Remove(value);
            }

            internal int Next(bool allowRepeat)
            {
                List<int> source = allowRepeat ? AllowedValues() : pool;
                if (source.Count == 0 && !allowRepeat)
                {
                    Reset();
                }
                if (source.Count == 0)
                {
                    throw new InvalidOperationException("Randomizer has no values to draw from " + min + " to " + max);
                }

                int index = Pick(source);
                int value = source[index];
                if (!allowRepeat)
                {
                    pool.RemoveAt(index);
                    if (pool.Count == 0 && autoRefill)
                    {
                        Reset();
                    }
                }
                hasLast = true;
                last = value;
                return value;
            }

            private int Pick(List<int> source)
            {
                int lastIndex = hasLast && AvoidsRepeatInARow ? source.IndexOf(last) : -1;
                if (lastIndex < 0 || source.Count == 1)
                {
                    return UnityEngine.Random.Range(0, source.Count);
                }
                // Draw among the others: skip over the last value's slot.
                int index = UnityEngine.Random.Range(0, source.Count - 1);
                return index >= lastIndex ? index + 1 : index;
            }

            private List<int> AllowedValues()
            {
                List<int> values = new List<int>();
                for (int v = min; v <= max; v++)
                {
                    if (!blocks.Contains(v))
                    {
                        values.Add(v);
                    }
                }
                return values;
            }
        }

        /// <summary>Draws each value of the pool once, in random order, then starts over.</summary>
        public class DefaultRandomRule : RandomRule
        {
        }

        /// <summary>Like the default rule, but never gives the same value twice in a row, not even across a refill.</summary>
        public class SemiRandom : RandomRule
        {
            protected override bool AvoidsRepeatInARow
            {
                get { return true; }
            }
        }
    }
}
