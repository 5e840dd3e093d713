using System;
using System.Windows;

namespace LibGeometry
{
    /// <summary>
    /// Provides mathematical utility methods for angle conversions, point calculations, and distance calculations.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Converts degrees to radians.
        /// </summary>
        /// <param name="angle">The angle in degrees.</param>
        /// <returns>The angle in radians.</returns>
        public static double DegToRad(double angle)
        {
            double result = angle * Math.PI / 180;
            return result;
        }

        /// <summary>
        /// Converts radians to degrees.
        /// </summary>
        /// <param name="angle">The angle in radians.</param>
        /// <returns>The angle in degrees.</returns>
        public static double RadToDeg(double angle)
        {
            double result = angle * 180 / Math.PI;
            return result;
        }

        /// <summary>
        /// Calculates a point on a circle given a radius, angle, and center coordinates.
        /// </summary>
        /// <param name="r">The radius of the circle.</param>
        /// <param name="angle">The angle in degrees.</param>
        /// <param name="cx">The x-coordinate of the center.</param>
        /// <param name="cy">The y-coordinate of the center.</param>
        /// <returns>The calculated point on the circle.</returns>
        public static Point CornerPoint(double r, double angle, double cx, double cy)
        {
            // The angle is in degrees and measured from the positive X axis. Because WPF's Y axis
            // points down, increasing angles run clockwise on screen: 90 degrees gives the point
            // directly below the centre, at (cx, cy + r).
            Point point = new Point();
            double radAngle = DegToRad(angle);
            point.X = cx + r * Math.Cos(radAngle);
            point.Y = cy + r * Math.Sin(radAngle);
            return point;
        }

        /// <summary>
        /// Calculates the height of a hexagon given its side length.
        /// </summary>
        /// <param name="side">The length of the side.</param>
        /// <returns>The height of the hexagon.</returns>
        public static double CalculateHexH(double side)
        {
            // The sine of 30 degrees is 0.5, so this returns half the side; a side of 10 gives 5.
            var result = Math.Sin(DegToRad(30)) * side;
            return result;
        }

        /// <summary>
        /// Calculates the radius of a circumscribed circle around a hexagon given its side length.
        /// </summary>
        /// <param name="side">The length of the side.</param>
        /// <returns>The radius of the circumscribed circle.</returns>
        public static double CalculateHexR(double side)
        {
            // The cosine of 30 degrees is about 0.866, so a side of 10 gives about 8.66.
            var result = Math.Cos(DegToRad(30)) * side;
            return result;
        }

        /// <summary>
        /// Calculates the distance between two points.
        /// </summary>
        /// <param name="pA">The first point.</param>
        /// <param name="pB">The second point.</param>
        /// <returns>The distance between the two points.</returns>
        public static double GetDistanceBetweenPoints(Point pA, Point pB)
        {
            var distX = pA.X - pB.X;
            var distY = pA.Y - pB.Y;

            // Argument order does not matter, since both differences are squared.
            return Math.Sqrt((distX * distX) + (distY * distY));
        }
    }
}
