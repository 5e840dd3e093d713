/*
 * Lays out a parquet that uses random row heights, a random shift for each row, and random inner
 * widths, one PqVisual per piece. Row heights come from splitting (blockH - gapY) * rowVal into
 * rowVal parts, and the shifts come from GetRowsOffset. The inner widths come from one split of
 * (blockW - gapX) * (colVal - 1) that every row shares. A first pass draws each row's two edge
 * pieces, moved left by that row's shift. A second pass fills the inner pieces between them, and
 * originY runs on through both passes.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Parquet
{
    internal static class GenP1006
    {
        /// <summary>
        /// Replaced on every non-preview call and read only in non-preview branches.
        /// </summary>
        private static ICropBitmapP1000 _cropBitmap;
        /// <summary>
        /// Per-row shifts, indexed by row; both passes read element i, so it needs at least rowVal
        /// entries.
        /// </summary>
        private static List<int> _shiftList;
        /// <summary>
        /// Inner piece widths shared by all rows; entry j - 1 belongs to inner piece j.
        /// </summary>
        private static List<int> _splitsW;

        /// <summary>
        /// Returns list[idx]; null throws ArgumentNullException, empty throws ArgumentException,
        /// and an idx at or past the count throws from ElementAt.
        /// </summary>
        private static int SetRowOffset(List<int> list, int idx)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            if (!list.Any())
            {
                throw new ArgumentException(@"Value cannot be an empty collection.", nameof(list));
            }
            return list.ElementAt(idx);
        }

        public static void GenerateP1006(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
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
            // Each call replaces the whole earlier pattern.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Truncating casts keep every position in whole pixels.
            var blockW = (int)blockW1;
            var blockH = (int)blockH1;
            var gapX = (int)gapX1;
            var gapY = (int)gapY1;

            // Separate generators keep layout, transform and chaos sequences apart; the two
            // transform ones take the same seed and flag.
            var rndPatternSeed = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rndTransformSeed = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var rndTransformSeedMag = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var randomChaosSeed = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP1000();
            }

            ImageBrush drawingBrush = null;
            var fillBrush = UtilsBrush.FillBrush(fillCol);
            var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Piece size inside a block, e.g. 100 - 10 = 90 wide.
            var width = blockW - gapX;
            var height = blockH - gapY;

            var originY = 0;
            // blockH 50, gapY 5 and rowVal 3 give 45 * 3 = 135, divided into three row heights
            // such as 40, 50 and 45.
            var tempList = RandomGen.Split(height * rowVal, rowVal, rndPatternSeed);
            var rowHeightList = tempList.ToList();
            // Room for colVal - 1 inner pieces without gaps, e.g. 90 * 3 = 270 for colVal 4.
            var totalCutMinusGaps = width * (colVal - 1);

            // 2 calls
            for (var j = 0; j < 2; j++)
            {
                // right positioned rows
                _shiftList = RandomGen.GetRowsOffset(0, blockW, rowVal, rndPatternSeed);
            }

            // Each pass overwrites _splitsW and the shift loop above keeps only its last list; all
            // these calls take rndPatternSeed, so if they draw from it, changing either count
            // changes every later layout value.
            for (var j = 0; j < rowVal; j++)
            {
                // rows positioned within the block
                _splitsW = RandomGen.Split(totalCutMinusGaps, colVal - 1, rndPatternSeed).ToList();
            }

            // right rows
            for (var i = 0; i < rowVal; i++)
            {
                // originY moves past this row before drawing, so the row's own top is kept here.
                var originYTmp = originY;
                var rowOffset = blockW * colVal;
                var rect1 = new Rect(0, 0, width, rowHeightList[i]);
                var rect2 = new Rect(0, 0, width, rect1.Height);
                // With heights 40, 50 and 45 and gapY 5, rows start at 0, 45 and 100, and originY
                // ends at 150.
                originY += (int)rect1.Height + gapY;
                // Row i's shift, read again in the second pass so the inner pieces meet this row's
                // edge pieces.
                var rowOffsetRandom = SetRowOffset(_shiftList, i);

                // Drawn every row even when chaos is off, so the sequence advances the same way;
                // Next(0) and Next(1) return 0, and a negative bound throws.
                var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                PqVisual visual;
                if (!isPreview)
                {
                    // Random.Next throws when the upper bound falls below 10, so the map must be
                    // at least blockW + 20 wide and the row height + 20 tall.
                    int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int randMapY = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)rect1.Height + 10));
                    // mapPick ranges from 1 to 4, because the upper bound is exclusive.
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
                            rot90Ccw, rndTransformSeed, rndTransformSeedMag, false)
                    };
                    drawingBrush.Freeze();

                }
                // One visual per row holds both edge pieces, so they share one crop and transform.
                visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect1.Width,
                    H = rect1.Height
                };

                using (DrawingContext drawingContextVis = visual.RenderOpen())
                {
                    // With blockW 100, colVal 4 and a shift of 30, rect1 starts at 370 and rect2
                    // at -30, so rect2 covers -30 to 60.
                    rect1.X = rowOffset - rowOffsetRandom;
                    rect1.Y = originYTmp;
                    rect2.X = -rowOffsetRandom;
                    rect2.Y = originYTmp;

                    // One chaos offset moves both edge pieces so they stay a matched pair.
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

            // originY ends the first pass at the sum of heights and gaps; subtracting blockH *
            // rowVal starts it again at 0 when the heights add up to the split total, e.g. 150 -
            // 150.
            var originYMinusRowH = blockH * rowVal;
            for (var i = 0; i < rowVal; i++)
            {
                var originYMinusRowHPlus = originY - originYMinusRowH;
                var totalRowOffset = 0;
                // The same shift as the first pass, so inner pieces start right after the left
                // edge piece.
                var rowOffsetRandom = SetRowOffset(_shiftList, i);
                var rect1 = new Rect(0, 0, width, rowHeightList[i]);
                // Advances the same way as the first pass, so row tops repeat as 0, 45 and 100.
                originY += (int)rect1.Height + gapY;

                // Runs colVal - 1 times; with colVal 1 or less the row has only its edge pieces.
                for (var j = 1; j < colVal; j++)
                {
                    // rows positioned within the block
                    rect1.Width = _splitsW[j - 1];

                    var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                    var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                    PqVisual visual;
                    if (!isPreview)
                    {
                        // The bound subtracts width + 20, so the map must be at least the split
                        // width + 30 wide.
                        int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)rect1.Width + 20));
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
                                rot90Ccw, rndTransformSeed, rndTransformSeedMag, false)
                        };
                        drawingBrush.Freeze();
                    }
                    // Uses the size after the width change above, so the visual matches the piece
                    // it draws.
                    visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect1.Width,
                        H = rect1.Height
                    };

                    using (DrawingContext drawingContextVis = visual.RenderOpen())
                    {
                        // Starts at blockW - shift and advances by width + gapX: with a shift of
                        // 30 and splits of 80, 100 and 90, pieces sit at 70, 160 and 270 and end
                        // at 360, one gap before rect1 at 370, if the splits add up to
                        // totalCutMinusGaps.
                        rect1.X = blockW - rowOffsetRandom + totalRowOffset;
                        rect1.Y = originYMinusRowHPlus;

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

                        // Adds the width without the chaos offset, so chaos moves one piece but
                        // not the ones after it.
                        totalRowOffset += (int)rect1.Width + gapX;
                    }

                    drawingBrush = null;
                }
            }
        }
    }
}
