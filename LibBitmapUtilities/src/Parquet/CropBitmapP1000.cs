/*
 * Cuts one rectangle out of one of two images and returns it as a CroppedBitmap. useSourceImageIdx
 * picks the source image; a null map2 falls back to map1, and a null map1 returns null.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet
{
    public class CropBitmapP1000 : ICropBitmapP1000
    {
        public CroppedBitmap CropP1001(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx)
        {
            if (map1 is null) return null;

            // Only Width and Height come from rect, truncated toward zero (a width of 100.9
            // becomes 100). The offset comes from rectX and rectY, not from rect's own X and Y.
            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();
            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    if (map2 != null)
                    {
                        result.Source = map2;
                    }
                    else
                    {
                        result.Source = map1;
                    }
                    break;
                case 2:
                    if (map2 != null)
                    {
                        // A randNum of 1 or 3 picks map1, and any other value, such as 0 or 2,
                        // picks map2.
                        result.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        result.Source = map1;
                    }
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
    }
}
