/*
 * Lays out a running-bond parquet of equal-width pieces in rows of random height, one PqVisual per
 * piece. Row heights come from one random split of (blockH - gapY) * rowVal into rowVal parts. Odd
 * rows are shifted left by rowShift1 percent of blockW, while even rows are not. A first pass
 * draws each row's two edge pieces, at column 0 and just past the last column, shifted on odd
 * rows. A second pass draws columns 1 to colVal - 1 and carries originY on from the first pass,
 * subtracting blockH * rowVal to start again at the top.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Parquet
{
    internal static class GenP1005
    {
        /// <summary>
        /// Replaced on every non-preview call and used only in non-preview branches.
        /// </summary>
        private static ICropBitmapP1000 _cropBitmap;
        
        public static void GenerateP1005(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool lockCorners,
            bool joinCorners,
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,
            CornType cornerTypeTopLeft,
            CornType cornerTypeTopRight,
            CornType cornerTypeBottomLeft,
            CornType cornerTypeBottomRight,
            int selectedSourceUseIdx,
            int patternSeed,
            int transformSeed,
            int chaosSeed,
            bool patternSeedAuto,
            bool transformSeedAuto,
            bool chaosSeedAuto,
            SolidColorBrush fillCol,
            SolidColorBrush strokeCol,
            int strokeValue,
            BitmapImage map1,
            BitmapImage map2)
        {
            // Each call replaces any earlier pattern rather than adding to it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Truncating casts, so every position below is in whole pixels.
            var blockW = (int)blockW1;
            var blockH = (int)blockH1;
            var gapX = (int)gapX1;
            var gapY = (int)gapY1;

            // Four generators keep layout, transforms and chaos on separate sequences; the two
            // transform ones share seed and flag.
            var rndPatternSeed = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rndTransformSeed = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var rndTransformSeedMag = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var randomChaosSeed = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // rowShift1 is a percentage of the block width, truncated: 50 with blockW 100 gives
            // 50, and 33.3 gives 33.
            var handledRowOffset = (int)(rowShift1 / 100 * blockW);
            // Height to share out with the gaps left out: blockH 50, gapY 5 and rowVal 3 give 135,
            // which Split divides into rowVal heights such as 40, 50 and 45.
            var totalCutMinusGaps = (blockH - gapY) * rowVal;
            var originY = 0;

            var tempList = RandomGen.Split(totalCutMinusGaps, rowVal, rndPatternSeed);
            var rowHeightList = tempList.ToList();

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP1000();
            }

            ImageBrush drawingBrush = null;
            var fillBrush = UtilsBrush.FillBrush(fillCol);
            var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Every piece here has this one width; only the heights vary, by row.
            var width = blockW - gapX;

            // right rows
            for (var i = 0; i < rowVal; i++)
            {
                // originY moves past this row before drawing, so the row's own top is kept here.
                var originYTmp = originY;
                var rowOffset = blockW * colVal;
                var rect1 = new Rect(0, 0, width, rowHeightList[i]);
                var rect2 = new Rect(0, 0, width, rect1.Height);
                // With heights 40, 50 and 45, the rows start at 0, 45 and 100, and originY ends at
                // 150.
                originY += (int)rect1.Height + gapY;

                // Drawn on every row even when chaos is off, so the chaos sequence stays in step;
                // Next(0) and Next(1) both return 0.
                var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                PqVisual visual;
                if (!isPreview)
                {
                    // Random.Next throws when its upper bound falls below 10, so the map must be
                    // at least blockW + 20 wide and this row's height + 20 tall.
                    int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int randMapY = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)rect1.Height + 10));
                    int mapPick = rndPatternSeed.Next(1, 5);
                    var croppedBitmap = _cropBitmap.CropP1001(map1, map2, rect1, randMapX, randMapY,
                        mapPick, selectedSourceUseIdx);
                    // Freezing the bitmap and then the brush makes them immutable, so WPF can use
                    // them without tracking changes.
                    croppedBitmap.Freeze();

                    drawingBrush = new ImageBrush()
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw,
                            rot90Ccw,
                            rndTransformSeed, rndTransformSeedMag, false)
                    };
                    drawingBrush.Freeze();
                }
                // One visual holds both edge pieces of the row, so they share one crop and
                // transform.
                visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect1.Width,
                    H = rect1.Height
                };

                using (DrawingContext drawingContextVis = visual.RenderOpen())
                {
                    // Even rows put rect1 at column 0 and rect2 just past the last column, e.g. 0
                    // and 400 for blockW 100 and colVal 4; odd rows move both left by the shift,
                    // giving 350 and -50 for a shift of 50.
                    if (i % 2 == 0)
                    {
                        rect1.X = 0;
                        rect1.Y = originYTmp;
                        rect2.X = rowOffset;
                        rect2.Y = originYTmp;
                    }
                    else
                    {
                        rect1.X = rowOffset - handledRowOffset;
                        rect1.Y = originYTmp;
                        rect2.X = -handledRowOffset;
                        rect2.Y = originYTmp;
                    }

                    // One chaos offset moves both edge pieces so they stay aligned.
                    if (chaosOffsetX > 1)
                    {
                        rect1.X += chaosOffset1;
                        rect2.X += chaosOffset1;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect1.Y += chaosOffset2;
                        rect2.Y += chaosOffset2;
                    }
                    GeoRectangle.RoundRect(drawingContextVis, rect1,
                        UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                        strokePen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                        cornerTypeBottomRight);
                    GeoRectangle.RoundRect(drawingContextVis, rect2,
                        UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                        strokePen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                // Reset so the next row never reuses this brush.
                drawingBrush = null;
            }

            // left 
            var originYMinusRowH = blockH * rowVal;
            // originY still holds the first pass's end; subtracting blockH * rowVal starts it
            // again at 0 when the heights add up to the split total, e.g. 150 - 150 = 0, followed
            // by 45 and 100 as in the first pass.
            for (var i = 0; i < rowVal; i++)
            {
                var originYMinusRowHPlus = originY - originYMinusRowH;
                // Only the height comes from the row; this one rect serves every piece in the row,
                // with X and Y overwritten for each.
                var rect1 = new Rect(0, 0, width, rowHeightList[i]);
                originY += (int)rect1.Height + gapY;

                // Fills columns 1 to colVal - 1, between the edge pieces of the first pass.
                for (var j = 1; j < colVal; j++)
                {
                    // rows positioned within the block
                    var rowOffset = blockW * j;

                    var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                    var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                    PqVisual visual;
                    if (!isPreview)
                    {
                        int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        // The crop must fit inside the maps' height with 10 px left at each end,
                        // as in the first pass.
                        int randMapY = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)rect1.Height + 10));
                        int mapPick = rndPatternSeed.Next(1, 5);
                        var croppedBitmap = _cropBitmap.CropP1001(map1, map2, rect1, randMapX, randMapY, mapPick,
                            selectedSourceUseIdx);
                        croppedBitmap.Freeze();

                        drawingBrush = new ImageBrush()
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw,
                                rot90Ccw,
                                rndTransformSeed, rndTransformSeedMag, false)
                        };
                        drawingBrush.Freeze();

                    }

                    visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect1.Width,
                        H = rect1.Height
                    };

                    using (DrawingContext drawingContextVis = visual.RenderOpen())
                    {
                        // Column j starts at blockW * j, e.g. 200 for j 2 with blockW 100, or 150
                        // on an odd row shifted by 50, matching the odd-row edge pieces.
                        if (i % 2 == 0)
                        {
                            rect1.X = rowOffset;
                            rect1.Y = originYMinusRowHPlus;
                        }
                        else
                        {
                            rect1.X = rowOffset - handledRowOffset;
                            rect1.Y = originYMinusRowHPlus;
                        }

                        // Chaos moves only this piece, since each inner piece has its own visual.
                        if (chaosOffsetX > 1)
                        {
                            rect1.X += chaosOffset1;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect1.Y += chaosOffset2;
                        }
                        GeoRectangle.RoundRect(drawingContextVis, rect1,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                            strokePen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                            cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    // Reset so the next piece gets its own brush.
                    drawingBrush = null;
                }
            }
        }
    }
}
