/*
 * A canvas that arranges each child at its desired size but clamps Left and Top into the arranged
 * area: NaN or negative becomes 0, and overruns past the right or bottom edge are pulled back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;


namespace Eltevo.Models.Visuals
{
    public class BoundCanvas : Canvas
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement element in Children.OfType<UIElement>())
            {
                var elementSize = element.DesiredSize;
                var x = GetLeft(element);
                var y = GetTop(element);

                if (double.IsNaN(x) || x < 0) { x = 0; }
                // Runs after the lower clamp, so a child wider than the canvas gets a negative x;
                // on a 500-wide canvas a 120-wide child at Left 450 moves to 380.
                if (x > arrangeSize.Width - elementSize.Width) { x = arrangeSize.Width - elementSize.Width; }
                if (double.IsNaN(y) || y < 0) { y = 0; }
                if (y > arrangeSize.Height - elementSize.Height) { y = arrangeSize.Height - elementSize.Height; }

                element.Arrange(new Rect(new Point(x, y), elementSize));
            }
            return arrangeSize;
        }
    }

    //---
}
