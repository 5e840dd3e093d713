/*
 * Random integer helpers that draw distinct shuffled values from a range, build row offsets, and
 * split a total into random parts. Every method takes the caller's Random, so a seeded generator
 * repeats its output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eltevo.Utilities {
    public  static class RandomGen {
        
        private static List<int> GenRandomList(int count, int min, int max, Random rand) {
            // Rejects an empty or reversed range, a negative count, and a count larger than the
            // range holds; the span check is skipped when max - min overflows to a negative int.
            if(max <= min || count < 0 || (count > max - min && max - min > 0)) {
                throw new ArgumentOutOfRangeException($"Range {min} to {max} ({(long) max - (long) min} values), or count {count} is illegal");
            }

            HashSet<int> candidates = [];

            // Each pass draws from [min, top]; on a repeat, top itself is added, which no earlier
            // pass could draw, so the set ends with count distinct values in [min, max). Example:
            // min 0, max 10, count 3 draws for top 7, 8 and 9.
            for(int top = max - count; top < max; top++) {
                if(!candidates.Add(rand.Next(min, top + 1))) {
                    candidates.Add(top);
                }
            }

            List<int> values = candidates.ToList();

            // Fisher-Yates shuffle, so the returned order is random rather than following the
            // set's order.
            for(int i = values.Count - 1; i > 0; i--) {
                int k = rand.Next(i + 1);
                (values[k], values[i]) = (values[i], values[k]);
            }

            return values;
        }

        public static List<int> GetRowsOffset(int min, int max, int count, Random rand) {
            // This call throws ArgumentOutOfRangeException for an illegal range or count; the list
            // it returns is then cleared and refilled.
            List<int> rowsOffset = GenRandomList(count, min, max, rand);
            
            if(rowsOffset.Count > 0) rowsOffset.Clear();

            // Adds count - min + 1 values, each in [0, max); for min 0 and count 3 that is four
            // values, and none when count < min.
            for(var i = min; i <= count; i++) {
                rowsOffset.Add(rand.Next(max));
            }

            return rowsOffset;
        }
        public static IEnumerable<int> Split(int value, int parts, Random rand) {
            List<int> result = Enumerable.Repeat(0, parts).ToList();
            // Hands out value one unit at a time to random buckets, so the parts sum to value;
            // value <= 0 gives all zeros, and parts must be at least 1 when value is positive.
            for(; value > 0; value--) {
                var index = rand.Next(0, parts);
                result[index]++;
            }

            return result;
        }
    }
}
