using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibGeometry;
using Eltevo.Models.Visuals;

namespace Eltevo.Models.Generator.Output.Interfaces {
  /// <summary>
  /// Non-quadrilateral dispatchers: each picks the trigon, pentagon or hexagon generator from the
  /// pattern tag.
  /// </summary>
  public interface IGenOutputNonRect {
    /// <summary>
    /// Trigons (N1001-N1003), with the board size and the interior direction.
    /// </summary>
    void GenerateN1000(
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
      string patternTag,
      int boardW, int boardH, int interiorElDir
    );

    /// <summary>
    /// Pentagons (N2001), with the board size.
    /// </summary>
    void GenerateN2000(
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
      string patternTag,
      int boardW, int boardH
    );

    /// <summary>
    /// Hexagons (N3001), with the board size.
    /// </summary>
    void GenerateN3000(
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
      string patternTag,
      int boardW, int boardH
    );
  }
}
