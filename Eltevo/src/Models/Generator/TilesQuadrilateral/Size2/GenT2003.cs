/*
 * Clears a canvas and lays out columns with a pitch of 2·blockW. Each pitch holds two stacked
 * squares, then a blockH-wide strip of tall tiles shifted up by a percentage of blockW, then two
 * stacked wide blocks. GenerateT2003 runs four passes in order: the squares, the first and last
 * tall tiles of every strip drawn as a pair into one visual, the tall tiles between them, and the
 * wide blocks. Every tile takes its jitter from one chaos generator and, outside preview, its crop
 * position and source index from the pattern generator, so reordering passes changes which image
 * lands where. Crops come from the static CropBitmapT2000 helper, which is created anew on every
 * non-preview call.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2
{
    /// <summary>
    /// Holds only the crop helper; everything else is local to GenerateT2003.
    /// </summary>
    internal static class GenT2003
    {
        /// <summary>
        /// Replaced at the start of each non-preview call and only dereferenced on non-preview
        /// paths, which the null-forgiving operators below rely on.
        /// </summary>
        private static ICropBitmapT2000? _cropBitmap;

        /// <summary>
        /// Here rowShift1 is a percentage of blockW, not blockH. Each tile takes two chaos draws
        /// and, outside preview, three pattern draws, so the pass order fixes which random values
        /// each tile receives.
        /// </summary>
        public static void GenerateT2003(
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
            // The pattern is rebuilt from scratch, so existing visuals are removed first.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero; all positions below are whole pixels.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            var patternSeedRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var transformSeedRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Built from the same seed arguments as transformSeedRand; both go to TransformRandom
            // for every tile.
            var transformedSeedRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Chaos has its own generator and is drawn in preview too, so jitter does not depend
            // on whether pattern draws happened.
            var chaosSeedRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapT2000();
            }

            ImageBrush? imgBrush = null;
            var fillBrush = UtilsBrush.FillBrush(fillCol);
            var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // gapX is taken off both block sizes. With blockW 100, blockH 50 and gapX 4, bW is 96
            // and bH is 46.
            double bW = blockW - gapX;
            double bH = blockH - gapX;

            // Wide tile, bW by bH, or 96 by 46 in the example above.
            var rectTop = new Rect(0.0, 0.0, bW, bH);
            // Tall tile, width bH and height bW (46 by 96). The first and last tiles of a strip
            // need separate rects because both are drawn into one visual.
            var rectRowsFirst = new Rect(0.0, 0.0, bH, bW);
            var rectRowsLast = new Rect(0.0, 0.0, bH, bW);
            // Square, bH by bH, used for the stacked squares that open each column pitch.
            var rectMiddle = new Rect(0.0, 0.0, bH, bH);

            // rowShift1 25 with blockW 100 gives 25; it is subtracted from the tall tiles' Y, so
            // the strips move up.
            int rowShift = (int)(rowShift1 / 100.0 * blockW);


            // Top
            int colPitch = blockW * 2;
            // t picks the upper (0) or lower (1) of the two squares stacked in each blockW-high
            // row.
            for (int t = 0; t < 2; t++)
            {
                int rowY = blockH * t;
                for (int r = 0; r < rowVal; r++)
                {
                    // With blockW 100, blockH 50, r 2 and t 1, Y is 250.
                    int rowsFirstY = blockW * r + rowY;

                    for (int c = 0; c < colVal; c++)
                    {
                        // Squares open each pitch. With blockW 100 and blockH 50, the square, the
                        // tall strip and the wide block start at X 0, 50 and 100 and, before gaps,
                        // exactly fill the 200-pixel pitch.
                        int rowsFirstX = colPitch * c;
                        // Drawn even when no jitter is applied, so the generator advances once per
                        // tile; Next(0) and Next(1) both return 0.
                        int chaosX = chaosSeedRand.Next(chaosOffsetX);
                        int chaosY = chaosSeedRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Unlike the other passes, the width limit subtracts blockH. With
                            // blockH 50 and a 1000-pixel map, x runs from 10 to 939; Next throws
                            // if the upper bound falls below 10.
                            int x = patternSeedRand.Next(
                                    10,
                                    UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int y = patternSeedRand.Next(
                                    10,
                                    UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            // The upper bound is exclusive, so the value is 1 to 4.
                            int sourceUseIdx2 = patternSeedRand.Next(1, 5);

                            var bitmap = _cropBitmap!.CropT2003(map1, map2, rectMiddle, x, y, sourceUseIdx2, selectedSourceUseIdx, c, false, true);
                            // A frozen bitmap and brush are read-only, and the drawing can hold
                            // them without change tracking.
                            bitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = bitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180, rot90Cw,
                                rot90Ccw, transformSeedRand, transformedSeedRandom, false)
                            };
                            imgBrush.Freeze();
                        }

                        // W and H describe one square; its position is set inside the drawing
                        // block.
                        var visTop = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectMiddle.Width,
                            H = rectMiddle.Height
                        };

                        using (var dc = visTop.RenderOpen())
                        {
                            // rectMiddle is a reused value-type Rect, so both coordinates are
                            // reset before jitter to stop offsets from piling up.
                            rectMiddle.X = rowsFirstX;
                            rectMiddle.Y = rowsFirstY;

                            // An offset of 1 can only yield 0, so jitter applies only above 1.
                            if (chaosOffsetX > 1)
                            {
                                rectMiddle.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rectMiddle.Y += chaosY;
                            }

                            GeoRectangle.RoundRect(
                            dc,
                            rectMiddle, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                            // Added while the context is still open; the drawing is committed when
                            // the using block disposes it.
                            drawCanvas.AddVisual(visTop);
                        }

                        // Clears the reference so no tile keeps the previous tile's brush.
                        imgBrush = null;
                    }
                }
            }

            // Rows First and Last
            for (int c = 0; c < colVal; c++)
            {
                // With blockH 50 and colPitch 200, column c starts at 50 + 200c.
                int colStep = blockH + colPitch * c;
                // Only one draw pair per column, because the first and last tiles share their
                // jitter.
                int chaosX = chaosSeedRand.Next(chaosOffsetX);
                int chaosY = chaosSeedRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int x = patternSeedRand.Next(
                        10,
                        UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = patternSeedRand.Next(
                        10,
                        UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int sourceUseIdx2 = patternSeedRand.Next(1, 5);

                    // One crop, sized by rectTop, serves both tall tiles of the pair. The flags
                    // (true, false) and the true given to TransformRandom are the same as in the
                    // middle pass.
                    var bitmap = _cropBitmap!.CropT2003(map1, map2, rectTop, x, y, sourceUseIdx2, selectedSourceUseIdx, c, true, false);
                    bitmap.Freeze();

                    imgBrush = new ImageBrush
                    {
                        ImageSource = bitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                        flipHor,
                        flipVer,
                        rot180, rot90Cw,
                        rot90Ccw, transformSeedRand, transformedSeedRandom, true)
                    };
                    imgBrush.Freeze();
                }

                // One visual holds the first and last tall tile of a strip; W and H describe a
                // single tile.
                var visRows = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectRowsFirst.Width,
                    H = rectRowsFirst.Height
                };

                using (var dc = visRows.RenderOpen())
                {
                    rectRowsFirst.X = colStep;
                    // With blockW 100, rowVal 3 and rowShift 25, the first tile sits at Y -25 and
                    // the last at 300 - 25 = 275. With rowVal 0 both land in the same place.
                    rectRowsFirst.Y = -rowShift;
                    rectRowsLast.X = colStep;
                    rectRowsLast.Y = blockW * rowVal - rowShift;

                    if (chaosOffsetX > 1)
                    {
                        // Both tiles of the pair get the same jitter.
                        rectRowsFirst.X += chaosX;
                        rectRowsLast.X += chaosX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectRowsFirst.Y += chaosY;
                        rectRowsLast.Y += chaosY;
                    }

                    GeoRectangle.RoundRect(
                     dc,
                     rectRowsFirst, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                     isPreview, cornerRadius, lockCorners, joinCorners,
                     cornerTypeTopLeft,
                     cornerTypeTopRight,
                     cornerTypeBottomLeft,
                     cornerTypeBottomRight);

                    // The same imgBrush again, so both ends of the strip show the same image.
                    GeoRectangle.RoundRect(
                        dc,
                        rectRowsLast, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    drawCanvas.AddVisual(visRows);
                }

                imgBrush = null;
            }

            // Middle Rows
            for (int m = 1; m < rowVal; m++)
            {
                // m runs from 1 to rowVal - 1 because rows 0 and rowVal are the pair above, so
                // each strip has rowVal + 1 tall tiles.
                int rowIntervals = blockW * m;
                for (int c = 0; c < colVal; c++)
                {
                    // The same column as colStep above.
                    int colX = blockH + colPitch * c;
                    // Two chaos draws per tile, taken whether or not the offsets are applied.
                    int chaosX = chaosSeedRand.Next(chaosOffsetX);
                    int chaosY = chaosSeedRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = patternSeedRand.Next(
                            10,
                            UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternSeedRand.Next(
                            10,
                            UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int sourceUseIdx2 = patternSeedRand.Next(1, 5);

                        var bitmap = _cropBitmap!.CropT2003(map1, map2, rectTop, x, y, sourceUseIdx2, selectedSourceUseIdx, c, true, false);
                        bitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = bitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor,
                            flipVer,
                            rot180, rot90Cw,
                            rot90Ccw, transformSeedRand, transformedSeedRandom, true)
                        };
                        imgBrush.Freeze();
                    }

                    // Sized from rectRowsFirst, the tall rectangle this pass reuses for each
                    // position.
                    var visTop = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectRowsFirst.Width,
                        H = rectRowsFirst.Height
                    };

                    using (var dc = visTop.RenderOpen())
                    {
                        rectRowsFirst.X = colX;
                        // With blockW 100, m 2 and rowShift 25, Y is 175.
                        rectRowsFirst.Y = rowIntervals - rowShift;

                        if (chaosOffsetX > 1)
                        {
                            rectRowsFirst.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rectRowsFirst.Y += chaosY;
                        }

                        // Drawn with the tall rectRowsFirst, the same shape as the strip's end
                        // tiles.
                        GeoRectangle.RoundRect(
                            dc,
                            rectRowsFirst, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);

                        drawCanvas.AddVisual(visTop);
                    }

                    imgBrush = null;
                }
            }

            // Wide Blocks
            for (int w = 0; w < 2; w++)
            {
                // w picks the upper (0) or lower (1) of the two wide blocks stacked in each
                // blockW-high row.
                int rowOffset = blockH * w;
                for (int r = 0; r < rowVal; r++)
                {
                    // With blockW 100, blockH 50, r 1 and w 1, Y is 150.
                    int wideY = blockW * r + rowOffset;
                    for (int c = 0; c < colVal; c++)
                    {
                        // With blockW 100 and colPitch 200, column c starts at 100 + 200c.
                        int wideX = blockW + colPitch * c;
                        int chaosX = chaosSeedRand.Next(chaosOffsetX);
                        int chaosY = chaosSeedRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = patternSeedRand.Next(
                                10,
                                UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = patternSeedRand.Next(
                                10,
                                UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int sourceUseIdx2 = patternSeedRand.Next(1, 5);

                            // The flags (false, false) set this pass apart from the crop calls of
                            // the other three passes.
                            var bitmap = _cropBitmap!.CropT2003(map1, map2, rectTop, x, y, sourceUseIdx2, selectedSourceUseIdx, c, false, false);
                            bitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = bitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180, rot90Cw,
                                rot90Ccw, transformSeedRand, transformedSeedRandom, false)
                            };
                            imgBrush.Freeze();
                        }

                        var visWide = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectTop.Width,
                            H = rectTop.Height
                        };

                        using (var dc = visWide.RenderOpen())
                        {
                            // rectTop is reused, so both coordinates are reset here before jitter
                            // is added.
                            rectTop.X = wideX;
                            rectTop.Y = wideY;

                            // Jitter applies only when the offset is above 1, since an offset of 1
                            // can only yield 0.
                            if (chaosOffsetX > 1)
                            {
                                rectTop.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rectTop.Y += chaosY;
                            }

                            GeoRectangle.RoundRect(
                                dc,
                                rectTop, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Added while the context is still open; the drawing is committed on
                            // dispose.
                            drawCanvas.AddVisual(visWide);
                        }

                        // Clears the reference so the next wide block starts without a brush.
                        imgBrush = null;
                    }
                }
            }
        }
    }
}
