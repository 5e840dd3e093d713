/*
 * Declares one routine that draws column and/or row markers on a Canvas, scaled and optionally
 * numbered.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Eltevo.Utilities {
  public interface IUtilsMarkers {
    void DrawMarkersCoRo(
      bool drawCol, bool drawRow, Canvas markCanvas,
      int areaW, int areaH,
      int columns, int rows,
      double scaleFactor, bool drawNumbers,
      Brush markerColor
    );
  }
}
