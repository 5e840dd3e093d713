/*
 * Round-trips a PresetTemplate through JSON: a filled preset is serialized with
 * JsonHelper.FromClass and deserialized with JsonHelper.ToClass, and every set field is then
 * compared. A second test checks that empty input yields null.
 */
using Eltevo.Templates;
using Xunit;

namespace Eltevo.Tests;

public class PresetTests
{
    // The save/load preset job: the window writes its values into a PresetTemplate, saves it with
    // JsonHelper.FromClass and loads it back with JsonHelper.ToClass.
    [Fact]
    public void SavedPresetLoadsBackWithItsValues()
    {
        // The fields get non-default values, including fractional gaps and a negative PostLum, so
        // a field lost or altered in the round trip fails an assertion.
        var preset = new PresetTemplate
        {
            PatternTypeIdx = 1, PatternGroupIdx = 2, PatternSelectedIdx = 3, PatternTg = "T3004",
            ColumnsNumber = 7, RowsNumber = 5, GapXvalue = 2.5, GapYvalue = 4,
            ElementW = 240, ElementH = 80, RowShift1Value = 12, InteriorEl = 3, ElRatio = 1,
            ChaosOffsetXvalue = 6, ChaosRandId = 4242, ElementRandId = 777, PostHue = 0.25, PostLum = -0.1
        };

        string json = JsonHelper.FromClass(preset, true);
        PresetTemplate loaded = JsonHelper.ToClass<PresetTemplate>(json);

        Assert.Equal("T3004", loaded.PatternTg);
        Assert.Equal((1, 2, 3), (loaded.PatternTypeIdx, loaded.PatternGroupIdx, loaded.PatternSelectedIdx));
        Assert.Equal((7, 5, 2.5, 4.0), (loaded.ColumnsNumber, loaded.RowsNumber, loaded.GapXvalue, loaded.GapYvalue));
        Assert.Equal((240, 80, 12.0), (loaded.ElementW, loaded.ElementH, loaded.RowShift1Value));
        Assert.Equal((3, 1, 6), (loaded.InteriorEl, loaded.ElRatio, loaded.ChaosOffsetXvalue));
        Assert.Equal((4242, 777), (loaded.ChaosRandId, loaded.ElementRandId));
        Assert.Equal((0.25, -0.1), (loaded.PostHue, loaded.PostLum));
    }

    [Fact]
    public void EmptyPresetFileLoadsNothing()
    {
        // Empty input gives null rather than a default-filled PresetTemplate, so callers loading
        // an empty preset file must check for null.
        Assert.Null(JsonHelper.ToClass<PresetTemplate>(string.Empty));
    }
}
