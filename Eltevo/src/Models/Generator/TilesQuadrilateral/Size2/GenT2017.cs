/*
 * Fills the canvas with pairs of upright pieces and a square piece under each, drawn by five
 * loops. The loops draw left uprights, shifted right uprights, the top and bottom end pieces of
 * the shifted columns, squares under the left uprights and squares under the shifted ones. Every
 * piece gets its own PqVisual. Outside preview, each piece also gets an image brush cropped from
 * the maps at a position drawn from pRng, with the column index passed along, and a random
 * transform. The loops share the random generators and the reused rects in a fixed order, so
 * reordering them moves pieces and changes which crop each gets.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;

using LibGeometry;
using LibGeometry.Rectangles;

using Eltevo.Models.Visuals;

using Eltevo.Utilities;

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2 {
    /// <summary>
    /// Variant with pairs of standing pieces side by side (cut lying and turned upright), each
    /// over a square netting hole, in steps of two piece heights across and four down.
    /// </summary>
    public static class GenT2017 {
        /// <summary>
        /// Replaced on every non-preview call and read only inside non-preview branches, so preview
        /// runs never use it.
        /// </summary>
        static ICropBitmapT2000 _cropBitmap;
        /// <summary>
        /// Returns nothing; the tiling is left in drawCanvas as one visual per piece, or per end
        /// pair in the third loop.
        /// </summary>
        public static void GenerateT2017(
            Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
            bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, int colVal, int rowVal,
            int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, 
            BitmapImage map1, BitmapImage map2) {
            // Clearing first makes each call replace the previous tiling.
            if (drawCanvas.ContainVisuals()) {
                drawCanvas.RemoveAllVisuals();
            }
            // Sizes are truncated to whole units; the gap for both axes comes from gapX1.
            int patternW = (int)blockW1,
                patternH = (int)blockH1,
                patternGap = (int)gapX1;
            // Only the non-preview branches draw from pRng, while chaosOffsetRng is drawn twice
            // per piece in both modes, so jitter matches between preview and full render.
            var pRng = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rowShiftRng = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var colShiftRng = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosOffsetRng = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // A new cropper is made for each full render.
            if (!isPreview)
                _cropBitmap = new CropBitmapT2000();
            ImageBrush thisImg = null;
            Brush thisFill = UtilsBrush.FillBrush(fillCol);
            Pen thisPen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
            // With patternH 40, patternW 120 and gap 4, rectA and rectSide are 36 by 116
            // (upright), rectB is 116 by 36 and only sizes crops, and rectNet is 36 by 36.
            double prPatH = patternH - patternGap,
                prPatW = patternW - patternGap;
            var rectA = new Rect(0, 0, prPatH, prPatW);
            var rectB = new Rect(0, 0, prPatW, prPatH);
            var rectSide = new Rect(0, 0, prPatH, prPatW);
            var rectNet = new Rect(0, 0, prPatH, prPatH);
            // With those numbers stepH is 80, two uprights side by side, and stepV is 160, one
            // 120-tall upright plus one 40-tall square.
            int stepH = patternH * 2, stepV = patternH * 4;
            // rowShift1 is a percent of patternW, truncated: 50 with patternW 120 gives 60, which
            // lifts only the right column of each pair.
            int rowShift = (int)((rowShift1 / 100) * patternW);

            // Left uprights, unshifted, at (80 * j, 160 * i).
            for (int i = 0; i < rowVal; i++) {
                int y = stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = stepH * j;
                    // Next(n) returns 0 to n-1 and 0 for n of 0 or 1; a negative value throws.
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        // Random.Next throws if its maximum is below 10, so the larger map needs
                        // at least patternW + 20 width and patternH + 20 height.
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        // Exclusive upper bound: rndSeed is 1 to 4.
                        int rndSeed = pRng.Next(1, 5);
                        // Uprights are cropped at rectB's lying size with the column index and
                        // flag true.
                        CroppedBitmap toBeCropped = _cropBitmap.CropT2017(map1, map2, rectB, rndX, rndY, rndSeed, selectedSourceUseIdx, j, true);
                        // Frozen brushes and bitmaps cannot change, so WPF can render them without
                        // change tracking.
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    // W and H come from the fixed rect size; only X and Y change per piece.
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectA.X = x;
                        rectA.Y = y;
                        // Offsets of 0 or 1 are skipped, since Next then returns 0.
                        if (chaosOffsetX > 1) rectA.X += chaosX;
                        if (chaosOffsetY > 1) rectA.Y += chaosY;
                        // In preview thisImg is null when handed to UtilsBrush.ImgBrush.
                        GeoRectangle.RoundRect(dc, rectA, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        // The content is committed when dc is disposed at the end of the using
                        // block.
                        drawCanvas.AddVisual(visualShape);
                    }
                    // Cleared so no later piece reuses this brush.
                    thisImg = null;
                }
            }

            // Starts at row 1 because the top shifted upright of each column comes from the third
            // loop. Pieces sit at x = 40 + 80 * j, y = 160 * i - 60, so 100 for row 1.
            for (int i = 1; i < rowVal; i++) {
                int y = stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = patternH + stepH * j;
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        int rndSeed = pRng.Next(1, 5);
                        CroppedBitmap toBeCropped = _cropBitmap.CropT2017(map1, map2, rectB, rndX, rndY, rndSeed, selectedSourceUseIdx, j, true);
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectA.X = x;
                        rectA.Y = y - rowShift;
                        if (chaosOffsetX > 1) rectA.X += chaosX;
                        if (chaosOffsetY > 1) rectA.Y += chaosY;
                        GeoRectangle.RoundRect(dc, rectA, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visualShape);
                    }
                    thisImg = null;
                }
            }

            // One visual per shifted column holds the top piece at -rowShift (-60) and a copy at
            // stepV * rowVal - rowShift (260 for rowVal 2), with one brush and one jitter.
            for (int i = 0; i < colVal; i++) {
                int x = patternH + stepH * i;
                int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                if (!isPreview) {
                    int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                    int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                    int rndSeed = pRng.Next(1, 5);
                    // Here i is the column index, matching what the other loops pass.
                    CroppedBitmap toBeCropped = _cropBitmap.CropT2017(map1, map2, rectB, rndX, rndY, rndSeed, selectedSourceUseIdx, i, true);
                    toBeCropped.Freeze();
                    thisImg = new ImageBrush {
                        ImageSource = toBeCropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                    };
                    thisImg.Freeze();
                }
                // W and H describe a single piece though two are drawn.
                PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };
                using (DrawingContext dc = visualShape.RenderOpen()) {
                    rectA.X = x;
                    rectA.Y = -rowShift;
                    // rect for shapes to be painted below the "rectA" block
                    rectSide.X = x;
                    rectSide.Y = stepV * rowVal - rowShift;
                    if (chaosOffsetX > 1) {
                        rectA.X += chaosX;
                        rectSide.X += chaosX;
                    }
                    if (chaosOffsetY > 1) {
                        rectA.Y += chaosY;
                        rectSide.Y += chaosY;
                    }
                    GeoRectangle.RoundRect(dc, rectA, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rectSide, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visualShape);
                }
                thisImg = null;
            }
            
            // render & draw netting hole block
            for (int i = 0; i < rowVal; i++) {
                // Squares under the left uprights at y = patternW + stepV * i: 120 and 280 with
                // the numbers above.
                int y = patternW + stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = stepH * j;
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        // The width margin uses patternH here because the crop is square.
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternH + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        int rndSeed = pRng.Next(1, 5);
                        // Squares are cropped at rectNet's size with the flag false.
                        CroppedBitmap toBeCropped = _cropBitmap.CropT2017(map1, map2, rectNet, rndX, rndY, rndSeed, selectedSourceUseIdx, j, false);
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectNet.Width, H = rectNet.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectNet.X = x;
                        rectNet.Y = y;
                        if (chaosOffsetX > 1) rectNet.X += chaosX;
                        if (chaosOffsetY > 1) rectNet.Y += chaosY;
                        GeoRectangle.RoundRect(dc, rectNet, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visualShape);
                    }
                    thisImg = null;
                }
            }

            // Squares under the shifted uprights at stepV * i + patternW - rowShift: 60 and 220.
            // Traced down one shifted column with rowVal 2: upright -60 to 60, square 60 to 100,
            // upright 100 to 220, square 220 to 260, then the end piece at 260.
            for (int i = 0; i < rowVal; i++) {
                int y = stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = patternH + stepH * j;
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternH + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        int rndSeed = pRng.Next(1, 5);
                        CroppedBitmap toBeCropped = _cropBitmap.CropT2017(map1, map2, rectNet, rndX, rndY, rndSeed, selectedSourceUseIdx, j, false);
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectNet.Width, H = rectNet.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectNet.X = x;
                        rectNet.Y = y + patternW - rowShift;
                        if (chaosOffsetX > 1) rectNet.X += chaosX;
                        if (chaosOffsetY > 1) rectNet.Y += chaosY;
                        GeoRectangle.RoundRect(dc, rectNet, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visualShape);
                    }
                    thisImg = null;
                }
            }
        }
    }
}
