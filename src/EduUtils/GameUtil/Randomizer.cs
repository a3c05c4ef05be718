using System;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Hands out ints from an inclusive range, or indices of an array, without repeats until its pool is used up;
    /// the pool and how it is drawn live in randomRule.
    /// </summary>
    public class Randomizer
    {
        public RandomizerRules.RandomRule randomRule { get; }

        /// <summary>Values min..max, both included; the pool refills itself once used up.</summary>
        public Randomizer(int min, int max) : this(min, max, true)
        {
        }

        /// <summary>Values min..max, both included; with autoRefill false a used-up pool stays empty (hasNumbersLeft false) until Reset or the next draw.</summary>
        public Randomizer(int min, int max, bool autoRefill)
            : this(new RandomizerRules.DefaultRandomRule(), min, max, autoRefill)
        {
        }

        /// <summary>Indices 0..Length-1 of the array.</summary>
        public Randomizer(Array arr) : this(0, arr.Length - 1, true)
        {
        }

        public Randomizer(Array arr, bool autoRefill) : this(0, arr.Length - 1, autoRefill)
        {
        }

        private Randomizer(RandomizerRules.RandomRule rule, int min, int max, bool autoRefill)
        {
            randomRule = rule;
            rule.Init(min, max, autoRefill);
        }

        public static Randomizer CreateRandomizer<TRule>(int min, int max)
            where TRule : RandomizerRules.RandomRule, new()
        {
            return new Randomizer(new TRule(), min, max, true);
        }

        public static Randomizer CreateRandomizer<TRule>(Array arr)
            where TRule : RandomizerRules.RandomRule, new()
        {
            return new Randomizer(new TRule(), 0, arr.Length - 1, true);
        }

        public static Randomizer CreateRandomizer<TRule>(Array arr, bool autoRefill)
            where TRule : RandomizerRules.RandomRule, new()
        {
            return new Randomizer(new TRule(), 0, arr.Length - 1, autoRefill);
        }

        /// <summary>Draws from the pool: no value comes twice until the pool is used up.</summary>
        public int getRandom()
        {
            return randomRule.Next(false);
        }

        /// <summary>With allowRepeat true the value is any allowed one and the pool is left as it is.</summary>
        public int getRandom(bool allowRepeat)
        {
            return randomRule.Next(allowRepeat);
        }
    }
}
