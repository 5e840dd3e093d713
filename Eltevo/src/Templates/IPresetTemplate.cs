/*
 * Defines a change-notifying preset holding pattern indexes and tag, grid counts, gaps, element
 * size, row shifts, interior settings, chaos offsets, random identifiers and post hue, saturation
 * and luminance.
 */
using System.ComponentModel;

namespace Eltevo.Templates {
  public interface IPresetTemplate : INotifyPropertyChanged {
    int PatternTypeIdx { get; set; }
    int PatternGroupIdx { get; set; }
    int PatternSelectedIdx { get; set; }
    string PatternTg { get; set; }

    int ColumnsNumber { get; set; }
    int RowsNumber { get; set; }
    double GapXvalue { get; set; }
    double GapYvalue { get; set; }

    int ElementW { get; set; }
    int ElementH { get; set; }

    double RowShift1Value { get; set; }
    double RowShift2Value { get; set; }

    int InteriorEl { get; set; }
    int ElRatio { get; set; }
    int InteriorDirection { get; set; }

    /// <summary>
    /// Chaos offsets are integers, matching the int chaos offset parameters of the tile generators.
    /// </summary>
    int ChaosOffsetXvalue { get; set; }
    int ChaosOffsetYvalue { get; set; }
    int ChaosRandId { get; set; }
    int ElementRandId { get; set; }
    int TransformRandId { get; set; }
    int PostFxRandId { get; set; }

    double PostHue { get; set; }
    double PostSat { get; set; }
    double PostLum { get; set; }
  }
}
