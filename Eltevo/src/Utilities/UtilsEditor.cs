/*
 * Size and position helpers for the editor canvas and the block rectangles placed on it, plus a
 * visual-tree search. Sizes come back as tuples and fall back to fixed defaults when the input is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eltevo.Models.Visuals;

namespace Eltevo.Utilities {
    public static class UtilsEditor {
        public static Tuple<int, int> EditorCanvasSize(int selIdx, BitmapImage map1, BitmapImage map2) {

            int w = 0, h = 0;

            // Returns the selected bitmap's pixel size; an index other than 0 or 1, or a null map,
            // gives (0, 0).
            switch(selIdx) {
                case 0:
                    if(map1 != null) {
                        w = map1.PixelWidth;
                        h = map1.PixelHeight;
                        return new(w,h);
                    }
                    break;
                case 1:
                    if(map2 != null) {
                        w = map2.PixelWidth;
                        h = map2.PixelHeight;
                        return new(w,h);
                   }
                    break;
            }
            
            return new(w, h);
        }
        public static Tuple<double, double> EditorRectangleSize(double blockW, double blockH, double gapX, double gapY){

            // Only blockW is checked: a 50 x 40 block with gaps 2 and 4 gives 48 x 36, while
            // blockW <= 0 gives the 20 x 20 default.
            if(blockW> 0) {
                return new(blockW- gapX, blockH - gapY);
            }

            return new(20, 20);
        }
        public static Tuple<double, double> EditorRectangleSizeFromVisual(PqVisual vis){
            if(vis == null) return new(20, 20);

            return new(vis.W, vis.H);
        }
        public static Tuple<int, int> EditorRectanglePos(Control rect, BoundCanvas edSourceCanvas) {
            var x = Canvas.GetLeft(rect);
            var y = Canvas.GetTop(rect);

            // Clamps the rectangle inside the canvas: with canvas width 100 and rectangle width
            // 30, a left of 90 becomes 70 and -5 becomes 0. The upper bound is applied last, so a
            // rectangle wider than the canvas ends at a negative position.
            if (x <= 0) x = 0;
            if (y <= 0) y = 0;
            var maxX = edSourceCanvas.Width - rect.Width;
            var maxY = edSourceCanvas.Height - rect.Height;
            if(x >= maxX) x = maxX;
            if(y >= maxY) y = maxY;

            // The cast truncates fractional positions toward zero.
            return new((int)x, (int)y);
        }
        /// <summary>
        /// Same depth-first, parent-first traversal as UtilsCollections.FindVisualChildren.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject {
            if(depObj != null) {
                for(int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++) {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if(child is T t) {
                        yield return t;
                    }

                    foreach(T childOfChild in FindVisualChildren<T>(child)) {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
