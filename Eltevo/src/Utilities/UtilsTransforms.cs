/*
 * Builds frozen WPF TransformGroups that flip or rotate tiles and editor rectangles. The two
 * random builders add one transform per enabled option and let UtilsRandom.CompareRand decide
 * whether it actually flips or rotates; the two editor builders apply the single operation picked
 * by index 1 to 5. Children are applied in insertion order, with the optional vertical 90 degree
 * turn first, so it combines with every later step.
 */
using System;
using System.Windows.Media;

namespace Eltevo.Utilities {
    public static class UtilsTransforms {
        public static TransformGroup TransformRandom(bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw, Random randOrigFlip, Random randCompFlip, bool isVertical = false) {

            TransformGroup transformGroup = new() { };

            // Centers of 0.5 mark the middle only when the group works in a unit 0 to 1 space,
            // such as a brush's relative transform; TransformRandomNonRect1 omits them and turns
            // about the origin.
            if (isVertical) {
                RotateTransform vertTr = new();
                vertTr.CenterX = vertTr.CenterY = 0.5;
                vertTr.Angle = 90;
                transformGroup.Children.Add(vertTr);
            }


            
            // Each enabled option draws once from both generators even when the comparison fails,
            // so the order of these checks fixes which draw decides which option; reordering them
            // changes the result for a given seed.
            if(bFlipHor) {
                ScaleTransform hozTr = new();
                hozTr.CenterX = hozTr.CenterY = 0.5;
                // A failed comparison still adds the default identity transform, so the child
                // count depends only on the flags.
                if(UtilsRandom.CompareRand(0, 25, randOrigFlip, randCompFlip)) hozTr.ScaleX = -1;
                transformGroup.Children.Add(hozTr);
            }
            if(bFlipVert) {
                ScaleTransform flipVerTa = new();
                flipVerTa.CenterX = flipVerTa.CenterY = 0.5;
                if(UtilsRandom.CompareRand(3, 30, randOrigFlip, randCompFlip)) flipVerTa.ScaleY = -1;
                transformGroup.Children.Add(flipVerTa);
            }
            if(bRot180) {
                RotateTransform rotate180T = new();
                rotate180T.CenterX = rotate180T.CenterY = 0.5;
                if(UtilsRandom.CompareRand(8, 40, randOrigFlip, randCompFlip)) rotate180T.Angle = 180;
                transformGroup.Children.Add(rotate180T);
            }
            if(bRot90Cw) {
                RotateTransform rotate90CwT = new();
                rotate90CwT.CenterX = rotate90CwT.CenterY = 0.5;
                if(UtilsRandom.CompareRand(5, 40, randOrigFlip, randCompFlip)) rotate90CwT.Angle = 90;
                transformGroup.Children.Add(rotate90CwT);
            }
            if(bRot90Ccw) {
                RotateTransform rotate90CCwT = new();
                rotate90CCwT.CenterX = rotate90CCwT.CenterY = 0.5;
                if(UtilsRandom.CompareRand(8, 46, randOrigFlip, randCompFlip)) rotate90CCwT.Angle = -90;
                transformGroup.Children.Add(rotate90CCwT);
            }

            // Freezing makes the group immutable, so it can be shared between elements and used
            // across threads.
            transformGroup.Freeze();
            return transformGroup;
        }
        /// <summary>
        /// Same decisions and draw order as TransformRandom, but without centers, so flips and
        /// rotations pivot on the origin (0, 0).
        /// </summary>
        public static TransformGroup TransformRandomNonRect1(bool bFlipHor, bool bFlipVert, bool bRot180, bool bRot90Cw, bool bRot90Ccw, Random randOrigFlip, Random randCompFlip, bool isVertical) {
            TransformGroup transformGroup = new();

            if (isVertical) {
                // RotateTransform(90) sets only the angle, so the vertical turn also pivots on the
                // origin.
                RotateTransform vertT = new(90);
                transformGroup.Children.Add(vertT);
            }

            if(bFlipHor) {
                ScaleTransform flipHorT = new();
                if(UtilsRandom.CompareRand(0, 25, randOrigFlip, randCompFlip)) flipHorT.ScaleX = -1;
                transformGroup.Children.Add(flipHorT);
            }

            if(bFlipVert) {
                ScaleTransform flipVertT = new();
                if(UtilsRandom.CompareRand(3, 30, randOrigFlip, randCompFlip)) flipVertT.ScaleY = -1;
                transformGroup.Children.Add(flipVertT);
            }
            if(bRot180) {
                RotateTransform rotate180T = new();
                if(UtilsRandom.CompareRand(8, 40, randOrigFlip, randCompFlip)) rotate180T.Angle = 180;
                transformGroup.Children.Add(rotate180T);
            }
            if(bRot90Cw) {
                RotateTransform rotate90CwT = new();
                if(UtilsRandom.CompareRand(5, 40, randOrigFlip, randCompFlip)) rotate90CwT.Angle = 90;
                transformGroup.Children.Add(rotate90CwT);
            }
            if(bRot90Ccw) {
                RotateTransform rotate90CCwT = new();
                if(UtilsRandom.CompareRand(8, 46, randOrigFlip, randCompFlip)) rotate90CCwT.Angle = -90;
                transformGroup.Children.Add(rotate90CCwT);
            }

            transformGroup.Freeze();
            return transformGroup;
        }
        /// <summary>
        /// Deterministic editor preview: isVertical adds the 90 degree turn first, then index 1
        /// flips horizontally, 2 flips vertically, 3 turns 180, 4 turns 90 clockwise and 5 turns 90
        /// counter-clockwise.
        /// </summary>
        public static TransformGroup EditorTransformH(int editorSelectedTransformIdx, bool isVertical) {
            TransformGroup tGroup = new() { };

            if (isVertical) {
                RotateTransform vertT = new();
                vertT.CenterX = vertT.CenterY = 0.5;
                vertT.Angle = 90;
                tGroup.Children.Add(vertT);
            }

            // Any other index, such as 0, adds no operation, leaving at most the vertical turn.
            switch(editorSelectedTransformIdx) {
                case 1:
                    ScaleTransform hozT = new() { CenterX = 0.5, CenterY = 0.5, ScaleX = -1 };
                    tGroup.Children.Add(hozT);
                    break;
                case 2:
                    ScaleTransform flipVerT = new() { CenterX = 0.5, CenterY = 0.5, ScaleY = -1 };
                    tGroup.Children.Add(flipVerT);
                    break;

                case 3:
                    RotateTransform rotate180T = new() { CenterX = 0.5, CenterY = 0.5, Angle = 180 };
                    tGroup.Children.Add(rotate180T);
                    break;
                case 4:
                    RotateTransform rotate90CwT = new() { CenterX = 0.5, CenterY = 0.5, Angle = 90 };
                    tGroup.Children.Add(rotate90CwT);
                    break;
                case 5:
                    RotateTransform rotate90CCwT = new() { CenterX = 0.5, CenterY = 0.5, Angle = -90 };
                    tGroup.Children.Add(rotate90CCwT);
                    break;
            }

            tGroup.Freeze();
            return tGroup;

        }
        /// <summary>
        /// Same index mapping as EditorTransformH but with neither the vertical turn nor 0.5
        /// centers, so each operation pivots on the origin; an unknown index returns an empty,
        /// identity group.
        /// </summary>
        public static TransformGroup EditorTransformSquare(int editorSelectedTransformIdx) {
            TransformGroup tGroup = new() { };

            switch(editorSelectedTransformIdx) {
                case 1:
                    ScaleTransform hozT = new() { ScaleX = -1 };
                    tGroup.Children.Add(hozT);
                    break;
                case 2:
                    ScaleTransform flipVerT = new() { ScaleY = -1 };
                    tGroup.Children.Add(flipVerT);
                    break;

                case 3:
                    RotateTransform rotate180T = new() { Angle = 180 };
                    tGroup.Children.Add(rotate180T);
                    break;
                case 4:
                    RotateTransform rotate90CwT = new() { Angle = 90 };
                    tGroup.Children.Add(rotate90CwT);
                    break;
                case 5:
                    RotateTransform rotate90CCwT = new() { Angle = -90 };
                    tGroup.Children.Add(rotate90CCwT);
                    break;
            }

            tGroup.Freeze();
            return tGroup;

        }
    }
}
