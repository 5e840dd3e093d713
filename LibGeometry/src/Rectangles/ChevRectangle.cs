/*
 * Draws a slanted four-sided band inside a rectangle onto a WPF DrawingContext as one closed
 * StreamGeometry, filled only when a brush is given and stroked only when a pen is given. The rect
 * is shrunk for the preview pen and by half of inAmt, then four points are offset along the long
 * axis and the figure is drawn.
 */
using System;
using System.Windows;
using System.Windows.Media;

// ReSharper disable InconsistentNaming

namespace LibGeometry.Rectangles
{
	public static class ChevRectangle
	{
		public static void ChevronRect(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, bool isSmoothJoin, bool isHorizontal, double inAmt)
		{
			var geo = new StreamGeometry();

			using (var geoCxt = geo.Open())
			{
				var drawHasBrush = brush != null;
				var drawHasPen = pen != null;

				// In preview the rect loses half the pen thickness on each side; with no pen the
				// method returns and nothing is drawn.
				if (isPreview)
				{
					// if we have no pen, than this is not a preview (the pen was null, not the brush)
					if (pen == null) return;

					var halfPenWidth = pen.Thickness / 2;
					rect.Inflate(-halfPenWidth, -halfPenWidth);
				}
				
				// Round off inAmt
				var halfAmt = Math.Round(inAmt / 2, MidpointRounding.AwayFromZero);
				
				// Adjust rect by half of our value
				rect.Inflate(-halfAmt, -halfAmt);

				var rH = rect.Height;
				var rW = rect.Width;

				Point p1, p2, p3, p4;

				// Example: rect (0,0,100,40) and inAmt 10 give halfAmt 5 and rect (5,5,90,30), so
				// rH is 30 and the points are (15,5), (55,5), (85,35), (45,35); the bottom edge
				// sits rH further right than the top.
				if (isHorizontal)
				{
					// Left to Right
					p1 = new Point(rect.TopLeft.X + inAmt, rect.TopLeft.Y);
					p2 = new Point(rect.TopRight.X - rH - inAmt, rect.TopRight.Y);
					p3 = new Point(rect.BottomRight.X - inAmt, rect.BottomRight.Y);
					p4 = new Point(rect.BottomLeft.X + rH + inAmt, rect.BottomLeft.Y);

					geoCxt.BeginFigure(p1, drawHasBrush, true);
					geoCxt.LineTo(p2, drawHasPen, isSmoothJoin);
					geoCxt.LineTo(p3, drawHasPen, isSmoothJoin);
					geoCxt.LineTo(p4, drawHasPen, isSmoothJoin);

					geo.Freeze();
					geoCxt.Close();
				}
				else
				{
					// Top to Bottom
					p1 = new Point(rect.TopLeft.X, rect.TopLeft.Y + inAmt);
					p2 = new Point(rect.TopRight.X, rect.TopRight.Y + rW + inAmt);
					p3 = new Point(rect.BottomRight.X, rect.BottomRight.Y - inAmt);
					p4 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y - rW - inAmt);

					geoCxt.BeginFigure(p1, drawHasBrush, true);
					geoCxt.LineTo(p2, drawHasPen, isSmoothJoin);
					geoCxt.LineTo(p3, drawHasPen, isSmoothJoin);
					geoCxt.LineTo(p4, drawHasPen, isSmoothJoin);

					geo.Freeze();
					geoCxt.Close();
				}
			}

			dc.DrawGeometry(brush, pen, geo);
		}
	}
}
