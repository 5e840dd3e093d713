/*
 * Declares the contract for tile generators as three void methods with identical parameter lists.
 * Each takes a visual, a corner radius, a target VisualsCanvas, block size, gap and row-shift
 * values, column and row counts, chaos offsets, flip and rotation flags, four per-corner types,
 * seeds with matching auto flags, brushes, two bitmaps and a pattern tag. None returns a value, so
 * any output has to come through side effects, such as on the canvas or visual passed in.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibGeometry;
using Eltevo.Models.Visuals;

namespace Eltevo.Models.Generator.Output.Interfaces {
  public interface IGenOutputTiles {
    /// <summary>
    /// Seeds come in three pairs, each with an Auto flag of the same prefix, followed by the fill
    /// brush, the stroke brush and an integer stroke value. Geometry arrives as doubles, while
    /// counts and chaos offsets are integers.
    /// </summary>
    void GenerateT1000(
      Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
      bool isPreview,
      double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
      int colVal, int rowVal,
      int chaosOffsetX, int chaosOffsetY,
      bool lockCorners, bool joinCorners,
      bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
      CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
      int selectedSourceUseIdx,
      int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
      SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
      BitmapImage map1, BitmapImage map2,
      string patternTag
    );

    /// <summary>
    /// The parameters match GenerateT1000 in type and order, so a caller can switch variants
    /// without reshaping its arguments. Changing one signature alone breaks that symmetry for every
    /// implementer.
    /// </summary>
    void GenerateT2000(
      Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
      bool isPreview,
      double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
      int colVal, int rowVal,
      int chaosOffsetX, int chaosOffsetY,
      bool lockCorners, bool joinCorners,
      bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
      CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
      int selectedSourceUseIdx,
      int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
      SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
      BitmapImage map1, BitmapImage map2,
      string patternTag
    );

    /// <summary>
    /// This is the third variant with the same parameter list, and it also passes both bitmaps and
    /// the pattern tag.
    /// </summary>
    void GenerateT3000(
      Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
      bool isPreview,
      double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
      int colVal, int rowVal,
      int chaosOffsetX, int chaosOffsetY,
      bool lockCorners, bool joinCorners,
      bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
      CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
      int selectedSourceUseIdx,
      int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
      SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
      BitmapImage map1, BitmapImage map2,
      string patternTag
    );
  }
}
