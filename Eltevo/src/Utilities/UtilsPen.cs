/*
 * Creates frozen pens for preview outlines and selection frames, sizing the stroke by display DPI
 * or by zoom so its on-screen width stays fixed.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Eltevo.Utilities {
    internal static class UtilsPen {
        public static Pen StrokePen(Visual thisVis, Brush previewPenColor, int thickness, bool isPrev) {
        
            Pen previewPen = new();
            
            // Freezes the caller's brush in place, so it cannot be changed afterwards.
            if(previewPenColor.CanFreeze) previewPenColor.Freeze();
            // Dividing by the device scale keeps the width in device pixels: at 150% scaling M11
            // is 1.5, so thickness 3 becomes 2 units, drawn as 3 pixels.
            previewPen.Thickness = thickness * DpiFactor(thisVis);
            previewPen.Brush = previewPenColor;
            if(previewPen.CanFreeze) previewPen.Freeze();

            // The pen is built even when not previewing, and null is returned in that case.
            return isPrev ? previewPen : null;
        }
        private static double DpiFactor(Visual thisVis) {
            // Throws ArgumentNullException when the visual is not connected to a presentation
            // source, for example before it is shown.
            return 1d / (PresentationSource.FromVisual(thisVis)?.CompositionTarget ?? throw new ArgumentNullException(nameof(thisVis))).TransformToDevice.M11;
        }
        public static Pen SelectionPenDash(double numZoomValue) {
            DoubleCollection dots = new() { 4, 4 };
            // Thickness 1 / zoom stays one screen unit at any zoom; the 4, 4 dash pattern is in
            // multiples of the thickness, so dashes and gaps scale with it.
            Pen linesPen = new() { Thickness = 1 / numZoomValue, Brush = Brushes.Black };
            DashStyle style = new(dots, 0);
            linesPen.DashStyle = style;
            linesPen.Freeze();
            return linesPen;
        }
        public static Pen SelectionPenSolid(double numZoomValue) {
            Pen linesPen = new() { Thickness = 1 / numZoomValue, Brush = Brushes.White };
            linesPen.Freeze();
            return linesPen;
        }
    }
}
