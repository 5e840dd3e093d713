/*
 * Draws one preview or full render of a square-tile mosaic onto a canvas. Each repeating cell is 6
 * by 4 block units and is tiled exactly by nine squares: six of side 1, two of side 2 and one of
 * side 3. Five loop passes each place one kind of square across the colVal by rowVal grid of
 * cells, and every square becomes its own visual added to the canvas. Seeded random generators
 * pick crop windows, source maps, image transforms and positional jitter. In full renders each
 * square gets a frozen image brush cropped from the maps through the shared static cropper, while
 * previews skip cropping entirely.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3
{
    public static class GenT3006
    {
        /// <summary>
        /// Shared across calls. It is replaced by a new instance at the start of every non-preview
        /// generation and is read only inside non-preview branches, so previews never depend on it.
        /// </summary>
        private static ICropBitmapT3000 _cropBitmap;

        /// <summary>
        /// blockH1 sets the unit size and gapX1 the gap between squares, and colVal and rowVal
        /// count the cells across and down. The remaining options go straight to the cropper,
        /// transform and corner helpers.
        /// </summary>
        public static void GenerateT3006(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            double rowShift2,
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
            // เคลียร์ภาพเดิม
            if (drawCanvas.ContainVisuals())
            {
                // Every call redraws from scratch. Old squares must go first, or the new mosaic
                // would be stacked on top of the previous one.
                drawCanvas.RemoveAllVisuals();
            }
            // Truncation makes the unit an integer, so all cell and square origins land on
            // whole-pixel coordinates; 20.7 becomes 20.
            int blockHeight = (int)blockH1;
            // This one gap shortens both the width and height of every square. Since each square
            // still starts on its unit grid position, the gap appears only along its right and
            // bottom edges.
            int gap = (int)gapX1;

            // seed
            Random ptRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Both transform generators are built from transformSeed and its auto flag, and both
            // are passed to every TransformRandom call.
            Random trRand1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random trRand2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // chRand is drawn twice per square in previews and full renders alike, in the same
            // order. With a fixed chaos seed, the jitter seen in a preview therefore matches the
            // final render. ptRand and the transform generators are drawn only in full renders.
            Random chRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // cropbitmap
            if (!isPreview)
            {
                // A fresh cropper for each full render; preview calls leave whatever instance is
                // already stored.
                _cropBitmap = new CropBitmapT3000();
            }

            // brush
            ImageBrush img = null;
            Brush brushFill = UtilsBrush.FillBrush(fillCol);
            // The fill brush and stroke pen are created once and reused for every square in this
            // call.
            Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // shape
            double blockHeight1 = blockHeight - gap;
            double blockHeight2 = (blockHeight * 2) - gap;
            double blockHeight3 = (blockHeight * 3) - gap;

            // These rects start at the origin and only their size is fixed here. X and Y are
            // overwritten for each square right before drawing.
            Rect rect1 = new()
            {
                X = 0,
                Y = 0,
                Width = blockHeight1,
                Height = blockHeight1,
            };
            Rect rect2 = new()
            {
                X = 0,
                Y = 0,
                Width = blockHeight2,
                Height = blockHeight2,
            };
            Rect rect3 = new()
            {
                X = 0,
                Y = 0,
                Width = blockHeight3,
                Height = blockHeight3,
            };

            // width
            int width1 = blockHeight * 6;
            // One cell spans width1 = 6 units across and width2 = 4 units down. Every pass steps
            // by these strides, so cell (c, r) starts at (6u·c, 4u·r), where u is blockHeight.
            int width2 = blockHeight * 4;
            // Pass 1 fills the bottom strip of each cell with four side-1 squares at unit columns
            // 2 to 5 on unit row 3, with a stepping one unit right. With u = 20, c = 1 and b = 0,
            // x is 160, 180, 200, 220 and y is 60.
            for (int a = 0; a < 4; a++)
            {
                int shiftPosition11 = blockHeight * a;
                for (int b = 0; b < rowVal; b++)
                {
                    int cursPosY11 = (blockHeight * 3) + width2 * b;
                    for (int c = 0; c < colVal; c++)
                    {
                        int cursPosX11 = (blockHeight * 2) + width1 * c + shiftPosition11;

                        // chaosRand
                        int chaosPosX11 = chRand.Next(chaosOffsetX);
                        int chaosPosY11 = chRand.Next(chaosOffsetY);

                        // cropbitmap
                        if (!isPreview)
                        {
                            // The crop origin falls in [10, max map width − side − 10), keeping a
                            // 10-pixel margin around the window; a max width of 500 with side 16
                            // gives 10 to 473. If the map is narrower than side + 20 pixels, Next
                            // throws.
                            int cropPos1 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)blockHeight1 + 10));
                            int cropPos2 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)blockHeight1 + 10));
                            // Yields 1 to 4 because the upper bound is exclusive. Each square
                            // draws x, y and map from ptRand in that fixed order, so reordering
                            // passes or adding a draw changes every later square's crop for the
                            // same pattern seed.
                            int randomMap = ptRand.Next(1, 5);
                            // The trailing flags are false, false for side-1 squares; the side-2
                            // pass uses true, false and the side-3 pass uses false, true.
                            CroppedBitmap crop1 = _cropBitmap.CropT3006(map1, map2, rect1,
                                cropPos1, cropPos2, randomMap, selectedSourceUseIdx, false, false);
                            // Freezing makes the cropped bitmap and, below, the brush read-only,
                            // so WPF does not track later changes to them.
                            crop1.Freeze();
                            img = new()
                            {
                                ImageSource = crop1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180,
                                rot90Cw, rot90Ccw, trRand1, trRand2, false),
                            };
                            img.Freeze();
                        }

                        // draw
                        PqVisual pt1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect1.Width,
                            H = rect1.Height,
                        };
                        using (DrawingContext dc1 = pt1.RenderOpen())
                        {
                            // Rect is a struct, so these writes change only the local value. The
                            // position stays until the next square of the same size overwrites it.
                            rect1.X = cursPosX11;
                            rect1.Y = cursPosY11;
                            // Jitter is added only when the offset exceeds 1; an offset of 1 would
                            // always give Next(1) = 0 anyway.
                            if (chaosOffsetX > 1)
                            {
                                rect1.X += chaosPosX11;
                            }
                            if (chaosOffsetY > 1)
                            {
                                rect1.Y += chaosPosY11;
                            }
                            // In previews img is still null here. ImgBrush receives isPreview, the
                            // solid fill and the image brush together.
                            GeoRectangle.RoundRect(dc1, rect1, UtilsBrush.ImgBrush(isPreview, brushFill, img), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight,
                                cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(pt1);
                        }
                        // Resetting img keeps one square's image brush from reaching the next
                        // square's draw call.
                        img = null;
                    }
                }
            }

            // width 2
            width1 = blockHeight * 6;
            width2 = blockHeight * 4;
            // Pass 2 stacks two side-1 squares in the cell's left column at unit rows 0 and 1,
            // with d adding one unit of y. With u = 20 and e = 1, y is 80 and 100, and x is 6u·f.
            for (int d = 0; d < 2; d++)
            {
                int shiftPosition21 = blockHeight * d;
                for (int e = 0; e < rowVal; e++)
                {
                    int cursPosY21 = width2 * e + shiftPosition21;
                    for (int f = 0; f < colVal; f++)
                    {
                        int cursPosX21 = width1 * f;

                        // chaosRand
                        int chaosPosX21 = chRand.Next(chaosOffsetX);
                        int chaosPosY21 = chRand.Next(chaosOffsetY);

                        // cropbitmap
                        if (!isPreview)
                        {
                            int cropPos1 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)blockHeight1 + 10));
                            int cropPos2 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)blockHeight1 + 10));
                            int randomMap = ptRand.Next(1, 5);
                            // Side-1 crops in this pass and the next reuse rect1's size and the
                            // blockHeight1 margin, exactly as in pass 1.
                            CroppedBitmap crop1 = _cropBitmap.CropT3006(map1, map2, rect1,
                                cropPos1, cropPos2, randomMap, selectedSourceUseIdx, false, false);
                            crop1.Freeze();
                            img = new()
                            {
                                ImageSource = crop1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180,
                                rot90Cw, rot90Ccw, trRand1, trRand2, false),
                            };
                            img.Freeze();
                        }

                        // draw
                        PqVisual pt1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect1.Width,
                            H = rect1.Height,
                        };
                        using (DrawingContext dc1 = pt1.RenderOpen())
                        {
                            rect1.X = cursPosX21;
                            rect1.Y = cursPosY21;
                            if (chaosOffsetX > 1)
                            {
                                rect1.X += chaosPosX21;
                            }
                            if (chaosOffsetY > 1)
                            {
                                rect1.Y += chaosPosY21;
                            }
                            GeoRectangle.RoundRect(dc1, rect1, UtilsBrush.ImgBrush(isPreview, brushFill, img), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight,
                                cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(pt1);
                        }
                        img = null;
                    }
                }
            }

            // width 3
            width1 = blockHeight * 6;
            width2 = blockHeight * 4;
            // Pass 3 places a single side-1 square at unit column 2, row 2. It fills the hole
            // bounded by the two side-2 squares, the bottom strip and the side-3 square.
            for (int g = 0; g < rowVal; g++)
            {
                int cursPosY31 = (blockHeight * 2) + width2 * g;
                for (int h = 0; h < colVal; h++)
                {
                    int cursPosX31 = (blockHeight * 2) + width1 * h;

                    // chaosRand
                    int chaosPosX31 = chRand.Next(chaosOffsetX);
                    int chaosPosY31 = chRand.Next(chaosOffsetY);

                    // cropbitmap
                    if (!isPreview)
                    {
                        int cropPos1 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)blockHeight1 + 10));
                        int cropPos2 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)blockHeight1 + 10));
                        int randomMap = ptRand.Next(1, 5);
                        CroppedBitmap crop1 = _cropBitmap.CropT3006(map1, map2, rect1,
                            cropPos1, cropPos2, randomMap, selectedSourceUseIdx, false, false);
                        crop1.Freeze();
                        img = new()
                        {
                            ImageSource = crop1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180,
                            rot90Cw, rot90Ccw, trRand1, trRand2, false),
                        };
                        img.Freeze();
                    }

                    // draw
                    PqVisual pt1 = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect1.Width,
                        H = rect1.Height,
                    };
                    using (DrawingContext dc1 = pt1.RenderOpen())
                    {
                        rect1.X = cursPosX31;
                        rect1.Y = cursPosY31;
                        if (chaosOffsetX > 1)
                        {
                            rect1.X += chaosPosX31;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect1.Y += chaosPosY31;
                        }
                        GeoRectangle.RoundRect(dc1, rect1, UtilsBrush.ImgBrush(isPreview, brushFill, img), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight,
                            cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pt1);
                    }
                    img = null;
                }
            }

            // height 2
            width1 = blockHeight * 6;
            width2 = blockHeight * 4;
            // Pass 4 places two side-2 squares per cell. For i = 0 the square sits at unit (1, 0);
            // for i = 1 it moves one unit left and two down to (0, 2). With u = 20, k = 0 and j =
            // 0, the origins are (20, 0) and (0, 40).
            for (int i = 0; i < 2; i++)
            {
                int shiftPosition41 = blockHeight * i; // shift left
                int shiftPosition42 = (blockHeight * 2) * i; // shift down
                for (int j = 0; j < rowVal; j++)
                {
                    int cursPosY41 = width2 * j + shiftPosition42;
                    for (int k = 0; k < colVal; k++)
                    {
                        int cursPosX41 = blockHeight + width1 * k - shiftPosition41;

                        // chaosRand
                        int chaosPosX41 = chRand.Next(chaosOffsetX);
                        int chaosPosY41 = chRand.Next(chaosOffsetY);

                        // cropbitmap
                        if (!isPreview)
                        {
                            // The margin uses blockHeight2 because the crop window here is a
                            // side-2 square.
                            int cropPos1 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)blockHeight2 + 10));
                            int cropPos2 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)blockHeight2 + 10));
                            int randomMap = ptRand.Next(1, 5);
                            CroppedBitmap crop1 = _cropBitmap.CropT3006(map1, map2, rect2,
                                cropPos1, cropPos2, randomMap, selectedSourceUseIdx, true, false);
                            crop1.Freeze();
                            img = new()
                            {
                                ImageSource = crop1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180,
                                rot90Cw, rot90Ccw, trRand1, trRand2, false),
                            };
                            img.Freeze();
                        }

                        // draw
                        PqVisual pt1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect2.Width,
                            H = rect2.Height,
                        };
                        using (DrawingContext dc1 = pt1.RenderOpen())
                        {
                            rect2.X = cursPosX41;
                            rect2.Y = cursPosY41;
                            if (chaosOffsetX > 1)
                            {
                                rect2.X += chaosPosX41;
                            }
                            if (chaosOffsetY > 1)
                            {
                                rect2.Y += chaosPosY41;
                            }
                            GeoRectangle.RoundRect(dc1, rect2, UtilsBrush.ImgBrush(isPreview, brushFill, img), strokePen,
                                isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight,
                                cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(pt1);
                        }
                        img = null;
                    }
                }
            }

            // width 3
            width1 = blockHeight * 6;
            width2 = blockHeight * 4;
            // Pass 5 places one side-3 square at unit (3, 0), covering the cell's top-right 3 by 3
            // units; with u = 20 and m = 1, x = 60 + 120 = 180. Together the five passes cover the
            // 6 by 4 cell with no overlap: 4 + 2 + 1 + 8 + 9 = 24 unit squares.
            for (int l = 0; l < rowVal; l++)
            {
                int cursPosY51 = width2 * l;
                for (int m = 0; m < colVal; m++)
                {
                    int cursPosX51 = (blockHeight * 3) + width1 * m;

                    // chaosRand
                    int chaosPosX51 = chRand.Next(chaosOffsetX);
                    int chaosPosY51 = chRand.Next(chaosOffsetY);

                    // cropbitmap
                    if (!isPreview)
                    {
                        // The side-3 margin sets the largest requirement: maps must be at least
                        // blockHeight3 + 20 pixels in both directions for full renders.
                        int cropPos1 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - ((int)blockHeight3 + 10));
                        int cropPos2 = ptRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - ((int)blockHeight3 + 10));
                        int randomMap = ptRand.Next(1, 5);
                        CroppedBitmap crop1 = _cropBitmap.CropT3006(map1, map2, rect3,
                            cropPos1, cropPos2, randomMap, selectedSourceUseIdx, false, true);
                        crop1.Freeze();
                        img = new()
                        {
                            ImageSource = crop1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180,
                            rot90Cw, rot90Ccw, trRand1, trRand2, false),
                        };
                        img.Freeze();
                    }

                    // draw
                    PqVisual pt1 = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect3.Width,
                        H = rect3.Height,
                    };
                    using (DrawingContext dc1 = pt1.RenderOpen())
                    {
                        rect3.X = cursPosX51;
                        rect3.Y = cursPosY51;
                        if (chaosOffsetX > 1)
                        {
                            rect3.X += chaosPosX51;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect3.Y += chaosPosY51;
                        }
                        GeoRectangle.RoundRect(dc1, rect3, UtilsBrush.ImgBrush(isPreview, brushFill, img), strokePen,
                            isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight,
                            cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pt1);
                    }
                    // The image brush is cleared here too, so the next side-3 square starts
                    // without one.
                    img = null;
                }
            }
        }
    }
}
