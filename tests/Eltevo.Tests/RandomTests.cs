using System.Linq;
using Eltevo.Utilities;
using Xunit;

namespace Eltevo.Tests;

public class RandomTests
{
    // The seed job: a fixed seed gives the same pattern again, the auto seed does not use it.
    [Fact]
    public void SameSeedGivesSameDrawsUnlessAuto()
    {
        int[] Draws(bool auto) { var r = UtilsRandom.SeedRandom(4242, auto); return Enumerable.Range(0, 8).Select(_ => r.Next(1000)).ToArray(); }

        Assert.Equal(Draws(false), Draws(false));
        Assert.NotEqual(Draws(false), Draws(true));
        Assert.Same(ThreadSafeRandom.ThisThreadsRandom, UtilsRandom.SeedRandom(1, true));
    }
}
