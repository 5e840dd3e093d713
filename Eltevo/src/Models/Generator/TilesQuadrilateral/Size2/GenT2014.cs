/*
 * Lays out a repeating pattern of rounded square tiles on a canvas. In preview each tile gets a
 * flat fill. In a full render each tile is filled with a randomly cropped and transformed piece of
 * the two source maps. One method clears the canvas, builds seeded generators, a brush and a pen,
 * and then runs seven placement blocks that add tiles to each grid cell. The first two blocks draw
 * larger squares sized from the block width, and the other five draw smaller squares sized from
 * the block height. Every tile draws from shared generators in turn, so the order of the blocks
 * fixes which random values each tile receives.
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

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2
{
    /// <summary>
    /// Keeps no state between calls except the cropper, which lives in a static field and so
    /// persists from one call to the next.
    /// </summary>
    public static class GenT2014
    {
        /// <summary>
        /// A new cropper is created on every full render. A preview call leaves whatever instance
        /// an earlier full render set, and the preview path never uses it.
        /// </summary>
        private static ICropBitmapT2000 _cropBitmap;

        /// <summary>
        /// Draws 13 tiles per grid cell, so colVal × rowVal cells yield 13 × colVal × rowVal
        /// visuals. Zero rows or columns leave the canvas empty once it has been cleared. Only the
        /// integer parts of the block and gap sizes are used, and gapX serves as the gap on both
        /// axes.
        /// </summary>
        public static void GenerateT2014(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
            bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1,
            double rowShift1, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft,
            CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed,
            int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
            BitmapImage map1, BitmapImage map2)
        {
            // Clearing first makes each call replace the previous pattern instead of stacking a
            // new one on top of it.
            if (drawCanvas.ContainVisuals()) { drawCanvas.RemoveAllVisuals(); }

            // The casts truncate toward zero, so a block width of 100.7 becomes 100 and every
            // position below is a whole number.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // The pattern generator supplies the crop origins and the map pick. These draws happen
            // only in a full render, so a preview never advances this generator.
            var random = Eltevo.Utilities.UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Both transform generators are built from the same seed and auto flag, and the two
            // are handed together to every TransformRandom call below.
            var randomQuarter = Eltevo.Utilities.UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var randomHalf = Eltevo.Utilities.UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Chaos draws are made for every tile, preview or not. The same seed therefore gives
            // the same jitter sequence in both modes.
            var randomChaos = Eltevo.Utilities.UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                // The cropper is only needed when real image crops are produced. Preview skips
                // creating it and never calls it.
                _cropBitmap = new CropBitmapT2000
                {
                };
            }

            // This brush stays null throughout a preview. In a full render it is rebuilt for each
            // tile and reset after that tile is drawn.
            ImageBrush imgBrush = null;

            Brush fillBrush = Eltevo.Utilities.UtilsBrush.FillBrush(fillCol);
            var strokePen = Eltevo.Utilities.UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Both sizes subtract gapX. Example: blockW 100, blockH 50 and gapX 10 give larger
            // tiles of 90 × 90 and smaller tiles of 40 × 40.
            var width = blockW - gapX;
            var height = blockH - gapX;
            // Rect is a struct, and these two values are reused for every tile. Their size stays
            // fixed while X and Y are overwritten per tile.
            var targetHalf = new Rect(0, 0, width, width);
            var targetQuarter = new Rect(0, 0, height, height);

            // This is the repeat period of the grid on both axes. With blockH 50 each cell spans
            // 250 pixels, so column 2 starts at x 500 and row 1 at y 250.
            var x_1 = blockH * 5;
            // Larger tiles, first set. With j = 0 the tile sits at (0, blockH) inside its cell,
            // and with j = 1 at (blockH, 3 × blockH).
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    // shiftY is doubled on y but not on x, so the second tile of the pair steps
                    // blockH right and 2 × blockH down. With blockH 50, row 1 col 0, the pair
                    // lands at (0, 300) and (50, 400).
                    int y1 = blockH + x_1 * row + shiftY * 2;
                    for (var col = 0; col < colVal; col++)
                    {
                        int x1 = x_1 * col + shiftY;
                        // Two chaos values are drawn for every tile before the preview check. They
                        // are applied below only when the matching offset exceeds 1.
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            // The crop origin stays at least 10 pixels in from the edge and leaves
                            // room for blockW plus 10 before the size MaxMapPixelWidth reports.
                            // Example: a reported width of 1000 with blockW 100 gives minX from 10
                            // to 889. The y range also subtracts blockW.
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                            // The upper bound is exclusive, so mapPick is 1 to 4.
                            int mapPick = random.Next(1, 5);
                            // Only the size of targetHalf is fixed at this point. Its X and Y
                            // still hold the previous tile's position, because they are set inside
                            // the drawing block below.
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetHalf, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, true);
                            // Freezing makes the bitmap, and the brush after it, unmodifiable, so
                            // WPF need not track changes to either.
                            croppedBitmap.Freeze();

                            // TileMode None paints the crop once over the tile instead of
                            // repeating it. The random flip or rotation is a relative transform,
                            // so it works in the brush's own 0 to 1 space, whatever the tile's
                            // position.
                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        // Each tile becomes its own visual with a fresh Id. Its size is taken from
                        // the target rect, whose width and height never change.
                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetHalf.Width,
                            H = targetHalf.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            // The position is set only now, after the crop and the visual have
                            // been built.
                            targetHalf.X = x1;
                            targetHalf.Y = y1;

                            // An offset of 1 or less turns jitter off on that axis. With
                            // chaosOffsetX 20 the tile shifts right by 0 to 19 pixels.
                            if (chaosOffsetX > 1)
                            {
                                targetHalf.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetHalf.Y += chaosY;
                            }
                            // In preview imgBrush is still null here, so ImgBrush receives the
                            // fill brush alongside a null image brush. The same corner settings
                            // apply to every tile.
                            GeoRectangle.RoundRect(dc, targetHalf, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            // The visual is added while its context is still open. Its drawing
                            // content is committed when the using block disposes the context.
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        // Resetting here keeps the next tile from ever picking up this tile's
                        // image brush.
                        imgBrush = null;
                    }
                }
            }

            // Larger tiles, second set. With j = 0 the tile sits at (blockW, 0) in the cell, and
            // with j = 1 at (blockW + blockH, 2 × blockH).
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    // Unlike the first set, y has no blockH base, so the j = 0 tile starts on the
                    // cell's top edge.
                    int y1 = x_1 * row + shiftY * 2;
                    for (var col = 0; col < colVal; col++)
                    {
                        // With blockW 100, blockH 50, col 1 row 0, the pair lands at (350, 0) and
                        // (400, 100).
                        var x1 = blockW + x_1 * col + shiftY;
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                            int mapPick = random.Next(1, 5);
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetHalf, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, true);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetHalf.Width,
                            H = targetHalf.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            targetHalf.X = x1;
                            targetHalf.Y = y1;

                            if (chaosOffsetX > 1)
                            {
                                targetHalf.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetHalf.Y += chaosY;
                            }
                            GeoRectangle.RoundRect(dc, targetHalf, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Smaller tiles, first set. Both tiles sit on the cell's top edge, at x 0 and x
            // blockH, because y takes no shift here.
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    int y1 = x_1 * row;
                    for (var col = 0; col < colVal; col++)
                    {
                        var x1 = x_1 * col + shiftY;
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            // The smaller tiles size their crop margins by blockH instead of
                            // blockW, on both axes.
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = random.Next(1, 5);
                            // This set passes targetQuarter and false, where the larger sets pass
                            // targetHalf and true. The same size-before-position order applies as
                            // above.
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetQuarter, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetQuarter.Width,
                            H = targetQuarter.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            targetQuarter.X = x1;
                            targetQuarter.Y = y1;

                            if (chaosOffsetX > 1)
                            {
                                targetQuarter.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetQuarter.Y += chaosY;
                            }
                            GeoRectangle.RoundRect(dc, targetQuarter, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Smaller tiles, second set: a vertical pair on the cell's left edge at y 3 × blockH
            // and 4 × blockH.
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    // shiftY is added only once here, so the pair stacks one block height apart.
                    // With blockH 50, row 0 gives y 150 and 200.
                    int y1 = blockH * 3 + x_1 * row + shiftY;
                    for (var col = 0; col < colVal; col++)
                    {
                        var x1 = x_1 * col;
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = random.Next(1, 5);
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetQuarter, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetQuarter.Width,
                            H = targetQuarter.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            targetQuarter.X = x1;
                            targetQuarter.Y = y1;

                            if (chaosOffsetX > 1)
                            {
                                targetQuarter.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetQuarter.Y += chaosY;
                            }
                            GeoRectangle.RoundRect(dc, targetQuarter, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Smaller tiles, third set: a vertical pair at x 2 × blockW. With blockW 100 and
            // blockH 50, col 0 row 0 gives (200, 0) and (200, 50).
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    int y1 = x_1 * row + shiftY;
                    for (var col = 0; col < colVal; col++)
                    {
                        var x1 = blockW * 2 + x_1 * col;
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = random.Next(1, 5);
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetQuarter, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetQuarter.Width,
                            H = targetQuarter.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            targetQuarter.X = x1;
                            targetQuarter.Y = y1;

                            if (chaosOffsetX > 1)
                            {
                                targetQuarter.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetQuarter.Y += chaosY;
                            }
                            GeoRectangle.RoundRect(dc, targetQuarter, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Smaller tiles, fourth set: a horizontal pair whose y comes from blockW while x comes
            // from blockH. With blockW 100 and blockH 50, row 0 col 0 gives (150, 200) and (200,
            // 200).
            for (var j = 0; j < 2; j++)
            {
                int shiftY = blockH * j;
                for (var row = 0; row < rowVal; row++)
                {
                    int y1 = blockW * 2 + x_1 * row;
                    for (var col = 0; col < colVal; col++)
                    {
                        var x1 = blockH * 3 + x_1 * col + shiftY;
                        var chaosX = randomChaos.Next(chaosOffsetX);
                        var chaosY = randomChaos.Next(chaosOffsetY);
                        if (!isPreview)
                        {
                            int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = random.Next(1, 5);
                            var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetQuarter, minX,
                               minY, mapPick, selectedSourceUseIdx, col, row, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                            };

                            imgBrush.Freeze();
                        }

                        var drawingVisual = new PqVisual()
                        {
                            Id = Guid.NewGuid(),
                            W = targetQuarter.Width,
                            H = targetQuarter.Height
                        };

                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            targetQuarter.X = x1;
                            targetQuarter.Y = y1;

                            if (chaosOffsetX > 1)
                            {
                                targetQuarter.X += chaosX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                targetQuarter.Y += chaosY;
                            }
                            GeoRectangle.RoundRect(dc, targetQuarter, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                       lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(drawingVisual);
                        }
                        imgBrush = null;
                    }
                }
            }

            // A single smaller tile per cell with no j loop, at (blockW, blockW). With blockW 100
            // and a 250-pixel period, row 1 col 1 places it at (350, 350).
            for (var row = 0; row < rowVal; row++)
            {
                int y1 = blockW + x_1 * row;
                for (var col = 0; col < colVal; col++)
                {
                    var x1 = blockW + x_1 * col;
                    // These are the last chaos draws of the call, so any block added before this
                    // one would shift which values this tile receives.
                    var chaosX = randomChaos.Next(chaosOffsetX);
                    var chaosY = randomChaos.Next(chaosOffsetY);
                    if (!isPreview)
                    {
                        // This tile uses the same blockH crop margins as the other smaller tiles.
                        int minX = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                        int minY = random.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = random.Next(1, 5);
                        var croppedBitmap = _cropBitmap.CropT2013(map1, map2, targetQuarter, minX,
                           minY, mapPick, selectedSourceUseIdx, col, row, false);
                        croppedBitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = System.Windows.Media.TileMode.None,
                            RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randomQuarter, randomHalf, false)
                        };

                        imgBrush.Freeze();
                    }

                    // The visual takes the smaller size, 40 × 40 in the running example.
                    var drawingVisual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = targetQuarter.Width,
                        H = targetQuarter.Height
                    };

                    using (DrawingContext dc = drawingVisual.RenderOpen())
                    {
                        targetQuarter.X = x1;
                        targetQuarter.Y = y1;

                        if (chaosOffsetX > 1)
                        {
                            targetQuarter.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            targetQuarter.Y += chaosY;
                        }
                        // Drawn last, this tile is painted on top of any earlier tile that
                        // overlaps it, since visuals are added in call order.
                        GeoRectangle.RoundRect(dc, targetQuarter, Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius,
                                   lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(drawingVisual);
                    }
                    // After the final cell the canvas holds every tile visual added during this
                    // call.
                    imgBrush = null;
                }
            }
        }
    }
}
