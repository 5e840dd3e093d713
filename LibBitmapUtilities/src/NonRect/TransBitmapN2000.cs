/*
 * Crops a rectangle out of one of two bitmaps and wraps it in a frozen TransformedBitmap whose
 * transform comes from Transforms.TransformRandomNonRect1. useSourceImageIdx picks the selection
 * rule: map2 outright, by firstRow, by isVertical, or by randNum. Each rule falls back to map1
 * when map2 is null. isVertical does double duty, both steering the source choice in cases 4 and 5
 * and adding a fixed 90-degree rotation to the transform.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public class TransBitmapN2000 : ITransBitmapN2000
{
    // API
    public TransformedBitmap TransBitmapN2001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx, bool firstRow, bool isVertical,
        bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw,
        Random randOrigFlip, Random randCompFlip)
    {
        // map1 is required; without it the method returns null instead of a bitmap, so callers
        // must handle null.
        if (map1 == null)
        {
            return null;
        }

        // Position comes from rectX and rectY while rect only contributes its size, truncated
        // toward zero; e.g. a 40.7 by 20.2 rect crops 40 by 20 pixels.
        var srcRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
        var croppedBmp = new CroppedBitmap();
        croppedBmp.BeginInit();
        croppedBmp.SourceRect = srcRect;
        switch (useSourceImageIdx)
        {
            case 1:
                croppedBmp.Source = map2 ?? map1;
                break;
            case 2:
                if (map2 != null)
                {
                    croppedBmp.Source = firstRow ? map1 : map2;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            case 3:
                if (map2 != null)
                {
                    croppedBmp.Source = firstRow ? map2 : map1;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            case 4:
                if (map2 != null)
                {
                    croppedBmp.Source = isVertical ? map2 : map1;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            case 5:
                if (map2 != null)
                {
                    croppedBmp.Source = isVertical ? map1 : map2;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            // randNum 1 or 3 chooses map1, and any other value, including 0 and 2, chooses map2.
            case 6:
                if (map2 != null)
                {
                    croppedBmp.Source = randNum switch
                    {
                        1 or 3 => map1,
                        _ => map2
                    };
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            default:
                croppedBmp.Source = map1;
                break;
        }

        croppedBmp.EndInit();

        var tempTransformedBitmap = new TransformedBitmap();
        tempTransformedBitmap.BeginInit();
        tempTransformedBitmap.Source = croppedBmp;
        // Passing isVertical makes the group start with a 90-degree rotation that comes before any
        // random flips or rotations.
        tempTransformedBitmap.Transform = Transforms.TransformRandomNonRect1(bFlipHor, bFlipVert,
            bRot180, bRot90Cw, bRot90Ccw, randOrigFlip, randCompFlip, isVertical);
        tempTransformedBitmap.EndInit();
        // Freezing makes the result read-only and usable from threads other than the one that
        // created it.
        if (tempTransformedBitmap.CanFreeze)
        {
            tempTransformedBitmap.Freeze();
        }
        return tempTransformedBitmap;
    }
}
