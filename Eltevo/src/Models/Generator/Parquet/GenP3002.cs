/*
 * Fills a VisualsCanvas with a tiled pattern of rounded rectangles, each on its own PqVisual. Some
 * lie flat (cell width by cell height) and some stand (the two sizes swapped). The public entry
 * picks one of two layouts from interiorElRatio. Each layout clears the canvas, seeds separate
 * random streams, then runs a fixed sequence of loops that place pieces at blockH-based offsets
 * inside a square period repeated colVal times across and rowVal times down. Wrap loops draw
 * pieces cut by a period edge as two copies, one at each edge. Outside preview, each piece gets a
 * frozen, randomly transformed ImageBrush over a bitmap cropped from the two maps.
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
	/// Stateless apart from the crop object, so callers only use GenerateP3002. The two private
	/// layout methods take the same long parameter list and share no state with each other except
	/// that field.
	/// </summary>
	internal static class GenP3002
    {
        /// <summary>
        /// Shared by every call because it is static. It is replaced at the start of each
        /// non-preview run and stays null until the first such run; preview runs never touch it, so
        /// preview code must not call through it.
        /// </summary>
        private static ICropBitmapP3000? _cropBitmap;

        /// <summary>
        /// Routes a request to one of the two layout builders and passes every argument through
        /// unchanged. gapY1 and the other settings are handed on as they are; only interiorElRatio
        /// is consumed here.
        /// </summary>
        public static void GenerateP3002(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, int colVal, int rowVal,
           int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
           CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
           int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
           SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2, int interiorElRatio)
        {
            // Only the values 2 and 3 draw anything. Any other value falls through the switch, so
            // the canvas is neither cleared nor redrawn and keeps whatever visuals it held before.
            switch (interiorElRatio)
            {
                case 2:
                    // Ratio 2 selects the layout whose period is twelve blockH units on each side.
                    GenerateP3002_32(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, 
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, 
                        fillCol, strokeCol, strokeValue, map1, map2);
                    break;

                case 3:
                    // Ratio 3 selects the layout whose period is two blockW units on each side.
                    GenerateP3002_42(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto,
                        fillCol, strokeCol, strokeValue, map1, map2);
                    break;
            }
        }

        /// <summary>
        /// Builds the twelve-unit layout. Every piece position is a multiple of blockH added to a
        /// period offset of 12·blockH per row or column. Flat pieces come first, then standing
        /// ones, each group ending with its wrap loops. Each piece takes its random draws in loop
        /// order, so loop order fixes which values each piece gets.
        /// </summary>
        private static void GenerateP3002_32(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, int colVal, int rowVal,
           int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
           CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
           int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
           SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2)
        {
            // Clears old visuals first, so a second call replaces the pattern instead of stacking
            // a new one over it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so 40.9 becomes 40. All later offsets are integer
            // multiples of these truncated values, which keeps the grid on whole pixels.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // Separate generators keep the streams apart. pRandom feeds the crop origin and map
            // pick, the transform pair feeds flips and turns, and chaosRandom feeds jitter. With
            // fixed seeds, changing one setting does not shift the draws of the others.
            var pRandom = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var transRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Both transform generators come from the same seed and auto flag, and both are handed
            // to TransformRandom for every piece; only that method decides how each is used.
            var transformRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosRandom = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // A new crop object is made for every full run. Preview runs skip it because they
            // never cut bitmaps.
            if (!isPreview)
            {
                _cropBitmap = new LibBitmapUtilities.CroppedBitmapSourceUse.Parquet.CropBitmapP3000();
            }

            // Holds the brush for the current piece only. It is set inside the non-preview branch
            // and reset after each piece, so in preview it stays null for every call to
            // UtilsBrush.ImgBrush.
            ImageBrush? imgBrush1 = null;
            // The solid fill and the stroke pen are built once and reused for every piece.
            // UtilsBrush.ImgBrush later chooses between this fill and the image brush from
            // isPreview.
            Brush fill = UtilsBrush.FillBrush(fillCol);
            Pen stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
            // The gap is taken off both sizes of the piece. With blockW 120, blockH 40 and gapX 4,
            // a flat piece is 116 wide and 36 tall, which leaves a 4-pixel seam between neighbours
            // placed a block apart.
            int cellSizeX = blockW - gapX;
            int cellSizeY = blockH - gapX;
            // Rect is a value type, so this one local is reused for every flat piece: its X and Y
            // are overwritten per piece while its size stays fixed.
            Rect rect = new(0, 0, cellSizeX, cellSizeY);

            // Same size as rect. It is used only by the wrap loops for the copy at the right edge
            // of the tiled area.
            Rect rect2 = new(0, 0, cellSizeX, cellSizeY);
            // Width and height swapped, so standing pieces are 36 wide and 116 tall with the
            // example values. It is reused for every standing piece.
            Rect rect3 = new(0, 0, cellSizeY, cellSizeX);
            // Same size as rect3. It is used only by the vertical wrap loops for the copy at the
            // bottom edge.
            Rect rect4 = new(0, 0, cellSizeY, cellSizeX);

            // Holds the per-step shift inside a loop. Some loops add 2·blockH per step along a
            // diagonal, others only blockH along one axis.
            int rowMulti;
            // One diagonal step of two blocks: 80 with blockH 40.
            int rowMulti2 = blockH * 2;
            // The period of the pattern on both axes: twelve blocks, 480 with blockH 40. Three
            // columns and three rows therefore cover 1440 by 1440.
            int rowMulti3 = blockH * 12;
            // First flat staircase: five pieces per period cell, each step moving 80 right and 80
            // down. With blockH 40 and i = r = 0 the pieces sit at (0,0), (80,80), (160,160),
            // (240,240) and (320,320).
            for (int p = 0; p < 5; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    // Period row offset plus the staircase step. For row i = 1 and step p = 2 this
                    // gives 480 + 160 = 640.
                    int mt = ((rowMulti3 * i) + rowMulti);
                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((rowMulti3 * r) + rowMulti);

                        // Both jitter values are drawn for every piece, even when the offset
                        // setting is 0 or 1, and before the preview test. The jitter sequence
                        // therefore does not depend on preview mode or on which pieces get
                        // jittered. Next(n) returns 0 to n − 1, so an offset of 5 gives 0 to 4
                        // pixels.
                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The crop origin keeps a 10-pixel margin and leaves room for one
                            // block. The bound comes from MaxMapPixelWidth of both maps: a width
                            // of 1000 with blockW 120 gives 870. The maps must be at least blockW
                            // + 20 wide and blockH + 20 tall, or the range would start above its
                            // end. The per-board draw order x, y, mapPick must stay fixed to
                            // reproduce a pattern seed.
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            // Gives 1 to 4, as the upper bound of Next is exclusive. It is passed
                            // to the crop call with both maps.
                            int mapPick = pRandom.Next(1, 5);

                            // The flat rect is passed for the crop size. The last argument is
                            // false in every loop that draws flat pieces and true in every loop
                            // that draws standing ones; the same flag goes to TransformRandom.
                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            // A frozen bitmap is read-only, so WPF can share it and skip change
                            // tracking for it.
                            cropMap1.Freeze();

                            // TileMode.None paints the crop once over the piece instead of
                            // repeating it. RelativeTransform works in the brush's 0-to-1 box, so
                            // the flips and turns act on the image alone, not on the piece's
                            // position.
                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        // Width and height are read from rect before its position is set. Only X
                        // and Y change between pieces, so the stored size always matches the drawn
                        // piece.
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        // Content drawn through the context is committed to the visual when the
                        // using block disposes it.
                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            // Rect is a struct, so this assignment changes only the local copy
                            // that is drawn next.
                            rect.X = mr;
                            rect.Y = mt;

                            // The jitter is added only when the setting exceeds 1. An offset of 1
                            // would only ever draw 0 anyway, so nothing visible is lost.
                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            // Draws one piece with the shared stroke and corner settings. The
                            // brush is chosen per call from isPreview, fill and the piece's image
                            // brush.
                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        // Drops the brush so the next piece starts with none until its own is
                        // built.
                        imgBrush1 = null;
                    }
                }
            }

            // Second flat staircase, directly below the first: same X values, Y one block lower.
            // This gives pairs at (0,40), (80,120), (160,200), (240,280) and (320,360), so each
            // step of the first staircase becomes two stacked pieces.
            for (int p = 0; p < 5; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = ((rowMulti3 * i) + rowMulti);
                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            // The one-block shift is added to the period row and staircase offset.
                            // Exactly one block down, the 36-pixel piece leaves a 4-pixel seam
                            // under the piece above it.
                            rect.Y = blockH + mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Third flat staircase, three steps long, starting one block right and seven blocks
            // down. With blockH 40 the pieces sit at (40,280), (120,360) and (200,440) inside each
            // period cell.
            for (int p = 0; p < 3; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    // Seven blocks down plus the period row and the diagonal step: 280 + 480i +
                    // 80p.
                    int mt = (blockH * 7) + ((rowMulti3 * i) + rowMulti);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = blockH + ((rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Fourth flat staircase, two steps long, sitting one block under the first two steps
            // of the third. The pieces land at (40,320) and (120,400).
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = (blockH * 8) + ((rowMulti3 * i) + rowMulti);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = blockH + ((rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Fifth flat staircase, three steps long, starting five blocks right on the top row.
            // With blockH 40: (200,0), (280,80) and (360,160).
            for (int p = 0; p < 3; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (blockH * 5) + ((rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Sixth flat staircase, two steps, one block under the first two pieces of the fifth
            // and two blocks further right. The pieces land at (280,40) and (360,120).
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = blockH + ((rowMulti3 * i) + rowMulti);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((blockH * 7) + ((rowMulti3 * r) + rowMulti));

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Seventh flat group: a stacked pair at eleven blocks right and five and six blocks
            // down, (440,200) and (440,240) with blockH 40. Here p shifts only Y, by one block.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = ((blockH * 5) + (rowMulti3 * i) + rowMulti);

                    // The last column is skipped. Its X would be 440 + 480·(colVal − 1) =
                    // 480·colVal − 40, the same X the first wrap loop gives rect2. That loop draws
                    // this piece together with its cut-off twin at the left edge.
                    for (int r = 0; r < colVal - 1; r++)
                    {
                        int mr = ((blockH * 11) + (rowMulti3 * r));

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Eighth flat group: a stacked pair ten blocks right and ten and eleven blocks down,
            // (400,400) and (400,440). The last column is again left to a wrap loop: 400 +
            // 480·(colVal − 1) equals 480·colVal − 80, the X the second wrap loop gives rect2.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = ((blockH * 10) + (rowMulti3 * i) + rowMulti);

                    for (int r = 0; r < colVal - 1; r++)
                    {
                        int mr = ((blockH * 10) + (rowMulti3 * r));

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // First horizontal wrap loop. It runs once per row and per p, not per column, because
            // it only fills the seam where the tiled area ends. Its rows, 200 + 480i + 40p, are
            // those of the seventh flat group.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = ((blockH * 5) + (rowMulti3 * i) + rowMulti);

                    // Drawn once per visual, not per copy. Both copies get the same jitter and the
                    // same brush, so the two halves still line up when the tiled image is
                    // repeated.
                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect.Width,
                        H = rect.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // The left copy starts one block before the area, so with a 116-pixel
                        // piece it covers −40 to 76 and only its right part shows.
                        rect.X = -blockH;
                        rect.Y = mt;

                        // The right copy sits one block before the end of the tiled area. With
                        // three columns that is 1440 − 40 = 1400, so it covers 1400 to 1516 and
                        // spills 76 pixels past the edge, matching the part the left copy shows.
                        rect2.X = ((rowMulti3 * colVal) - blockH);
                        rect2.Y = mt;

                        // The same jitter moves both copies, so the distance between them stays
                        // exactly one tiled width.
                        if (chaosOffsetX > 1)
                        {
                            rect.X += chaosX;
                            rect2.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect.Y += chaosY;
                            rect2.Y += chaosY;
                        }
                        // Both rectangles go into one visual, so the pair is added, and later
                        // found, as a single element.
                        GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }

            // Second horizontal wrap loop, filling in the last column of the eighth flat group.
            // Its rows are 400 + 480i + 40p; the copies sit two blocks before each edge, at −80
            // and 480·colVal − 80.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = ((blockH * 10) + (rowMulti3 * i) + rowMulti);

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect.Width,
                        H = rect.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // Two blocks before the left edge: −80 with blockH 40, so 36 pixels of a
                        // 116-pixel piece show inside the area.
                        rect.X = -blockH * 2;
                        rect.Y = mt;

                        rect2.X = ((rowMulti3 * colVal) - blockH * 2);
                        rect2.Y = mt;

                        if (chaosOffsetX > 1)
                        {
                            rect.X += chaosX;
                            rect2.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect.Y += chaosY;
                            rect2.Y += chaosY;
                        }
                        GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }

            // First standing staircase, four steps, using the swapped-size rect3. With blockH 40
            // the pieces are at (0,80), (80,160), (160,240) and (240,320). Each one sits two
            // blocks under the matching flat piece of the first staircase, just below the flat
            // pair.
            for (int p = 0; p < 4; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = rowMulti2 + (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            // From here on the flag is true, as these are standing pieces. The
                            // crop is still sized from the flat rect, and the same flag goes to
                            // TransformRandom below.
                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        // The stored size now comes from rect3, so the visual reports the standing
                        // width and height.
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners, 
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Second standing staircase, one block right of the first: (40,80), (120,160),
            // (200,240) and (280,320). Each step of the first standing staircase becomes a
            // side-by-side pair.
            for (int p = 0; p < 4; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = rowMulti2 + (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = blockH + (rowMulti3 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                 joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Third standing staircase, four steps, starting five blocks right and one block down:
            // (200,40), (280,120), (360,200) and (440,280) with blockH 40.
            for (int p = 0; p < 4; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = blockH + (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (blockH * 5) + (rowMulti3 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                 joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Fourth standing staircase, three steps, one block right of the third: (240,40),
            // (320,120) and (400,200), forming pairs with its first three pieces.
            for (int p = 0; p < 3; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = blockH + (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (blockH * 6) + (rowMulti3 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                 joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Fifth standing staircase, two steps, on the left edge seven blocks down: (0,280) and
            // (80,360).
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti2 * p;
                    int mt = (blockH * 7) + (rowMulti3 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (rowMulti3 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                 joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // A single standing piece per period cell, so there is no p loop: one block right and
            // nine blocks down, (40,360) with blockH 40.
            for (int i = 0; i < rowVal; i++)
            {
                int mt = (blockH * 9) + (rowMulti3 * i);

                for (int r = 0; r < colVal; r++)
                {
                    int mr = blockH + (rowMulti3 * r);

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect3.Width,
                        H = rect3.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3.X = mr;
                        rect3.Y = mt;

                        if (chaosOffsetX > 1) rect3.X += chaosX;
                        if (chaosOffsetY > 1) rect3.Y += chaosY;

                        GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                            joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }

            // A side-by-side standing pair on the top row, ten and eleven blocks right: (400,0)
            // and (440,0). Here p shifts only X, by one block.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = rowMulti3 * i;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (blockH * 10) + (rowMulti3 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Standing pair at three and four blocks right, eleven blocks down: (120,440) and
            // (160,440). The standing height of 116 would reach past the period row, so the bottom
            // edge is handled separately.
            for (int p = 0; p < 2; p++)
            {
                // The last row is skipped. Its Y would be 440 + 480·(rowVal − 1) = 480·rowVal −
                // 40, the Y the first vertical wrap loop gives rect4, and that loop draws the
                // piece with its twin above the top edge.
                for (int i = 0; i < rowVal - 1; i++)
                {
                    rowMulti = blockH * p;
                    int mt = blockH * 11 + (rowMulti3 * i);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((blockH * 3) + (rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Standing pair at eight and nine blocks right, ten blocks down: (320,400) and
            // (360,400). The last row is again skipped. 400 + 480·(rowVal − 1) equals 480·rowVal −
            // 80, the Y the second vertical wrap loop gives rect4, and its X values are the same.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal - 1; i++)
                {
                    rowMulti = blockH * p;
                    int mt = (blockH * 10) + (rowMulti3 * i);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((blockH * 8) + (rowMulti3 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // First vertical wrap loop. It runs per column and per p, pairing a copy above the top
            // edge with one at the bottom edge.
            for (int p = 0; p < 2; p++)
            {
                for (int r = 0; r < colVal; r++)
                {
                    rowMulti = blockH * p;
                    // This X starts from blockW, not a blockH multiple. With blockW 120 and blockH
                    // 40 it gives 120 and 160, the X values of the group whose last row this loop
                    // replaces.
                    int mr = blockW + (rowMulti3 * r) + rowMulti;

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect3.Width,
                        H = rect3.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3.X = mr;
                        // One block above the area: a 116-pixel standing piece then covers −40 to
                        // 76 and shows only its lower part.
                        rect3.Y = -blockH;

                        rect4.X = mr;
                        // One block before the bottom of the tiled area: 1400 with three rows of
                        // 480. The copy spills past the edge by as much as the top copy shows.
                        rect4.Y = (rowMulti3 * rowVal) - blockH;

                        if (chaosOffsetX > 1)
                        {
                            rect3.X += chaosX;
                            rect4.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect3.Y += chaosY;
                            rect4.Y += chaosY;
                        }
                        GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }

            // Second vertical wrap loop, completing the last row of the pair at eight and nine
            // blocks right: X 320 + 480r + 40p, copies two blocks outside the top and inside the
            // bottom edge.
            for (int p = 0; p < 2; p++)
            {
                for (int r = 0; r < colVal; r++)
                {
                    rowMulti = blockH * p;
                    int mr = (blockH * 8) + (rowMulti3 * r) + rowMulti;

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect3.Width,
                        H = rect3.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3.X = mr;
                        // Two blocks above the area: −80 with blockH 40, so 36 of the 116 pixels
                        // show at the top, mirrored by the bottom copy at 480·rowVal − 80.
                        rect3.Y = -rowMulti2;

                        rect4.X = mr;
                        rect4.Y = (rowMulti3 * rowVal) - rowMulti2;

                        if (chaosOffsetX > 1)
                        {
                            rect3.X += chaosX;
                            rect4.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect3.Y += chaosY;
                            rect4.Y += chaosY;
                        }
                        GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }
        }

        /// <summary>
        /// Builds the layout whose period is two blockW units on each side. It follows the same
        /// scheme as the other layout: clear, seed, cut the maps only outside preview, flat groups
        /// then standing groups, each ending in wrap loops. Positions mix blockH steps with the
        /// blockW-based period.
        /// </summary>
        private static void GenerateP3002_42(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, int colVal, int rowVal,
           int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
           CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
           int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
           SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2)
        {
            // Old visuals are cleared first so the new pattern replaces the old one.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Truncating casts, as in the other layout: 40.9 becomes 40.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // Same four streams as the other layout. The draw order per piece is chaos X, chaos Y,
            // crop X, crop Y, map choice, then transform, so a fixed seed reproduces the pattern
            // only while loop order stays the same.
            var pRandom = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var transRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var transformRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosRandom = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // The static crop object is replaced for each full run. Preview leaves it alone.
            if (!isPreview)
            {
                _cropBitmap = new LibBitmapUtilities.CroppedBitmapSourceUse.Parquet.CropBitmapP3000();
            }

            ImageBrush? imgBrush1 = null;
            Brush fill = UtilsBrush.FillBrush(fillCol);
            Pen stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
            // The gap is taken off both sizes. With blockW 160, blockH 40 and gapX 4, a flat piece
            // is 156 by 36 and a standing one 36 by 156.
            int cellSizeX = blockW - gapX;
            int cellSizeY = blockH - gapX;
            Rect rect = new(0, 0, cellSizeX, cellSizeY);

            Rect rect2 = new(0, 0, cellSizeX, cellSizeY);
            // rect3 and rect4 hold the swapped size for standing pieces. rect4 is the bottom copy
            // in the wrap loop.
            Rect rect3 = new(0, 0, cellSizeY, cellSizeX);
            Rect rect4 = new(0, 0, cellSizeY, cellSizeX);

            int rowMulti;
            // Here this is the period on both axes: 320 with blockW 160. The names carry over from
            // the other layout but their roles differ.
            int rowMulti2 = blockW * 2;
            // Here this is the diagonal step of two blocks: 80 with blockH 40.
            int rowMulti3 = blockH * 2;
            // First flat staircase, three steps: (0,0), (80,80) and (160,160) in each period cell
            // with the example sizes. Setting rowMulti before the row loop gives the same values,
            // since it depends only on p.
            for (int p = 0; p < 3; p++)
            {
                rowMulti = rowMulti3 * p;
                for (int i = 0; i < rowVal; i++)
                {
                    int mt = ((rowMulti2 * i) + rowMulti);
                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((rowMulti2 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Second flat staircase, one block below the first: (0,40), (80,120) and (160,200), so
            // each step is a stacked pair.
            for (int p = 0; p < 3; p++)
            {
                rowMulti = rowMulti3 * p;
                for (int i = 0; i < rowVal; i++)
                {
                    int mt = blockH + ((rowMulti2 * i) + rowMulti);
                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((rowMulti2 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Stacked flat pair six blocks right and six and seven blocks down: (240,240) and
            // (240,280). Here p shifts only Y.
            for (int p = 0; p < 2; p++)
            {
                rowMulti = blockH * p;
                for (int i = 0; i < rowVal; i++)
                {
                    int mt = (blockH * 6) + ((rowMulti2 * i) + rowMulti);

                    // The last column is skipped. With blockW 160 and blockH 40, 240 + 320·(colVal
                    // − 1) equals 320·colVal − 80, the X the wrap loop below gives rect2, so that
                    // loop supplies this piece and its twin.
                    for (int r = 0; r < colVal - 1; r++)
                    {
                        int mr = (blockH * 6) + ((rowMulti2 * r));

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect.X = mr;
                            rect.Y = mt;

                            if (chaosOffsetX > 1) rect.X += chaosX;
                            if (chaosOffsetY > 1) rect.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Horizontal wrap loop, run per row and per p, on the rows of the stacked pair above:
            // 240 + 320i + 40p.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = (blockH * 6) + ((rowMulti2 * i) + rowMulti);

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, false);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, false),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect.Width,
                        H = rect.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // Two blocks before the left edge: −80, so 76 pixels of a 156-pixel piece
                        // show inside the area.
                        rect.X = -rowMulti3;
                        rect.Y = mt;

                        // Two blocks before the end of the tiled area: 880 with three columns of
                        // 320. The copy overhangs by 76 pixels, matching what the left copy shows.
                        // One shared jitter keeps the gap between them at exactly one tiled width.
                        rect2.X = ((rowMulti2 * colVal) - rowMulti3);
                        rect2.Y = mt;

                        if (chaosOffsetX > 1)
                        {
                            rect.X += chaosX;
                            rect2.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect.Y += chaosY;
                            rect2.Y += chaosY;
                        }
                        GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }

            // First standing staircase, two steps, two blocks under the first flat staircase:
            // (0,80) and (80,160).
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti3 * p;
                    int mt = rowMulti3 + (rowMulti2 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (rowMulti2 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            // True marks standing pieces here as well. The crop is sized from the
                            // flat rect, and the same flag goes to TransformRandom.
                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        // The size comes from rect3, so the visual reports the standing size.
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Second standing staircase, one block right of the first: (40,80) and (120,160),
            // making side-by-side pairs.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = rowMulti3 * p;
                    int mt = rowMulti3 + (rowMulti2 * i) + rowMulti;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = blockH + (rowMulti2 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Side-by-side standing pair on the top row, six and seven blocks right: (240,0) and
            // (280,0). Here p shifts only X.
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < rowVal; i++)
                {
                    rowMulti = blockH * p;
                    int mt = rowMulti2 * i;

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = (blockH * 6) + (rowMulti2 * r) + rowMulti;

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Standing pair at four and five blocks right, six blocks down: (160,240) and
            // (200,240) with blockH 40.
            for (int p = 0; p < 2; p++)
            {
                // The last row is skipped. 240 + 320·(rowVal − 1) equals 320·rowVal − 80, the Y
                // the vertical wrap loop gives rect4, so that loop draws the piece cut by the
                // bottom edge.
                for (int i = 0; i < rowVal - 1; i++)
                {
                    rowMulti = blockH * p;
                    int mt = (blockH * 6) + (rowMulti2 * i);

                    for (int r = 0; r < colVal; r++)
                    {
                        int mr = ((blockH * 4) + (rowMulti2 * r) + rowMulti);

                        int chaosX = chaosRandom.Next(chaosOffsetX);
                        int chaosY = chaosRandom.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = pRandom.Next(1, 5);

                            CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                            cropMap1.Freeze();

                            imgBrush1 = new ImageBrush
                            {
                                ImageSource = cropMap1,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                            };
                            imgBrush1.Freeze();
                        }
                        PqVisual visual = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect3.Width,
                            H = rect3.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3.X = mr;
                            rect3.Y = mt;

                            if (chaosOffsetX > 1) rect3.X += chaosX;
                            if (chaosOffsetY > 1) rect3.Y += chaosY;

                            GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                                joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrush1 = null;
                    }
                }
            }

            // Vertical wrap loop, run per column and per p, pairing a copy above the top edge with
            // one near the bottom edge.
            for (int p = 0; p < 2; p++)
            {
                for (int r = 0; r < colVal; r++)
                {
                    rowMulti = blockH * p;
                    // Starts from blockW: with blockW 160 and blockH 40 this gives 160 and 200,
                    // the X values of the pair whose last row was skipped.
                    int mr = blockW + (rowMulti2 * r) + rowMulti;

                    int chaosX = chaosRandom.Next(chaosOffsetX);
                    int chaosY = chaosRandom.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = pRandom.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pRandom.Next(1, 5);

                        CroppedBitmap cropMap1 = _cropBitmap.CropP3001(map1, map2, rect, x, y, mapPick, selectedSourceUseIdx, true);
                        cropMap1.Freeze();

                        imgBrush1 = new ImageBrush
                        {
                            ImageSource = cropMap1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transRandom, transformRandom, true),
                        };
                        imgBrush1.Freeze();
                    }
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = rect.Width,
                        H = rect.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3.X = mr;
                        // Two blocks above the area: −80, so 76 pixels of a 156-pixel standing
                        // piece show at the top.
                        rect3.Y = -rowMulti3;

                        rect4.X = mr;
                        // Two blocks before the bottom of the tiled area: 880 with three rows of
                        // 320. The overhang matches the part shown at the top.
                        rect4.Y = (rowMulti2 * rowVal) - rowMulti3;

                        if (chaosOffsetX > 1)
                        {
                            rect3.X += chaosX;
                            rect4.X += chaosX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect3.Y += chaosY;
                            rect4.Y += chaosY;
                        }
                        // Both copies share one brush and one jitter and go into the same visual,
                        // so the two halves line up when the tiled image is repeated.
                        GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, fill, imgBrush1), stroke, isPreview, cornerRadius, lockCorners,
                             joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }
                    imgBrush1 = null;
                }
            }
        }
    }
}
