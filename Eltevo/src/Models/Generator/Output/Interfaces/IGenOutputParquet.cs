using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibGeometry;
using Eltevo.Models.Visuals;

namespace Eltevo.Models.Generator.Output.Interfaces {
  /// <summary>
  /// Parquet dispatchers: each picks the parquet generator of its family from the pattern tag.
  /// </summary>
  public interface IGenOutputParquet {
    /// <summary>
    /// Rows family (P1001-P1006).
    /// </summary>
    void GenerateP1000(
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
    /// Squares family (P2001-P2005), with the interior element count and direction.
    /// </summary>
    void GenerateP2000(
      Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
      bool isPreview,
      double blockW1, double blockH1, double gapX1, double gapY1,
      int colVal, int rowVal,
      int chaosOffsetX, int chaosOffsetY,
      bool lockCorners, bool joinCorners,
      bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
      CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
      int selectedSourceUseIdx,
      int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
      SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
      BitmapImage map1, BitmapImage map2,
      string patternTag,
      int interiorEl, int directionEl
    );

    /// <summary>
    /// Herringbones family (P3001-P3003), with the element ratio and the board width.
    /// </summary>
    void GenerateP3000(
      Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
      bool isPreview,
      double blockW1, double blockH1, double gapX1, double gapY1,
      int colVal, int rowVal,
      int chaosOffsetX, int chaosOffsetY,
      bool lockCorners, bool joinCorners,
      bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
      CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
      int selectedSourceUseIdx,
      int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
      SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
      BitmapImage map1, BitmapImage map2,
      string patternTag,
      int interiorElRatio, int boardW
    );
  }
}
