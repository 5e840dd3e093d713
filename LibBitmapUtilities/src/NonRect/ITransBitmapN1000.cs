/*
 * Contract for producing a transformed crop from one of two source bitmaps, taking row and triId
 * alongside the shared flip, rotation and random inputs.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public interface ITransBitmapN1000
{
    TransformedBitmap TransBitmapN1001(BitmapImage map1, BitmapImage map2,
        Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx,
        bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw,
        Random randOrigFlip, Random randCompFlip, int row, int triId);
}
