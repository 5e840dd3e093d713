/*
 * Declares how one picked tile is redrawn from the editor's state. Each method gets the target
 * PqVisual, the canvas it sits in, both source maps, the crop corner, the chosen source and the
 * transform index. EditP1000 takes all four corner types and lockCorners. Each N method takes only
 * the top-left corner type and the board width, plus the height for N1002 and N1003.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using LibGeometry;
using Eltevo.Models.Visuals;

namespace Eltevo.Models.Editor;

/// <summary>
/// Redraws one selected tile with the crop, source and transform chosen in the editor.
/// </summary>
public interface IEditVisual
{
    /// <summary>
    /// MainWindow.ApplyEdit calls this whenever SelectedPatternTypeIdx is not 2, so parquets and
    /// quadrilateral tiles share it; it also receives the pattern tag and GapX.
    /// </summary>
    void EditP1000(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        bool lockCorners, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft,
        CornType cornerTypeBottomRight, int editorSelectedTransformIdx, string patternTag, double gapX);

    void EditN1001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW);

    void EditN1002(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW, int boardH);

    void EditN1003(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW, int boardH);

    void EditN2001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1, BitmapImage map2, int editorSourceRectX, int editorSourceRectY,
        int editorSelectedSourceUseIdx, CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW);

    void EditN3001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW);
}
