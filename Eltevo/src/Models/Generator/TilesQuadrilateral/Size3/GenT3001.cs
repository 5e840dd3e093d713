/*
 * Clears a visuals canvas and fills it with a repeating block pattern of rounded rectangles, built
 * in five passes: square tiles in the inner rows, pairs of square end tiles at the top and bottom
 * edges, side pieces, and two more passes of block-height squares set beside those. Each grid
 * position becomes one PqVisual, drawn through GeoRectangle.RoundRect and added to the canvas.
 * Outside preview mode each visual gets its own frozen ImageBrush, cut from the source maps by the
 * shared crop helper, with crop corner, map pick and transform drawn from seeded generators.
 * Column and row spacing both come from the block height, while the two row shifts move separate
 * groups of pieces vertically.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3
{
    public static class GenT3001
    {

        /// <summary>
        /// Crop helper held by the class. A new instance is created at the start of every
        /// non-preview call, and it is used only in non-preview branches, so preview calls never
        /// touch it.
        /// </summary>
        private static ICropBitmapT3000 _cropBitmap;

        /// <summary>
        /// For rowVal of at least 1 the passes add colVal × (rowVal − 1) inner squares, colVal edge
        /// pairs, 2 × rowVal × colVal side pieces, 2 × colVal offset edge pairs and 2 × colVal ×
        /// (rowVal − 1) offset squares. That totals 5 × colVal × rowVal visuals, for example 60 for
        /// 4 columns and 3 rows.
        /// </summary>
        public static void GenerateT3001(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
            double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
            int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx,
            int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2)
        {
            // Clearing first keeps a repeated call from stacking a new pattern on top of the old
            // one.
            if (drawCanvas.ContainVisuals()) { drawCanvas.RemoveAllVisuals(); }

            // The casts truncate toward zero, so a block width of 40.7 becomes 40 and every
            // position below is a whole pixel.
            int blockWInt = (int)blockW1;
            int blockHInt = (int)blockH1;
            int gapXInt = (int)gapX1;

            // Seeds
            System.Random rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Both transform generators get the same seed and auto flag, and both are passed to
            // every TransformRandom call.
            System.Random rndTrsfTopSideHor = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            System.Random rndTrsfSideSideVert = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // rndChaos is drawn twice per visual in every pass whether or not isPreview is set, so
            // the run of chaos offsets does not depend on preview mode. rndPattern is drawn only
            // outside preview.
            System.Random rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                _cropBitmap = new CropBitmapT3000();
            }

            ImageBrush brushBitmap = null;
            Brush brushFill = UtilsBrush.FillBrush(fillCol);
            // Built once and shared by every rectangle drawn in this call.
            Pen brushStroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // The horizontal gap is taken off both the width and the height. With a 40 × 30 block
            // and a gap of 4, the tiles are 36 wide and 26 high.
            double w_Rect = blockWInt - gapXInt;
            double h_Rect = blockHInt - gapXInt;

            // recWH1 and recWH2 are w_Rect squares, recH is h_Rect wide and w_Rect tall, recW and
            // recH2 are h_Rect squares, and recLine is w_Rect wide and h_Rect tall. Rect is a
            // struct, so each pass moves its local rectangle by setting X and Y before drawing.
            Rect recWH1 = new Rect(0, 0, w_Rect, w_Rect);
            Rect recWH2 = new Rect(0, 0, w_Rect, w_Rect);
            Rect recH = new Rect(0, 0, h_Rect, w_Rect);
            Rect recW = new Rect(0, 0, h_Rect, h_Rect);
            Rect recH2 = new Rect(0, 0, h_Rect, h_Rect);
            Rect recLine = new Rect(0, 0, w_Rect, h_Rect);

            int colPitch, rowPitch;

            // Both pitches follow the block height: a block height of 30 gives columns 150 apart
            // and rows 60 apart.
            colPitch = blockHInt * 5;
            rowPitch = blockHInt * 2;

            // Row shifts are percentages of the block width and are truncated, so a shift of 25
            // with a block width of 40 gives 10 pixels.
            int rowShift1Num = (int)((rowShift1 / 100) * blockWInt);
            int rowShift2Num = (int)((rowShift2 / 100) * blockWInt);

            // !!! WH !!!
            for (var ySpawn = 1; ySpawn < rowVal; ySpawn++)
            {
                // Row 0 is skipped here because the edge pass below places the squares for row 0
                // and row rowVal. With rowPitch 60, a shift of 10 and rowVal 3, this pass draws
                // rows at y 50 and 110.
                int spawnY = rowPitch * ySpawn - rowShift1Num;

                for (int xSpawn = 0; xSpawn < colVal; xSpawn++)
                {
                    // Columns start one block height in from the left: a block height of 30 and
                    // colPitch 150 give x 30, 180 and 330.
                    int spawnX = blockHInt + colPitch * xSpawn;
                    // Next with one argument returns from 0 up to one less than the argument, so
                    // an offset limit of 5 yields 0 to 4, and a limit of 0 yields 0.
                    int spawnChaosX = rndChaos.Next(chaosOffsetX);
                    int spawnChaosY = rndChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The crop corner is drawn from 10 up to the MaxMapPixel value minus the
                        // tile size minus 10. The maps must therefore reach at least the block
                        // width plus 20 pixels, or Next throws because its lower bound exceeds its
                        // upper bound; equal bounds return 10.
                        int xCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWInt + 10));
                        int yCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWInt + 10));
                        // The map pick is drawn from 1 to 4, because the upper bound of Next is
                        // exclusive.
                        int mapPick = rndPattern.Next(1, 5);
                        CroppedBitmap cb = _cropBitmap.CropT3001(map1, map2, recWH1, xCrop, yCrop, mapPick, selectedSourceUseIdx, xSpawn, false, true);
                        // Freezing the cropped bitmap and the brush makes them read-only WPF
                        // objects before they are handed to the drawing.
                        cb.Freeze();
                        brushBitmap = new ImageBrush
                        {
                            ImageSource = cb,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTrsfTopSideHor, rndTrsfSideSideVert, false)
                        };
                        brushBitmap.Freeze();
                    }

                    // W and H record the size of one tile rectangle.
                    PqVisual thisVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = recWH1.Width,
                        H = recWH1.Height
                    };

                    // Drawing through the context is committed to the visual when the using block
                    // disposes it.
                    using (DrawingContext dc = thisVisual.RenderOpen())
                    {
                        recWH1.X = spawnX;
                        recWH1.Y = spawnY;
                        // The offset is applied only when the limit is above 1, because a limit of
                        // 1 would give 0 anyway.
                        if (chaosOffsetX > 1) { recWH1.X += spawnChaosX; }
                        if (chaosOffsetY > 1) { recWH1.Y += spawnChaosY; }

                        GeoRectangle.RoundRect(dc, recWH1, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(thisVisual);
                    }
                    // Reset so no bitmap brush from this tile reaches the next one; in preview it
                    // stays null throughout.
                    brushBitmap = null;
                }
            }

            // !!! U !!!
            for (int xSpawn = 0; xSpawn < colVal; xSpawn++)
            {
                // Uses the same column positions as the inner squares, so each pair lines up with
                // one column of them.
                int spawnX = blockHInt + colPitch * xSpawn;
                int spawnChaosX = rndChaos.Next(chaosOffsetX);
                int spawnChaosY = rndChaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int xCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWInt + 10));
                    int yCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWInt + 10));
                    int mapPick = rndPattern.Next(1, 5);
                    CroppedBitmap cb = _cropBitmap.CropT3001(map1, map2, recWH1, xCrop, yCrop, mapPick, selectedSourceUseIdx, xSpawn, false, true);
                    cb.Freeze();
                    brushBitmap = new ImageBrush
                    {
                        ImageSource = cb,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTrsfTopSideHor, rndTrsfSideSideVert, false)
                    };
                    brushBitmap.Freeze();
                }

                PqVisual thisVisual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = recWH1.Width,
                    H = recWH1.Height
                };

                using (DrawingContext dc = thisVisual.RenderOpen())
                {
                    recWH1.X = spawnX;
                    // The top square sits above the canvas by the row shift. The bottom one starts
                    // rowPitch * rowVal lower, which closes the column left open by the loop
                    // above.
                    recWH1.Y = -rowShift1Num;
                    // Continuing the example, rowVal 3 with rowPitch 60 and a shift of 10 puts the
                    // top square at y −10 and the bottom one at 170, one pitch below the last
                    // inner row at 110.
                    recWH2.X = spawnX;
                    recWH2.Y = rowPitch * rowVal - rowShift1Num;

                    // Both squares get the same random offset, so a pair moves together and shares
                    // one brush.
                    if (chaosOffsetX > 1) { recWH1.X += spawnChaosX; recWH2.X += spawnChaosX; }
                    if (chaosOffsetY > 1) { recWH1.Y += spawnChaosY; recWH2.Y += spawnChaosY; }

                    GeoRectangle.RoundRect(dc, recWH1, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, recWH2, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    // One visual holds both squares, while its W and H still describe a single
                    // square.
                    drawCanvas.AddVisual(thisVisual);
                }
                brushBitmap = null;
            }

            // ! HORIZONTAL SIDES ! H
            for (int xOffset = 0; xOffset < 2; xOffset++)
            {
                // Each column gets two side pieces. With a block width of 40 and a height of 30,
                // the second piece sits 70 to the right of the first, so pieces land at x 0 and
                // 70, then at 150 and 220.
                int offsetBlock = (blockWInt + blockHInt) * xOffset;
                for (int yOffset = 0; yOffset < rowVal; yOffset++)
                {
                    // Side pieces ignore both row shifts and start at row 0, so they fill every
                    // row from 0 to rowVal − 1.
                    int spawnY = rowPitch * yOffset;

                    for (int xSpawn = 0; xSpawn < colVal; xSpawn++)
                    {
                        int spawnX = colPitch * xSpawn + offsetBlock;
                        int spawnChaosX = rndChaos.Next(chaosOffsetX);
                        int spawnChaosY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWInt + 10));
                            // Here the vertical crop range is bounded by the block height rather
                            // than the width.
                            int yCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockHInt + 10));
                            int mapPick = rndPattern.Next(1, 5);
                            CroppedBitmap cb = _cropBitmap.CropT3001(map1, map2, recLine, xCrop, yCrop, mapPick, selectedSourceUseIdx, xSpawn, true, false);
                            cb.Freeze();
                            brushBitmap = new ImageBrush
                            {
                                ImageSource = cb,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTrsfTopSideHor, rndTrsfSideSideVert, true)
                            };
                            brushBitmap.Freeze();
                        }

                        PqVisual thisVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = recH.Width,
                            H = recH.Height
                        };

                        using (DrawingContext dc = thisVisual.RenderOpen())
                        {
                            recH.X = spawnX;
                            recH.Y = spawnY;

                            if (chaosOffsetX > 1) { recH.X += spawnChaosX; }
                            if (chaosOffsetY > 1) { recH.Y += spawnChaosY; }

                            GeoRectangle.RoundRect(dc, recH, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(thisVisual);
                        }
                        brushBitmap = null;
                    }
                }
            }

            // !!! (V == DR) !!!

            for (int yOffset = 0; yOffset < 2; yOffset++)
            {
                // The two passes sit one block height apart vertically, 0 and 30 for a block
                // height of 30.
                int offsetStart = blockHInt * yOffset;
                for (int xSpawn = 0; xSpawn < colVal; xSpawn++)
                {
                    // These columns start two block widths in: 80 for a block width of 40, then
                    // 230 and 380 with colPitch 150.
                    int spawnX = blockWInt * 2 + colPitch * xSpawn;
                    int spawnChaosX = rndChaos.Next(chaosOffsetX);
                    int spawnChaosY = rndChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // Both crop bounds use the block height, matching the h_Rect squares drawn
                        // here.
                        int xCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockHInt + 10));
                        int yCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockHInt + 10));
                        int mapPick = rndPattern.Next(1, 5);
                        CroppedBitmap cb = _cropBitmap.CropT3001(map1, map2, recW, xCrop, yCrop, mapPick, selectedSourceUseIdx, xSpawn, false, false);
                        cb.Freeze();
                        brushBitmap = new ImageBrush
                        {
                            ImageSource = cb,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTrsfTopSideHor, rndTrsfSideSideVert, false)
                        };
                        brushBitmap.Freeze();
                    }

                    PqVisual thisVisual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = recW.Width,
                        H = recW.Height
                    };

                    using (DrawingContext dc = thisVisual.RenderOpen())
                    {
                        recW.X = spawnX;
                        // With rowShift2Num 10 and a block height of 30, the top pieces sit at y
                        // −10 and 20. With rowPitch 60 and rowVal 3, the bottom ones sit at 170
                        // and 200.
                        recW.Y = -rowShift2Num + offsetStart;
                        recH2.X = spawnX;
                        // recH2 has the same h_Rect square size as recW. It is placed at the
                        // bottom edge, rowPitch * rowVal below the top one.
                        recH2.Y = rowPitch * rowVal - rowShift2Num + offsetStart;

                        // Both squares share one offset and one brush, so each pair moves as a
                        // unit.
                        if (chaosOffsetX > 1) { recW.X += spawnChaosX; recH2.X += spawnChaosX; }
                        if (chaosOffsetY > 1) { recW.Y += spawnChaosY; recH2.Y += spawnChaosY; }

                        GeoRectangle.RoundRect(dc, recW, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, recH2, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(thisVisual);
                    }
                    brushBitmap = null;
                }
            }

            // !!! Y !!!
            for (int yOffset = 0; yOffset < 2; yOffset++)
            {
                int offsetBlock = blockHInt * yOffset;
                // Starting at 1 leaves row 0 and row rowVal to the pass above. With rowPitch 60, a
                // shift of 10 and a block height of 30, the squares sit at y 50 and 110 in the
                // first pass and at 80 and 140 in the second.
                for (int yStart = 1; yStart < rowVal; yStart++)
                {
                    // Squares in each row step by rowPitch, with the same second row shift as the
                    // end pieces above. The two passes are one block height apart.
                    int spawnY = rowPitch * yStart + offsetBlock - rowShift2Num;
                    for (int xStart = 0; xStart < colVal; xStart++)
                    {
                        int spawnX = blockWInt * 2 + colPitch * xStart;
                        int spawnChaosX = rndChaos.Next(chaosOffsetX);
                        int spawnChaosY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockHInt + 10));
                            int yCrop = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockHInt + 10));
                            int mapPick = rndPattern.Next(1, 5);
                            // The column index xStart is passed in the same argument position
                            // where the other passes pass xSpawn.
                            CroppedBitmap cb = _cropBitmap.CropT3001(map1, map2, recW, xCrop, yCrop, mapPick, selectedSourceUseIdx, xStart, false, false);
                            cb.Freeze();
                            brushBitmap = new ImageBrush
                            {
                                ImageSource = cb,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTrsfTopSideHor, rndTrsfSideSideVert, false)
                            };
                            brushBitmap.Freeze();
                        }

                        PqVisual thisVisual = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = recW.Width,
                            H = recW.Height
                        };

                        using (DrawingContext dc = thisVisual.RenderOpen())
                        {
                            recW.X = spawnX;
                            recW.Y = spawnY;

                            if (chaosOffsetX > 1) { recW.X += spawnChaosX; }
                            if (chaosOffsetY > 1) { recW.Y += spawnChaosY; }

                            GeoRectangle.RoundRect(dc, recW, UtilsBrush.ImgBrush(isPreview, brushFill, brushBitmap), brushStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(thisVisual);
                        }
                        // Cleared for the same reason as in the other passes, so each square
                        // starts without a bitmap brush.
                        brushBitmap = null;
                    }
                }
            }
        }
    }
}
