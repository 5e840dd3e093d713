/*
 * Contract with two crop methods that have identical parameter lists, each taking isVertical, and
 * differ only by name.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;

public interface ICropBitmapT1000
{
    CroppedBitmap CropT1001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx, bool isVertical);

    CroppedBitmap CropT1002(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx, bool isVertical);
}
