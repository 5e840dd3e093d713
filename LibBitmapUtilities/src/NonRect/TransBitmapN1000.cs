/*
 * Crops a rectangle from one of two bitmaps and wraps the crop in a frozen-when-possible
 * TransformedBitmap whose transform comes from Transforms.TransformRandomNonRect1. The source is
 * picked by useSourceImageIdx from row parity, triId, randNum or a plain preference for map2, and
 * map1 is used whenever map2 is null.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect
{
    public class TransBitmapN1000 : ITransBitmapN1000
    {
        /// <summary>
        /// Returns null only when map1 is null. Modes: 1 prefers map2, 2 and 3 alternate by row
        /// parity, 4 and 5 split on triId being 0, 6 uses randNum, and 0 or any unlisted value uses
        /// map1.
        /// </summary>
        public TransformedBitmap TransBitmapN1001(
            BitmapImage map1,
            BitmapImage map2,
            Rect rect,
            int rectX,
            int rectY,
            int randNum,
            int useSourceImageIdx,
            bool bFlipHor,
            bool bFlipVert,
            bool bRot180,
            bool bRot90Cw,
            bool bRot90Ccw,
            Random randOrigFlip,
            Random randCompFlip,
            int row,
            int triId
            )
        {
            if (map1 == null) return null;

            // Width and height are truncated (64.9 becomes 64), and the origin comes from rectX
            // and rectY, not from rect.
            Int32Rect sourceRect = new Int32Rect(
                rectX,
                rectY,
                (int)rect.Width,
                (int)rect.Height
                );

            CroppedBitmap cb = new CroppedBitmap();
            cb.BeginInit();
            cb.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 1:
                    cb.Source = map2 ?? map1;
                    break;
                case 2:
                    // Even rows get map1 and odd rows map2, so row 4 gives map1 and row 5 gives
                    // map2; a negative odd row leaves remainder -1 and also gets map2.
                    cb.Source = map2 != null ? (row % 2 == 0 ? map1 : map2) : map1;
                    break;
                case 3:
                    cb.Source = map2 != null ? (row % 2 == 0 ? map2 : map1) : map1;
                    break;
                case 4:
                    cb.Source = map2 != null ? (triId == 0 ? map1 : map2) : map1;
                    break;
                case 5:
                    cb.Source = map2 != null ? (triId == 0 ? map2 : map1) : map1;
                    break;
                case 6:
                    if (map2 != null)
                    {
                        cb.Source = (randNum == 1 || randNum == 3) ? map1 : map2;
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                default:
                    cb.Source = map1;
                    break;
            }
            cb.EndInit();

            TransformedBitmap tb1 = new TransformedBitmap();

            tb1.BeginInit();
            tb1.Source = cb;
            // The flip, rotation and Random arguments go straight to the transform builder with a
            // final false; this method reads none of them itself.
            tb1.Transform = Transforms.TransformRandomNonRect1(
                bFlipHor,
                bFlipVert,
                bRot180,
                bRot90Cw,
                bRot90Ccw,
                randOrigFlip,
                randCompFlip,
                false
                );
            tb1.EndInit();

            // Freeze throws on an object that cannot be frozen, hence the check; a frozen bitmap
            // is read-only and usable from other threads.
            if (tb1.CanFreeze)
            {
                tb1.Freeze();
            }

            return tb1;
        }
    }
}
