/*
 * Clears a canvas and fills it with rounded rectangles in a repeating layout: tall tiles on a grid
 * whose pitch is twice blockH, and beside each one a column of blockH squares shifted up by a
 * percentage of blockH. GenerateT2002 runs three passes in order: the tall tiles, then the squares
 * at the top and bottom ends of each square column, then the squares between them. Each pass adds
 * one PqVisual per tile, or per end pair. Four seeded generators drive it: the pattern generator
 * picks crop positions and source indices, the two transform generators go to the random flips and
 * rotations, and the chaos generator gives per-tile jitter. Outside preview each tile gets a
 * frozen ImageBrush cut from map1/map2 by the static crop helper; in preview imgBrush stays null
 * and UtilsBrush.ImgBrush makes the choice.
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
    /// Holds no state besides the crop helper; all layout values are locals of GenerateT2002.
    /// </summary>
    internal static class GenT2002
    {
        /// <summary>
        /// Shared across calls; it is replaced at the start of every non-preview call and is only
        /// dereferenced on non-preview paths, which is what the null-forgiving operators below rely
        /// on.
        /// </summary>
        private static ICropBitmapT2000? _cropBitmap;

        /// <summary>
        /// Parameters ending in 1 are truncated to int before use, and rowShift1 is a percentage of
        /// blockH. Every tile takes two chaos draws and, outside preview, three pattern draws, so a
        /// seed keeps its pairing with tiles only while the pass and loop order stays as it is.
        /// </summary>
        public static void GenerateT2002(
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
            // Each call rebuilds the whole pattern, so earlier visuals are removed first.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so 49.9 becomes 49; every position below is a whole
            // pixel.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // Chaos has its own generator and is drawn in preview too, so jitter positions do not
            // depend on whether pattern draws were made.
            var patternSeedRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var transformSeedRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Built from the same seed arguments as transformSeedRand; both are handed to
            // TransformRandom for every tile.
            var transformedSeedRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosSeedRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapT2000();
            }

            ImageBrush? imgBrush = null;
            var fillBrush = UtilsBrush.FillBrush(fillCol);
            var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // The gap is taken off each block size to leave space between neighbours, and gapX is
            // used for both axes. With blockW 100, blockH 50 and gapX 4, bW is 96 and bH is 46.
            double bW = blockW - gapX;
            double bH = blockH - gapX;

            // Width bH and height bW, so with blockW at twice blockH the tile is tall: 46 by 96 in
            // the example above.
            var rectTop = new Rect(0.0, 0.0, bH, bW);
            var rectRows = new Rect(0.0, 0.0, bH, bH);
            var rectRowsLast = new Rect(0.0, 0.0, bH, bH);
            // Only ever passed as the crop rectangle for the tall tiles; it is never drawn.
            var rectBottom = new Rect(0.0, 0.0, bW, bH);

            // Truncated pixel shift: rowShift1 25 with blockH 50 gives 12. It is subtracted from
            // every square's Y, so squares move up.
            int rowShift = (int)(rowShift1 / 100.0 * blockH);

            // Top
            int fullRowHeight = blockH * 2;
            // Tall tiles on a square grid of pitch 2·blockH. With blockH 50, tile r 1, c 2 sits at
            // X 200, Y 100, and the squares fill the 50-pixel column to its right.
            for (int r = 0; r < rowVal; r++)
            {
                int rowY = fullRowHeight * r;
                for (int c = 0; c < colVal; c++)
                {
                    int colX = fullRowHeight * c;
                    // Next(n) returns 0 to n-1 and returns 0 for n 0 or 1. The draw happens even
                    // when the offset is not applied, so the generator advances once per tile
                    // whatever the settings.
                    int chaosX = chaosSeedRand.Next(chaosOffsetX);
                    int chaosY = chaosSeedRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // Random.Next(min, max) throws if max is below min, so each map dimension
                        // reported by UtilsMaxMapPixel must be at least the block size plus 20.
                        // The 10-pixel margins keep the crop from x 10 up to 10 pixels short of
                        // the right edge.
                        int x = patternSeedRand.Next(
                            10,
                            UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternSeedRand.Next(
                            10,
                            UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        // The upper bound is exclusive, so the value is 1 to 4.
                        int sourceUseIdx2 = patternSeedRand.Next(1, 5);

                        var bitmap = _cropBitmap!.CropT2002(map1, map2, rectBottom, x, y, sourceUseIdx2, selectedSourceUseIdx, c, true);
                        // A frozen bitmap and brush are read-only, and the drawing can hold them
                        // without change tracking.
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

                    // W and H record one tile's size; its position is set only inside the drawing
                    // block.
                    var visTop = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectTop.Width,
                        H = rectTop.Height
                    };

                    using (var dc = visTop.RenderOpen())
                    {
                        // Rect is a value type reused across iterations, so X and Y are reset here
                        // before jitter is added; otherwise offsets would pile up from tile to
                        // tile.
                        rectTop.X = colX; rectTop.Y = rowY;

                        // An offset of 1 can only yield 0, so jitter is applied only above 1.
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
                        // Added while the drawing context is still open; its content is committed
                        // when the using block disposes it.
                        drawCanvas.AddVisual(visTop);
                    }

                    // Clears the reference so no tile reuses the previous tile's brush.
                    imgBrush = null;
                }
            }

            // Rows First and Last
            for (int g = 0; g < 2; g++)
            {
                // g picks the upper (0) or lower (1) of the two squares stacked beside each tall
                // tile.
                int rowGo = blockH * g;
                for (int c = 0; c < colVal; c++)
                {
                    // With blockH 50, column c starts at 50 + 100c, right of the tall tile at
                    // 100c.
                    int colStep = blockH + fullRowHeight * c;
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

                        var bitmap = _cropBitmap!.CropT2002(map1, map2, rectRows, x, y, sourceUseIdx2, selectedSourceUseIdx, c, false);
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

                    // One visual holds two squares, the one at row 0 and the one at row rowVal,
                    // which share a crop and brush. Its W and H are those of a single square.
                    var visRows = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectRows.Width,
                        H = rectRows.Height
                    };
                    using (var dc = visRows.RenderOpen())
                    {
                        rectRows.X = colStep;
                        // With blockH 50, rowVal 3, rowShift 12 and g 1, the first square lands at
                        // Y 38 and the last at 300 - 12 + 50 = 338. With rowVal 0 both land in the
                        // same place.
                        rectRows.Y = -rowShift + rowGo;
                        rectRowsLast.X = colStep;
                        rectRowsLast.Y = fullRowHeight * rowVal - rowShift + rowGo;

                        if (chaosOffsetX > 1)
                        {
                            // Both squares of the pair get the same jitter.
                            rectRows.X += chaosX;
                            rectRowsLast.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rectRows.Y += chaosY;
                            rectRowsLast.Y += chaosY;
                        }

                        GeoRectangle.RoundRect(
                            dc,
                            rectRows, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);

                        // The same imgBrush is passed again, so both squares show the same image.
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
            }

            // Middle Rows
            for (int g = 0; g < 2; g++)
            {
                int rowGo = blockH * g;
                // Starts at 1 and stops before rowVal because rows 0 and rowVal are the pair drawn
                // above, so each square column covers rows 0 through rowVal.
                for (int r = 1; r < rowVal; r++)
                {
                    int rowY = fullRowHeight * r + rowGo;
                    for (int c = 0; c < colVal; c++)
                    {
                        // Same columns as colStep in the previous pass.
                        int colX = blockH + fullRowHeight * c;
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

                            var bitmap = _cropBitmap!.CropT2002(map1, map2, rectRows, x, y, sourceUseIdx2, selectedSourceUseIdx, c, false);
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

                        var visRows = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectRows.Width,
                            H = rectRows.Height
                        };

                        using (var dc = visRows.RenderOpen())
                        {
                            rectRows.X = colX;
                            // With blockH 50, r 2, g 1 and rowShift 12, rowY is 250 and the
                            // square's Y is 238.
                            rectRows.Y = rowY - rowShift;

                            if (chaosOffsetX > 1)
                            {
                                rectRows.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rectRows.Y += chaosY;
                            }

                            GeoRectangle.RoundRect(
                            dc,
                            rectRows, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);

                            drawCanvas.AddVisual(visRows);
                        }

                        imgBrush = null;
                    }
                }
            }
        }
    }
}
