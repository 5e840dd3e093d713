/*
 * Contract for a family of crop methods for tile layouts. Each takes the same two bitmaps, rect,
 * rectX, rectY, randNum and useSourceImageIdx and returns a CroppedBitmap. They differ only in the
 * trailing selectors: col, rows, isVertical or isHorizontal, and size flags such as isSmall,
 * isLarge or isSquare.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;

public interface ICropBitmapT2000
{
    CroppedBitmap CropT2001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical);

    CroppedBitmap CropT2002(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical);

    /// <summary>
    /// Adds isSmall after col and isVertical, unlike CropT2001 and CropT2002.
    /// </summary>
    CroppedBitmap CropT2003(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isVertical, bool isSmall);

    /// <summary>
    /// Takes no col or orientation, only a size flag.
    /// </summary>
    CroppedBitmap CropT2004(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isSmall);

    CroppedBitmap CropT2005(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isVertical, bool isLarge);

    /// <summary>
    /// Takes isHorizontal where the neighbouring methods take isVertical.
    /// </summary>
    CroppedBitmap CropT2006(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isHorizontal);

    CroppedBitmap CropT2007(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isLarge);

    CroppedBitmap CropT2008(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isLarge);

    CroppedBitmap CropT2009(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isVertical, bool isSmall);

    CroppedBitmap CropT2010(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isLarge);

    /// <summary>
    /// isSquare is optional and defaults to false.
    /// </summary>
    CroppedBitmap CropT2011(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isSquare = false);

    /// <summary>
    /// CropT2012 and CropT2013 share a signature that adds a rows count beside col.
    /// </summary>
    CroppedBitmap CropT2012(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, int rows, bool isLarge);

    CroppedBitmap CropT2013(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, int rows, bool isLarge);

    /// <summary>
    /// isSmall is optional and defaults to false, so callers can pass only the shared parameters.
    /// </summary>
    CroppedBitmap CropT2015(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, bool isSmall = false);

    /// <summary>
    /// Same signature as CropT2007 and CropT2010.
    /// </summary>
    CroppedBitmap CropT2017(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum,
        int useSourceImageIdx, int col, bool isLarge);
}
