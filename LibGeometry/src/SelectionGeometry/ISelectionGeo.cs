/*
 * Declares six drawing operations for simple shapes: a rectangle, a flat hexagon, a Cairo pentagon
 * and three kinds of triangle. Each draws into a DrawingContext within a Rect using two pens, plus
 * side or position integers where needed.
 */
using System.Windows;
using System.Windows.Media;

namespace LibGeometry.SelectionGeometry
{
    public interface ISelectionGeo
    {
        void SimpleRect(DrawingContext dc, Rect rect, Pen pen, Pen penD);
        
        void SimpleHexagonFlat(DrawingContext dc, Rect rect, Pen pen, Pen penD, int side);
        
        void SimplePentagonCairo(DrawingContext dc, Rect rect, Pen pen, Pen penD, int side, int position);
        
        void SimpleTrigonEquilateral(DrawingContext dc, Rect rect, Pen pen, Pen penD, int side, int position);
        
        void SimpleTrigonRight(DrawingContext dc, Rect rect, Pen pen, Pen penD, int position);

        void SimpleTrigonIsosceles(DrawingContext dc, Rect rect, Pen pen, Pen penD, int position);
    }
}
