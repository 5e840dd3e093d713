/*
 * Contract implemented by TransBitmapN3000, whose source choice depends on the parity of col
 * rather than on row or orientation flags.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public interface ITransBitmapN3000
{
    TransformedBitmap TransBitmapN3001(BitmapImage map1, BitmapImage map2,
        Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx,
        bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw,
        Random randOrigFlip, Random randCompFlip, int col);
}
