/*
 * Draws equilateral, isosceles and right triangles into a WPF DrawingContext. Each triangle's
 * three corners can be rounded, scalloped, cut out or chamfered. Each public entry point clamps
 * the top-left radius of the CornerRadius and uses it for all three corners. It then picks a
 * vertex layout from the position code, builds a closed StreamGeometry and draws it with the given
 * brush and pen. The equilateral helpers compute their cut points inline. The isosceles and
 * right-triangle helpers return a twelve-element Point array: three vertices, six cut points and
 * three notch points, read back by fixed index.
 */
using System;

using System.Windows;
using System.Windows.Media;

namespace LibGeometry.Trigon
{
	/// <summary>
	/// Stateless drawing routines; every call builds and draws one new frozen geometry and keeps
	/// nothing between calls.
	/// </summary>
	public static class GeoTrigon
	{
		/// <summary>
		/// Draws an equilateral triangle whose apex points toward the side chosen by position: 1
		/// bottom, 2 left, 3 right, and any other value top.
		/// </summary>
		public static void TrigonEquilateral(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, CornerRadius cornerRad, bool isSmoothJoin, CornType cornerTypeTopL, int side, int position)
		{
			// The corner style is mapped through CornerHelper once here, and the same style is
			// then applied to all three corners.
			var cornerTypeTl = CornerHelper.CornerTypeTl(cornerTypeTopL);

			double cornRad;
			// A null pen means the segments are added unstroked, so only the fill shows.
			var isStroked = pen != null;

			// The radius is capped at 35% of the side (side / 2 * 0.7), so the cuts at adjacent
			// corners cannot overlap on one edge. With side 100 the cap is 35: TopLeft 50 becomes
			// 35, while TopLeft 20 stays 20.
			if (cornerRad.TopLeft <= side / 2.0 * 0.7)
			{
				cornRad = cornerRad.TopLeft;
			}
			else
			{
				cornRad = side / 2.0 * 0.7;
			}

			// Uses the side argument, not rect.Width, and rounds with Math.Round's default to-even
			// rule. Side 101 gives 50.5, which rounds to 50; side 103 gives 51.5, which rounds to
			// 52.
			var halfSide = (int)Math.Round(side / 2.0);

			// Every branch passes the same clamped radius, half side, stroke flag and corner
			// style; only the vertex layout differs.
			switch (position)
			{
				case 1:
					TrigonEqBottom(dc, rect, brush, pen, cornRad, isSmoothJoin, halfSide, isStroked, cornerTypeTl);
					break;

				case 2:
					TrigonEqLeft(dc, rect, brush, pen, cornRad, isSmoothJoin, halfSide, isStroked, cornerTypeTl);
					break;

				case 3:
					TrigonEqRight(dc, rect, brush, pen, cornRad, isSmoothJoin, halfSide, isStroked, cornerTypeTl);
					break;

				default:
					TrigonEqTop(dc, rect, brush, pen, cornRad, isSmoothJoin, halfSide, isStroked, cornerTypeTl);
					break;
			}
		}

		/// <summary>
		/// The base runs along the rect's bottom edge and the apex sits on the top edge, halfSide
		/// to the right of the left edge. The figure is traced from the bottom-left corner to the
		/// apex to the bottom-right corner.
		/// </summary>
		private static void TrigonEqTop(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTl, bool isSmoothJoin, int halfSide, bool isStroked, CornType cornerTypeTl)
		{
			// Set start points.

			var p1 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
			// The f1/f2 points below mark where each corner's treatment begins and ends. They are
			// placed cRadTl away from the vertex at angles 60 degrees apart, matching the
			// 60-degree interior angles.
			var p2 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
			var p3 = new Point(rect.TopLeft.X + halfSide, rect.TopLeft.Y);

			// This cut point lies on the base, shifted right by the radius, so the closing segment
			// back to it runs along the bottom edge.
			var p1f1 = new Point(p1.X + cRadTl, p1.Y);
			var p1f2 = MathHelper.CornerPoint(cRadTl, 300, p1.X, p1.Y);

			// The apex cuts use 120 and 60, which are symmetric about 90, so the apex treatment is
			// mirror-symmetric.
			var p3f1 = MathHelper.CornerPoint(cRadTl, 120, p3.X, p3.Y);
			var p3f2 = MathHelper.CornerPoint(cRadTl, 60, p3.X, p3.Y);

			var p2f2 = MathHelper.CornerPoint(cRadTl, 240, p2.X, p2.Y);
			var p2f1 = MathHelper.CornerPoint(cRadTl, 180, p2.X, p2.Y);

			// Each Alt point's angle is midway between that corner's two cut angles: 330 between
			// 300 and 360, 90 between 60 and 120, and 210 between 180 and 240. The Cutout style
			// routes through these points to form a notch.
			var p1f1Alt = MathHelper.CornerPoint(cRadTl, 330, p1.X, p1.Y);
			var p2f2Alt = MathHelper.CornerPoint(cRadTl, 210, p2.X, p2.Y);
			var p3f1Alt = MathHelper.CornerPoint(cRadTl, 90, p3.X, p3.Y);

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				// Radii below 1 skip the corner treatment entirely and draw the plain three-vertex
				// triangle.
				if (cRadTl >= 1.0)
				{
					// Begin figure
					context.BeginFigure(p1f1, brush != null, true);

					// Each case starts at p1f1 and ends at p2f1; the closed figure adds the last
					// base segment from p2f1 back to p1f1.
					switch (cornerTypeTl)
					{
						// Each cubic Bezier starts at a cut point, uses that cut point and the
						// vertex as control points, and ends at the next cut point, so the curve
						// is pulled into the corner.
						case CornType.Rounded:
							context.BezierTo(p1f1, p1, p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.BezierTo(p3f1, p3, p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.BezierTo(p2f2, p2, p2f1, isStroked, isSmoothJoin);
							break;

						// Each corner is replaced by an elliptical arc of radius cRadTl between
						// its two cut points, swept counterclockwise with a 60-degree rotation
						// angle.
						case CornType.Scalloped:
							var tmpSize = new Size(cRadTl, cRadTl);
							context.ArcTo(p1f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.ArcTo(p3f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.ArcTo(p2f1, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							break;

						// Each corner becomes two straight segments: cut point, Alt point, cut
						// point.
						case CornType.Cutout:
							context.LineTo(p1f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							break;

						// Each corner is cut off with a single straight segment between its cut
						// points.
						case CornType.Chamfered:
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							break;

						// Reached only when CornerHelper returns a value outside the four styles
						// handled here.
						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTl), cornerTypeTl, null);
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(p3, brush != null, true);
					// This fallback figure runs apex, bottom-right, bottom-left, and is closed by
					// BeginFigure's isClosed flag.
					context.LineTo(p2, isStroked, isSmoothJoin);
					context.LineTo(p1, isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			// brush and pen are passed through unchanged; BeginFigure used brush != null as the
			// fill flag.
			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// Vertically mirrored layout: the base runs along the top edge and the apex sits on the
		/// bottom edge, halfSide from the left. Tracing goes top-right, apex, top-left.
		/// </summary>
		private static void TrigonEqBottom(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTl, bool isSmoothJoin, int halfSide, bool isStroked, CornType cornerTypeTl)
		{
			// Set start points.

			var p1 = new Point(rect.TopRight.X, rect.TopRight.Y);
			var p2 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
			// Because halfSide comes from side and not from the rect, the apex is centred only
			// when the rect width equals side.
			var p3 = new Point(rect.BottomLeft.X + halfSide, rect.BottomLeft.Y);

			// Shifted left along the top edge, because p1 is the right end of the base here.
			var p1f1 = new Point(p1.X - cRadTl, p1.Y);
			var p1f2 = MathHelper.CornerPoint(cRadTl, 120, p1.X, p1.Y);

			var p3f1 = MathHelper.CornerPoint(cRadTl, 300, p3.X, p3.Y);
			var p3f2 = MathHelper.CornerPoint(cRadTl, 240, p3.X, p3.Y);

			var p2f1 = MathHelper.CornerPoint(cRadTl, 60, p2.X, p2.Y);
			var p2f2 = new Point(p2.X + cRadTl, p2.Y);

			// Alt angles are again the bisectors of each corner's cut angles: 150 between 120 and
			// 180, 30 between 0 and 60, and 270 between 240 and 300.
			var p1f2Alt = MathHelper.CornerPoint(cRadTl, 150, p1.X, p1.Y);
			var p2f1Alt = MathHelper.CornerPoint(cRadTl, 30, p2.X, p2.Y);
			var p3f2Alt = MathHelper.CornerPoint(cRadTl, 270, p3.X, p3.Y);

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				// The case bodies match the top layout, except that the p2 cut points are visited
				// in f1-then-f2 order.
				if (cRadTl >= 1.0)
				{
					// Begin figure
					context.BeginFigure(p1f1, brush != null, true);

					switch (cornerTypeTl)
					{
						case CornType.Rounded:
							context.BezierTo(p1f1, p1, p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.BezierTo(p3f1, p3, p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.BezierTo(p2f1, p2, p2f2, isStroked, isSmoothJoin);
							break;

						case CornType.Scalloped:
							var tmpSize = new Size(cRadTl, cRadTl);
							context.ArcTo(p1f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.ArcTo(p3f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.ArcTo(p2f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							break;

						case CornType.Cutout:
							context.LineTo(p1f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.LineTo(p2f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							break;

						case CornType.Chamfered:
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							break;

						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTl), cornerTypeTl, null);
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(p1, brush != null, true);
					context.LineTo(p2, isStroked, isSmoothJoin);
					context.LineTo(p3, isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// The base runs along the rect's right edge and the apex sits on the left edge, halfSide
		/// below the top. Tracing goes bottom-right, apex, top-right.
		/// </summary>
		private static void TrigonEqLeft(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTl, bool isSmoothJoin, int halfSide, bool isStroked, CornType cornerTypeTl)
		{
			// Set start points.

			var p1 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
			var p2 = new Point(rect.TopRight.X, rect.TopRight.Y);
			// halfSide is measured down the Y axis here, because the triangle points sideways.
			var p3 = new Point(rect.TopLeft.X, rect.TopLeft.Y + halfSide);

			// The p1 cuts at 270 and 210 are 60 degrees apart; 270 keeps p1f1 on the vertical base
			// edge.
			var p1f1 = MathHelper.CornerPoint(cRadTl, 270, p1.X, p1.Y);
			var p1f2 = MathHelper.CornerPoint(cRadTl, 210, p1.X, p1.Y);

			var p3f1 = MathHelper.CornerPoint(cRadTl, 30, p3.X, p3.Y);
			var p3f2 = MathHelper.CornerPoint(cRadTl, 330, p3.X, p3.Y);

			var p2f1 = MathHelper.CornerPoint(cRadTl, 150, p2.X, p2.Y);
			// Offset straight down from the top-right vertex, so this cut also lies on the
			// vertical base.
			var p2f2 = new Point(p2.X, p2.Y + cRadTl);

			var p1f1Alt = MathHelper.CornerPoint(cRadTl, 240, p1.X, p1.Y);
			var p2f2Alt = MathHelper.CornerPoint(cRadTl, 120, p2.X, p2.Y);
			// Offset straight right from the apex; 0 degrees is the bisector of the apex cuts at
			// 30 and 330.
			var p3f1Alt = new Point(p3.X + cRadTl, p3.Y);

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				if (cRadTl >= 1.0)
				{
					// Begin figure
					context.BeginFigure(p1f1, brush != null, true);

					switch (cornerTypeTl)
					{
						case CornType.Rounded:
							context.BezierTo(p1f1, p1, p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.BezierTo(p3f1, p3, p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.BezierTo(p2f1, p2, p2f2, isStroked, isSmoothJoin);
							break;

						case CornType.Scalloped:
							var tmpSize = new Size(cRadTl, cRadTl);
							context.ArcTo(p1f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.ArcTo(p3f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.ArcTo(p2f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							break;

						case CornType.Cutout:
							context.LineTo(p1f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.LineTo(p2f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							break;

						case CornType.Chamfered:
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							break;

						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTl), cornerTypeTl, null);
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(p1, brush != null, true);
					context.LineTo(p2, isStroked, isSmoothJoin);
					context.LineTo(p3, isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// Horizontal mirror of the left layout: the base runs along the rect's left edge and the
		/// apex sits on the right edge, halfSide below the top.
		/// </summary>
		private static void TrigonEqRight(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTl, bool isSmoothJoin, int halfSide, bool isStroked, CornType cornerTypeTl)
		{
			// Set start points.

			var p1 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
			var p2 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
			// The vertex order (top-left, bottom-left, apex) is kept parallel to the other layouts
			// so that the same case bodies apply.
			var p3 = new Point(rect.TopRight.X, rect.TopRight.Y + halfSide);

			var p1f1 = MathHelper.CornerPoint(cRadTl, 90, p1.X, p1.Y);
			var p1f2 = MathHelper.CornerPoint(cRadTl, 30, p1.X, p1.Y);

			var p3f1 = MathHelper.CornerPoint(cRadTl, 210, p3.X, p3.Y);
			var p3f2 = MathHelper.CornerPoint(cRadTl, 150, p3.X, p3.Y);

			var p2f2 = MathHelper.CornerPoint(cRadTl, 330, p2.X, p2.Y);
			var p2f1 = new Point(p2.X, p2.Y - cRadTl);

			// Alt angles 60, 300 and 180 (p3f2Alt is offset straight left) bisect the cut angles
			// 30/90, 270/330 and 150/210.
			var p1f2Alt = MathHelper.CornerPoint(cRadTl, 60, p1.X, p1.Y);
			var p2f1Alt = MathHelper.CornerPoint(cRadTl, 300, p2.X, p2.Y);
			var p3f2Alt = new Point(p3.X - cRadTl, p3.Y);

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				if (cRadTl >= 1.0)
				{
					// Begin figure
					context.BeginFigure(p1f1, brush != null, true);

					switch (cornerTypeTl)
					{
						case CornType.Rounded:
							context.BezierTo(p1f1, p1, p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.BezierTo(p3f1, p3, p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.BezierTo(p2f2, p2, p2f1, isStroked, isSmoothJoin);
							break;

						case CornType.Scalloped:
							var tmpSize = new Size(cRadTl, cRadTl);
							context.ArcTo(p1f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.ArcTo(p3f2, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.ArcTo(p2f1, tmpSize, 60, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							break;

						case CornType.Cutout:
							context.LineTo(p1f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2Alt, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1Alt, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							break;

						case CornType.Chamfered:
							context.LineTo(p1f2, isStroked, isSmoothJoin);
							context.LineTo(p3f1, isStroked, isSmoothJoin);
							context.LineTo(p3f2, isStroked, isSmoothJoin);
							context.LineTo(p2f2, isStroked, isSmoothJoin);
							context.LineTo(p2f1, isStroked, isSmoothJoin);
							break;

						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTl), cornerTypeTl, null);
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(p1, brush != null, true);
					context.LineTo(p2, isStroked, isSmoothJoin);
					context.LineTo(p3, isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// Draws an isosceles triangle that fills the rect, with the base on the top edge when
		/// position is 1 and otherwise on the bottom edge. The lengths a and c only shape the
		/// corner angles.
		/// </summary>
		public static void TrigonIsosceles(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, CornerRadius cornerRad, bool isSmoothJoin, CornType cornerTypeTopL, int a, int c, int position)
		{
			var cornerTypeTl = CornerHelper.CornerTypeTl(cornerTypeTopL);

			double cornRad;
			var isStroked = pen != null;

			// The radius is clamped against c the same way the equilateral method uses side: the
			// cap is c / 2 * 0.7, so c = 60 allows at most 21.
			if (cornerRad.TopLeft <= c / 2.0 * 0.7)
			{
				cornRad = cornerRad.TopLeft;
			}
			else
			{
				cornRad = c / 2.0 * 0.7;
			}

			// alpha is reused below as the arc rotation angle for the two base corners in the
			// Scalloped style.
			var alpha = TriHelper.CalcTriIsoAlphaAngle(a, c);

			Point[] points;

			// Only 1 selects TriPointsBot; every other value falls through to TriPointsTop.
			if (position == 1)
				points = TriPointsBot(rect, a, c, cornRad);

			else
				points = TriPointsTop(rect, a, c, cornRad);

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				// Index use: 0 to 2 are vertices, 3 to 8 are cut points in pairs per corner, and 9
				// to 11 are the Alt notch points. Reordering either point builder's return array
				// breaks every case below.
				if (cornRad >= 1.0)
				{
					// Begin figure
					context.BeginFigure(points[3], brush != null, true);

					// The path goes from cut 3, around vertex 0 to cut 4, along an edge to cut 5,
					// around vertex 2 to cut 6, along to cut 7, and around vertex 1 to cut 8.
					// Closing the figure supplies the final edge back to cut 3.
					switch (cornerTypeTl)
					{
						case CornType.Rounded:
							context.BezierTo(points[3], points[0], points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.BezierTo(points[5], points[2], points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.BezierTo(points[7], points[1], points[8], isStroked, isSmoothJoin);
							break;

						// Base corners use alpha as the arc rotation, while the apex arc uses a
						// fixed 90.
						case CornType.Scalloped:
							var tmpSize = new Size(cornRad, cornRad);
							context.ArcTo(points[4], tmpSize, alpha, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.ArcTo(points[6], tmpSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.ArcTo(points[8], tmpSize, alpha, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							break;

						// Alt points 9, 10 and 11 belong to vertices 0, 2 and 1 respectively,
						// matching the corner order of the path.
						case CornType.Cutout:
							context.LineTo(points[9], isStroked, isSmoothJoin);
							context.LineTo(points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.LineTo(points[10], isStroked, isSmoothJoin);
							context.LineTo(points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.LineTo(points[11], isStroked, isSmoothJoin);
							context.LineTo(points[8], isStroked, isSmoothJoin);
							break;

						case CornType.Chamfered:
							context.LineTo(points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.LineTo(points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.LineTo(points[8], isStroked, isSmoothJoin);
							break;

						default:
							// The exception names cornerTypeTopL, the unmapped argument, although
							// the switch tests the mapped value.
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTopL), cornerTypeTopL, null);
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(points[0], brush != null, true);
					// This plain-triangle fallback is drawn whenever the clamped radius is below
					// 1, which includes a zero or negative c.
					context.LineTo(points[1], isStroked, isSmoothJoin);
					context.LineTo(points[2], isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// Places the base across the rect's top edge and the apex at the bottom centre. It returns
		/// vertices, cut points and Alt points in the fixed order the drawing code indexes.
		/// </summary>
		private static Point[] TriPointsTop(Rect rect, int a, int c, double cRadTopL)
		{
			var p1 = new Point(rect.TopRight.X, rect.TopRight.Y);
			var p2 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
			// Centred with the exact rect.Width / 2.0, unlike the rounded halfSide of the
			// equilateral layouts.
			var p3 = new Point(rect.BottomLeft.X + rect.Width / 2.0, rect.BottomLeft.Y);

			var alpha = TriHelper.CalcTriIsoAlphaAngle(a, c);
			var gamma = TriHelper.CalcTriIsoGammaAngle(a, c);

			// Corner points are ordered clockwise.

			// angles for corners outside of triangle.
			var outside2 = 180 - alpha;
			// Base-corner cut angles are built from the CalcTriIsoAlphaAngle result. For example,
			// alpha 60 gives outside2 = 120 and outside3 = 150, which is midway between 180 and
			// 120.
			var outside3 = 180 - (alpha / 2);

			// angles for corners inside triangle.
			var inside2 = alpha / 2;
			// Half the value from CalcTriIsoGammaAngle; the apex cuts sit at this half-angle on
			// either side of 270.
			var inside_3 = gamma / 2;

			var p1f2 = new Point(p1.X - cRadTopL, p1.Y);
			var p1f1 = MathHelper.CornerPoint(cRadTopL, outside2, p1.X, p1.Y);

			// 270 + inside_3 and 270 - inside_3 are symmetric about 270, which keeps the apex
			// treatment mirror-symmetric.
			var p3f_3 = MathHelper.CornerPoint(cRadTopL, 270 + inside_3, p3.X, p3.Y);
			var p3f_2 = MathHelper.CornerPoint(cRadTopL, 270 - inside_3, p3.X, p3.Y);

			var p2f_1 = MathHelper.CornerPoint(cRadTopL, alpha, p2.X, p2.Y);
			var p2f2 = new Point(p2.X + cRadTopL, p2.Y);

			// The Alt points are computed at the half-angles between each corner's cuts; the apex
			// Alt is offset straight up by the radius.
			var p1f2Alt = MathHelper.CornerPoint(cRadTopL, outside3, p1.X, p1.Y);
			var p3f1Alt = new Point(p3.X, p3.Y - cRadTopL);
			var p2f1Alt = MathHelper.CornerPoint(cRadTopL, inside2, p2.X, p2.Y);

			// The order is vertices, then cut pairs for p1, p3 and p2, then Alt points for p1, p3
			// and p2; TrigonIsosceles depends on these indices.
			var ret = new[] { p1, p2, p3, p1f2, p1f1, p3f_3, p3f_2, p2f_1, p2f2, p1f2Alt, p3f1Alt, p2f1Alt };

			return ret;
		}

		/// <summary>
		/// Places the base along the rect's bottom edge and the apex at the top centre, in the same
		/// array layout as TriPointsTop.
		/// </summary>
		private static Point[] TriPointsBot(Rect rect, int a, int c, double cRadTopL)
		{
			var p1 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
			var p2 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
			// The apex sits at the horizontal centre of the top edge, so the triangle is symmetric
			// within the rect.
			var p3 = new Point(rect.TopLeft.X + rect.Width / 2.0, rect.TopLeft.Y);

			var alpha = TriHelper.CalcTriIsoAlphaAngle(a, c);
			var gamma = TriHelper.CalcTriIsoGammaAngle(a, c);

			// Corner points are ordered clockwise.

			// angles for corners outside of triangle.
			var outside1 = 360 - alpha;
			// With alpha 60, outside1 = 300, outside2 = 330 (its bisector with 360) and outside3 =
			// 240, the mirrored cut angle at the bottom-right vertex.
			var outside2 = 360 - (alpha / 2);
			var outside3 = 180 + alpha;

			// angles for corners inside triangle.
			var inside1 = alpha / 2;
			var inside3 = gamma / 2;

			var p1f2 = new Point(p1.X + cRadTopL, p1.Y);
			var p1f1 = MathHelper.CornerPoint(cRadTopL, outside1, p1.X, p1.Y);

			// The apex cuts are symmetric about 90, which is the angle mirrored from the 270 used
			// in TriPointsTop.
			var p3f_3 = MathHelper.CornerPoint(cRadTopL, 90 + inside3, p3.X, p3.Y);
			var p3f_2 = MathHelper.CornerPoint(cRadTopL, 90 - inside3, p3.X, p3.Y);

			var p2f_1 = MathHelper.CornerPoint(cRadTopL, outside3, p2.X, p2.Y);
			var p2f2 = new Point(p2.X - cRadTopL, p2.Y);

			var p1f2Alt = MathHelper.CornerPoint(cRadTopL, outside2, p1.X, p1.Y);
			var p3f1Alt = new Point(p3.X, p3.Y + cRadTopL);
			// 180 + inside1 is midway between 180 and outside3, which gives the notch point for
			// the bottom-right corner.
			var p2f1Alt = MathHelper.CornerPoint(cRadTopL, 180 + inside1, p2.X, p2.Y);

			// Same index layout as TriPointsTop, so TrigonIsosceles can read either result without
			// branching.
			var ret = new[] { p1, p2, p3, p1f2, p1f1, p3f_3, p3f_2, p2f_1, p2f2, p1f2Alt, p3f1Alt, p2f1Alt };

			return ret;
		}

		/// <summary>
		/// Draws a right triangle with its right angle in one rect corner: 1 bottom-left, 2
		/// top-left, 3 bottom-right, and any other value top-right. The legs follow the rect edges
		/// and the hypotenuse is the diagonal.
		/// </summary>
		public static void TrigonRight(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, CornerRadius cornerRad, bool isSmoothJoin, CornType cornerTypeTopL, int aa, int bb, int position)
		{
			var cornerTypeTl = CornerHelper.CornerTypeTl(cornerTypeTopL);

			double cornRad;
			var isStroked = pen != null;

			// Here the radius cap comes from aa: aa / 2 * 0.7.
			if (cornerRad.TopLeft <= aa / 2.0 * 0.7)
			{
				cornRad = cornerRad.TopLeft;
			}
			else
			{
				cornRad = aa / 2.0 * 0.7;
			}

			// Insert b after a in code to adjust calculations.
			var alpha = TriHelper.CalcAlphaAngle(bb, aa);
			// These are only used as Scalloped arc rotations: alpha for the first traced corner
			// and beta for the last one.
			var beta = TriHelper.CalcBetaAngle(bb, aa);

			Point[] points;
			SweepDirection dir;

			// Position 2 mirrors the top-right layout horizontally and position 3 mirrors it
			// vertically. Both reverse the tracing order, so the arcs sweep Clockwise. Position 1
			// is a half-turn of the top-right layout, which keeps the order, so it stays
			// Counterclockwise like the default.
			switch (position)
			{
				case 1:
					dir = SweepDirection.Counterclockwise;
					points = TriPointsBottomLeft(rect, bb, aa, cornRad);
					break;

				case 2:
					dir = SweepDirection.Clockwise;
					points = TriPointsTopLeft(rect, bb, aa, cornRad);
					break;

				case 3:
					dir = SweepDirection.Clockwise;
					points = TriPointsBottomRight(rect, bb, aa, cornRad);
					break;

				default:
					dir = SweepDirection.Counterclockwise;
					points = TriPointsTopRight(rect, bb, aa, cornRad);
					break;
			}

			var streamGeometry = new StreamGeometry();

			using (var context = streamGeometry.Open())
			{
				// The array layout differs from the isosceles one: slot 3 is p1f1 and slot 8 is
				// p2f1, so the path starts and ends on p1 and p2's f1 cut points.
				if (cornRad >= 1.0)
				{
					// Begin figure
					context.BeginFigure(points[3], brush != null, true);

					switch (cornerTypeTl)
					{
						// Vertex 2 is the right-angle corner; its Bezier is pulled into the rect
						// corner between two axis-aligned cut points.
						case CornType.Rounded:
							context.BezierTo(points[3], points[0], points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.BezierTo(points[5], points[2], points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.BezierTo(points[7], points[1], points[8], isStroked, isSmoothJoin);
							break;

						// The right-angle arc uses a fixed 90-degree rotation, and the acute
						// corners use alpha and beta.
						case CornType.Scalloped:
							var tmpSize = new Size(cornRad, cornRad);
							context.ArcTo(points[4], tmpSize, alpha, false, dir, isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.ArcTo(points[6], tmpSize, 90, false, dir, isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.ArcTo(points[8], tmpSize, beta, false, dir, isStroked, isSmoothJoin);
							break;

						case CornType.Cutout:
							context.LineTo(points[9], isStroked, isSmoothJoin);
							context.LineTo(points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.LineTo(points[10], isStroked, isSmoothJoin);
							context.LineTo(points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.LineTo(points[11], isStroked, isSmoothJoin);
							context.LineTo(points[8], isStroked, isSmoothJoin);
							break;

						case CornType.Chamfered:
							context.LineTo(points[4], isStroked, isSmoothJoin);
							context.LineTo(points[5], isStroked, isSmoothJoin);
							context.LineTo(points[6], isStroked, isSmoothJoin);
							context.LineTo(points[7], isStroked, isSmoothJoin);
							context.LineTo(points[8], isStroked, isSmoothJoin);
							break;

						default:
							// Thrown without a parameter name when the mapped corner style is none
							// of the four handled cases.
							throw new ArgumentOutOfRangeException();
					}
				}
				else
				{
					// Edge case: Avoid having cusp be too small.

					context.BeginFigure(points[0], brush != null, true);
					context.LineTo(points[1], isStroked, isSmoothJoin);
					context.LineTo(points[2], isStroked, isSmoothJoin);
				}

				streamGeometry.Freeze();
				context.Close();
			}

			dc.DrawGeometry(brush, pen, streamGeometry);
		}

		/// <summary>
		/// Right angle at the rect's top-right: p1 is top-left, p2 is bottom-right and p3 is
		/// top-right. The hypotenuse runs from p1 to p2, and the cuts on the two legs are plain
		/// axis offsets.
		/// </summary>
		private static Point[] TriPointsTopRight(Rect rect, int bb, int aa, double cRadTl)
		{
			// Create points.
			var p1 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
			var p2 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
			// Because the vertices come from rect corners alone, bb and aa affect only the angles
			// of the hypotenuse cuts.
			var p3 = new Point(rect.TopRight.X, rect.TopRight.Y);

			// Insert b after a in code to adjust calculations.
			var alpha = TriHelper.CalcAlphaAngle(bb, aa);
			var beta = TriHelper.CalcBetaAngle(bb, aa);

			// With beta 30, outside2 = 240 for the hypotenuse cut at p2, and outside3 = 255, which
			// is midway between that cut and 270.
			var outside2 = 270 - beta;
			var outside3 = 270 - (beta / 2);

			var p1f1 = MathHelper.CornerPoint(cRadTl, alpha, p1.X, p1.Y);
			var p1f2 = new Point(p1.X + cRadTl, p1.Y);
			var p3f1 = new Point(p3.X - cRadTl, p3.Y);
			var p3f2 = new Point(p3.X, p3.Y + cRadTl);
			var p2f2 = new Point(p2.X, p2.Y - cRadTl);
			var p2f1 = MathHelper.CornerPoint(cRadTl, outside2, p2.X, p2.Y);

			// Notch points: the p1 one uses half of alpha, and the right-angle one uses 135, the
			// diagonal between its left and downward cuts.
			var p1f1Alt = MathHelper.CornerPoint(cRadTl, alpha / 2.0, p1.X, p1.Y);
			var p3f3Alt = MathHelper.CornerPoint(cRadTl, 135, p3.X, p3.Y);
			var p2f2Alt = MathHelper.CornerPoint(cRadTl, outside3, p2.X, p2.Y);

			return new[] { p1, p2, p3, p1f1, p1f2, p3f1, p3f2, p2f2, p2f1, p1f1Alt, p3f3Alt, p2f2Alt };
		}

		/// <summary>
		/// Horizontal mirror of the top-right layout: the right angle is at the top-left, with p1
		/// at the top-right and p2 at the bottom-left.
		/// </summary>
		private static Point[] TriPointsTopLeft(Rect rect, int bb, int aa, double cRadTl)
		{
			// Create points.
			var p1 = new Point(rect.TopRight.X, rect.TopRight.Y);
			var p2 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
			var p3 = new Point(rect.TopLeft.X, rect.TopLeft.Y);

			// Insert b after a in code to adjust calculations.
			var alpha = TriHelper.CalcAlphaAngle(bb, aa);
			var beta = TriHelper.CalcBetaAngle(bb, aa);

			// These are the top-right angles reflected: 270 + beta replaces 270 - beta, and 180 -
			// alpha replaces alpha. Their halves give the notch angles.
			var outside2 = 270 + beta;
			var outside3 = 270 + (beta / 2);
			var outside4 = 180 - alpha;
			var outside5 = 180 - (alpha / 2);

			var p1f1 = MathHelper.CornerPoint(cRadTl, outside4, p1.X, p1.Y);
			var p1f2 = new Point(p1.X - cRadTl, p1.Y);
			var p3f1 = new Point(p3.X + cRadTl, p3.Y);
			var p3f2 = new Point(p3.X, p3.Y + cRadTl);
			var p2f2 = new Point(p2.X, p2.Y - cRadTl);
			var p2f1 = MathHelper.CornerPoint(cRadTl, outside2, p2.X, p2.Y);

			// 45 is the diagonal between the rightward and downward cuts at the top-left right
			// angle.
			var p1f_1_Alt = MathHelper.CornerPoint(cRadTl, outside5, p1.X, p1.Y);
			var p3f_1_Alt = MathHelper.CornerPoint(cRadTl, 45, p3.X, p3.Y);
			var p2f_1_Alt = MathHelper.CornerPoint(cRadTl, outside3, p2.X, p2.Y);

			return new[] { p1, p2, p3, p1f1, p1f2, p3f1, p3f2, p2f2, p2f1, p1f_1_Alt, p3f_1_Alt, p2f_1_Alt };
		}

		/// <summary>
		/// Half-turn of the top-right layout: the right angle is at the bottom-left, with p1 at the
		/// bottom-right and p2 at the top-left.
		/// </summary>
		private static Point[] TriPointsBottomLeft(Rect rect, int bb, int aa, double cRadTl)
		{
			// Create points.
			var p1 = new Point(rect.BottomRight.X, rect.BottomRight.Y);
			var p2 = new Point(rect.TopLeft.X, rect.TopLeft.Y);
			var p3 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);

			// Insert b after a in code to adjust calculations.
			var alpha = TriHelper.CalcAlphaAngle(bb, aa);
			var beta = TriHelper.CalcBetaAngle(bb, aa);

			var outside2 = 90 - beta;
			var outside3 = 90 - (beta / 2);

			// Adding 180 to each top-right angle rotates the cuts with the layout; alpha / 2 + 180
			// gives the matching notch.
			var p1f1 = MathHelper.CornerPoint(cRadTl, 180 + alpha, p1.X, p1.Y);
			var p1f2 = new Point(p1.X - cRadTl, p1.Y);
			var p3f1 = new Point(p3.X + cRadTl, p3.Y);
			var p3f2 = new Point(p3.X, p3.Y - cRadTl);
			var p2f2 = new Point(p2.X, p2.Y + cRadTl);
			var p2f1 = MathHelper.CornerPoint(cRadTl, outside2, p2.X, p2.Y);

			var p1f1Alt = MathHelper.CornerPoint(cRadTl, 180 + (alpha / 2), p1.X, p1.Y);
			// 315 is the diagonal between the rightward and upward cuts at the bottom-left right
			// angle.
			var p3f3Alt = MathHelper.CornerPoint(cRadTl, 315, p3.X, p3.Y);
			var p2f2Alt = MathHelper.CornerPoint(cRadTl, outside3, p2.X, p2.Y);

			return new[] { p1, p2, p3, p1f1, p1f2, p3f1, p3f2, p2f2, p2f1, p1f1Alt, p3f3Alt, p2f2Alt };
		}

		/// <summary>
		/// Vertical mirror of the top-right layout: the right angle is at the bottom-right, with p1
		/// at the bottom-left and p2 at the top-right.
		/// </summary>
		private static Point[] TriPointsBottomRight(Rect rect, int bb, int aa, double cRadTl)
		{
			// Create points.
			var p1 = new Point(rect.BottomLeft.X, rect.BottomLeft.Y);
			var p2 = new Point(rect.TopRight.X, rect.TopRight.Y);
			var p3 = new Point(rect.BottomRight.X, rect.BottomRight.Y);

			// Insert b after a in code to adjust calculations.
			var alpha = TriHelper.CalcAlphaAngle(bb, aa);
			var beta = TriHelper.CalcBetaAngle(bb, aa);

			// These are the top-right angles reflected across the horizontal: 90 + beta and 360 -
			// alpha, plus their half-angle notch variants.
			var outside1 = 90 + beta;
			var outside3 = 90 + (beta / 2);
			var outside4 = 360 - alpha;
			var outside5 = 360 - (alpha / 2);

			var p1f1 = MathHelper.CornerPoint(cRadTl, outside4, p1.X, p1.Y);
			var p1f2 = new Point(p1.X + cRadTl, p1.Y);
			var p3f1 = new Point(p3.X - cRadTl, p3.Y);
			var p3f2 = new Point(p3.X, p3.Y - cRadTl);
			var p2f2 = new Point(p2.X, p2.Y + cRadTl);
			var p2f1 = MathHelper.CornerPoint(cRadTl, outside1, p2.X, p2.Y);

			var p1f1Alt = MathHelper.CornerPoint(cRadTl, outside5, p1.X, p1.Y);
			// 225 is the diagonal between the leftward and upward cuts at the bottom-right right
			// angle.
			var p3f3Alt = MathHelper.CornerPoint(cRadTl, 225, p3.X, p3.Y);
			var p2f2Alt = MathHelper.CornerPoint(cRadTl, outside3, p2.X, p2.Y);

			return new[] { p1, p2, p3, p1f1, p1f2, p3f1, p3f2, p2f2, p2f1, p1f1Alt, p3f3Alt, p2f2Alt };
		}
	}
}
