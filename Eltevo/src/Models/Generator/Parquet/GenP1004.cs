/*
 * Lays out a parquet of rectangular pieces on a VisualsCanvas, one PqVisual per piece, in rows of
 * height blockH. Each row first gets a pair of edge pieces, one just past the last block column
 * and one wrapping in from the left, both moved left by that row's random shift. A second pass
 * fills the space between them with colVal - 1 pieces whose widths come from one random split
 * shared by every row. Outside preview, each piece is filled with an ImageBrush cropped from the
 * maps at a random spot and randomly transformed. The shift and split lists are built once, before
 * both passes, and kept in static fields.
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
    internal static class GenP1004
    {
        /// <summary>
        /// Created anew at the start of every non-preview call and read only inside non-preview
        /// branches, so preview calls never use it.
        /// </summary>
        private static ICropBitmapP1000 _cropBitmap;
        /// <summary>
        /// Per-row horizontal shifts, indexed by row; both passes read element i, so it must hold
        /// at least rowVal entries.
        /// </summary>
        private static List<int> _shiftList;
        /// <summary>
        /// Widths of the inner pieces, reused for every row; entry j - 1 is the width of inner
        /// piece j.
        /// </summary>
        private static List<int> _splits;

        /// <summary>
        /// Returns list[idx], throwing ArgumentNullException for null and ArgumentException for an
        /// empty list; an idx at or past the count still throws from ElementAt.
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

        public static void GenerateP1004(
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
            // Clearing first makes each call replace the whole pattern instead of adding to it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so 99.9 becomes 99 and every position below is a
            // whole pixel.
            var blockW = (int)blockW1;
            var blockH = (int)blockH1;
            var gapX = (int)gapX1;
            var gapY = (int)gapY1;

            // Separate generators keep layout, transforms and chaos on their own sequences, so
            // changing chaosSeed leaves the layout alone; both transform generators take the same
            // seed and flag.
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

            // Piece size is the block minus its gap, e.g. blockW 100 and gapX 10 give pieces 90
            // wide, leaving 10 px before the next block.
            var blockPatternW = blockW - gapX;
            var blockPatternH = blockH - gapY;
            // rect1 and rect2 outlive the row loop: their size stays fixed, and their X and Y are
            // overwritten each row before drawing.
            var rect1 = new Rect(0, 0, blockPatternW, blockPatternH);
            var rect2 = new Rect(0, 0, blockPatternW, blockPatternH);

            // 2 calls of right positioned rows
            for (var j = 0; j < 2; j++)
            {
                // _shiftList keeps the list from the last call; every call takes rndPatternSeed,
                // so if GetRowsOffset draws from it, changing the count changes every later random
                // value.
                _shiftList = RandomGen.GetRowsOffset(0, blockW, rowVal, rndPatternSeed);
            }

            // Room for colVal - 1 pieces without their gaps, e.g. 90 * 3 = 270 for colVal 4,
            // shared out among colVal - 1 random widths.
            var totalCutMinusGaps = blockPatternW * (colVal - 1);
            for (var j = 0; j < rowVal; j++)
            {
                // Each pass overwrites _splits, so all rows use the last split, while every call
                // still takes rndPatternSeed.
                _splits = RandomGen.Split(totalCutMinusGaps, colVal - 1, rndPatternSeed).ToList();
            }

            for (var i = 0; i < rowVal; i++)
            {
                var originY = blockH * i;

                // X just past the last block column, e.g. 100 * 4 = 400.
                var rowOffset = blockW * colVal;
                var rowOffsetRandom = SetRowOffset(_shiftList, i);

                // right space positioned rows
                var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                // Both chaos values are drawn on every row even when chaos is off, so the sequence
                // advances the same way; Next(0) and Next(1) both return 0, and a negative bound
                // throws.
                var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                PqVisual visual;
                if (!isPreview)
                {
                    // Random.Next(10, max) throws when max is below 10, so MaxMapPixelWidth must
                    // reach blockW + 20 and MaxMapPixelHeight blockH + 20.
                    int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int randMapY = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    // The upper bound is exclusive, so mapPick is 1 to 4.
                    int mapPick = rndPatternSeed.Next(1, 5);
                    // By this point rect1's X and Y still hold the previous row's position; only
                    // its width and height are the same on every row.
                    var croppedBitmap = _cropBitmap.CropP1001(map1, map2, rect1, randMapX, randMapY, mapPick,
                        selectedSourceUseIdx);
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
                // One visual per row holds both edge pieces, so they share a single crop and
                // transform.
                visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect1.Width,
                    H = rect1.Height
                };

                using (DrawingContext drawingContextVis = visual.RenderOpen())
                {
                    // With blockW 100, colVal 4 and a shift of 30, rect1 starts at 370 and rect2
                    // at -30; rect2 covers -30 to 60, and after the 10 px gap the inner pieces
                    // start at 70.
                    rect1.X = rowOffset - rowOffsetRandom;
                    rect1.Y = originY;
                    rect2.X = -rowOffsetRandom;
                    rect2.Y = originY;

                    // The same chaos offset moves both edge pieces, keeping them aligned as a
                    // pair.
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
                    GeoRectangle.RoundRect(drawingContextVis, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                        strokePen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                        cornerTypeBottomRight);
                    GeoRectangle.RoundRect(drawingContextVis, rect2, UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                        strokePen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                // Reset so this row's brush never carries into the next row.
                drawingBrush = null;
            }

            for (var i = 0; i < rowVal; i++)
            {
                // Same row top as the first pass, blockH * i, so inner pieces line up with their
                // row's edge pieces.
                var originYMinusRowHPlus = blockH * i;
                var totalRowOffset = 0;
                var rowOffsetRandom = SetRowOffset(_shiftList, i);

                // Runs colVal - 1 times; with colVal 1 or less no inner pieces are drawn.
                for (var j = 1; j < colVal; j++)
                {
                    // rows positioned within the block
                    var chaosOffset1 = randomChaosSeed.Next(chaosOffsetX);
                    var chaosOffset2 = randomChaosSeed.Next(chaosOffsetY);

                    // Width j - 1 of the shared split, the same in every row.
                    var splittedRect = new Rect(0, 0, _splits[j - 1], blockPatternH);

                    PqVisual visual;
                    if (!isPreview)
                    {
                        // The bound subtracts width + 20, so the map must be at least the split
                        // width + 30 wide.
                        int randMapX = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)splittedRect.Width + 20));
                        int randMapY = rndPatternSeed.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = rndPatternSeed.Next(1, 5);
                        var croppedBitmap = _cropBitmap.CropP1001(map1, map2, splittedRect, randMapX, randMapY, mapPick,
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
                    visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = splittedRect.Width,
                        H = splittedRect.Height
                    };

                    using (DrawingContext drawingContextVis = visual.RenderOpen())
                    {
                        // Starts right after the left edge piece and advances by width + gapX:
                        // splits of 80, 100 and 90 put pieces at 70, 160 and 270, and the last
                        // ends at 360, one gap before rect1 at 370, if the splits add up to
                        // totalCutMinusGaps.
                        splittedRect.X = blockW - rowOffsetRandom + totalRowOffset;
                        splittedRect.Y = originYMinusRowHPlus;

                        if (chaosOffsetX > 1)
                        {
                            splittedRect.X += chaosOffset1;
                        }
                        if (chaosOffsetY > 1)
                        {
                            splittedRect.Y += chaosOffset2;
                        }
                        GeoRectangle.RoundRect(drawingContextVis, splittedRect,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, drawingBrush),
                            strokePen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                            cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                        
                        // Adds the width without the chaos offset, so chaos moves one piece but
                        // not the ones after it.
                        totalRowOffset += (int)splittedRect.Width + gapX;
                    }

                    drawingBrush = null;
                }
            }
        }
    }
}
