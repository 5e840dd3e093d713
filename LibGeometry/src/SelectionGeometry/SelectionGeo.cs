/*
 * Draws outline-only previews of a rectangle, a six-point hexagon, a five-point pentagon and three
 * kinds of triangle onto a WPF DrawingContext. Each method places vertices on the edges or corners
 * of the given rect and builds one closed, unfilled StreamGeometry. It freezes the geometry and
 * strokes it twice, first with penSolid and then with penDash over it. Integer side lengths set
 * the vertex offsets for the hexagon, the pentagon and the equilateral triangle. A position
 * argument picks the orientation, and any value not listed falls to the default case.
 */
using System;
using System.Windows;
using System.Windows.Media;
using LibGeometry.SelectionGeometry;

namespace LibGeometry.SelectionGeometry
{
	/// <summary>
	/// Implements ISelectionGeo and holds no fields, so every call builds a fresh geometry.
	/// </summary>
	public class SelectionGeo : ISelectionGeo
	{
		#region SelectionGeometryPreviews

		public void SimpleRect(DrawingContext dc, Rect rect, Pen penSolid, Pen penDash)
		{
			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				// Only the rectangle preview shrinks by half the solid pen's thickness, which
				// keeps the whole stroke inside rect; the other shapes sit on rect's edges as
				// given.
				var halfPenWidth = penSolid.Thickness / 2;
				rect.Inflate(-halfPenWidth, -halfPenWidth);

				geoPreviewCxt.BeginFigure(rect.TopLeft, false, true);
				geoPreviewCxt.LineTo(rect.TopRight, true, false);
				geoPreviewCxt.LineTo(rect.BottomRight, true, false);
				geoPreviewCxt.LineTo(rect.BottomLeft, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}
			
			// The dash pen is drawn second, so its dashes lie over the solid stroke.
			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		public void SimpleHexagonFlat(DrawingContext dc, Rect rect, Pen penSolid, Pen penDash, int side)
		{
			// Middle point of side
			var midSide = (int)(Math.Round(side / 2.0, MidpointRounding.ToEven));
			
			// Hexagon total width
			var width = midSide * 4;
				
			// Height of orientation triangle = (sqrt(3)/2)*width/2 (need midpoint)
			var triangle = (int)(Math.Round(Math.Sqrt(3) / 2 * width, MidpointRounding.ToEven) / 2);

			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				// Vertices run clockwise: two on the top edge, one on the right edge triangle
				// below the top, two on the bottom edge, and one on the left edge triangle above
				// the bottom; tc is 2 * midSide from tl and does not depend on rect's width.
				var tl = new Point(rect.TopLeft.X + midSide, rect.TopLeft.Y);
				var tc = new Point(tl.X + (midSide * 2), rect.TopLeft.Y);
				var tr = new Point(rect.TopRight.X, rect.TopRight.Y + triangle);
				var br = new Point(rect.BottomRight.X - midSide, rect.BottomRight.Y);
				var bl = new Point(rect.BottomLeft.X + midSide, rect.BottomLeft.Y);
				var lt = new Point(rect.TopLeft.X, rect.BottomLeft.Y - triangle);

				geoPreviewCxt.BeginFigure(tl, false, true);
				geoPreviewCxt.LineTo(tc, true, false);
				geoPreviewCxt.LineTo(tr, true, false);
				geoPreviewCxt.LineTo(br, true, false);
				geoPreviewCxt.LineTo(bl, true, false);
				geoPreviewCxt.LineTo(lt, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}

			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		public void SimplePentagonCairo(DrawingContext dc, Rect rect,Pen penSolid, Pen penDash, int side, int position)
		{
			// adjacent is half of side, rounded to even; hAdjacent is the X of
			// MathHelper.CornerPoint(side, 330, 0, 0), rounded to an integer.
			var adjacent = (int)(Math.Round(side / 2.0, MidpointRounding.ToEven));
			var hAdjacent = (int)Math.Round(MathHelper.CornerPoint(side, 330, 0, 0).X);

			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				Point pBegin, pAngle1, pAngle2, pAngle3, pAngle4;

				// Each case lists five vertices on the rect's edges, and the figure's closing edge
				// joins the last one back to the first; any position other than 1, 2 or 3 draws
				// the default layout.
				switch (position)
				{
					case 1:
						pBegin = new Point(rect.BottomRight.X, rect.BottomRight.Y - adjacent);
						pAngle1 = new Point(rect.BottomLeft.X + hAdjacent, rect.BottomLeft.Y);
						pAngle2 = new Point(rect.TopLeft.X, rect.TopLeft.Y + hAdjacent);
						pAngle3 = new Point(rect.TopLeft.X + adjacent, rect.TopLeft.Y);
						pAngle4 = new Point(rect.TopRight.X - adjacent, rect.TopRight.Y);
						break;
					case 2:
						pBegin = new Point(rect.TopLeft.X + hAdjacent, rect.TopLeft.Y);
						pAngle1 = new Point(rect.TopRight.X, rect.TopRight.Y + hAdjacent);
						pAngle2 = new Point(rect.BottomRight.X - adjacent, rect.BottomRight.Y);
						pAngle3 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y - adjacent);
						pAngle4 = new Point(rect.TopLeft.X, rect.TopLeft.Y + adjacent);
						break;
					case 3:
						pBegin = new Point(rect.BottomLeft.X + adjacent, rect.BottomLeft.Y);
						pAngle1 = new Point(rect.TopLeft.X, rect.TopLeft.Y + hAdjacent);
						pAngle2 = new Point(rect.TopLeft.X + adjacent, rect.TopLeft.Y);
						pAngle3 = new Point(rect.TopRight.X, rect.TopRight.Y + adjacent);
						pAngle4 = new Point(rect.BottomRight.X, rect.BottomRight.Y - adjacent);
						break;
					// Default: start on the left edge adjacent below the top, go to the top edge
					// hAdjacent from the left, then the right edge adjacent below the top, then
					// two bottom-edge points adjacent in from each end.
					default:
						pBegin = new Point(rect.TopLeft.X, rect.TopLeft.Y + adjacent);
						pAngle1 = new Point(rect.TopLeft.X + hAdjacent, rect.TopLeft.Y);
						pAngle2 = new Point(rect.TopRight.X, rect.TopRight.Y + adjacent);
						pAngle3 = new Point(rect.BottomRight.X - adjacent, rect.BottomRight.Y);
						pAngle4 = new Point(rect.BottomLeft.X + adjacent, rect.BottomLeft.Y);
						break;
				}

				geoPreviewCxt.BeginFigure(pBegin, false, true);
				geoPreviewCxt.LineTo(pAngle1, true, false);
				geoPreviewCxt.LineTo(pAngle2, true, false);
				geoPreviewCxt.LineTo(pAngle3, true, false);
				geoPreviewCxt.LineTo(pAngle4, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}

			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		public void SimpleTrigonEquilateral(DrawingContext dc, Rect rect, Pen penSolid, Pen penDash, int side, int position)
		{
			// Math.Round without a mode rounds halves to even, so side 5 gives adjacent 2 and side
			// 7 gives 4.
			var adjacent = (int)(Math.Round(side / 2.0));
			
			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				Point pBegin, pAngle1, pAngle2;

				// Two vertices are rect corners that share an edge, and the third sits on the
				// opposite edge, adjacent in from a corner; the default puts the base on the
				// bottom edge and the third vertex at (left + adjacent, top).
				switch (position)
				{
					case 1:
						pBegin = new Point(rect.TopRight.X, rect.TopRight.Y);
						pAngle1 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						pAngle2 = new Point(rect.BottomRight.X - adjacent, rect.BottomRight.Y);
						break;
					case 2:
						pBegin = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						pAngle1 = new Point(rect.TopRight.X, rect.TopRight.Y);
						pAngle2 = new Point(rect.TopLeft.X, rect.TopLeft.Y + adjacent);
						break;
					case 3:
						pBegin = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						pAngle1 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						pAngle2 = new Point(rect.TopRight.X, rect.TopRight.Y + adjacent);
						break;
					default:
						pBegin = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						pAngle1 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						pAngle2 = new Point(rect.TopLeft.X + adjacent, rect.TopLeft.Y);
						break;
				}

				geoPreviewCxt.BeginFigure(pBegin, false, true);
				geoPreviewCxt.LineTo(pAngle1, true, false);
				geoPreviewCxt.LineTo(pAngle2, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}

			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		public void SimpleTrigonRight(DrawingContext dc, Rect rect,Pen penSolid, Pen penDash, int position)
		{
			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				Point pBegin, pAngle1, pAngle2;

				// Each case takes three of rect's corners and leaves one out, so the hypotenuse is
				// a diagonal and the right angle sits opposite the omitted corner: bottom-left for
				// 1, top-left for 2, bottom-right for 3, top-right otherwise.
				switch (position)
				{
					case 1:
						pBegin = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						pAngle1 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						pAngle2 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						break;
					case 2:
						pBegin = new Point(rect.TopRight.X, rect.TopRight.Y);
						pAngle1 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						pAngle2 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						break;
					case 3:
						pBegin = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						pAngle1 = new Point(rect.TopRight.X, rect.TopRight.Y);
						pAngle2 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						break;
					default:
						pBegin = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						pAngle1 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						pAngle2 = new Point(rect.TopRight.X, rect.TopRight.Y);
						break;
				}

				geoPreviewCxt.BeginFigure(pBegin, false, true);
				geoPreviewCxt.LineTo(pAngle1, true, false);
				geoPreviewCxt.LineTo(pAngle2, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}

			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		public void SimpleTrigonIsosceles(DrawingContext dc, Rect rect,Pen penSolid, Pen penDash, int position)
		{
			var previewGeo = new StreamGeometry();

			using (var geoPreviewCxt = previewGeo.Open())
			{
				Point pBegin, pAngle1, pAngle2;

				// Position 1 puts the base on the bottom edge and the apex at the top edge's
				// midpoint; any other value flips it, with the base on top and the apex at the
				// bottom midpoint.
				switch (position)
				{
					case 1:
						pBegin = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
						pAngle1 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
						pAngle2 = new Point(rect.TopLeft.X + rect.Width / 2, rect.TopLeft.Y);
						break;
					default:
						pBegin = new Point(rect.TopRight.X, rect.TopRight.Y);
						pAngle1 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
						pAngle2 = new Point(rect.BottomLeft.X + rect.Width / 2, rect.BottomLeft.Y);
						break;
				}

				geoPreviewCxt.BeginFigure(pBegin, false, true);
				geoPreviewCxt.LineTo(pAngle1, true, false);
				geoPreviewCxt.LineTo(pAngle2, true, false);

				previewGeo.Freeze();
				geoPreviewCxt.Close();
			}

			dc.DrawGeometry(null, penSolid, previewGeo);
			dc.DrawGeometry(null, penDash, previewGeo);
		}

		#endregion
	}
}
