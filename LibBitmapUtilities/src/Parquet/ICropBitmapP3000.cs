/*
 * Contract for a single crop from one of two bitmaps, where isVertical defaults to false when
 * omitted.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;

public interface ICropBitmapP3000
{
    CroppedBitmap CropP3001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx,
        bool isVertical = false);
}
