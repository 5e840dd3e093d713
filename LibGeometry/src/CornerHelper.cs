using System.Windows;

namespace LibGeometry
{
    /// <summary>
    /// Provides methods for handling corner radius calculations and adjustments.
    /// </summary>
    public static class CornerHelper
    {
        /// <summary>
        /// Returns the type of the top-left corner.
        /// </summary>
        /// <param name="cornTypeTl">The type of the top-left corner.</param>
        /// <returns>The type of the top-left corner.</returns>
        public static CornType CornerTypeTl(CornType cornTypeTl)
        {
            return cornTypeTl;
        }

        /// <summary>
        /// Returns the type of the top-right corner.
        /// </summary>
        /// <param name="cornTypeTl">The type of the top-left corner.</param>
        /// <param name="cornTypeTr">The type of the top-right corner.</param>
        /// <param name="cornLock">Indicates whether the corners are locked.</param>
        /// <returns>The type of the top-right corner, which may match the top-left corner if locked.</returns>
        public static CornType CornerTypeTr(CornType cornTypeTl, CornType cornTypeTr, bool cornLock)
        {
            // Locking makes every corner take the top-left type, so the per-corner argument is
            // ignored when cornLock is true.
            if (!cornLock)
            {
                return cornTypeTr;
            }

            return cornTypeTl;
        }

        /// <summary>
        /// Returns the type of the bottom-left corner.
        /// </summary>
        /// <param name="cornTypeTl">The type of the top-left corner.</param>
        /// <param name="cornTypeBl">The type of the bottom-left corner.</param>
        /// <param name="cornLock">Indicates whether the corners are locked.</param>
        /// <returns>The type of the bottom-left corner, which may match the top-left corner if locked.</returns>
        public static CornType CornerTypeBl(CornType cornTypeTl, CornType cornTypeBl, bool cornLock)
        {
            if (!cornLock)
            {
                return cornTypeBl;
            }

            return cornTypeTl;
        }

        /// <summary>
        /// Returns the type of the bottom-right corner.
        /// </summary>
        /// <param name="cornTypeTl">The type of the top-left corner.</param>
        /// <param name="cornTypeBr">The type of the bottom-right corner.</param>
        /// <param name="cornLock">Indicates whether the corners are locked.</param>
        /// <returns>The type of the bottom-right corner, which may match the top-left corner if locked.</returns>
        public static CornType CornerTypeBr(CornType cornTypeTl, CornType cornTypeBr, bool cornLock)
        {
            if (!cornLock)
            {
                return cornTypeBr;
            }

            return cornTypeTl;
        }

        /// <summary>
        /// Determines if all corner radii are zero.
        /// </summary>
        /// <param name="cornerRad">The corner radii to check.</param>
        /// <param name="cornerLock">Indicates whether the corners are locked.</param>
        /// <returns>True if all corner radii are zero; otherwise, false.</returns>
        public static bool CornerZero(CornerRadius cornerRad, bool cornerLock)
        {
            // Values below 1 count as zero, so a radius of 0.5 is treated as no rounding. When
            // unlocked, any single corner at 1 or more makes the result false.
            if (
                (cornerRad.TopLeft >= 1 || cornerRad.TopRight >= 1 ||
                cornerRad.BottomRight >= 1 || cornerRad.BottomLeft >= 1)
                && !cornerLock)
            {
                return false;
            }

            else if (cornerRad.TopLeft >= 1 && cornerLock)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fixes the corner radius value to ensure it does not exceed half of the smallest dimension.
        /// </summary>
        /// <param name="rad">The original corner radius.</param>
        /// <param name="width">The width of the shape.</param>
        /// <param name="height">The height of the shape.</param>
        /// <returns>The adjusted corner radius.</returns>
        public static double CornerRadFix(double rad, double width, double height)
        {
            var min = 0.0;

            // The limit is half the smaller side, so for a 100 by 40 shape min is 20.
            if (width <= height)
            {
                min = width / 2;
            }
            else
            {
                min = height / 2;
            }

            var result = 0.0;

            // A radius equal to min passes unchanged; only a larger one is clamped. With min 20, a
            // radius of 20 stays 20 while 25 becomes 19. No lower bound is applied, so a negative
            // rad is returned as given.
            if (rad > min)
            {
                // The clamped value sits one unit below the limit, so for a shape narrower than 2
                // units this yields a negative radius.
                result = min - 1;
            }
            else
            {
                result = rad;
            }

            return result;
        }
    }
}
