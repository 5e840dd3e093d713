/*
 * Fills the canvas with a tiling of rounded rectangles built by four loops: stacks of four lying
 * pieces, then columns of upright pieces beside each stack, raised by the row shift. Each piece
 * gets its own PqVisual. Outside preview, each piece also gets an image brush cropped from the
 * source maps at a position drawn from pRng and given a random transform; in preview no image is
 * cut. The loops draw from the shared random generators in a fixed order, so reordering them moves
 * and re-skins pieces. rectA and rectB are reused for every piece, and only their X and Y are
 * rewritten.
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

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size1 {
    /// <summary>
    /// Its only state is the cropper below, which GenerateT1001 replaces on every non-preview call.
    /// </summary>
    static class GenT1001 {
        /// <summary>
        /// Assigned only when isPreview is false and read only inside the same non-preview
        /// branches, so a preview call never touches it, even while it is still null.
        /// </summary>
        static ICropBitmapT1000 _cropBitmap;
        /// <summary>
        /// Returns nothing; the result is the set of visuals left in drawCanvas, one per piece, or
        /// one per top-and-bottom pair in the second loop.
        /// </summary>
        public static void GenerateT1001(
            Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
            bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, int colVal, int rowVal,
            int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, 
            BitmapImage map1, BitmapImage map2) {
            // Clearing first makes each call replace the previous tiling instead of adding to it.
            if (drawCanvas.ContainVisuals()) {
                drawCanvas.RemoveAllVisuals();
            }
            // Sizes are truncated, so 80.7 becomes 80; the gap on both axes comes from gapX1.
            int patternW = (int)blockW1,
                patternH = (int)blockH1,
                patternGap = (int)gapX1;
            // pRng advances only in non-preview branches, while chaosOffsetRng is advanced twice
            // for every piece in both modes, so the jitter sequence does not depend on isPreview.
            var pRng = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rowShiftRng = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var colShiftRng = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosOffsetRng = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
                _cropBitmap = new CropBitmapT1000();
            ImageBrush thisImg = null;
            Brush thisFill = UtilsBrush.FillBrush(fillCol);
            Pen thisPen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
            // With patternW 80, patternH 40 and gap 4, rectA is 76 by 36 and rectB and rectSide
            // are 36 by 76. Taking the gap off each size leaves a 4-unit gap between neighbours
            // set on the grid.
            double prPatH = patternH - patternGap, prPatW = patternW - patternGap;
            var rectA = new Rect(0, 0, prPatW, prPatH);
            var rectB = new Rect(0, 0, prPatH, prPatW);
            var rectSide = new Rect(0, 0, prPatH, prPatW);
            // With those numbers stepH is 120, one 80-wide stack plus one 40-wide upright column,
            // and stepV is 160, four lying pieces tall.
            int stepH = patternH + patternW, stepV = patternH * 4;
            // rowShift1 is a percentage of patternW, truncated: 25 with patternW 80 gives 20,
            // which lifts every upright piece.
            int rowShift = (int)((rowShift1 / 100) * patternW);

            // i is the outermost loop, so the first layer of every row block is drawn before the
            // second. Within a block the layers sit at 0, 40, 80 and 120 when patternH is 40.
            for (int i = 0; i < 4; i++) {
                int rowY = patternH * i;
                for (int j = 0; j < rowVal; j++) {
                    int y = stepV * j + rowY;
                    for (int k = 0; k < colVal; k++) {
                        int x = stepH * k;
                        // Random.Next(n) returns 0 to n-1, and 0 when n is 0 or 1; a negative
                        // offset throws.
                        int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                        int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                        if (!isPreview) {
                            // Random.Next throws when its maximum is below its minimum, so the
                            // larger map must be at least patternW + 20 wide and patternH + 20
                            // high. The offset lands in [10, size - pattern - 10).
                            int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                            int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                            // Upper bound is exclusive, so rndSeed is 1 to 4.
                            int rndSeed = pRng.Next(1, 5);
                            // Lying pieces pass rectA's size with the final flag false; the
                            // upright loops pass true.
                            CroppedBitmap toBeCropped = _cropBitmap.CropT1001(map1, map2, rectA, rndX, rndY, rndSeed, selectedSourceUseIdx, false);
                            // A frozen Freezable cannot be changed, so WPF renders it without
                            // change tracking.
                            toBeCropped.Freeze();
                            thisImg = new ImageBrush {
                                ImageSource = toBeCropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                        flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, false)
                            };
                            thisImg.Freeze();
                        }
                        // W and H are read before X and Y are set; rect sizes never change here.
                        PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };
                        using (DrawingContext dc = visualShape.RenderOpen()) {
                            rectA.X = x;
                            rectA.Y = y;
                            // The offset is skipped when it is 0 or 1, where Next returns 0
                            // anyway.
                            if (chaosOffsetX > 1) rectA.X += chaosX;
                            if (chaosOffsetY > 1) rectA.Y += chaosY;
                            // thisImg is still null in preview when handed to UtilsBrush.ImgBrush.
                            GeoRectangle.RoundRect(dc, rectA, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            // The drawing is committed when the using block disposes dc.
                            drawCanvas.AddVisual(visualShape);
                        }
                        // Clearing the reference means a later piece never picks up this brush.
                        thisImg = null;
                    }
                }
            }

            // One upright per column at x = patternW + stepH * i (80, 200, ...). It sits at
            // -rowShift at the top, with a copy below the last row at stepV * rowVal - rowShift;
            // with rowVal 2 and rowShift 20 these are -20 and 300.
            for (int i = 0; i < colVal; i++) {
                int x = patternW + stepH * i;
                int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                if (!isPreview) {
                    int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                    int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                    int rndSeed = pRng.Next(1, 5);
                    // The crop size still comes from rectA, now with the flag true, though rectB
                    // is drawn.
                    CroppedBitmap toBeCropped = _cropBitmap.CropT1001(map1, map2, rectA, rndX, rndY, rndSeed, selectedSourceUseIdx, true);
                    toBeCropped.Freeze();
                    thisImg = new ImageBrush {
                        ImageSource = toBeCropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                    };
                    thisImg.Freeze();
                }
                // Both rects share one visual, one brush and one chaos offset, so the top and
                // bottom pieces move together; W and H describe one piece.
                PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectB.Width, H = rectB.Height };
                using (DrawingContext dc = visualShape.RenderOpen()) {
                    rectB.X = x;
                    rectB.Y = -rowShift;
                    rectSide.X = x;
                    rectSide.Y = stepV * rowVal - rowShift;
                    if (chaosOffsetX > 1) {
                        rectB.X += chaosX;
                        rectSide.X += chaosX;
                    }
                    if (chaosOffsetY > 1) {
                        rectB.Y += chaosY;
                        rectSide.Y += chaosY;
                    }
                    GeoRectangle.RoundRect(dc, rectB, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rectSide, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visualShape);
                }
                thisImg = null;
            }

            // First upright in each row block, at stepV * i + patternW - rowShift: 60 and 220 with
            // the numbers above.
            for (int i = 0; i < rowVal; i++) {
                int y = stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = patternW + stepH * j;
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        int rndSeed = pRng.Next(1, 5);
                        CroppedBitmap toBeCropped = _cropBitmap.CropT1001(map1, map2, rectA, rndX, rndY, rndSeed, selectedSourceUseIdx, true);
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectB.Width, H = rectB.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectB.X = x;
                        rectB.Y = -rowShift + patternW + y;
                        if (chaosOffsetX > 1) rectB.X += chaosX;
                        if (chaosOffsetY > 1) rectB.Y += chaosY;
                        GeoRectangle.RoundRect(dc, rectB, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visualShape);
                    }
                    thisImg = null;
                }
            }

            // Second upright per row block, at 2 * patternW + stepV * i - rowShift, which is 140
            // for i = 0. The loop stops one row early because, with these numbers, the next slot
            // (300 for rowVal 2) is where loop two already draws rectSide, giving an unbroken
            // column at -20, 60, 140, 220 and 300.
            for (int i = 0; i < rowVal - 1; i++) {
                int y = patternW + stepV * i;
                for (int j = 0; j < colVal; j++) {
                    int x = patternW + stepH * j;
                    int chaosX = chaosOffsetRng.Next(chaosOffsetX);
                    int chaosY = chaosOffsetRng.Next(chaosOffsetY);
                    if (!isPreview) {
                        int rndX = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (patternW + 10));
                        int rndY = pRng.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (patternH + 10));
                        int rndSeed = pRng.Next(1, 5);
                        CroppedBitmap toBeCropped = _cropBitmap.CropT1001(map1, map2, rectA, rndX, rndY, rndSeed, selectedSourceUseIdx, true);
                        toBeCropped.Freeze();
                        thisImg = new ImageBrush {
                            ImageSource = toBeCropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rowShiftRng, colShiftRng, true)
                        };
                        thisImg.Freeze();
                    }
                    PqVisual visualShape = new PqVisual { Id = Guid.NewGuid(), W = rectB.Width, H = rectB.Height };
                    using (DrawingContext dc = visualShape.RenderOpen()) {
                        rectB.X = x;
                        rectB.Y = -rowShift + patternW + y;
                        if (chaosOffsetX > 1) rectB.X += chaosX;
                        if (chaosOffsetY > 1) rectB.Y += chaosY;
                        GeoRectangle.RoundRect(dc, rectB, UtilsBrush.ImgBrush(isPreview, thisFill, thisImg), thisPen, isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visualShape);
                    }
                    thisImg = null;
                }
            }
        }
    }
}
