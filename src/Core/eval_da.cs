/*
 * Random subclass whose Next(maxValue) redraws values from the top incomplete block, so every
 * remainder is equally likely; it also gives a double in a given range.
 */
using System;

namespace ZalmeNia.Core {
    public class eval_da : Random {
        public eval_da() {
        }

        /// <summary>
        /// The cast keeps only the low 32 bits of seed.
        /// </summary>
        public eval_da(long seed) : base((int) seed) {
        }

        public override int Next(int maxValue) {
            if (maxValue <= 0) {
                throw new ArgumentException();
            }
            int value;
            int result;
            while (true) {
                value = this.Next();
                result = value % maxValue;
                // value minus its remainder is the start of its block of maxValue values; if that
                // block runs past int.MaxValue, the sum wraps negative in the default unchecked
                // context and a new value is drawn.
                if (value - result + (maxValue - 1) >= 0) {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// NextDouble is below 1, so the result runs from min up to but not including max.
        /// </summary>
        public virtual double eval_a(double min, double max) {
            return this.NextDouble() * (max - min) + min;
        }
    }
}
