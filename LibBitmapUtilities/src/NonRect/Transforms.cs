/*
 * Builds WPF transform groups and transformed crops for non-rectangular layouts.
 * TransformRandomNonRect1 adds one child per enabled flag and uses CompareRand, drawing from two
 * Random instances, to decide whether each child actually flips or rotates.
 * TransBitmapNonRectSquare instead crops one of two bitmaps and applies one deterministic
 * transform chosen by EdTransformSquare from an integer code. Every group is frozen before it is
 * returned.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;

public static class Transforms
{
    public static TransformGroup TransformRandomNonRect1(bool bFlipHor, bool bFlipVert,
        bool bRot180, bool bRot90Cw, bool bRot90Ccw, Random randOrigFlip, Random randCompFlip, 
        bool isVertical)
    {
        var transGroup = new TransformGroup();
        // Children of a TransformGroup apply in order, so later flips and rotations act on the
        // already rotated image.
        if (isVertical)
        {
            var rotate = new RotateTransform(90); 
            transGroup.Children.Add(rotate);
        }
        if (bFlipHor)
        {
            // A ScaleTransform defaults to scale 1, so a failed draw still adds a child that
            // leaves the image unchanged.
            var flipHTrans = new ScaleTransform();
            if (CompareRand(0, 25, randOrigFlip, randCompFlip))
            {
                flipHTrans.ScaleX = -1;
            }
            transGroup.Children.Add(flipHTrans);
        }
        if (bFlipVert)
        {
            var flipVTrans = new ScaleTransform();
            if (CompareRand(3, 30, randOrigFlip, randCompFlip))
            {
                flipVTrans.ScaleY = -1;
            }
            transGroup.Children.Add(flipVTrans);
        }
        if (bRot180)
        {
            var rot180Trans = new RotateTransform();
            if (CompareRand(8, 40, randOrigFlip, randCompFlip))
            {
                rot180Trans.Angle = 180;
            }
            transGroup.Children.Add(rot180Trans);
        }
        if (bRot90Cw)
        {
            var rot90CwTrans = new RotateTransform();
            if (CompareRand(5, 40, randOrigFlip, randCompFlip))
            {
                rot90CwTrans.Angle = 90;
            }
            transGroup.Children.Add(rot90CwTrans);
        }
        if (bRot90Ccw)
        {
            var rot90CcwTrans = new RotateTransform();
            if (CompareRand(8, 46, randOrigFlip, randCompFlip))
            {
                rot90CcwTrans.Angle = -90;
            }
            transGroup.Children.Add(rot90CcwTrans);
        }
        transGroup.Freeze();

        return transGroup;
    }
    /// <summary>
    /// Both draws use exclusive upper bounds: randOrig yields valMin to valMax-1 and randComp
    /// yields valMin to valMax+1, so a match needs both in the shared range. For (0, 25) that is 25
    /// values against 27, a 1 in 27 chance for independent generators. Each call advances both
    /// generators, so the order of calls affects later draws.
    /// </summary>
    private static bool CompareRand(int valMin, int valMax, Random randOrig, Random randComp)
    {
        var origVal = randOrig.Next(valMin, valMax);
        var compVal = randComp.Next(valMin, valMax + 2);
        return origVal == compVal;
    }

    public static TransformedBitmap TransBitmapNonRectSquare(BitmapImage map1, BitmapImage map2, 
        Rect rect, int rectX, int rectY, int useSourceImageIdx, int transf)
    {
        if (map1 == null)
        {
            return null;
        }

        var srcRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
        var croppedBmp = new CroppedBitmap();
        croppedBmp.BeginInit();

        croppedBmp.SourceRect = srcRect;
        // Index 1 takes map2 when present; 0, any other value, and 1 with a null map2 all crop
        // map1.
        switch (useSourceImageIdx)
        {
            case 0:
                croppedBmp.Source = map1;
                break;
            case 1:
                croppedBmp.Source = map2 ?? map1;
                break;
            default:
                croppedBmp.Source = map1;
                break;
        }

        croppedBmp.EndInit();

        // Mirroring
        var tempTransformedBitmap = new TransformedBitmap();
        tempTransformedBitmap.BeginInit();
        tempTransformedBitmap.Source = croppedBmp;
        tempTransformedBitmap.Transform = EdTransformSquare(transf);
        tempTransformedBitmap.EndInit();
        if (tempTransformedBitmap.CanFreeze)
        {
            tempTransformedBitmap.Freeze();
        }
        return tempTransformedBitmap;
    }
    private static TransformGroup EdTransformSquare(int edTransform)
    {
        var transGroup = new TransformGroup();
        // Codes 1 to 5 select horizontal flip, vertical flip, 180, 90 clockwise and 90
        // counterclockwise; any other code leaves the group empty, which is an identity transform.
        switch (edTransform)
        {
            case 1:
                var flipHTrans = new ScaleTransform { ScaleX = -1 };
                transGroup.Children.Add(flipHTrans);
                break;
            case 2:
                var flipVTrans = new ScaleTransform { ScaleY = -1 };
                transGroup.Children.Add(flipVTrans);
                break;
            case 3:
                var rot180Trans = new RotateTransform { Angle = 180 };
                transGroup.Children.Add(rot180Trans);
                break;
            case 4:
                var rot90CwTrans = new RotateTransform { Angle = 90 };
                transGroup.Children.Add(rot90CwTrans);
                break;
            case 5:
                var rot90CcwTrans = new RotateTransform { Angle = -90 };
                transGroup.Children.Add(rot90CcwTrans);
                break;
        }
        transGroup.Freeze();
        return transGroup;
    }
}
