/*
 * Draws Cairo-tiling pentagons into a WPF DrawingContext, placing the five vertices on the edges
 * of a given Rect. PentagonCairoRectSimple draws sharp corners directly. PentagonCairoRound works
 * out two edge offsets from side, caps the top-left corner radius, picks one of four orientations
 * from position, and hands off to a private builder. Each builder lays out its five vertices,
 * computes trim points around every vertex, traces a closed StreamGeometry using one of four
 * corner styles (or sharp corners when the radius is under 1), and then draws it. No state is kept
 * between calls.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace LibGeometry.Pentagon
{
	public static class GeoPentagonCairo
	{
		/// <summary>
		/// Builds a pentagon with sharp corners in the same orientation PentagonCairoTop uses: A on
		/// the left edge, B on the top edge, C on the right edge, and D and E on the bottom edge.
		/// </summary>
		public static void PentagonCairoRectSimple(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview, bool isSmoothJoin, int side)
		{
			// A null pen draws the segments unstroked, so the figure can be a fill only.
			var isStroked = pen != null;

			// Half of side, rounded to even on a .5 tie, so side 40 gives 20, side 41 gives 20
			// (20.5 goes to the even 20), and side 43 gives 22 (21.5 goes to 22).
			var sb = (int) Math.Round(side / 2.0, MidpointRounding.ToEven); // side B
			// Horizontal offset of B from the left edge: the X of MathHelper.CornerPoint for side
			// at angle 330 about the origin, rounded to a whole number.
			var sc = (int) Math.Round(MathHelper.CornerPoint(side, 330, 0, 0).X, 0); // side C

			// With rect (0,0,100,100) and side 40, sb is 20, so A=(0,20), C=(100,20), D=(80,100)
			// and E=(20,100); B sits sc along the top edge.
			var pointA = new Point(rect.TopLeft.X, rect.TopLeft.Y + sb);
			var pointB = new Point(rect.TopLeft.X + sc, rect.TopLeft.Y);
			var pointC = new Point(rect.TopRight.X, rect.TopRight.Y + sb);
			var pointD = new Point(rect.BottomRight.X - sb, rect.BottomRight.Y);
			var pointE = new Point(rect.BottomLeft.X + sb, rect.BottomLeft.Y);

			// The geometry is built in one pass through the context from Open and is then handed
			// to DrawGeometry.
			var pentagonGeo = new StreamGeometry();

			using (var ctxPentagon = pentagonGeo.Open())
			{
				// The figure is filled only when a brush is given, and it is closed, so the E-to-A
				// edge comes from closing the figure rather than from a LineTo.
				ctxPentagon.BeginFigure(pointA, brush != null, true);

				// Going A, B, C, D, E keeps the vertices in order around the outline; swapping any
				// two would make the edges cross.
				ctxPentagon.LineTo(pointB, isStroked, isSmoothJoin);
				ctxPentagon.LineTo(pointC, isStroked, isSmoothJoin);
				ctxPentagon.LineTo(pointD, isStroked, isSmoothJoin);
				ctxPentagon.LineTo(pointE, isStroked, isSmoothJoin);

				pentagonGeo.Freeze();

				ctxPentagon.Close();
			}

			// DrawGeometry fills with brush and outlines with pen; either may be null to skip that
			// part.
			dc.DrawGeometry(brush, pen, pentagonGeo);
		}

		/// <summary>
		/// Entry point for pentagons with trimmed corners. Only cornerRad.TopLeft is read, and that
		/// one radius and cornerTypeTopL shape all five corners.
		/// </summary>
		public static void PentagonCairoRound(DrawingContext dc, Rect rect, Brush brush, Pen pen, bool isPreview,
			CornerRadius cornerRad, bool isSmoothJoin, CornType cornerTypeTopL, int side, int position)
		{
			// The corner style that goes on to the builders is whatever CornerHelper.CornerTypeTl
			// returns for cornerTypeTopL, not the raw argument.
			var cornerTl = CornerHelper.CornerTypeTl(cornerTypeTopL);
			double cornerRadTopL;

			var isStroked = pen != null;

			var sb = (int) Math.Round(side / 2.0, MidpointRounding.ToEven); // side B
			var sc = (int) Math.Round(MathHelper.CornerPoint(side, 330, 0, 0).X, 0); // side C

			// The radius is capped at 70% of half the side, so with side 40 (sb 20) the cap is 14:
			// a TopLeft of 10 stays 10 and a TopLeft of 18 becomes 14.
			if (cornerRad.TopLeft <= sb * 0.7)
				cornerRadTopL = cornerRad.TopLeft;
			else
				cornerRadTopL = sb * 0.7;

			// position 1 gives the Bottom layout, 2 Left, 3 Right, and any other value Top. Each
			// builder's parameters are named sa and sb but receive this method's sb (half side)
			// and sc, so inside them sa is the half side and sb is the CornerPoint-derived offset.
			switch (position)
			{
				case 1:
					PentagonCairoBottom(dc, rect, brush, pen, cornerRadTopL, isSmoothJoin, sb, sc, isStroked, cornerTl);
					break;
				case 2:
					PentagonCairoLeft(dc, rect, brush, pen, cornerRadTopL, isSmoothJoin, sb, sc, isStroked, cornerTl);
					break;
				case 3:
					PentagonCairoRight(dc, rect, brush, pen, cornerRadTopL, isSmoothJoin, sb, sc, isStroked, cornerTl);
					break;
				default:
					PentagonCairoTop(dc, rect, brush, pen, cornerRadTopL, isSmoothJoin, sb, sc, isStroked, cornerTl);
					break;
			}
		}

		/// <summary>
		/// Top orientation: the vertex layout matches PentagonCairoRectSimple. The outline is
		/// traced A, B, C, D, E, and closing the figure supplies the E-to-A edge. sa is the half
		/// side and sb is the offset of B along the top edge.
		/// </summary>
		private static void PentagonCairoTop(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTopL, bool isSmoothJoin,
			int sa, int sb, bool isStroked, CornType cornerTypeTopL)
		{
			// Worked with rect (0,0,100,100) and sa 20: A=(0,20), C=(100,20), D=(80,100),
			// E=(20,100), and B=(sb,0).
			var pointA = new Point(rect.TopLeft.X, rect.TopLeft.Y + sa);
			var pointB = new Point(rect.TopLeft.X + sb, rect.TopLeft.Y);
			var pointC = new Point(rect.TopRight.X, rect.TopRight.Y + sa);
			var pointD = new Point(rect.BottomRight.X - sa, rect.BottomRight.Y);
			var pointE = new Point(rect.BottomLeft.X + sa, rect.BottomLeft.Y);

			// For each vertex X, roundXstart and roundXend are MathHelper.CornerPoint results at
			// radius cRadTopL about that vertex. The straight part of each edge runs from one
			// vertex's end point to the next vertex's start point, and the corner style fills the
			// gap between a vertex's own start and end.
			var roundAstart = MathHelper.CornerPoint(cRadTopL, 60, pointA.X, pointA.Y);
			var roundAend = MathHelper.CornerPoint(cRadTopL, 330, pointA.X, pointA.Y);
			var roundBstart = MathHelper.CornerPoint(cRadTopL, 150, pointB.X, pointB.Y);
			var roundBend = MathHelper.CornerPoint(cRadTopL, 30, pointB.X, pointB.Y);
			var roundCstart = MathHelper.CornerPoint(cRadTopL, 210, pointC.X, pointC.Y);
			var roundCend = MathHelper.CornerPoint(cRadTopL, 120, pointC.X, pointC.Y);
			var roundDstart = MathHelper.CornerPoint(cRadTopL, 300, pointD.X, pointD.Y);
			// Written out directly rather than through CornerPoint: both points lie on the bottom
			// edge, cRadTopL in from D and from E, so the LineTo between them stays on that edge.
			var roundDend = new Point(pointD.X - cRadTopL, pointD.Y);
			var roundEstart = new Point(pointE.X + cRadTopL, pointE.Y);
			var roundEend = MathHelper.CornerPoint(cRadTopL, 240, pointE.X, pointE.Y);

			// Extra points used only by the Cutout style. Each angle is halfway between that
			// corner's start and end angles, for example 15 at A is midway between 60 and 330 read
			// as -30, and 90 at B is midway between 150 and 30.
			var roundArc1End = MathHelper.CornerPoint(cRadTopL, 15, pointA.X, pointA.Y);
			var roundArc2End = MathHelper.CornerPoint(cRadTopL, 90, pointB.X, pointB.Y);
			var roundArc3End = MathHelper.CornerPoint(cRadTopL, 165, pointC.X, pointC.Y);
			var roundArc4End = MathHelper.CornerPoint(cRadTopL, 240, pointD.X, pointD.Y);
			var roundArc5End = MathHelper.CornerPoint(cRadTopL, 300, pointE.X, pointE.Y);

			var pentagonGeo = new StreamGeometry();

			using (var ctxPentagon = pentagonGeo.Open())
			{
				// A radius under 1, including zero or a negative TopLeft, skips corner trimming
				// and draws the sharp pentagon in the else branch.
				if (cRadTopL >= 1)
				{
					// The figure starts at A's start point so that the first segment is the A
					// corner itself, and closing the figure joins roundEend back here.
					ctxPentagon.BeginFigure(roundAstart, brush != null, true);

					switch (cornerTypeTopL)
					{
						// Each BezierTo is a cubic with its first control point on the current
						// point (the start), its second on the vertex, and its end on the end
						// point, so the curve pulls toward the vertex without reaching it.
						case CornType.Rounded:

							ctxPentagon.BezierTo(roundAstart, pointA, roundAend, isStroked, isSmoothJoin); // Arc A
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundBstart, pointB, roundBend, isStroked, isSmoothJoin); // Arc B
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundCstart, pointC, roundCend, isStroked, isSmoothJoin); // Arc C
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundDstart, pointD, roundDend, isStroked, isSmoothJoin); // Arc D
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundEstart, pointE, roundEend, isStroked, isSmoothJoin); // Arc E

							break;
						// Each corner becomes a circular arc of radius cRadTopL from the current
						// start point to the corner's end point, taking the small arc with a
						// counterclockwise sweep.
						case CornType.Scalloped:
							// Both radii are equal, so the arc is a circle piece, and the 90 and
							// 120 rotation arguments in the ArcTo calls do not change its shape.
							var arcSize = new Size(cRadTopL, cRadTopL);

							ctxPentagon.ArcTo(roundAend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundBend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundCend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundDend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundEend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);

							break;
						// Each corner becomes two straight segments through the extra mid-angle
						// point, start to middle to end, instead of one curve; the trailing
						// comments give each middle point's angle.
						case CornType.Cutout:
							ctxPentagon.LineTo(roundArc1End, isStroked, isSmoothJoin); // 15
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc2End, isStroked, isSmoothJoin); // 90
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc3End, isStroked, isSmoothJoin); // 165
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc4End, isStroked, isSmoothJoin); // 240
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc5End, isStroked, isSmoothJoin); // 300
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);

							break;
						// Each corner is cut by one straight segment from its start point to its
						// end point, so the outline has ten edges.
						case CornType.Chamfered:
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							break;
						// Reached for any CornType value not handled above, so an unsupported
						// style fails before anything is drawn.
						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTopL), cornerTypeTopL, null);
					}
				}
				else
				{
					// Sharp fallback with the same vertex order as PentagonCairoRectSimple.
					ctxPentagon.BeginFigure(pointA, brush != null, true);
					ctxPentagon.LineTo(pointB, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointC, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointD, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointE, isStroked, isSmoothJoin);
				}

				pentagonGeo.Freeze();

				ctxPentagon.Close();
			}

			dc.DrawGeometry(brush, pen, pentagonGeo);
		}

		/// <summary>
		/// Left orientation: A on the top edge, B on the right edge, C on the bottom edge, and D
		/// and E on the left edge. Corner tracing starts at E and runs E, A, B, C, D, and closing
		/// the figure supplies the straight part of the left edge from D back to E.
		/// </summary>
		private static void PentagonCairoLeft(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTopL,
			bool isSmoothJoin, int sa, int sb, bool isStroked, CornType cornerTypeTopL)
		{
			// sb (the CornerPoint-derived offset) places both A along the top edge and B down the
			// right edge, while sa (the half side) places C, D and E.
			var pointA = new Point(rect.TopLeft.X + sb, rect.TopLeft.Y);
			var pointB = new Point(rect.TopRight.X, rect.TopRight.Y + sb);
			var pointC = new Point(rect.BottomRight.X - sa, rect.BottomRight.Y);
			var pointD = new Point(rect.BottomLeft.X, rect.BottomLeft.Y - sa);
			var pointE = new Point(rect.TopLeft.X, rect.TopLeft.Y + sa);

			// Both points are on the left edge, cRadTopL below E and cRadTopL above D, so the
			// closing segment from roundDend to roundEstart runs straight along that edge.
			var roundEstart = new Point(pointE.X, pointE.Y + cRadTopL);
			var roundEend = MathHelper.CornerPoint(cRadTopL, 330, pointE.X, pointE.Y);
			var roundAstart = MathHelper.CornerPoint(cRadTopL, 150, pointA.X, pointA.Y);
			var roundAend = MathHelper.CornerPoint(cRadTopL, 60, pointA.X, pointA.Y);
			var roundBstart = MathHelper.CornerPoint(cRadTopL, 240, pointB.X, pointB.Y);
			var roundBend = MathHelper.CornerPoint(cRadTopL, 120, pointB.X, pointB.Y);
			var roundCstart = MathHelper.CornerPoint(cRadTopL, 300, pointC.X, pointC.Y);
			var roundCend = MathHelper.CornerPoint(cRadTopL, 210, pointC.X, pointC.Y);
			var roundDstart = MathHelper.CornerPoint(cRadTopL, 30, pointD.X, pointD.Y);
			var roundDend = new Point(pointD.X, pointD.Y - cRadTopL);

			// Cutout middle points, each at the angle halfway between its corner's neighbours: 105
			// at A lies between 150 and 60, and 180 at B lies between 240 and 120.
			var roundArc1End = MathHelper.CornerPoint(cRadTopL, 30, pointE.X, pointE.Y);
			var roundArc2End = MathHelper.CornerPoint(cRadTopL, 105, pointA.X, pointA.Y);
			var roundArc3End = MathHelper.CornerPoint(cRadTopL, 180, pointB.X, pointB.Y);
			var roundArc4End = MathHelper.CornerPoint(cRadTopL, 255, pointC.X, pointC.Y);
			var roundArc5End = MathHelper.CornerPoint(cRadTopL, 330, pointD.X, pointD.Y);

			var pentagonGeo = new StreamGeometry();

			using (var ctxPentagon = pentagonGeo.Open())
			{
				if (cRadTopL >= 1)
				{
					// Starting at E's start point lets the D corner finish at roundDend, and
					// closing the figure then draws the left edge back to the start.
					ctxPentagon.BeginFigure(roundEstart, brush != null, true);

					switch (cornerTypeTopL)
					{
						case CornType.Rounded:

							ctxPentagon.BezierTo(roundEstart, pointE, roundEend, isStroked, isSmoothJoin); // Arc E
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundAstart, pointA, roundAend, isStroked, isSmoothJoin); // Arc A
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundBstart, pointB, roundBend, isStroked, isSmoothJoin); // Arc B
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundCstart, pointC, roundCend, isStroked, isSmoothJoin); // Arc C
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundDstart, pointD, roundDend, isStroked, isSmoothJoin); // Arc D

							break;
						case CornType.Scalloped:
							var arcSize = new Size(cRadTopL, cRadTopL);

							ctxPentagon.ArcTo(roundEend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundAend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundBend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundCend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundDend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);

							break;
						// Worked angles for this layout: the E corner runs from straight below E
						// through 30 to 330, and the D corner runs from 30 through 330 to straight
						// above D.
						case CornType.Cutout:
							ctxPentagon.LineTo(roundArc1End, isStroked, isSmoothJoin); // 30
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc2End, isStroked, isSmoothJoin); // 105
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc3End, isStroked, isSmoothJoin); // 180
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc4End, isStroked, isSmoothJoin); // 255
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc5End, isStroked, isSmoothJoin); // 330
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);

							break;
						case CornType.Chamfered:

							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTopL), cornerTypeTopL, null);
					}
				}
				else
				{
					// The sharp fallback traces A through E from A, not from E as the trimmed
					// branch does; the closed outline is the same.
					ctxPentagon.BeginFigure(pointA, brush != null, true);
					ctxPentagon.LineTo(pointB, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointC, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointD, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointE, isStroked, isSmoothJoin);
				}

				pentagonGeo.Freeze();

				ctxPentagon.Close();
			}

			dc.DrawGeometry(brush, pen, pentagonGeo);
		}

		/// <summary>
		/// Right orientation: A on the bottom edge, B and C on the left and top edges, and D and E
		/// on the right edge. Corner tracing starts at B and runs B, C, D, E, A, and closing the
		/// figure supplies the A-to-B edge.
		/// </summary>
		private static void PentagonCairoRight(DrawingContext dc, Rect rect, Brush brush, Pen pen, double cRadTopL,
			bool isSmoothJoin, int sa, int sb, bool isStroked, CornType cornerTypeTopL)
		{
			// sb (the CornerPoint-derived offset) sets B's drop down the left edge; every other
			// vertex is offset by sa (the half side).
			var pointA = new Point(rect.BottomLeft.X + sa, rect.BottomLeft.Y);
			var pointB = new Point(rect.TopLeft.X, rect.TopLeft.Y + sb);
			var pointC = new Point(rect.TopLeft.X + sa, rect.TopLeft.Y);
			var pointD = new Point(rect.TopRight.X, rect.TopRight.Y + sa);
			var pointE = new Point(rect.BottomRight.X, rect.BottomRight.Y - sa);

			var roundBstart = MathHelper.CornerPoint(cRadTopL, 60, pointB.X, pointB.Y);
			var roundBend = MathHelper.CornerPoint(cRadTopL, 300, pointB.X, pointB.Y);
			var roundCstart = MathHelper.CornerPoint(cRadTopL, 120, pointC.X, pointC.Y);
			var roundCend = MathHelper.CornerPoint(cRadTopL, 30, pointC.X, pointC.Y);
			var roundDstart = MathHelper.CornerPoint(cRadTopL, 210, pointD.X, pointD.Y);
			var roundDend = MathHelper.CornerPoint(cRadTopL, 90, pointD.X, pointD.Y);
			var roundEstart = MathHelper.CornerPoint(cRadTopL, 270, pointE.X, pointE.Y);
			var roundEend = MathHelper.CornerPoint(cRadTopL, 150, pointE.X, pointE.Y);
			var roundAstart = MathHelper.CornerPoint(cRadTopL, 330, pointA.X, pointA.Y);
			var roundAend = MathHelper.CornerPoint(cRadTopL, 240, pointA.X, pointA.Y);

			// The B cutout point is set directly, cRadTopL to the right of B, midway in angle
			// between the 60 and 300 points that bound that corner.
			var roundArc1End = new Point(pointB.X + cRadTopL, pointB.Y);
			var roundArc2End = MathHelper.CornerPoint(cRadTopL, 75, pointC.X, pointC.Y);
			var roundArc3End = MathHelper.CornerPoint(cRadTopL, 150, pointD.X, pointD.Y);
			var roundArc4End = MathHelper.CornerPoint(cRadTopL, 210, pointE.X, pointE.Y);
			var roundArc5End = MathHelper.CornerPoint(cRadTopL, 285, pointA.X, pointA.Y);

			var pentagonGeo = new StreamGeometry();

			using (var ctxPentagon = pentagonGeo.Open())
			{
				if (cRadTopL >= 1)
				{
					// Starting at B's start point makes the A corner the last one traced, and
					// closing the figure then joins roundAend back to B.
					ctxPentagon.BeginFigure(roundBstart, brush != null, true);

					switch (cornerTypeTopL)
					{
						case CornType.Rounded:
							ctxPentagon.BezierTo(roundBstart, pointB, roundBend, isStroked, isSmoothJoin); // Arc B
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundCstart, pointC, roundCend, isStroked, isSmoothJoin); // Arc C
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundDstart, pointD, roundDend, isStroked, isSmoothJoin); // Arc D
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundEstart, pointE, roundEend, isStroked, isSmoothJoin); // Arc E
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundAstart, pointA, roundAend, isStroked, isSmoothJoin); // Arc A

							break;
						case CornType.Scalloped:
							var arcSize = new Size(cRadTopL, cRadTopL);

							ctxPentagon.ArcTo(roundBend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundCend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundDend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundEend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundAend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);

							break;
						case CornType.Cutout:
							// Middle-point angles for this layout are 75 at C (between 120 and
							// 30), 150 at D (between 210 and 90), 210 at E (between 270 and 150),
							// and 285 at A (between 330 and 240).
							ctxPentagon.LineTo(roundArc1End, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc2End, isStroked, isSmoothJoin); // 75
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc3End, isStroked, isSmoothJoin); // 150
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc4End, isStroked, isSmoothJoin); // 210
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc5End, isStroked, isSmoothJoin); // 285
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);

							break;
						case CornType.Chamfered:
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTopL), cornerTypeTopL, null);
					}
				}
				else
				{
					// Sharp fallback starting at A. The vertex order is the same cycle as the
					// trimmed branch, so both give the same outline direction.
					ctxPentagon.BeginFigure(pointA, brush != null, true);
					ctxPentagon.LineTo(pointB, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointC, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointD, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointE, isStroked, isSmoothJoin);
				}

				pentagonGeo.Freeze();

				ctxPentagon.Close();
			}

			dc.DrawGeometry(brush, pen, pentagonGeo);
		}

		/// <summary>
		/// Bottom orientation: A on the right edge, B on the bottom edge, C on the left edge, and D
		/// and E on the top edge. Corner tracing starts at D and runs D, E, A, B, C, and closing
		/// the figure supplies the C-to-D edge.
		/// </summary>
		private static void PentagonCairoBottom(DrawingContext dc, Rect rect, Brush brush,
			Pen pen, double cRadTopL, bool isSmoothJoin, int sa, int sb, bool isStroked, CornType cornerTypeTopL)
		{
			// sb (the CornerPoint-derived offset) places B along the bottom edge and C down the
			// left edge, while sa (the half side) places A, D and E.
			var pointA = new Point(rect.BottomRight.X, rect.BottomRight.Y - sa);
			var pointB = new Point(rect.BottomLeft.X + sb, rect.BottomLeft.Y);
			var pointC = new Point(rect.TopLeft.X, rect.TopLeft.Y + sb);
			var pointD = new Point(rect.TopLeft.X + sa, rect.TopLeft.Y);
			var pointE = new Point(rect.TopRight.X - sa, rect.TopRight.Y);

			var roundDstart = MathHelper.CornerPoint(cRadTopL, 120, pointD.X, pointD.Y);
			// Both points are on the top edge, cRadTopL right of D and cRadTopL left of E, so the
			// LineTo between them stays on that edge.
			var roundDend = new Point(pointD.X + cRadTopL, pointD.Y);
			var roundEstart = new Point(pointE.X - cRadTopL, pointE.Y);
			var roundEend = MathHelper.CornerPoint(cRadTopL, 60, pointE.X, pointE.Y);
			var roundAstart = MathHelper.CornerPoint(cRadTopL, 240, pointA.X, pointA.Y);
			var roundAend = MathHelper.CornerPoint(cRadTopL, 150, pointA.X, pointA.Y);
			var roundBstart = MathHelper.CornerPoint(cRadTopL, 330, pointB.X, pointB.Y);
			var roundBend = MathHelper.CornerPoint(cRadTopL, 210, pointB.X, pointB.Y);
			var roundCstart = MathHelper.CornerPoint(cRadTopL, 30, pointC.X, pointC.Y);
			var roundCend = MathHelper.CornerPoint(cRadTopL, 300, pointC.X, pointC.Y);

			// The D and E middle points sit at 60 and 120, halfway between each corner's
			// CornerPoint angle and the direction of its explicit point along the top edge.
			var roundArc1End = MathHelper.CornerPoint(cRadTopL, 60, pointD.X, pointD.Y);
			var roundArc2End = MathHelper.CornerPoint(cRadTopL, 120, pointE.X, pointE.Y);
			var roundArc3End = MathHelper.CornerPoint(cRadTopL, 195, pointA.X, pointA.Y);
			var roundArc4End = MathHelper.CornerPoint(cRadTopL, 270, pointB.X, pointB.Y);
			var roundArc5End = MathHelper.CornerPoint(cRadTopL, 345, pointC.X, pointC.Y);


			var pentagonGeo = new StreamGeometry();

			using (var ctxPentagon = pentagonGeo.Open())
			{
				if (cRadTopL >= 1)
				{
					// The trace begins at the D corner so that the top edge between D and E is
					// drawn by an explicit LineTo and the C-to-D edge comes from closing the
					// figure.
					ctxPentagon.BeginFigure(roundDstart, brush != null, true);

					switch (cornerTypeTopL)
					{
						case CornType.Rounded:
							ctxPentagon.BezierTo(roundDstart, pointD, roundDend, isStroked, isSmoothJoin); // Arc D
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundEstart, pointE, roundEend, isStroked, isSmoothJoin); // Arc E
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundAstart, pointA, roundAend, isStroked, isSmoothJoin); // Arc A
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundBstart, pointB, roundBend, isStroked, isSmoothJoin); // Arc B
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.BezierTo(roundCstart, pointC, roundCend, isStroked, isSmoothJoin); // Arc C

							break;
						case CornType.Scalloped:
							var arcSize = new Size(cRadTopL, cRadTopL);

							ctxPentagon.ArcTo(roundDend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundEend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundAend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundBend, arcSize, 120, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.ArcTo(roundCend, arcSize, 90, false, SweepDirection.Counterclockwise, isStroked, isSmoothJoin);

							break;
						case CornType.Cutout:
							// Worked angles: 195 at A lies between 240 and 150, 270 at B lies
							// between 330 and 210, and 345 at C lies between 30 (read as 390) and
							// 300.
							ctxPentagon.LineTo(roundArc1End, isStroked, isSmoothJoin); // 60
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc2End, isStroked, isSmoothJoin); // 120
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc3End, isStroked, isSmoothJoin); // 195
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc4End, isStroked, isSmoothJoin); // 270
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundArc5End, isStroked, isSmoothJoin); // 345
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);

							break;
						case CornType.Chamfered:
							ctxPentagon.LineTo(roundDend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundEend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundAend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundBend, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCstart, isStroked, isSmoothJoin);
							ctxPentagon.LineTo(roundCend, isStroked, isSmoothJoin);
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(cornerTypeTopL), cornerTypeTopL, null);
					}
				}
				else
				{
					// Sharp fallback from A. It shares the vertex cycle of the trimmed branch and
					// is used whenever the capped radius is below 1.
					ctxPentagon.BeginFigure(pointA, brush != null, true);
					ctxPentagon.LineTo(pointB, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointC, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointD, isStroked, isSmoothJoin);
					ctxPentagon.LineTo(pointE, isStroked, isSmoothJoin);
				}

				pentagonGeo.Freeze();

				ctxPentagon.Close();
			}

			// The frozen geometry is drawn once with the given brush and pen; either may be null
			// to leave out the fill or the outline.
			dc.DrawGeometry(brush, pen, pentagonGeo);
		}
	}
}
