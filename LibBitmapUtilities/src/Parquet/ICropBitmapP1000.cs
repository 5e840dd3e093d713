/*
 * Contract for cropping a rectangle from one of two bitmaps without any transform, returning the
 * CroppedBitmap directly.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;

public interface ICropBitmapP1000
{
    CroppedBitmap CropP1001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx);
}
