/*
 * Contract implemented by TransBitmapN2000: crop one of two bitmaps, chosen by useSourceImageIdx
 * with firstRow, isVertical or randNum, then apply optional randomized flips and rotations.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public interface ITransBitmapN2000
{
    TransformedBitmap TransBitmapN2001(BitmapImage map1, BitmapImage map2,
        Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx,
        bool firstRow, bool isVertical,
        bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw,
        Random randOrigFlip, Random randCompFlip);
}
