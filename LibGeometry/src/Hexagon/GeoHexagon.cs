/*
 * Draws flat-topped hexagons into a WPF DrawingContext, either with sharp vertices or with every
 * vertex cut back in one of four corner styles. Both methods derive the same six vertices from the
 * rectangle and the side value, build one closed StreamGeometry, freeze it and draw it with the
 * given brush and pen. Filling is on only when a brush is given and stroking only when a pen is
 * given. The styled variant takes its trim distance from the top-left corner radius alone and
 * applies it to all six vertices.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace LibGeometry.Hexagon
{
    public static class GeoHexagon
    {
        /// <summary>
        /// Traces the six vertices clockwise on screen, starting at the left end of the top edge;
        /// the points line up with the rectangle only when it is about 4 * length wide and 2 *
        /// height tall, because the top-right vertex is placed from the top-left one rather than
        /// from the right edge.
        /// </summary>
        public static void HexagonFlat(DrawingContext dc, Rect rect, Brush? brush, Pen? pen, bool isSmoothJoin,
            int side)
        {
            var isPen = pen != null;
            
            // Half the side, rounded to even at midpoints: side 5 gives 2.5, which becomes 2,
            // while side 7 gives 3.5, which becomes 4.
            var length = (int)Math.Round(side / 2d, MidpointRounding.ToEven);
            
            var enlarged = length * 4;
            // Distance from the top down to the side vertices, roughly length times the square
            // root of 3; the final halving is integer division, so for side 20 you get length 10,
            // enlarged 40, 34.64 rounded to 35, and 35 / 2 = 17.
            var height = (int)Math.Round(Math.Sqrt(3) / 2 * enlarged, MidpointRounding.ToEven) / 2;
            
            var pTopLeft = new Point(rect.TopLeft.X + length, rect.TopLeft.Y);
            var pTopRight = new Point(pTopLeft.X + length * 2, rect.TopLeft.Y);
            // The right and left vertices sit on the rectangle's edges, height below the top and
            // height above the bottom respectively, so they share a Y only when the rect is 2 *
            // height tall.
            var pRt = new Point(rect.TopRight.X, rect.TopRight.Y + height);
            var pBtmRight = new Point(rect.BottomRight.X - length, rect.BottomRight.Y);
            var pBtmLeft = new Point(rect.BottomLeft.X + length, rect.BottomLeft.Y);
            var pLeft = new Point(rect.TopLeft.X, rect.BottomLeft.Y - height);
            
            var streamGeometry = new StreamGeometry();
            using (var z = streamGeometry.Open())
            {
                // isClosed adds the final edge from pLeft back to pTopLeft, so only five LineTo
                // calls are needed.
                z.BeginFigure(pTopLeft, isFilled: brush != null, isClosed: true);
                
                z.LineTo(pTopRight, isPen, isSmoothJoin);
                z.LineTo(pRt, isPen, isSmoothJoin);
                z.LineTo(pBtmRight, isPen, isSmoothJoin);
                z.LineTo(pBtmLeft, isPen, isSmoothJoin);
                z.LineTo(pLeft, isPen, isSmoothJoin);
                
                streamGeometry.Freeze();
                z.Close();
            }
            dc.DrawGeometry(brush, pen, streamGeometry);
        }
        
        
        /// <summary>
        /// Replaces each vertex with a corner of the chosen style that starts and ends r along the
        /// two adjacent edges, walking the outline clockwise on screen in three pairs of corners
        /// marked Q1 to Q3.
        /// </summary>
        public static void HexagonFlatRound(DrawingContext dc, Rect rect, Brush? brush, Pen? pen, bool isPreview,
            CornerRadius cornerRad, bool isSmoothJoin, 
            CornType cornerTypeTopL, int side)
        {
            // The style actually drawn is whatever CornerHelper.CornerTypeTl returns for the
            // requested top-left style.
            var cornType = CornerHelper.CornerTypeTl(cornerTypeTopL);
            
            var isPen = pen != null;
            
            var length = (int)Math.Round(side / 2d, MidpointRounding.ToEven);
            
            var enlarged = length * 4;
            var height = (int)Math.Round(Math.Sqrt(3) / 2 * enlarged, MidpointRounding.ToEven) / 2;
            
            double r;
            
            // Caps the radius at length - 1 so the two trims on the top edge, which is 2 * length
            // long, cannot meet or cross: with length 10 a radius of 15 becomes 9, while a radius
            // of 4 stays 4.
            if (cornerRad.TopLeft <= length - 1)
            {
                r = cornerRad.TopLeft;
            }
            else
            {
                r = length - 1;
            }
            
            var pTopLeft = new Point(rect.TopLeft.X + length, rect.TopLeft.Y);
            var pTopRight = new Point(pTopLeft.X + length * 2, rect.TopLeft.Y);
            var pRt = new Point(rect.TopRight.X, rect.TopRight.Y + height);
            var pBtmRight = new Point(rect.BottomRight.X - length, rect.BottomRight.Y);
            var pBtmLeft = new Point(rect.BottomLeft.X + length, rect.BottomLeft.Y);
            var pLeft = new Point(rect.TopLeft.X, rect.BottomLeft.Y - height);
                
            // Points offset by r on X alone lie on the top and bottom edges (or, for q4Rt and
            // q4Lt, inward from the side vertices); the rest come from MathHelper.CornerPoint
            // applied to a vertex with r and one of the angles 60, 120, 240 or 300.
            var q1To = MathHelper.CornerPoint(r, 120, pTopLeft.X, pTopLeft.Y);
            var q1T = new Point(pTopLeft.X + r, pTopLeft.Y);
            var q1P = new Point(pTopRight.X - r, pTopRight.Y);
            var q1Pt = MathHelper.CornerPoint(r, 60, pTopRight.X, pTopRight.Y);
            var q2To = MathHelper.CornerPoint(r, 240, pRt.X, pRt.Y);
            var q2P = MathHelper.CornerPoint(r, 120, pRt.X, pRt.Y);
            var q2St = MathHelper.CornerPoint(r, 300, pBtmRight.X, pBtmRight.Y);
            var q2T = new Point(pBtmRight.X - r, pBtmRight.Y);
            var q3T = new Point(pBtmLeft.X + r, pBtmLeft.Y);
            var q3P = MathHelper.CornerPoint(r, 240, pBtmLeft.X, pBtmLeft.Y);
            var q3S = MathHelper.CornerPoint(r, 60, pLeft.X, pLeft.Y);
            var q3U = MathHelper.CornerPoint(r, 300, pLeft.X, pLeft.Y);
            // The q4 points are inner tips, one per vertex, used only by the Cutout style.
            var q4Tr = MathHelper.CornerPoint(r, 60, pTopLeft.X, pTopLeft.Y);
            var q4Bl = MathHelper.CornerPoint(r, 120, pTopRight.X, pTopRight.Y);
            var q4Rt = new Point(pRt.X - r, pRt.Y);
            var q4Tl = MathHelper.CornerPoint(r, 240, pBtmRight.X, pBtmRight.Y);
            var q4Ur = MathHelper.CornerPoint(r, 300, pBtmLeft.X, pBtmLeft.Y);
            var q4Lt = new Point(pLeft.X + r, pLeft.Y);
            
            var streamGeometry = new StreamGeometry();
            using (var z = streamGeometry.Open())
            {
                // A radius below 1, including zero, skips all trimming and draws the plain hexagon
                // just as HexagonFlat does.
                if (cornerRad.TopLeft >= 1)
                {
                    // Because the figure is closed, the segment from the last point, q3U, back to
                    // q1To supplies the remaining straight edge, so no style draws it explicitly.
                    z.BeginFigure(q1To, brush != null, isClosed: true);
                    switch (cornType)
                    {
                        case CornType.Rounded:
                            //Q1
                            z.BezierTo(q1To, pTopLeft, q1T, isPen, isSmoothJoin);
                            z.LineTo(q1P, isPen, isSmoothJoin);
                            z.BezierTo(q1P, pTopRight, q1Pt, isPen, isSmoothJoin);
                            //Q2
                            z.LineTo(q2To, isPen, isSmoothJoin);
                            z.BezierTo(q2To, pRt, q2P, isPen, isSmoothJoin);
                            z.LineTo(q2St, isPen, isSmoothJoin);
                            z.BezierTo(q2St, pBtmRight, q2T, isPen, isSmoothJoin);
                            //Q3
                            z.LineTo(q3T, isPen, isSmoothJoin);
                            z.BezierTo(q3T, pBtmLeft, q3P, isPen, isSmoothJoin);
                            z.LineTo(q3S, isPen, isSmoothJoin);
                            z.BezierTo(q3S, pLeft, q3U, isPen, isSmoothJoin);
                            break;
        
                        case CornType.Scalloped:
                            //Q1
                            var rSize = new Size(r, r);
                            // Each corner is a small circular arc of radius r swept
                            // counterclockwise while the outline runs clockwise on screen, so it
                            // bends the opposite way to the Rounded corners.
                            z.ArcTo(q1T, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            z.LineTo(q1P, isPen, isSmoothJoin);
                            z.ArcTo(q1Pt, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            //Q2
                            z.LineTo(q2To, isPen, isSmoothJoin);
                            z.ArcTo(q2P, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            z.LineTo(q2St, isPen, isSmoothJoin);
                            z.ArcTo(q2T, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            //Q3
                            z.LineTo(q3T, isPen, isSmoothJoin);
                            z.ArcTo(q3P, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            z.LineTo(q3S, isPen, isSmoothJoin);
                            z.ArcTo(q3U, rSize, 120, false, SweepDirection.Counterclockwise, isPen, isSmoothJoin);
                            break;
                        
                        case CornType.Cutout:
                            //Q1
                            z.LineTo(q4Tr, isPen, isSmoothJoin);
                            z.LineTo(q1T, isPen, isSmoothJoin);
                            z.LineTo(q1P, isPen, isSmoothJoin);
                            z.LineTo(q4Bl, isPen, isSmoothJoin);
                            //Q2
                            z.LineTo(q1Pt, isPen, isSmoothJoin);
                            z.LineTo(q2To, isPen, isSmoothJoin);
                            z.LineTo(q4Rt, isPen, isSmoothJoin);
                            z.LineTo(q2P, isPen, isSmoothJoin);
                            z.LineTo(q2St, isPen, isSmoothJoin);
                            z.LineTo(q4Tl, isPen, isSmoothJoin);
                            z.LineTo(q2T, isPen, isSmoothJoin);
                            //Q3
                            z.LineTo(q3T, isPen, isSmoothJoin);
                            z.LineTo(q4Ur, isPen, isSmoothJoin);
                            z.LineTo(q3P, isPen, isSmoothJoin);
                            z.LineTo(q3S, isPen, isSmoothJoin);
                            z.LineTo(q4Lt, isPen, isSmoothJoin);
                            z.LineTo(q3U, isPen, isSmoothJoin);
                            break;

                        case CornType.Chamfered:
                            //Q1
                            z.LineTo(q1T, isPen, isSmoothJoin);
                            z.LineTo(q1P, isPen, isSmoothJoin);
                            //Q2
                            z.LineTo(q1Pt, isPen, isSmoothJoin);
                            z.LineTo(q2To, isPen, isSmoothJoin);
                            z.LineTo(q2P, isPen, isSmoothJoin);
                            z.LineTo(q2St, isPen, isSmoothJoin);
                            z.LineTo(q2T, isPen, isSmoothJoin);
                            //Q3
                            z.LineTo(q3T, isPen, isSmoothJoin);
                            z.LineTo(q3P, isPen, isSmoothJoin);
                            z.LineTo(q3S, isPen, isSmoothJoin);
                            z.LineTo(q3U, isPen, isSmoothJoin);
                            break;
                            
                        default:
                            // Reached by any value outside the four named styles.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    z.BeginFigure(pTopLeft, isFilled: brush != null, isClosed: true);
                    
                    z.LineTo(pTopRight, isPen, isSmoothJoin);
                    z.LineTo(pRt, isPen, isSmoothJoin);
                    z.LineTo(pBtmRight, isPen, isSmoothJoin);
                    z.LineTo(pBtmLeft, isPen, isSmoothJoin);
                    z.LineTo(pLeft, isPen, isSmoothJoin);
                }
                streamGeometry.Freeze();
                z.Close();
            }
            dc.DrawGeometry(brush, pen, streamGeometry);
        }
    }
}
