/*
 * Contract for a further set of tile crop methods from two bitmaps, combining col, rows,
 * orientation and size flags such as isRect, isSquare, isMedium and isLarge.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;

public interface ICropBitmapT3000
{
    CroppedBitmap CropT3001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isVertical, bool isLarge);

    CroppedBitmap CropT3002(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isVertical, bool isSquare);

    /// <summary>
    /// Widest variant, taking both col and rows along with isRect and isLarge.
    /// </summary>
    CroppedBitmap CropT3003(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, int rows, bool isRect, bool isLarge);

    CroppedBitmap CropT3004(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isRect, bool isLarge);

    CroppedBitmap CropT3006(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx,
        bool isMedium, bool isLarge);
    
    /// <summary>
    /// Takes a1Flag and finCrops in place of the size flags used by the other methods.
    /// </summary>
    CroppedBitmap CropT3007(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool a1Flag, bool finCrops);

    /// <summary>
    /// Same parameter list as CropT3006.
    /// </summary>
    CroppedBitmap CropT3010(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isMedium, bool isLarge);
}
