/*
 * Contract for three crop variants from two bitmaps; CropP2001 and CropP2005 share a signature
 * with x and y as required inputs.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;

public interface ICropBitmapP2000
{
    CroppedBitmap CropP2001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx,
        int x, int y);

    /// <summary>
    /// All four extra coordinates are nullable and optional, so callers may omit x, y, cCol and
    /// cRow.
    /// </summary>
    CroppedBitmap CropP2002(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx,
        int? x = null, int? y = null, int? cCol = null, int? cRow = null);

    CroppedBitmap CropP2005(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx,
        int x, int y);
}
