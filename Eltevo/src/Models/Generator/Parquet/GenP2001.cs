/*
 * Fills a canvas with a pattern of rounded rectangles laid out in four interleaved passes, two of
 * wide tiles and two of tall tiles, repeated once per interior element. GenerateP2001 clears the
 * canvas, truncates the size inputs to whole pixels and seeds random generators from the pattern,
 * transform and chaos seeds, then walks every row and column of each pass. Outside preview, each
 * tile gets its own frozen image brush cut from the two maps through the shared _cropBitmap, with
 * a random transform; in preview no crop is made. Every tile becomes its own PqVisual, drawn by
 * GeoRectangle.RoundRect and added to the canvas.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.Parquet
{
    internal static class GenP2001
    {
        /// <summary>
        /// Created anew on each non-preview call and reused for every crop in that call; a preview
        /// call leaves any earlier instance in place, and the code that dereferences it only runs
        /// outside preview.
        /// </summary>
        private static ICropBitmapP2000? _cropBitmap;

        public static void GenerateP2001(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1, double blockH1,
            double gapX1, double gapY1,
            int colVal, int rowVal,
            int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners,
            bool flipHor, bool flipVer,
            bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight,
            CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx,
            int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
            BitmapImage map1, BitmapImage map2,
            int interiorEl)
        {
            // Removing old visuals first makes each call replace the pattern instead of adding to
            // it.
            if (drawCanvas.ContainVisuals() == true)
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so 60.9 becomes 60; every later position is a
            // whole-pixel offset.
            var blockW = (int)blockW1;
            var blockH = (int)blockH1;
            var gapX = (int)gapX1;
            var gapY = (int)gapY1;

            var rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rndTransf = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Takes the same seed arguments as rndTransf; the two are handed to TransformRandom
            // together.
            var rndFlip = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // Integer division halves the counts because each pass steps two block widths per
            // tile: rowVal 6 or 7 gives 3, and the increment below makes it 4 tiles per pass.
            var rows = rowVal / 2;
            var cols = colVal / 2;

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP2000();
            }

            ImageBrush? brushImg = null;
            var fill = UtilsBrush.FillBrush(fillCol);
            var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Gaps shrink the tile rather than widen the spacing: blockW 60 and gapX 4 give a wide
            // tile 56 pixels across on a 60-pixel step.
            double blockWGapX = blockW - gapX;
            double blockHGapY = blockH - gapY;

            var rectCropHorRec = new Rect(0, 0, blockWGapX, blockHGapY);
            // The tall rectangle swaps the sides of the wide one; X and Y of both are overwritten
            // for each tile.
            var rectCropVerRec = new Rect(0, 0, blockHGapY, blockWGapX);

            rows++;
            cols++;

            // Each interior element repeats all four passes shifted by h = blockH * i, downward
            // for wide tiles and rightward for tall ones; interiorEl 0 draws nothing.
            for (int i = 0; i < interiorEl; i++)
            {
                int h = blockH * i;

                for (int r = 0; r < rows; r++)
                {
                    // Rows step by 2 * blockW, not blockH, so the grid is measured in blockW on
                    // both axes; blockW 60, r 1 and i 0 give y 120.
                    int yHor = blockW * 2 * r + h;

                    for (int c = 0; c < cols; c++)
                    {
                        int xHor = (blockW) * 2 * c;

                        // Jitter is drawn for every tile even when it is not applied, so the chaos
                        // sequence advances the same way whatever the offsets. Next(n) returns 0
                        // to n - 1 and throws on a negative offset.
                        var chaosOffX = rndChaos.Next(chaosOffsetX);
                        var chaosOffY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The crop origin stays at least 10 pixels inside the larger map
                            // extent: a maximum width of 500 with blockW 60 gives X from 10 to
                            // 429. If the maps are narrower than blockW + 20, the upper bound
                            // drops below 10 and Next throws.
                            var cropXHor = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            var cropYHor = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            // The upper bound is exclusive, so mapPick is 1 to 4.
                            var mapPick = rndPattern.Next(1, 5);

                            // The last two arguments are (1,1) here, then (2,1), (2,2) and (1,2)
                            // in the later passes, so each pass asks for a different crop variant.
                            var croppedBitmap = _cropBitmap!.CropP2001(map1, map2, rectCropHorRec, cropXHor, cropYHor, mapPick, selectedSourceUseIdx, 1, 1);
                            // Freezing makes the bitmap, and the brush below, read-only, so WPF
                            // can share them without tracking changes.
                            croppedBitmap.Freeze();

                            brushImg = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransf, rndFlip, false)
                            };
                            brushImg.Freeze();
                        }

                        // A fresh visual per tile, with W and H taken from the rectangle's size,
                        // which does not change between tiles.
                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectCropHorRec.Width, H = rectCropHorRec.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            // The one rectangle is moved in place for every tile, so its position
                            // only holds for the tile being drawn now.
                            rectCropHorRec.X = xHor;
                            rectCropHorRec.Y = yHor;

                            // Next(0) and Next(1) both return 0, so the > 1 test only skips
                            // offsets that could never move the tile.
                            if (chaosOffsetX > 1) rectCropHorRec.X += chaosOffX;
                            if (chaosOffsetY > 1) rectCropHorRec.Y += chaosOffY;

                            // In preview brushImg is still null here; UtilsBrush.ImgBrush receives
                            // isPreview and the plain fill to choose between.
                            GeoRectangle.RoundRect(dc, rectCropHorRec, UtilsBrush.ImgBrush(isPreview, fill, brushImg), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(visual);
                        }

                        // Cleared so the next tile starts without this tile's brush.
                        brushImg = null;
                    }
                }

                for (int r = 0; r < rows; r++)
                {
                    // The second wide pass is shifted by blockW on both axes, filling the cells
                    // the first pass skips: with blockW 60, r 0 and c 0 land at (60, 60).
                    int yHor = blockW * 2 * r + h + blockW;

                    for (int c = 0; c < cols; c++)
                    {
                        int xHor = blockW * 2 * c + blockW;

                        var chaosOffX = rndChaos.Next(chaosOffsetX);
                        var chaosOffY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            var cropXHor = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            var cropYHor = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            var mapPick = rndPattern.Next(1, 5);

                            var croppedBitmap = _cropBitmap!.CropP2001(map1, map2, rectCropHorRec, cropXHor, cropYHor, mapPick, selectedSourceUseIdx, 2, 1);
                            croppedBitmap.Freeze();

                            brushImg = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransf, rndFlip, false)
                            };
                            brushImg.Freeze();
                        }

                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectCropHorRec.Width, H = rectCropHorRec.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            rectCropHorRec.X = xHor;
                            rectCropHorRec.Y = yHor;

                            if (chaosOffsetX > 1) rectCropHorRec.X += chaosOffX;
                            if (chaosOffsetY > 1) rectCropHorRec.Y += chaosOffY;

                            GeoRectangle.RoundRect(dc, rectCropHorRec, UtilsBrush.ImgBrush(isPreview, fill, brushImg), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(visual);
                        }

                        brushImg = null;
                    }
                }

                // vertical
                for (int r = 0; r < rows; r++)
                {
                    // In the tall passes the interior shift h moves X instead of Y; this third
                    // pass starts blockW to the right of the first pass's columns.
                    int yVer = blockW * 2 * r;

                    for (int c = 0; c < cols; c++)
                    {
                        int xVer = blockW * 2 * c + blockW + h;

                        var chaosOffX = rndChaos.Next(chaosOffsetX);
                        var chaosOffY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Same bounds as the wide passes, still based on blockW and blockH
                            // rather than the swapped tall size.
                            var cropXVer = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            var cropYVer = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            var mapPick = rndPattern.Next(1, 5);

                            var croppedBitmap = _cropBitmap!.CropP2001(map1, map2, rectCropHorRec, cropXVer, cropYVer, mapPick, selectedSourceUseIdx, 2, 2);
                            croppedBitmap.Freeze();

                            brushImg = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransf, rndFlip, true)
                            };
                            brushImg.Freeze();
                        }

                        // W and H come from the tall rectangle, so they are the swapped sides of
                        // the wide tiles.
                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectCropVerRec.Width, H = rectCropVerRec.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            rectCropVerRec.X = xVer;
                            rectCropVerRec.Y = yVer;

                            if (chaosOffsetX > 1) rectCropVerRec.X += chaosOffX;
                            if (chaosOffsetY > 1) rectCropVerRec.Y += chaosOffY;

                            GeoRectangle.RoundRect(dc, rectCropVerRec, UtilsBrush.ImgBrush(isPreview, fill, brushImg), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(visual);
                        }

                        brushImg = null;
                    }
                }

                for (int r = 0; r < rows; r++)
                {
                    // The fourth pass is shifted by blockW downward only, the counterpart of the
                    // third pass's blockW shift to the right.
                    int yVer = blockW * 2 * r + blockW;

                    for (int c = 0; c < cols; c++)
                    {
                        // Columns carry h here too, so each interior element shifts both tall
                        // passes by the same amount.
                        int xVer = blockW * 2 * c + h;

                        var chaosOffX = rndChaos.Next(chaosOffsetX);
                        var chaosOffY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            var cropXVer = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            var cropYVer = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            var mapPick = rndPattern.Next(1, 5);

                            var croppedBitmap = _cropBitmap!.CropP2001(map1, map2, rectCropHorRec, cropXVer, cropYVer, mapPick, selectedSourceUseIdx, 1, 2);
                            croppedBitmap.Freeze();

                            brushImg = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransf, rndFlip, true)
                            };
                            brushImg.Freeze();
                        }

                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectCropVerRec.Width, H = rectCropVerRec.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            rectCropVerRec.X = xVer;
                            rectCropVerRec.Y = yVer;

                            if (chaosOffsetX > 1) rectCropVerRec.X += chaosOffX;
                            if (chaosOffsetY > 1) rectCropVerRec.Y += chaosOffY;

                            GeoRectangle.RoundRect(dc, rectCropVerRec, UtilsBrush.ImgBrush(isPreview, fill, brushImg), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            // Each tall tile is added to the canvas as soon as it is drawn, in the
                            // same order as the wide passes.
                            drawCanvas.AddVisual(visual);
                        }

                        brushImg = null;
                    }
                }
            }
        }
    }
}
