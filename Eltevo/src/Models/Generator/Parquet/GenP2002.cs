/*
 * Builds a parquet layout by clearing a VisualsCanvas and adding one PqVisual per board, each
 * drawn as a rounded rectangle through GeoRectangle.RoundRect. A first pass repeats four loops
 * once per interior strip, putting long horizontal and vertical boards into alternating cells
 * spaced two blockW apart. A second pass lays filler boards on a grid with a spacing of one
 * blockW. Outside preview each board gets a texture cropped from map1 or map2 through the shared
 * _cropBitmap, wrapped in a randomly transformed, frozen ImageBrush. Four Random instances drive
 * crop positions, transforms and position jitter, and every loop draws from them in a fixed order,
 * so reordering the loops changes the output for the same seeds.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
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
    /// Generator for Parquet P2002 tile pattern.
    /// Creates interlocking parquet pattern.
    /// </summary>
    internal static class GenP2002
    {
        /// <summary>
        /// Replaced at the start of each non-preview call and read only inside the non-preview
        /// branches, so a preview run never touches it, and it stays null until the first final
        /// render.
        /// </summary>
        private static ICropBitmapP2000 _cropBitmap;

        /// <summary>
        /// Draws the whole pattern in one call. blockW sets the spacing of the grid and blockH the
        /// thickness of every board, gapX1 is taken off every board size, and interiorEl is the
        /// number of parallel strips drawn in each cell; colVal and rowVal become the board counts
        /// through the arithmetic below.
        /// </summary>
        public static void GenerateP2002(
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
            BitmapImage map2,
            int interiorEl)
        {
            // Clearing first makes each call replace the previous pattern instead of stacking a
            // new one on top; the check only skips the removal when the canvas already holds no
            // visuals.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The double sizes are truncated toward zero, so a blockW1 of 99.9 becomes 99 and
            // every position computed below is a whole-pixel integer.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            // gapw is subtracted from board lengths and thicknesses but never from positions, so
            // each strip ends gapw short of where the next strip starts.
            int gapw = (int)gapX1;

            // randomLine picks texture crop positions and is drawn only outside preview.
            // randomChaos is a separate generator drawn for every board in both modes, so chaos
            // offsets for a given seed match between preview and final render.
            Random randomLine = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Both rotation generators come from the same transformSeed and auto flag, and they
            // are passed together to TransformRandom once per textured board.
            Random randomRotateMasterX = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random randomRotateMasterY = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random randomChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);
            
            // Integer division halves the requested counts because each first-pass loop steps two
            // blockW per index; rowVal 5 and rowVal 4 both give 2 here.
            int rowVal1 = rowVal / 2;
            int colVal1 = colVal / 2;

            // The crop helper is only needed for textures, so preview calls neither create nor use
            // it.
            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP2000();
            }

            // Stays null in preview; in a final render each board assigns a fresh frozen brush,
            // and every loop resets the variable to null after the board is drawn.
            ImageBrush tmpImgBr = null;
            // The fill brush and the stroke pen are built once and shared by every board in all
            // eight loops.
            Brush fillBrush = UtilsBrush.FillBrush(fillCol);
            Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // horzRectH holds the long side: interiorEl strips of blockH minus the gap. With
            // blockH 20, interiorEl 4 and gapX1 2 it is 78, and horzRectW, the thickness, is 18.
            double horzRectH = (double)blockH * interiorEl - gapw;
            double horzRectW = (double)blockH - gapw;
            // horzRect lies flat (78 by 18 in the example), and vertRect is the same rectangle
            // standing upright (18 by 78). Rect is a struct, so the loops set X and Y on these
            // locals before each draw instead of making new rects.
            Rect horzRect = new Rect(0, 0, horzRectH, horzRectW);
            Rect vertRect = new Rect(0, 0, horzRectW, horzRectH);

            // After the increment each first-pass loop runs rowVal/2 + 1 rows and colVal/2 + 1
            // columns, so rowVal 5 gives 3 rows per loop, at a = 0, 1 and 2.
            rowVal1++;
            colVal1++;

            // Each pass of i adds one more parallel strip. Horizontal boards move down by blockH
            // through rowLine1, and vertical boards move right by the same amount, so interiorEl
            // strips fill a square of side blockH * interiorEl in each cell.
            for (int i = 0; i < interiorEl; i++)
            {
                int rowLine1 = blockH * i;

                // Loop 1: Horizontal pattern 1
                for (int a = 0; a < rowVal1; a++)
                {
                    // Cells step by two blockW, so loop 1 fills every other cell along both axes,
                    // starting at blockH. With blockW 100 and blockH 20, a = 1, b = 0 and i = 2
                    // put the board at x 20, y 20 + 200 + 40 = 260.
                    int rowLine = blockH + blockW * 2 * a + rowLine1;
                    for (int b = 0; b < colVal1; b++)
                    {
                        int colLine = blockH + blockW * 2 * b;
                        // Chaos values are drawn for every board even when the offset is not
                        // applied. This keeps randomChaos in step however the offsets are set.
                        // Random.Next(0) and Next(1) return 0, and a negative bound throws.
                        int chaosX = randomChaos.Next(chaosOffsetX);
                        int chaosY = randomChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Each board draws cropX, cropY and mapPick from randomLine in this
                            // order. Random.Next(min, max) throws when max is below min, so
                            // MaxMapPixelWidth must return at least blockW + 20; the result then
                            // lies from 10 up to, but not including, that width minus blockW + 10.
                            int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            // The vertical range subtracts blockH instead of blockW, so
                            // MaxMapPixelHeight must return at least blockH + 20 or this call
                            // throws.
                            int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            // Next(1, 5) yields a value from 1 to 4 inclusive, which goes straight
                            // to CropP2002.
                            int mapPick = randomLine.Next(1, 5);

                            // Loop 1 passes 1 and 1 as the last two arguments, and loops 2, 3 and
                            // 4 pass 1 with 2, 3 and 4. The filler loops pass two nulls followed
                            // by the board's column and row indices.
                            CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect, cropX, cropY,
                                                                             mapPick, selectedSourceUseIdx, 1, 1);
                            // Freezing makes the bitmap read-only, so WPF can skip change tracking
                            // on it once the brush uses it.
                            croppedBmp.Freeze();

                            // TileMode.None draws the crop once. The RelativeTransform applies the
                            // flip or rotation that TransformRandom picks from the enabled flags
                            // and the two rotation generators.
                            tmpImgBr = new ImageBrush
                            {
                                ImageSource = croppedBmp,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                   randomRotateMasterX, randomRotateMasterY)
                            };
                            // Frozen like its bitmap, so the brush is read-only before it reaches
                            // the drawing call, and each board gets a brush of its own.
                            tmpImgBr.Freeze();
                        }

                        // Each board is its own visual with a new Guid. W and H record the board
                        // size, which stays fixed while the loops only move X and Y.
                        PqVisual boardVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = horzRect.Width,
                            H = horzRect.Height
                        };

                        // Disposing the DrawingContext at the end of the using block closes the
                        // visual's content, so all drawing for the board must happen inside the
                        // block.
                        using (DrawingContext dc = boardVisual.RenderOpen())
                        {
                            // X and Y are assigned again before the jitter is added, so offsets
                            // from the previous board never pile up in the reused rect.
                            horzRect.X = colLine;
                            horzRect.Y = rowLine;
                            // Jitter only moves boards right and down, by 0 to chaosOffsetX - 1;
                            // at 1 or less the value is still drawn but not applied.
                            if (chaosOffsetX > 1) horzRect.X += chaosX;
                            if (chaosOffsetY > 1) horzRect.Y += chaosY;

                            // ImgBrush receives fillBrush together with this board's image brush,
                            // which is null in preview. The corner flags and the four corner types
                            // reach every board in every loop unchanged.
                            GeoRectangle.RoundRect(dc, horzRect, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                                  isPreview, cornerRadius, lockCorners, joinCorners,
                                                  cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(boardVisual);
                        }
                        // Reset after each board, so no brush outlives the board it was cropped
                        // for.
                        tmpImgBr = null;
                    }
                }

                // Loop 2: Horizontal pattern 2
                for (int a = 0; a < rowVal1; a++)
                {
                    // Loop 2 shifts both axes by blockW and fills the diagonal neighbours of loop
                    // 1's cells with horizontal boards; with blockW 100 and blockH 20, its first
                    // board sits at x 120, y 120.
                    int rowLine = blockH + blockW * 2 * a + rowLine1 + blockW;
                    for (int b = 0; b < colVal1; b++)
                    {
                        int colLine = blockH + blockW * 2 * b + blockW;
                        int chaosX = randomChaos.Next(chaosOffsetX);
                        int chaosY = randomChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = randomLine.Next(1, 5);

                            CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect, cropX, cropY,
                                                                             mapPick, selectedSourceUseIdx, 1, 2);
                            croppedBmp.Freeze();

                            tmpImgBr = new ImageBrush
                            {
                                ImageSource = croppedBmp,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                   randomRotateMasterX, randomRotateMasterY)
                            };
                            tmpImgBr.Freeze();
                        }

                        PqVisual boardVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = horzRect.Width,
                            H = horzRect.Height
                        };

                        using (DrawingContext dc = boardVisual.RenderOpen())
                        {
                            horzRect.X = colLine;
                            horzRect.Y = rowLine;
                            if (chaosOffsetX > 1) horzRect.X += chaosX;
                            if (chaosOffsetY > 1) horzRect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, horzRect, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                                  isPreview, cornerRadius, lockCorners, joinCorners,
                                                  cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(boardVisual);
                        }
                        tmpImgBr = null;
                    }
                }

                // Loop 3: Vertical pattern 1
                for (int a = 0; a < rowVal1; a++)
                {
                    // Vertical boards add rowLine1 to x instead of y, so successive strips step
                    // right by blockH. Loop 3 takes the cells shifted blockW to the right, with
                    // its first board at x 120, y 20 in the example.
                    int rowLine = blockH + blockW * 2 * a;
                    for (int b = 0; b < colVal1; b++)
                    {
                        int colLine = blockH + blockW * 2 * b + blockW + rowLine1;
                        int chaosX = randomChaos.Next(chaosOffsetX);
                        int chaosY = randomChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = randomLine.Next(1, 5);

                            CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect, cropX, cropY,
                                                                             mapPick, selectedSourceUseIdx, 1, 3);
                            croppedBmp.Freeze();

                            // The vertical loops, 3, 4, 7 and 8, pass an extra true to
                            // TransformRandom, and the flat-board loops leave it out.
                            tmpImgBr = new ImageBrush
                            {
                                ImageSource = croppedBmp,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                   randomRotateMasterX, randomRotateMasterY, true)
                            };
                            tmpImgBr.Freeze();
                        }

                        // W and H come from vertRect, so a vertical board records the upright
                        // size, 18 by 78 in the example.
                        PqVisual boardVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = vertRect.Width,
                            H = vertRect.Height
                        };

                        using (DrawingContext dc = boardVisual.RenderOpen())
                        {
                            vertRect.X = colLine;
                            vertRect.Y = rowLine;
                            if (chaosOffsetX > 1) vertRect.X += chaosX;
                            if (chaosOffsetY > 1) vertRect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, vertRect, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                                  isPreview, cornerRadius, lockCorners, joinCorners,
                                                  cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(boardVisual);
                        }
                        tmpImgBr = null;
                    }
                }

                // Loop 4: Vertical pattern 2
                for (int a = 0; a < rowVal1; a++)
                {
                    // Loop 4 takes the cells shifted blockW down, which completes the
                    // checkerboard: loops 1 and 2 fill the diagonal cells with horizontal boards,
                    // and loops 3 and 4 fill the off-diagonal cells with vertical ones. Its first
                    // board in the example is at x 20, y 120.
                    int rowLine = blockH + blockW * 2 * a + blockW;
                    for (int b = 0; b < colVal1; b++)
                    {
                        int colLine = blockH + blockW * 2 * b + rowLine1;
                        int chaosX = randomChaos.Next(chaosOffsetX);
                        int chaosY = randomChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = randomLine.Next(1, 5);

                            CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect, cropX, cropY,
                                                                             mapPick, selectedSourceUseIdx, 1, 4);
                            croppedBmp.Freeze();

                            tmpImgBr = new ImageBrush
                            {
                                ImageSource = croppedBmp,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                   randomRotateMasterX, randomRotateMasterY, true)
                            };
                            tmpImgBr.Freeze();
                        }

                        PqVisual boardVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = vertRect.Width,
                            H = vertRect.Height
                        };

                        using (DrawingContext dc = boardVisual.RenderOpen())
                        {
                            vertRect.X = colLine;
                            vertRect.Y = rowLine;
                            if (chaosOffsetX > 1) vertRect.X += chaosX;
                            if (chaosOffsetY > 1) vertRect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, vertRect, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                                  isPreview, cornerRadius, lockCorners, joinCorners,
                                                  cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(boardVisual);
                        }
                        tmpImgBr = null;
                    }
                }
            }

            // Expand counts after first pass
            rowVal1 *= 2;
            colVal1 *= 2;
            // Doubling and subtracting one gives 2 * (rowVal / 2) + 1 filler rows, so rowVal 5
            // stays 5 while rowVal 4 becomes 5, and the count is odd for any non-negative input.
            rowVal1--;
            colVal1--;

            // Fillers keep the blockH - gapw thickness, but their length is what is left of blockW
            // after one blockH and the gap: 100 - 20 - 2 = 78 in the example. This matches the
            // interior strips there because blockW equals blockH * (interiorEl + 1).
            double vertRectH = (double)blockH - gapw;
            // The Rect constructor throws on a negative size, so blockW must be at least blockH +
            // gapw.
            double vertRectW1 = (double)blockW - blockH - gapw;
            // vertRect1 stands upright (thickness wide, length tall), and horzRect1 is the same
            // rectangle lying flat.
            Rect vertRect1 = new Rect(0, 0, vertRectH, vertRectW1);
            Rect horzRect1 = new Rect(0, 0, vertRectW1, vertRectH);

            // Loop 5: Horizontal filler 1
            for (int a = 0; a < rowVal1; a++)
            {
                // Filler loops step by one blockW and start at 0, not at blockH. Loop 5 puts a
                // flat board at the top-left corner of each grid cell, at x 100, y 200 for b = 1,
                // a = 2.
                int rowLine = blockW * a;
                for (int b = 0; b < colVal1; b++)
                {
                    int colLine = blockW * b;
                    // The filler loops keep drawing from the same randomChaos stream after the
                    // first pass, so a change to interiorEl shifts the jitter that every filler
                    // receives.
                    int chaosX = randomChaos.Next(chaosOffsetX);
                    int chaosY = randomChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = randomLine.Next(1, 5);

                        // In place of a loop constant, the filler crops receive null for those two
                        // arguments, followed by the board's column b and row a.
                        CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect1, cropX, cropY, mapPick, 
                                                                         selectedSourceUseIdx, null, null, b, a);
                        croppedBmp.Freeze();

                        tmpImgBr = new ImageBrush
                        {
                            ImageSource = croppedBmp,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                randomRotateMasterX, randomRotateMasterY)
                        };
                        tmpImgBr.Freeze();
                    }

                    PqVisual boardVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = horzRect1.Width,
                        H = horzRect1.Height
                    };

                    using (DrawingContext dc = boardVisual.RenderOpen())
                    {
                        horzRect1.X = colLine;
                        horzRect1.Y = rowLine;
                        if (chaosOffsetX > 1) horzRect1.X += chaosX;
                        if (chaosOffsetY > 1) horzRect1.Y += chaosY;

                        GeoRectangle.RoundRect(dc, horzRect1, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                              isPreview, cornerRadius, lockCorners, joinCorners,
                                              cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(boardVisual);
                    }
                    tmpImgBr = null;
                }
            }

            // maxKnt is the far edge of the interior strips measured from a cell origin: a blockH
            // margin plus interiorEl strips. With blockH 20 and interiorEl 4 it is 100.
            int maxKnt = blockH * interiorEl + blockH;

            // Loop 6: Horizontal filler 2
            for (int a = 0; a < rowVal1; a++)
            {
                // Loop 6 puts flat boards maxKnt below each cell origin, shifted right by blockH;
                // in the example, a = 0 and b = 0 give x 20, y 100.
                int rowLine = blockW * a + maxKnt;
                for (int b = 0; b < colVal1; b++)
                {
                    int colLine = blockW * b + blockH;
                    int chaosX = randomChaos.Next(chaosOffsetX);
                    int chaosY = randomChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = randomLine.Next(1, 5);

                        CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect1, cropX, cropY, mapPick, 
                                                                         selectedSourceUseIdx, null, null, b, a);
                        croppedBmp.Freeze();

                        tmpImgBr = new ImageBrush
                        {
                            ImageSource = croppedBmp,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                randomRotateMasterX, randomRotateMasterY)
                        };
                        tmpImgBr.Freeze();
                    }

                    PqVisual boardVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = horzRect1.Width,
                        H = horzRect1.Height
                    };

                    using (DrawingContext dc = boardVisual.RenderOpen())
                    {
                        horzRect1.X = colLine;
                        horzRect1.Y = rowLine;
                        if (chaosOffsetX > 1) horzRect1.X += chaosX;
                        if (chaosOffsetY > 1) horzRect1.Y += chaosY;

                        GeoRectangle.RoundRect(dc, horzRect1, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                              isPreview, cornerRadius, lockCorners, joinCorners,
                                              cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(boardVisual);
                    }
                    tmpImgBr = null;
                }
            }

            // Loop 7: Vertical filler 1
            for (int a = 0; a < rowVal1; a++)
            {
                // Loop 7 puts upright boards on each cell's left edge, starting blockH down; a = 0
                // and b = 0 give x 0, y 20.
                int rowLine = blockW * a + blockH;
                for (int b = 0; b < colVal1; b++)
                {
                    int colLine = blockW * b;
                    int chaosX = randomChaos.Next(chaosOffsetX);
                    int chaosY = randomChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = randomLine.Next(1, 5);

                        CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect1, cropX, cropY, mapPick, 
                                                                         selectedSourceUseIdx, null, null, b, a);
                        croppedBmp.Freeze();

                        tmpImgBr = new ImageBrush
                        {
                            ImageSource = croppedBmp,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                randomRotateMasterX, randomRotateMasterY, true)
                        };
                        tmpImgBr.Freeze();
                    }

                    // W and H now come from vertRect1, so upright fillers record 18 by 78 in the
                    // example.
                    PqVisual boardVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = vertRect1.Width,
                        H = vertRect1.Height
                    };

                    using (DrawingContext dc = boardVisual.RenderOpen())
                    {
                        vertRect1.X = colLine;
                        vertRect1.Y = rowLine;
                        if (chaosOffsetX > 1) vertRect1.X += chaosX;
                        if (chaosOffsetY > 1) vertRect1.Y += chaosY;

                        GeoRectangle.RoundRect(dc, vertRect1, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                              isPreview, cornerRadius, lockCorners, joinCorners,
                                              cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(boardVisual);
                    }
                    tmpImgBr = null;
                }
            }

            // Loop 8: Vertical filler 2
            for (int a = 0; a < rowVal1; a++)
            {
                int rowLine = blockW * a;
                for (int b = 0; b < colVal1; b++)
                {
                    // Loop 8 puts upright boards maxKnt right of each cell origin with no vertical
                    // shift, giving x 100, y 0 for a = 0, b = 0. In the example, loops 5 to 8 then
                    // place one board along each side of the interior square that runs from 20 to
                    // 100.
                    int colLine = blockW * b + maxKnt;
                    int chaosX = randomChaos.Next(chaosOffsetX);
                    int chaosY = randomChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // randomLine keeps advancing through all eight loops, so the textures in
                        // loop 8 depend on how many boards every earlier loop drew.
                        int cropX = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropY = randomLine.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = randomLine.Next(1, 5);

                        CroppedBitmap croppedBmp = _cropBitmap.CropP2002(map1, map2, horzRect1, cropX, cropY, mapPick, 
                                                                         selectedSourceUseIdx, null, null, b, a);
                        croppedBmp.Freeze();

                        tmpImgBr = new ImageBrush
                        {
                            ImageSource = croppedBmp,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                                                                randomRotateMasterX, randomRotateMasterY, true)
                        };
                        tmpImgBr.Freeze();
                    }

                    PqVisual boardVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = vertRect1.Width,
                        H = vertRect1.Height
                    };

                    using (DrawingContext dc = boardVisual.RenderOpen())
                    {
                        vertRect1.X = colLine;
                        vertRect1.Y = rowLine;
                        if (chaosOffsetX > 1) vertRect1.X += chaosX;
                        if (chaosOffsetY > 1) vertRect1.Y += chaosY;

                        GeoRectangle.RoundRect(dc, vertRect1, UtilsBrush.ImgBrush(isPreview, fillBrush, tmpImgBr), strokePen,
                                              isPreview, cornerRadius, lockCorners, joinCorners,
                                              cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        // A call adds 4 * interiorEl * (rowVal/2 + 1) * (colVal/2 + 1) interior
                        // boards plus 4 * rowVal1 * colVal1 fillers. With rowVal 5, colVal 5 and
                        // interiorEl 4 that is 144 + 100 = 244 visuals.
                        drawCanvas.AddVisual(boardVisual);
                    }
                    tmpImgBr = null;
                }
            }
        }
    }
}
