/*
 * Random-number helpers: a shared generator for ids, a choice between seeded and per-thread
 * generators, and a draw-and-compare test.
 */
namespace Eltevo.Utilities {
    public static class UtilsRandom {
        private static readonly System.Random Rand = new();
        public static int UniqueNexInt() {
            // The upper bound is exclusive, so the result is in 100 to 999998.
            return Rand.Next(100, 999999);
        }
        public static System.Random SeedRandom(int seedNum, bool autoSeed) {
            System.Random randAuto = ThreadSafeRandom.ThisThreadsRandom;
            System.Random randSeed = new(seedNum);
            // Both generators are created; autoSeed picks the per-thread one, otherwise the fixed
            // seed repeats the same sequence.
            return autoSeed ? randAuto : randSeed;
        }
        public static bool CompareRand(int valMin, int valMax, System.Random randOrig, System.Random randComp) {
            var rndOrigVal = randOrig.Next(valMin, valMax);
            // Each call advances both generators once; the compared range is two wider at the top.
            var rndCompVal = randComp.Next(valMin, valMax +2);
            return rndOrigVal == rndCompVal;
        }
    }
    public static class ThreadSafeRandom {
        /// <summary>
        /// ThreadStatic gives each thread its own lazily created instance; unchecked lets the seed
        /// arithmetic wrap.
        /// </summary>
        [System.ThreadStatic] private static System.Random _local;
        public static System.Random ThisThreadsRandom {
            get { return _local ?? (_local = new System.Random(unchecked(System.Environment.TickCount * 31 + System.Threading.Thread.CurrentThread.ManagedThreadId))); }
        }
    }
}
