/*
 * Checks CornerHelper's corner-type rule for the top-right, bottom-left and bottom-right corners,
 * each called with the top-left type, the corner's own type and a lock flag.
 */
using LibGeometry;
using Xunit;

namespace Eltevo.Tests;

public class GeometryRuleTests
{
    // Lock corners: every corner takes the top-left type; unlocked, each keeps its own.
    [Fact]
    public void LockedCornersFollowTopLeft()
    {
        Assert.Equal(CornType.Rounded, CornerHelper.CornerTypeTr(CornType.Rounded, CornType.Cutout, true));
        Assert.Equal(CornType.Rounded, CornerHelper.CornerTypeBl(CornType.Rounded, CornType.Cutout, true));
        Assert.Equal(CornType.Rounded, CornerHelper.CornerTypeBr(CornType.Rounded, CornType.Scalloped, true));
        // With the flag false, the second argument, Cutout, is returned.
        Assert.Equal(CornType.Cutout, CornerHelper.CornerTypeTr(CornType.Rounded, CornType.Cutout, false));
        Assert.Equal(CornType.Scalloped, CornerHelper.CornerTypeBr(CornType.Rounded, CornType.Scalloped, false));
    }
}
