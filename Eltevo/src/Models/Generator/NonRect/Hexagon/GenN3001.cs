/*
 * Fills a VisualsCanvas with a grid of rounded hexagon tiles. Outside preview, each tile shows a
 * randomly cropped and transformed piece of the source maps. GenerateN3001 clears the canvas,
 * derives the hexagon size from boardW and then runs five placement passes: a main grid, a grid
 * shifted up, a top/bottom edge pass, a grid shifted left in two sub-rows, and a left/right edge
 * pass. Each edge pass draws two hexagons into one visual with the same crop and jitter. Three
 * seeded Random streams drive cropping, transforms and position jitter, and the order in which
 * tiles are drawn decides which random values each tile gets.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;
using LibGeometry;
using LibGeometry.Hexagon;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Eltevo.Models.Generator.NonRect.Hexagon
{
    /// <summary>
    /// Apart from _cropBitmap the class holds no state; all the work happens in GenerateN3001.
    /// </summary>
    public static class GenN3001
    {
        #region Fields
        /// <summary>
        /// Shared by every call of the class and replaced with a new TransBitmapN3000 at the start
        /// of each non-preview run. Preview runs never read it, so they don't depend on an earlier
        /// full run.
        /// </summary>
        static ITransBitmapN3000 _cropBitmap;
        #endregion

        #region Methods
        /// <summary>
        /// Builds every tile visual in one call. chaosOffsetX and chaosOffsetY must not be
        /// negative. When not previewing, the map size measured below must leave room for a gardenW
        /// square crop plus margins. blockW1 and blockH1 set the pitch between tiles, while the
        /// hexagon size comes from boardW alone.
        /// </summary>
        public static void GenerateN3001(
            Visual thisVis
            ,CornerRadius cornerRadius
            ,VisualsCanvas drawCanvas
            ,bool isPreview
            ,double blockW1
            ,double blockH1
            ,double gapX1
            ,double rowShift1
            ,int colVal
            ,int rowVal
            ,int chaosOffsetX
            ,int chaosOffsetY
            ,bool joinCorners
            ,bool flipHor
            ,bool flipVer
            ,bool rot180
            ,bool rot90Cw
            ,bool rot90Ccw
            ,CornType cornerTypeTopLeft
            ,int selectedSourceUseIdx
            ,int patternSeed
            ,int transformSeed
            ,int chaosSeed
            ,bool patternSeedAuto
            ,bool transformSeedAuto
            ,bool chaosSeedAuto
            ,SolidColorBrush fillCol
            ,SolidColorBrush strokeCol
            ,int strokeValue
            ,BitmapImage map1
            ,BitmapImage map2
            ,int boardW
            )
        {
            // Starting from an empty canvas means a repeated call replaces the earlier tiles
            // instead of stacking new ones on top.
            if (drawCanvas.ContainVisuals())
                drawCanvas.RemoveAllVisuals();

            // The casts truncate toward zero, so a block width of 12.9 becomes 12.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // patternRnd is advanced only when isPreview is false, three draws per tile. chaosRnd
            // is advanced for every tile in both modes, so a fixed chaos seed gives the same
            // layout in preview and in the full render.
            Random patternRnd = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // transformRnd1 and transformRnd2 are built from the same seed and flag. With a fixed
            // seed they produce identical sequences.
            Random transformRnd1 = UtilsRandom.SeedRandom((transformSeed), (transformSeedAuto));
            Random transformRnd2 = UtilsRandom.SeedRandom((transformSeed), (transformSeedAuto));
            Random chaosRnd = UtilsRandom.SeedRandom((chaosSeed), (chaosSeedAuto));

            if (!isPreview)
                _cropBitmap = new TransBitmapN3000();

            // Reassigned for each tile when not previewing and reset to null after it. In preview
            // it stays null throughout, leaving UtilsBrush.ImgBrush to choose with isPreview and
            // bgColFill.
            ImageBrush patternImgBrush = null!;
            Brush bgColFill = UtilsBrush.FillBrush(fillCol);
            // One pen is built up front and shared by every hexagon drawn below.
            Pen strokeCol1 = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // An even gap keeps gapX / 2 whole, so rectShift stays an integer step. For example, 7
            // becomes 8 and its half is 4.
            if (gapX % 2 != 0)
                gapX++;

            // Midpoint rounding to even: boardW 101 gives 50.5, rounded to 50, while 103 gives
            // 51.5, rounded to 52.
            int halfW = (int)Math.Round(((double)boardW / 2), MidpointRounding.ToEven);
            int gardenW = halfW * 4;
            // The height is sqrt(3)/2 of the width, the ratio of a regular hexagon's flat-to-flat
            // height to its corner-to-corner width. With gardenW 200 it is 173.205, rounded to
            // 173.
            int gardenH = (int)Math.Round((Math.Sqrt(3.0) / 2.0) * gardenW, MidpointRounding.ToEven);
            // gardenH / 2 is an integer division done before the cast, so an odd height loses its
            // half: 173 gives 86. With gapX 10, rectShift is 86 + 5 = 91, half a hexagon plus half
            // a gap.
            double rectShift = ((double)(gardenH / 2) + ((double)gapX / 2));
            // Horizontal shift for the left-shifted passes: half the width plus the full gap. For
            // example, halfW 50 and gapX 10 give 110.
            int edgeOffset = (halfW * 2) + gapX;

            // Square crop region handed to the cropper. Only its size matters here, since the crop
            // origin is passed separately as randX and randY.
            Rect patternRect = new(0, 0, gardenW, gardenW);
            // rect001 and rect002 are moved for every hexagon but never resized, so each
            // PqVisual's W and H, taken from rect002, are always gardenW by gardenH.
            Rect rect001 = new(0, 0, gardenW, gardenH);
            Rect rect002 = new(0, 0, gardenW, gardenH);

            // Pass one is the main grid: one hexagon per cell, shifted right by halfW and down by
            // rectShift.
            for (int j = 0; j < rowVal; j++)
            {
                int posRow = blockH * j;
                for (int i = 0; i < colVal; i++)
                {
                    int posCol = blockW * i;
                    // Offsets are drawn for every tile even when they are not applied. This keeps
                    // chaosRnd's sequence independent of the thresholds below. Next throws if
                    // chaosOffsetX or chaosOffsetY is negative, and returns values from 0 up to
                    // but not including the limit.
                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The crop origin falls in [10, size - gardenW - 10), which keeps a 10
                        // pixel margin on both sides. Width 1000 with gardenW 200 gives Next(10,
                        // 790). Next throws when the upper bound is below 10, so the measured
                        // width and height must be at least gardenW + 20.
                        int randX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gardenW + 10)));
                        int randY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gardenW + 10)));
                        // This picks the source map, from 1 to 4 inclusive.
                        int mapPick = patternRnd.Next(1, 5);

                        // The column index i is passed as the last argument, together with both
                        // transform streams.
                        TransformedBitmap transBitmap = _cropBitmap.TransBitmapN3001(map1, map2, patternRect, randX, randY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2, i);
                        // Freezing makes the bitmap and brush read-only. Frozen WPF objects can be
                        // shared across threads and need no change tracking while rendering.
                        transBitmap.Freeze();

                        patternImgBrush = new ImageBrush()
                        {
                            ImageSource = transBitmap,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill
                        };
                        patternImgBrush.Freeze();
                    }

                    // Each tile gets its own visual with a fresh Guid.
                    PqVisual imageBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect002.Width,
                        H = rect002.Height
                    };

                    // What is drawn through dc is stored in imageBox when dc is disposed at the
                    // end of this block.
                    using (DrawingContext dc = imageBox.RenderOpen())
                    {
                        rect002.X = posCol + halfW;
                        rect002.Y = posRow + rectShift;
                        // Jitter is applied only above 1. Next(1) and Next(0) both return 0, so
                        // nothing changes for those limits.
                        if (chaosOffsetX > 1)
                            rect002.X += offsetX;
                        if (chaosOffsetY > 1)
                            rect002.Y += offsetY;

                        // Records the tile's final top-left corner, jitter included.
                        imageBox.VisualRectX = rect002.X;
                        imageBox.VisualRectY = rect002.Y;

                        GeoHexagon.HexagonFlatRound(dc, rect002, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);
                        drawCanvas.AddVisual(imageBox);
                    }
                    // Drops this tile's brush so the next tile starts from null.
                    patternImgBrush = null!;
                }
            }

            #region Code
            // Pass two uses the same columns shifted up by rectShift instead of down, starting at
            // row 1. Its missing row 0 and the row past the last one are drawn in pass three.
            for (int j = 1; j < rowVal; j++)
            {
                int posRow = blockH * j;
                for (int i = 0; i < colVal; i++)
                {
                    int posCol = blockW * i;
                    // Draws from chaosRnd and patternRnd in the same order as pass one, continuing
                    // the same streams.
                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int randX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gardenW + 10)));
                        int randY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gardenW + 10)));
                        int mapPick = patternRnd.Next(1, 5);

                        TransformedBitmap transBitmap = _cropBitmap.TransBitmapN3001(map1, map2, patternRect, randX, randY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2, i);
                        transBitmap.Freeze();

                        patternImgBrush = new ImageBrush()
                        {
                            ImageSource = transBitmap,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill
                        };
                        patternImgBrush.Freeze();
                    }

                    PqVisual imageBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect002.Width,
                        H = rect002.Height
                    };

                    using (DrawingContext dc = imageBox.RenderOpen())
                    {
                        rect002.X = posCol + halfW;
                        rect002.Y = posRow - rectShift;
                        if (chaosOffsetX > 1)
                            rect002.X += offsetX;
                        if (chaosOffsetY > 1)
                            rect002.Y += offsetY;

                        imageBox.VisualRectX = rect002.X;
                        imageBox.VisualRectY = rect002.Y;

                        GeoHexagon.HexagonFlatRound(dc, rect002, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);
                        drawCanvas.AddVisual(imageBox);
                    }
                    patternImgBrush = null!;
                }
            }
            // Pass three builds one visual per column holding two hexagons. rect002 sits at
            // -rectShift above the top row, and rect001 sits at blockH * rowVal - rectShift below
            // the last row.
            for (int i = 0; i < colVal; i++)
            {
                int posCol = blockW * i;
                int offsetX = chaosRnd.Next(chaosOffsetX);
                int offsetY = chaosRnd.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int randX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gardenW + 10)));
                    int randY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gardenW + 10)));
                    int mapPick = patternRnd.Next(1, 5);

                    TransformedBitmap transBitmap = _cropBitmap.TransBitmapN3001(map1, map2, patternRect, randX, randY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2, i);
                    transBitmap.Freeze();

                    patternImgBrush = new ImageBrush()
                    {
                        ImageSource = transBitmap,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill
                    };
                    patternImgBrush.Freeze();
                }

                PqVisual imageBox = new()
                {
                    Id = Guid.NewGuid(),
                    W = rect002.Width,
                    H = rect002.Height
                };

                using (DrawingContext dc = imageBox.RenderOpen())
                {
                    rect002.X = halfW + posCol;
                    rect002.Y = -rectShift;

                    rect001.X = halfW + posCol;
                    // With rowVal 4, blockH 180 and rectShift 91, this gives 720 - 91 = 629.
                    rect001.Y = (blockH * rowVal) - rectShift;
                    // Both hexagons get the same offsets and, below, the same brush, so the top
                    // and bottom copies match.
                    if (chaosOffsetX > 1)
                    {
                        rect002.X += offsetX;
                        rect001.X += offsetX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect002.Y += offsetY;
                        rect001.Y += offsetY;
                    }


                    // Only rect002's position is recorded, so VisualRectX and VisualRectY describe
                    // the top copy.
                    imageBox.VisualRectX = rect002.X;
                    imageBox.VisualRectY = rect002.Y;

                    GeoHexagon.HexagonFlatRound(dc, rect002, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);
                    GeoHexagon.HexagonFlatRound(dc, rect001, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);

                    drawCanvas.AddVisual(imageBox);
                }
                patternImgBrush = null!;
            }

            // Pass four draws columns 1 to colVal - 1 shifted left by edgeOffset, twice per grid
            // row. The second sub-row sits lower by gardenH + gapX.
            for (int j = 0; j < 2; j++)
            {
                // With gardenH 173 and gapX 10, the two sub-rows start at 0 and 183.
                int subRowPos = (gardenH + gapX) * j;
                for (int k = 0; k < rowVal; k++)
                {
                    int posRow = blockH * k + subRowPos;
                    // Column 0 is skipped here because its left and right copies are drawn in pass
                    // five.
                    for (int i = 1; i < colVal; i++)
                    {
                        int posCol = blockW * i;
                        int offsetX = chaosRnd.Next(chaosOffsetX);
                        int offsetY = chaosRnd.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int randX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gardenW + 10)));
                            int randY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gardenW + 10)));
                            int mapPick = patternRnd.Next(1, 5);

                            TransformedBitmap transBitmap = _cropBitmap.TransBitmapN3001(map1, map2, patternRect, randX, randY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2, i);
                            transBitmap.Freeze();

                            patternImgBrush = new ImageBrush()
                            {
                                ImageSource = transBitmap,
                                TileMode = TileMode.None,
                                Stretch = Stretch.UniformToFill
                            };
                            patternImgBrush.Freeze();
                        }

                        PqVisual imageBox = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect002.Width,
                            H = rect002.Height
                        };

                        using (DrawingContext dc = imageBox.RenderOpen())
                        {
                            rect002.X = posCol - edgeOffset;
                            rect002.Y = posRow;
                            if (chaosOffsetX > 1)
                                rect002.X += offsetX;
                            if (chaosOffsetY > 1)
                                rect002.Y += offsetY;

                            imageBox.VisualRectX = rect002.X;
                            imageBox.VisualRectY = rect002.Y;

                            GeoHexagon.HexagonFlatRound(dc, rect002, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);
                            drawCanvas.AddVisual(imageBox);
                        }
                        patternImgBrush = null!;
                    }
                }
            }
            // Pass five builds one visual per row and sub-row with two hexagons: one at
            // -edgeOffset on the left and one at blockW * colVal - edgeOffset on the right, both
            // at the same posRow.
            for (int j = 0; j < 2; j++)
            {
                int subRowPos = (gardenH + gapX) * j;
                for (int k = 0; k < rowVal; k++)
                {
                    int posRow = blockH * k + subRowPos;
                    // Only one pair of offsets is drawn per visual, and it is applied to both
                    // copies below.
                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int randX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (gardenW + 10)));
                        int randY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (gardenW + 10)));
                        int mapPick = patternRnd.Next(1, 5);

                        // This pass has no column loop, so colVal is passed as the last argument
                        // where the other passes pass the column index.
                        TransformedBitmap transBitmap = _cropBitmap.TransBitmapN3001(map1, map2, patternRect, randX, randY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2, colVal);
                        transBitmap.Freeze();

                        patternImgBrush = new ImageBrush()
                        {
                            ImageSource = transBitmap,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill
                        };
                        patternImgBrush.Freeze();
                    }

                    PqVisual imageBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect002.Width,
                        H = rect002.Height
                    };

                    using (DrawingContext dc = imageBox.RenderOpen())
                    {
                        rect002.X = -edgeOffset;
                        rect002.Y = posRow;

                        // With colVal 5, blockW 300 and edgeOffset 110, this gives 1500 - 110 =
                        // 1390.
                        rect001.X = (blockW * colVal) - edgeOffset;
                        rect001.Y = posRow;

                        if (chaosOffsetX > 1)
                        {
                            rect002.X += offsetX;
                            rect001.X += offsetX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect002.Y += offsetY;
                            rect001.Y += offsetY;
                        }

                        // Only the left copy's position is recorded, as in pass three.
                        imageBox.VisualRectX = rect002.X;
                        imageBox.VisualRectY = rect002.Y;

                        GeoHexagon.HexagonFlatRound(dc, rect002, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);
                        // The right copy reuses the left copy's brush, so both show the same crop.
                        GeoHexagon.HexagonFlatRound(dc, rect001, UtilsBrush.ImgBrush(isPreview, bgColFill, patternImgBrush), strokeCol1, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardW);

                        drawCanvas.AddVisual(imageBox);
                    }
                    patternImgBrush = null!;
                }
            }
            #endregion
        }
        #endregion
    }
}
