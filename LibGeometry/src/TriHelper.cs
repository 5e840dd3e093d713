using System;
using System.Windows;

namespace LibGeometry
{
    /// <summary>
    /// Provides utility methods for calculating properties of triangles, including hypotenuse and angles.
    /// </summary>
    public static class TriHelper
    {
        #region Calc Methods

        /// <summary>
        /// Calculates the hypotenuse of a right triangle given sides bb and aa.
        /// </summary>
        /// <param name="bb">The known side.</param>
        /// <param name="aa">The unknown side.</param>
        /// <returns>The hypotenuse of the triangle.</returns>
        public static double CalcHypotenuse(int bb, int aa)
        {
            // The ints are widened to double before squaring, so large sides do not overflow int
            // here. Sides 3 and 4 give 5.
            var result = Math.Sqrt(Math.Pow(aa, 2) + Math.Pow(bb, 2));
            return result;
        }

        /// <summary>
        /// Calculates the alpha angle of a right triangle.
        /// </summary>
        /// <param name="bb">The known side.</param>
        /// <param name="aa">The unknown side.</param>
        /// <returns>The alpha angle in degrees.</returns>
        public static int CalcAlphaAngle(int bb, int aa)
        {
            var c = CalcHypotenuse(bb, aa);
            // This is the law of cosines for the angle between bb and the hypotenuse. With bb 4
            // and aa 3 the exact angle is about 36.87 and the cast truncates it to 36. If bb is 0,
            // the division is by zero and the result is undefined.
            var result = (int)MathHelper.RadToDeg(Math.Acos(((Math.Pow(bb, 2) + Math.Pow(c, 2)) - Math.Pow(aa, 2)) / (2 * bb * c)));
            return result;
        }

        /// <summary>
        /// Calculates the beta angle of a right triangle.
        /// </summary>
        /// <param name="bb">The known side.</param>
        /// <param name="aa">The unknown side.</param>
        /// <returns>The beta angle in degrees.</returns>
        public static int CalcBetaAngle(int bb, int aa)
        {
            var c = CalcHypotenuse(bb, aa);
            // This mirrors the alpha formula for the angle between aa and the hypotenuse. With bb
            // 4 and aa 3 it gives about 53.13, truncated to 53, so alpha plus beta can total 89
            // rather than 90.
            var result = (int)MathHelper.RadToDeg(Math.Acos(((Math.Pow(aa, 2) + Math.Pow(c, 2)) - Math.Pow(bb, 2)) / (2 * aa * c)));
            return result;
        }

        /// <summary>
        /// Calculates the height of an isosceles triangle given sides a and c.
        /// </summary>
        /// <param name="a">The side length.</param>
        /// <param name="c">The base length.</param>
        /// <returns>The height of the isosceles triangle.</returns>
        public static int CalcTriIsoH(int a, int c)
        {
            // The formula is sqrt(a squared minus c squared over 4), rounded to the nearest
            // integer rather than truncated. With a 5 and c 6 the height is 4. When c exceeds 2a
            // the square root is NaN, and casting NaN to int gives no meaningful height.
            var result = (int)Math.Round(Math.Sqrt(((4 * (Math.Pow(a, 2))) - (Math.Pow(c, 2))) / 4));
            return result;
        }

        /// <summary>
        /// Calculates the alpha angle of an isosceles triangle.
        /// </summary>
        /// <param name="a">The side length.</param>
        /// <param name="c">The base length.</param>
        /// <returns>The alpha angle in degrees.</returns>
        public static int CalcTriIsoAlphaAngle(int a, int c)
        {
            // This is the base angle: half the base divided by the leg. The 2.0 forces
            // floating-point division, so c / 2a is not cut down to an integer. With a 5 and c 6,
            // acos(0.6) is about 53.13, truncated to 53.
            var result = (int)MathHelper.RadToDeg(Math.Acos(c / (2.0 * a)));
            return result;
        }

        /// <summary>
        /// Calculates the gamma angle of an isosceles triangle.
        /// </summary>
        /// <param name="a">The side length.</param>
        /// <param name="c">The base length.</param>
        /// <returns>The gamma angle in degrees.</returns>
        public static int CalcTriIsoGammaAngle(int a, int c)
        {
            // This is the apex angle from the law of cosines. With a 5 and c 6 it is about 73.74,
            // truncated to 73, so the three truncated angles need not sum to 180.
            var result =  (int)MathHelper.RadToDeg(Math.Acos(((2 * Math.Pow(a, 2)) - Math.Pow(c, 2)) / (2 * Math.Pow(a, 2))));
            return result;
        }
        #endregion Calc Methods
    }
}
