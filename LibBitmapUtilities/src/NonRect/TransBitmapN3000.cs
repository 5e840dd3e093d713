/*
 * Same crop-then-transform pipeline as TransBitmapN2000, but the source bitmap is chosen by the
 * parity of col or by randNum. The transform never gets the leading 90-degree orientation rotation
 * because isVertical is passed as false. Each selection rule falls back to map1 when map2 is null,
 * and a null map1 yields null.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public class TransBitmapN3000 : ITransBitmapN3000
{
    public TransformedBitmap TransBitmapN3001(BitmapImage map1, BitmapImage map2, Rect rect,
        int rectX, int rectY, int randNum, int useSourceImageIdx,
        bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw, 
        Random randOrigFlip, Random randCompFlip, int col)
    {
        if (map1 == null)
        {
            return null;
        }

        var srcRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
        var croppedBmp = new CroppedBitmap();
        croppedBmp.BeginInit();

        croppedBmp.SourceRect = srcRect;
        switch (useSourceImageIdx)
        {
            // Unlisted indices, including 0 and negatives, use map1; placing default first does
            // not change which case matches.
            default:
                croppedBmp.Source = map1;
                break;
            case 1:
                croppedBmp.Source = map2 ?? map1;
                break;
            // Even columns take map2 and odd take map1; for a negative col the C# remainder is
            // negative, e.g. -3 % 2 is -1, so odd negatives still count as odd.
            case 2:
                if (map2 != null)
                {
                    croppedBmp.Source = col % 2 == 0 ? map2 : map1;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            // Mirror of case 2: even columns take map1 and odd columns take map2.
            case 3:
                if (map2 != null)
                {
                    croppedBmp.Source = col % 2 == 0 ? map1 : map2;
                }
                else
                {
                    croppedBmp.Source = map1;
                }
                break;
            case 4:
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
        }

        croppedBmp.EndInit();

        var tempTransformedBitmap = new TransformedBitmap();
        tempTransformedBitmap.BeginInit();
        tempTransformedBitmap.Source = croppedBmp;
        // False suppresses the leading 90-degree rotation, so only the flag-driven random
        // transforms apply.
        tempTransformedBitmap.Transform = Transforms.TransformRandomNonRect1(bFlipHor, bFlipVert,
            bRot180, bRot90Cw, bRot90Ccw, randOrigFlip, randCompFlip, false); 

        tempTransformedBitmap.EndInit();
        if (tempTransformedBitmap.CanFreeze)
        {
            tempTransformedBitmap.Freeze();
        }
        return tempTransformedBitmap;
    }
}
