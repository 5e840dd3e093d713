/*
 * Builds a rectangle whose four corners each take their own shape and draws it on a WPF
 * DrawingContext as one closed StreamGeometry. Corner types come from CornerHelper, which gets the
 * top-left type and the lock flag for the other three corners. Each radius passes through
 * CornerHelper.CornerRadFix together with the rect's width and height. The outline is traced
 * clockwise from the left edge just below the top-left corner, with one straight edge and then one
 * corner shape per side. If CornerHelper.CornerZero reports no rounding, a plain four-point
 * rectangle is drawn instead.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace LibGeometry.Rectangles
{
	public static class GeoRectangle
	{
		public static void RoundRect(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, CornerRadius cornerRad, bool cornerLock, bool isSmoothJoin, CornType cornerTypeTl, CornType cornerTypeTr, CornType cornerTypeBl, CornType cornerTypeBr)
		{
			var cTl = CornerHelper.CornerTypeTl(cornerTypeTl);
			var cTr = CornerHelper.CornerTypeTr(cornerTypeTl, cornerTypeTr, cornerLock);
			var cBl = CornerHelper.CornerTypeBl(cornerTypeTl, cornerTypeBl, cornerLock);
			var cBr = CornerHelper.CornerTypeBr(cornerTypeTl, cornerTypeBr, cornerLock);

			var geo = new StreamGeometry();

			using (var geoCxt = geo.Open())
			{
				var drawHasBrush = brush != null;
				var drawHasPen = pen != null;
				
				double rTl, rTr, rBl, rBr;

				// With cornerLock only cornerRad.TopLeft is read, and its corrected value is used
				// for all four corners; the other three radii are ignored.
				if (cornerLock)
				{
					var cornerRadCorrected = CornerHelper.CornerRadFix(cornerRad.TopLeft, rect.Width, rect.Height);

					// Lock to Top-Left
					rBr = cornerRadCorrected;
					rBl = cornerRadCorrected;
					rTr = cornerRadCorrected;
					rTl = cornerRadCorrected;
				}
				else
				{
					rTl = CornerHelper.CornerRadFix(cornerRad.TopLeft, rect.Width, rect.Height);
					rTr = CornerHelper.CornerRadFix(cornerRad.TopRight, rect.Width, rect.Height);
					rBl = CornerHelper.CornerRadFix(cornerRad.BottomLeft, rect.Width, rect.Height);
					rBr = CornerHelper.CornerRadFix(cornerRad.BottomRight, rect.Width, rect.Height);
				}

				// This shrink comes after the radii were computed, so the radii are derived from
				// the unshrunk width and height.
				if (isPreview)
				{
					// if we have no pen, than this is not a preview (the pen was null, not the brush)
					if (pen == null) return;

					var halfPenWidth = pen.Thickness / 2;
					rect.Inflate(-halfPenWidth, -halfPenWidth);
				}
				
					// The figure is filled only when a brush was passed, and its segments are
					// stroked only when a pen was passed.
					if (!CornerHelper.CornerZero(cornerRad, cornerLock))
					{
						// Top Left Corner ---
						geoCxt.BeginFigure(rect.TopLeft + new Vector(0, rTl), drawHasBrush, true);
						// The start point is rTl below the top-left corner, and every case ends at
						// (left + rTl, top) so the top edge can follow. Example: with the rect at
						// (0,0) and rTl 10, the path starts at (0,10) and ends at (10,0).
						switch (cTl)
						{
							// Rounded sweeps clockwise from (0,10) to (10,0) with radius 10, so
							// the arc's center is (10,10) and the corner bulges outward.
							case CornType.Rounded:
								geoCxt.ArcTo(
									new Point(rect.TopLeft.X + rTl, rect.TopLeft.Y),
									new Size(rTl, rTl),
									90,
									false,
									SweepDirection.Clockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							// Scalloped takes the counterclockwise arc between the same points,
							// centered on the rect corner itself, so the corner is bitten inward.
							case CornType.Scalloped:
								geoCxt.ArcTo(
									new Point(rect.TopLeft.X + rTl, rect.TopLeft.Y),
									new Size(rTl, rTl),
									90,
									false,
									SweepDirection.Counterclockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							// Cutout steps to the inner point (left + rTl, top + rTl) and then up
							// to the top edge, leaving a square notch of side rTl.
							case CornType.Cutout:
								geoCxt.LineTo(
									new Point(rect.TopLeft.X + rTl, rect.TopLeft.Y + rTl),
									drawHasPen,
									isSmoothJoin);
								geoCxt.LineTo(
									new Point(rect.TopLeft.X + rTl, rect.TopLeft.Y),
									drawHasPen,
									isSmoothJoin);
								break;
							// Chamfered cuts across the corner with one diagonal line.
							case CornType.Chamfered:
								geoCxt.LineTo(
									new Point(rect.TopLeft.X + rTl, rect.TopLeft.Y),
									drawHasPen, isSmoothJoin);
								break;
							// Any other CornType value throws, so DrawGeometry is never reached.
							default:
								throw new ArgumentOutOfRangeException();
						}

						// Top Right Corner ---
						geoCxt.LineTo(rect.TopRight - new Vector(rTr, 0), drawHasPen, isSmoothJoin);
						switch (cTr)
						{
							case CornType.Rounded:
								geoCxt.ArcTo(
									new Point(rect.TopRight.X, rect.TopRight.Y + rTr),
									new Size(rTr, rTr),
									90,
									false,
									SweepDirection.Clockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Scalloped:
								geoCxt.ArcTo(
									new Point(rect.TopRight.X, rect.TopRight.Y + rTr),
									new Size(rTr, rTr),
									90,
									false,
									SweepDirection.Counterclockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Cutout:
								geoCxt.LineTo(
									new Point(rect.TopRight.X - rTr, rect.TopRight.Y + rTr),
									drawHasPen,
									isSmoothJoin);
								geoCxt.LineTo(
									new Point(rect.TopRight.X, rect.TopRight.Y + rTr),
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Chamfered:
								geoCxt.LineTo(
									new Point(rect.TopRight.X, rect.TopRight.Y + rTr),
									drawHasPen, isSmoothJoin);
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						// Bottom Right Corner ---
						geoCxt.LineTo(rect.BottomRight - new Vector(0, rBr), drawHasPen, isSmoothJoin);
						switch (cBr)
						{
							case CornType.Rounded:
								geoCxt.ArcTo(
									new Point(rect.BottomRight.X - rBr, rect.BottomRight.Y),
									new Size(rBr, rBr), 90, false,
									SweepDirection.Clockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Scalloped:
								geoCxt.ArcTo(
									new Point(rect.BottomRight.X - rBr, rect.BottomRight.Y),
									new Size(rBr, rBr), 90, false,
									SweepDirection.Counterclockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Cutout:
								geoCxt.LineTo(
									new Point(rect.BottomRight.X - rBr, rect.BottomRight.Y - rBr),
									drawHasPen,
									isSmoothJoin);
								geoCxt.LineTo(
									new Point(rect.BottomRight.X - rBr, rect.BottomRight.Y),
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Chamfered:
								geoCxt.LineTo(
									new Point(rect.BottomRight.X - rBr, rect.BottomRight.Y),
									drawHasPen,
									isSmoothJoin);
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						// Bottom Left Corner ---
						geoCxt.LineTo(rect.BottomLeft + new Vector(rBl, 0), drawHasPen, isSmoothJoin);
						switch (cBl)
						{
							case CornType.Rounded:
								geoCxt.ArcTo(
									new Point(rect.BottomLeft.X, rect.BottomLeft.Y - rBl),
									new Size(rBl, rBl),
									90,
									false,
									SweepDirection.Clockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Scalloped:
								geoCxt.ArcTo(
									new Point(rect.BottomLeft.X, rect.BottomLeft.Y - rBl),
									new Size(rBl, rBl),
									90,
									false,
									SweepDirection.Counterclockwise,
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Cutout:
								geoCxt.LineTo(
									new Point(rect.BottomLeft.X + rBl, rect.BottomLeft.Y - rBl),
									drawHasPen,
									isSmoothJoin);
								geoCxt.LineTo(
									new Point(rect.BottomLeft.X, rect.BottomLeft.Y - rBl),
									drawHasPen,
									isSmoothJoin);
								break;
							case CornType.Chamfered:
								geoCxt.LineTo(
									new Point(rect.BottomLeft.X, rect.BottomLeft.Y - rBl),
									drawHasPen,
									isSmoothJoin);
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
					}
					else
					{
						// Rounding is absent, so we render a simple rectangle
						geoCxt.BeginFigure(rect.TopLeft, drawHasBrush, true);
						// These plain corners use no smooth join, whatever isSmoothJoin says.
						geoCxt.LineTo(rect.TopRight, drawHasPen, false);
						geoCxt.LineTo(rect.BottomRight, drawHasPen, false);
						geoCxt.LineTo(rect.BottomLeft, drawHasPen, false);
					}

					geo.Freeze();
					geoCxt.Close();
			}

			// Not reached after the preview early return or when a corner type throws.
			dc.DrawGeometry(brush, pen, geo);
		}
	}
}
