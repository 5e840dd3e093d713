/*
 * Draws grid guide lines and per-cell "C: n | R: m" labels onto a marker canvas over an area
 * divided into columns and rows. DrawMarkersCoRo is the entry point: it clears the canvas, then
 * calls the column, row and label helpers according to its flags. Line widths and font sizes are
 * divided by the zoom percentage, so the markers keep their on-screen size when the canvas is
 * scaled.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Eltevo.Utilities {
    
    internal class UtilsMarkers : IUtilsMarkers {

                
        private static Line MarkerLine(int x1, int x2, int y1, int y2, double scaleFactor, Brush markerColor) {
            // scaleFactor is a percentage: at 200 the stroke is 0.5 units, which renders as one
            // screen unit once the canvas is scaled by two.
            Line markerLine = new() {
                X1 = x1,
                X2 = x2,
                Y1 = y1,
                Y2 = y2,
                StrokeThickness = 1 / (scaleFactor / 100),
                SnapsToDevicePixels = true,
                Stroke = markerColor,
            };
            // Aliased edges with pixel snapping keep the thin line crisp instead of blurred across
            // two pixels.
            markerLine.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
            return markerLine;
        }
        private static TextBlock TextBl(double scaleFactor, Brush markerColor) {
            // The placeholder text is replaced by DrawNumbers; font size scales like the line
            // width, 11 at 100 and 5.5 at 200.
            TextBlock textBl = new() {
                Text = "C: 0",
                Foreground = markerColor,
                FontSize = 11 / (scaleFactor / 100),
            };
            textBl.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.Aliased);
            textBl.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Ideal);
            return textBl;
        }
        private static void DrawColumnMarkers(int columns,  Canvas markCanvas, int areaW, int areaH, double scaleFactor, Brush markerColor){
            if(markCanvas == null) throw new ArgumentNullException(nameof(markCanvas));

            // Integer division: areaW 100 with 3 columns gives width 33 and lines at 33 and 66.
            // Only interior lines are drawn, so one column draws none, and zero columns throws
            // DivideByZeroException.
            int clmW = areaW / columns;
            for(int i = 1; i < columns; i++){
                var colX1 = clmW *i;
                Line colSeg1 = MarkerLine(colX1, colX1, 0, areaH, scaleFactor, markerColor);
                markCanvas.Children.Add(colSeg1);
            }

        }
        private static void DrawRowsMarkers(int rows, Canvas markCanvas, int areaW, int areaH, double scaleFactor, Brush markerColor){
            if(markCanvas == null) throw new ArgumentNullException(nameof(markCanvas));

            // Same scheme vertically: interior horizontal lines spanning the full width, at
            // multiples of the truncated row height.
            int rowH = areaH / rows;
            for (int i = 1; i < rows; i++){
                var rowY1 = rowH * i;
                Line rowSeg1 = MarkerLine(0, areaW, rowY1, rowY1, scaleFactor, markerColor);
                markCanvas.Children.Add(rowSeg1);
            }

        }
        private static void DrawNumbers(int columns, int rows, Canvas markCanvas, int areaW, int areaH, double scaleFactor, Brush markerColor){
            if(markCanvas == null) throw new ArgumentNullException(nameof(markCanvas));
        
            int clmW = areaW / columns;
            int rowH = areaH / rows;
            //TEXT:
            for (int i = 0; i < rows; i++) {
                var tmpRow = rowH * i;
                // One label per cell in row-major order, placed 4 units right and 3 down from the
                // cell's top-left corner; with 3 columns and 2 rows the last label reads C: 3 | R:
                // 2.
                for(int k = 0; k < columns; k++) {
                    var tmpClm = clmW * k;
                    var textBl = TextBl(scaleFactor, markerColor);
                    var txtC = $"C: {k + 1}";
                    var txtR = $"R: {i + 1}";
                    textBl.Text = $"{txtC}" + " | " + $"{txtR}";
                    Canvas.SetLeft(textBl, tmpClm + 4);
                    Canvas.SetTop(textBl, tmpRow + 3);
                    markCanvas.Children.Add(textBl);
                }
            }
        
        }
        public void DrawMarkersCoRo(bool drawCol, bool drawRow, Canvas markCanvas, int areaW, int areaH, int columns, int rows, double scaleFactor, bool drawNumbers, Brush markerColor) {
            // Clearing first means each call replaces earlier markers; with a null canvas nothing
            // is cleared and every branch returns before drawing.
            if(markCanvas?.Children is not null and { Count: > 0 }) markCanvas.Children.Clear();

            // Both flags draw columns, rows and optional labels. The following drawCol block then
            // does nothing because drawRow is true, and its else branch is skipped, so nothing is
            // drawn twice.
            if (drawCol && drawRow) {
                if (markCanvas == null) return;
                DrawColumnMarkers(columns, markCanvas, areaW, areaH, scaleFactor, markerColor);
                DrawRowsMarkers(rows, markCanvas, areaW, areaH, scaleFactor, markerColor);
                if (drawNumbers) { DrawNumbers(columns, rows, markCanvas, areaW, areaH, scaleFactor, markerColor); }
            }
            // Only columns or only rows draws that one set; with neither flag the canvas is left
            // empty and labels are not drawn.
            if (drawCol){
                if(!drawRow){
                    if (markCanvas == null) return;
                    DrawColumnMarkers(columns, markCanvas, areaW, areaH, scaleFactor, markerColor);
                    if (drawNumbers) { DrawNumbers(columns, rows, markCanvas, areaW, areaH, scaleFactor, markerColor); }
                }
            }
            else if(drawRow){
                if(markCanvas == null) return;
                DrawRowsMarkers(rows, markCanvas, areaW, areaH, scaleFactor, markerColor);
                if (drawNumbers) { DrawNumbers(columns, rows, markCanvas, areaW, areaH, scaleFactor, markerColor); }
            }
        }
    }
}
