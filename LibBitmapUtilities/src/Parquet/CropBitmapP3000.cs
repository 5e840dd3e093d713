/*
 * Crops a rectangle from map1 or map2 into a CroppedBitmap, choosing the source by an integer mode
 * and an orientation flag, and returns null when map1 is null.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet
{
    public class CropBitmapP3000 : ICropBitmapP3000
    {
        /// <summary>
        /// Modes: 1 prefers map2, 2 uses map1 for vertical pieces and map2 otherwise, 3 the
        /// reverse, and 4 uses randNum; 0, unlisted values and a null map2 all give map1.
        /// </summary>
        public CroppedBitmap CropP3001(
                   BitmapImage map1,
                   BitmapImage map2,
                   Rect rect,
                   int rectX,
                   int rectY,
                   int randNum,
                   int useSourceImageIdx,
                   bool isVertical
                   )
        {
            if (map1 == null) return null;

            // Width and height are truncated to whole pixels, and the origin comes from rectX and
            // rectY, not from rect.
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
                    cb.Source = map2 != null ? (isVertical ? map1 : map2) : map1;
                    break;
                case 3:
                    cb.Source = map2 != null ? (isVertical ? map2 : map1) : map1;
                    break;
                case 4:
                    if (map2 != null)
                    {
                        // randNum 1 or 3 selects map1; any other value selects map2.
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

            return cb;
        }
    }
}
