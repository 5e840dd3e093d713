/*
 * Draws a parquet pattern of chevron-ended strips onto a canvas. The canvas is cleared first. Six
 * layers are then laid down in a fixed order: three of vertical strips sized gridW by gridH, and
 * three of horizontal strips with those sizes swapped. Each layer repeats a diagonal staircase of
 * strips, stepped gridH along both axes, over a rowVal by colVal grid of cells whose pitch is
 * 2·(gridW − gridH). For a final render each strip gets its own frozen image brush, cut at a
 * random spot from the source maps; in preview no image is cut. The two "left" layers also draw a
 * wrapped copy of each strip one full pattern width or height away.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Parquet
{
    /// <summary>
    /// Static, and its only state is the crop helper field, so every call shares that one field.
    /// </summary>
    public static class GenP3003
    {
        /// <summary>
        /// Assigned a new helper at the start of each non-preview call and read only on non-preview
        /// paths. Preview calls neither set nor read it, so it stays null until a final render has
        /// run.
        /// </summary>
        private static ICropBitmapP3000 _cropBitmap;

        // ── GenerateP3003 ──
        public static void GenerateP3003(
            Visual thisVis, VisualsCanvas drawCanvas, bool isPreview,
            double blockW1, double blockH1, double gapX1, double gapY1,
            int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
            BitmapImage map1, BitmapImage map2,
            int interiorElRatio, int boardW
        )
        {
            // Clears earlier output so each call redraws the whole pattern instead of adding to
            // it.
            if (drawCanvas.ContainVisuals())
                drawCanvas.RemoveAllVisuals();

            // Block sizes are truncated to whole units, and all positions below are integer
            // arithmetic on them; for example blockW1 = 100.7 gives gridW = 100.
            int gridW = (int)blockW1;
            int gridH = (int)blockH1;
            // The pattern generator picks each strip's crop position and the extra value passed to
            // the crop. The two transform generators feed the random flips, rotations and scaling.
            var rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var rndScale = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Seeded from the same transformSeed and auto flag as the scale generator.
            var rndRotate = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            if (!isPreview)
                _cropBitmap = new CropBitmapP3000();

            ImageBrush imgBrush = null;
            Brush fillBrush = UtilsBrush.FillBrush(fillCol!);
            Pen pen = UtilsPen.StrokePen(thisVis, strokeCol!, strokeValue, isPreview);
            double gridWD = gridW;
            double gridHD = gridH;
            // These four rects are reused: each strip moves a rect's X and Y before drawing it
            // instead of allocating a new one. originRect and rightRect are vertical strips;
            // lowerRect and downRect are horizontal, with width and height swapped.
            Rect originRect = new(0, 0, gridWD, gridHD);  // verticales
            Rect rightRect = new(0, 0, gridWD, gridHD);  // verticales desplazados
            Rect lowerRect = new(0, 0, gridHD, gridWD);  // horizontales invertido
            Rect downRect = new(0, 0, gridHD, gridWD);
            // gridW + lowRight equals the cell pitch 2·(gridW − gridH), so offRight is the full
            // pattern width and lowRows the full height. Example: gridW 100, gridH 20, colVal 3
            // and rowVal 2 give lowRight 60, offRight 480 and lowRows 320.
            int lowRight = gridW - gridH * 2;
            int offRight = (gridW + lowRight) * colVal;
            int lowRows = (gridW + lowRight) * rowVal;
            int rectX;     // verticales
            int downX;     // horizontales
            int downY;

            // LAYER UPPER
            // Upper Interior Verticals
            for (int i = 0; i <= interiorElRatio; i++)
            {
                // Index i moves each strip gridH down and gridH right, forming a diagonal of
                // interiorElRatio + 1 strips per cell. With gridH 20 and i = 2, rectX is 40.
                rectX = gridH * i;
                for (int r = 0; r < rowVal; r++)
                {
                    // The cell pitch is 2·(gridW − gridH) on both axes. With gridW 100, gridH 20
                    // and r = 1, rectTop is 160 + rectX.
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    for (int c = 0; c < colVal; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            // The source offset keeps a 10-unit margin plus room for a strip of
                            // width gridW. The wider map must therefore be at least gridW + 20
                            // pixels wide, and the taller one gridH + 20 high; otherwise the
                            // minimum exceeds the maximum and Random.Next throws.
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            // Yields 1 to 4, because the upper bound is exclusive. Each strip
                            // draws x, y, then this value, so adding or reordering draws anywhere
                            // shifts the crop of every later strip.
                            int rand = rndPattern.Next(1, 5);
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx);
                            // Freezing makes the bitmap, and below the brush, read-only once
                            // built, so they cannot be changed after they are handed to the
                            // drawing.
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate
                            )
                            };
                            imgBrush.Freeze();
                        }

                        // Each strip is a separate visual with a fresh Guid. W and H record only
                        // the rect size, not its position.
                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = originRect.Width,
                            H = originRect.Height
                        };
                        // The drawing context is closed when the using block ends, which ends this
                        // strip's drawing.
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            // The position is set here because originRect is shared by every strip
                            // of the layer and still holds the previous strip's position.
                            originRect.X = rectLeft;
                            originRect.Y = rectTop;
                            // The true flag is used for vertical strips and false for horizontal
                            // ones. gapX1 is the only gap value passed to the chevron drawing.
                            ChevRectangle.ChevronRect(
                                dc,
                                originRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen, isPreview, joinCorners, true, gapX1);
                            drawCanvas.AddVisual(pqvOut);
                        }
                        // Drops the brush so that no strip carries over the previous strip's
                        // brush.
                        imgBrush = null;
                    }
                }
            }
        

            // LAYER UPPER INT / RIGHT
            downX = gridH * (interiorElRatio + 1);
            // The right interior layer starts one step past the last strip of the first staircase.
            // With interiorElRatio 3 and gridH 20, both offsets are 80.
            downY = gridH * (interiorElRatio + 1);

            // Upper Interior Right
            for (int i = 0; i < interiorElRatio - 1; i++)
            {
                // This layer and the left one each draw interiorElRatio − 1 strips per cell, so a
                // ratio of 1 or less draws nothing in them.
                rectX = gridH * i;
                for (int r = 0; r < rowVal; r++)
                {
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    // The last column is left out, so colVal 1 draws nothing in this layer.
                    for (int c = 0; c < colVal - 1; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            int rand = rndPattern.Next(1, 5);
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx);
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate
                            )
                            };
                            imgBrush.Freeze();
                        }

                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = originRect.Width,
                            H = originRect.Height
                        };
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            // Moves the whole staircase diagonally by the same amount on both
                            // axes.
                            originRect.X = (downX) + rectLeft;
                            originRect.Y = downY + rectTop;
                            ChevRectangle.ChevronRect(
                                dc, originRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen, isPreview, joinCorners, true, gapX1);
                            drawCanvas.AddVisual(pqvOut);
                        }
                        imgBrush = null;
                    }
                }
            }


            // LAYER UPPER INT / LEFT
            downX = gridH * (interiorElRatio - 1);
            // The left layer's offset is one step less than the first staircase's strip count
            // times gridH. With ratio 3 and gridH 20 it is 40, subtracted on X below.
            downY = gridH * (interiorElRatio - 1);
            // Upper Interior Left
            for (int i = 0; i < interiorElRatio - 1; i++)
            {
                rectX = gridH * i;
                for (int r = 0; r < rowVal; r++)
                {
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    for (int c = 0; c < colVal - 1; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            int rand = rndPattern.Next(1, 5);
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx);
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate
                            )
                            };
                            imgBrush.Freeze();
                        }

                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = originRect.Width,
                            H = originRect.Height
                        };
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            // The primary copy sits downX left of the cell, so it can start at a
                            // negative X.
                            originRect.X = - (downX) + rectLeft;
                            originRect.Y = downY + rectTop;
                            // The wrapped copy is the same strip moved right by the full pattern
                            // width, covering the part that fell off the left edge. With the
                            // example numbers its X is 480 − 40 + rectLeft.
                            rightRect.X = (offRight - downX) + rectLeft;
                            rightRect.Y = downY + rectTop;
                            // Both copies go into the same visual with the same brush, so they
                            // show identical image content.
                            ChevRectangle.ChevronRect(
                                dc, originRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen, isPreview, joinCorners, true, gapX1);
                            ChevRectangle.ChevronRect(
                                dc, rightRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen, isPreview, joinCorners, true, gapX1);
                            drawCanvas.AddVisual(pqvOut);
                        }
                        imgBrush = null;
                    }
                }
            }


            
            // Lower Top Interior Horizontals
            for (int i = 0; i <= interiorElRatio; i++)
            {
                // The horizontal layers repeat the vertical ones using lowerRect, which is gridH
                // wide and gridW tall.
                rectX = gridH * i;
                for (int r = 0; r < rowVal; r++)
                {
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    for (int c = 0; c < colVal; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            int rand = rndPattern.Next(1, 5);
                            // The trailing true marks a horizontal strip for the crop helper; the
                            // transform call below takes the same flag.
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx, true);
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate, true  // 🔵 horizontals
                            )
                            };
                            imgBrush.Freeze();
                        }

                        // W and H come from lowerRect, so horizontal visuals record the swapped
                        // size.
                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = lowerRect.Width,
                            H = lowerRect.Height
                        };
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            lowerRect.X = rectLeft;
                            lowerRect.Y = rectTop;
                            // false selects the horizontal form of the chevron drawing.
                            ChevRectangle.ChevronRect(
                                dc,
                                lowerRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen, isPreview, joinCorners, false, gapX1);
                            drawCanvas.AddVisual(pqvOut);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Lower Bottom / Right Interior Horizontals
            downX = gridH * (interiorElRatio + 1);
            // Same diagonal offset as the right vertical layer: gridH·(interiorElRatio + 1) on
            // both axes.
            downY = gridH * (interiorElRatio + 1);
            // Draws interiorElRatio − 1 strips per cell, so a ratio of 1 or less draws none.
            for (int i = 0; i < interiorElRatio - 1; i++)
            {
                rectX = gridH * i;
                // Here the last row is left out instead of the last column, so rowVal 1 draws
                // nothing in this layer.
                for (int r = 0; r < rowVal - 1; r++)
                {
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    for (int c = 0; c < colVal; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            int rand = rndPattern.Next(1, 5);
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx, true);
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate, true  // 🔵 horizontals
                            )
                            };
                            imgBrush.Freeze();
                        }

                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = lowerRect.Width,
                            H = lowerRect.Height
                        };
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            // Moves the staircase diagonally, as in the right vertical layer.
                            lowerRect.X = downX + rectLeft;
                            lowerRect.Y = downY + rectTop;
                            ChevRectangle.ChevronRect(
                                dc,
                                lowerRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen,
                                isPreview, joinCorners, false, gapX1);
                            drawCanvas.AddVisual(pqvOut);
                        }
                        imgBrush = null;
                    }
                }
            }
            // Lower Top / Left Interior Horizontals
            downX = gridH * (interiorElRatio - 1);
            // One step less than the first staircase, as in the left vertical layer; this time it
            // is subtracted on Y.
            downY = gridH * (interiorElRatio - 1);
            for (int i = 0; i < interiorElRatio-1; i++)
            {
                rectX = gridH * i;
                // The last row is left out, as in the previous horizontal layer.
                for (int r = 0; r < rowVal - 1; r++)
                {
                    int rectTop = (gridW - gridH) * 2 * r + rectX;
                    for (int c = 0; c < colVal; c++)
                    {
                        int rectLeft = (gridW - gridH) * 2 * c + rectX;
                        PqVisual pqvOut;
                        if (!isPreview)
                        {
                            int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gridW + 10));
                            int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gridH + 10));
                            int rand = rndPattern.Next(1, 5);
                            var cropBitmap = _cropBitmap.CropP3001(map1, map2, originRect, x, y, rand, selectedSourceUseIdx, true);
                            cropBitmap.Freeze();
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform =
                            UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                rndScale, rndRotate, true  // 🔵 horizontals
                            )
                            };
                            imgBrush.Freeze();
                        }

                        pqvOut = new()
                        {
                            Id = Guid.NewGuid(),
                            W = lowerRect.Width,
                            H = lowerRect.Height
                        };
                        using (DrawingContext dc = pqvOut.RenderOpen())
                        {
                            // The primary copy moves up by downY and can start above the origin,
                            // while X moves right by downX.
                            lowerRect.X = downX + rectLeft;
                            lowerRect.Y = -downY + rectTop;
                            // The wrapped copy is moved down by the full pattern height. With
                            // rowVal 2 and downY 40 its Y is 320 − 40 + rectTop.
                            downRect.X = downX + rectLeft;
                            downRect.Y = (lowRows - downY) + rectTop;
                            // Both copies are drawn into one visual with the same brush.
                            ChevRectangle.ChevronRect(
                                dc,
                                lowerRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen,
                                isPreview, joinCorners, false, gapX1);
                            ChevRectangle.ChevronRect(
                                dc,
                                downRect,
                                UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                pen,
                                isPreview, joinCorners, false, gapX1);
                            // Removing this visual removes both the primary and the wrapped copy
                            // together.
                            drawCanvas.AddVisual(pqvOut);
                        }
                        // Drops the brush so that no strip carries over the previous strip's
                        // brush.
                        imgBrush = null;
                    }
                }
            }
        }
    }
}
