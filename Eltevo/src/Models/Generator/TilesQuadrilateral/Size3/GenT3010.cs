/*
 * Draws a tiling design onto a VisualsCanvas out of square rounded-rectangle tiles in three sizes.
 * The tiles sit at fixed offsets inside a block that repeats every 14 × H1 on both axes, for
 * colVal columns and rowVal rows. GenerateT3010 clears the canvas and seeds separate random
 * sources for the image crop, the brush transform and the position jitter. It then runs a fixed
 * series of loops, each adding one PqVisual per tile, or per pair of edge copies, so every block
 * position gets 14 tiles of each size. Outside preview each tile gets a frozen ImageBrush cut from
 * the source maps by the shared static cropper; in preview no crop is made and the brush passed
 * along stays null. Four grid loops skip block row 0 or column 0, where their tiles would start
 * above or left of the origin, and four companion loops draw those tiles as a pair of copies at
 * the near and the far edge.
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

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3
{
    /// <summary>
    /// Holds no state except the cropper field; every placement is computed from the arguments of
    /// the one entry point.
    /// </summary>
    public static class GenT3010
    {
        /// <summary>
        /// Cropper shared by all calls. A new one is created only on a non-preview run, and only
        /// non-preview code calls it, so a preview run neither needs it nor replaces it. Because
        /// the field is static, every run reads and assigns the same instance.
        /// </summary>
        static ICropBitmapT3000 _cropBitmap;

        /// <summary>
        /// gapX1 becomes the gap G1 subtracted from each tile side, and blockW1 and blockH1 are
        /// truncated to whole units that drive every offset. chaosOffsetX and chaosOffsetY are the
        /// exclusive upper bounds of the per-tile jitter and must not be negative, because
        /// Random.Next throws on a negative bound. Outside preview, the width and height that
        /// UtilsMaxMapPixel reports for map1 and map2 must each be at least W1 + 20 for the larger
        /// tiles (H1 + 20 for the small ones). Otherwise the crop start range is empty and
        /// Random.Next(min, max) throws.
        /// </summary>
        public static void GenerateT3010(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1,
                                    double rowShift1, double rowShift2, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor,
                                       bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft,
                                       CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto,
                                       bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
                                       BitmapImage map1, BitmapImage map2)
        {
            // Visuals from an earlier run are removed first, so every call starts from an empty
            // canvas and the result depends only on the current arguments and random draws.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Fractional sizes are truncated toward zero, so a block width of 25.9 becomes 25.
            // Every position computed below is an integer built from these values.
            int W1 = (int)blockW1;
            int H1 = (int)blockH1;
            int G1 = (int)gapX1;

            // Each Random is consumed only by its own calls: pattern picks crop start and scope,
            // transform picks the brush flip and rotation, and chaos picks the position jitter.
            // Changing one seed therefore leaves the draws of the other two sources unchanged.
            Random pattRndm = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            Random tfmRndm = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // A second transform generator is built from the same seed arguments as the first, and
            // both are handed to TransformRandom together.
            Random tfmRndm2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random chaosRndm = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // Only a full render crops images. A preview leaves the cropper from the last full
            // render in place and never calls it.
            if (!isPreview)
            {
                _cropBitmap = new CropBitmapT3000();
            }

            // Stays null throughout a preview. In a full render it is assigned a new frozen brush
            // before each tile is drawn.
            ImageBrush pickImageBrush = null;
            // The fill brush and the pen are built once and reused for every tile of the run.
            Brush currFillBrush = UtilsBrush.FillBrush(fillCol);
            Pen currPen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Tile sides, each shortened by the gap so that neighbours placed on an H1 or W1 grid
            // leave space between them. With H1 = 20, W1 = 40 and G1 = 2: W3 = 18 for the small
            // tiles, W4 = 38 and W5 = 38. W4 and W5 are equal only when W1 equals 2 × H1.
            double W3 = H1 - G1;
            double W4 = H1 * 2 - G1;
            double W5 = W1 - G1;

            // Rect is a value type. Each loop below overwrites X and Y of one of these before
            // drawing, and the size set here never changes. RectSnippet13 and RectSnippet15 only
            // serve as the far-edge copy in the loops that draw two rectangles into one visual.
            Rect RectSnippet11 = new Rect(0, 0, W3, W3);
            Rect RectSnippet12 = new Rect(0, 0, W5, W5);
            Rect RectSnippet13 = new Rect(0, 0, W5, W5);
            Rect RectSnippet14 = new Rect(0, 0, W4, W4);
            Rect RectSnippet15 = new Rect(0, 0, W4, W4);

            // Period of the repeating block on both axes. With H1 = 20 each block is 280 wide and
            // high, so column 2, row 1 starts at (560, 280). Because the period depends only on
            // H1, W1 changes only offsets inside a block.
            int snippetStep = H1 * 14;

            // First W5 group: three tiles per block stepping 4 × H1 right and 2 × H1 down, at (0,
            // 0), (4·H1, 2·H1) and (8·H1, 4·H1) from the block corner. With H1 = 20 that is (0,
            // 0), (80, 40) and (160, 80).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 3; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 4 * lineDsgnIdx;               int snippetStepLineYOffset = H1 * 2 * lineDsgnIdx;

                // Lines run outermost, then rows, then columns, and random values are drawn in
                // that order. Changing this nesting, or the order of the loops below, changes
                // which random values each tile receives, so the same seeds would produce a
                // different picture.
                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = snippetStep * col + snippetStepLineXOffset;

                        // Both jitter values are drawn for every tile, even when they will not be
                        // applied, so the chaos sequence advances the same way whatever the bounds
                        // are. Random.Next(n) returns 0 to n − 1, and returns 0 when n is 0.
                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Crop start in the source map, kept at least 10 pixels from the near
                            // edge and W1 + 10 from the far edge. With a maximum width of 500 and
                            // W1 = 40 the start is drawn from 10 to 449. It is drawn only outside
                            // preview, so previews do not advance the pattern sequence.
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            // Scope is 1 to 4, because Next's upper bound is exclusive.
                            int scopeTile11 = pattRndm.Next(1, 5);

                            // The rectangle supplies the tile size to the cropper. The trailing
                            // flags are (false, true) for every W5 tile, (true, false) for every
                            // W4 tile and (false, false) for every W3 tile.
                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            // Freezing makes the cropped bitmap, and the brush below, read-only.
                            // WPF requires this before a Freezable can be shared across threads,
                            // and it lets WPF skip change tracking.
                            TileSnippet11.Freeze();

                            // TileMode.None paints the crop once instead of repeating it. The
                            // relative transform comes from TransformRandom, using the flip and
                            // rotate switches and both transform generators, so the transform
                            // sequence advances only outside preview.
                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        // One visual per tile, with its own Id and the tile size; only the
                        // position changes from tile to tile.
                        PqVisual Tile11 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        // The drawing is committed when the context is disposed at the end of the
                        // using block.
                        using (DrawingContext dc = Tile11.RenderOpen())
                        {
                            // Position is set before RoundRect, which receives the rectangle by
                            // value, so later reuse of this same Rect does not move tiles already
                            // drawn.
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            // Jitter applies only for bounds above 1; a bound of 1 could only
                            // yield 0 anyway. Offsets move tiles right and down, never left or up.
                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            // RoundRect draws the tile with the corner settings.
                            // UtilsBrush.ImgBrush receives the preview flag, the plain fill and
                            // the crop brush, which is null in preview.
                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile11);

                        }
                        // Clearing the reference means no brush from one tile reaches the next,
                        // whichever branch ran.
                        pickImageBrush = null;
                    }
                }
            }

            // Second W5 group: the same three-step diagonal as the first, but starting at (3·H1,
            // 5·H1). The tiles sit at (3, 5), (7, 7) and (11, 9) in H1 units, which with H1 = 20
            // is (60, 100), (140, 140) and (220, 180) in column 0, row 0.
            for (int lineDsgnIdx = 0; lineDsgnIdx < 3; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 4 * lineDsgnIdx;                   int snippetStepLineYOffset = H1 * 2 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 * 5 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 3 + snippetStep * col + snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile12 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        using (DrawingContext dc = Tile12.RenderOpen())
                        {
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile12);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Third W5 group: two tiles per block at (2·H1, 8·H1) and (6·H1, 10·H1). With H1 = 20
            // that is (40, 160) and (120, 200).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 4 * lineDsgnIdx;                           int snippetStepLineYOffset = H1 * 2 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 * 8 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 2 + snippetStep * col + snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile13 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        using (DrawingContext dc = Tile13.RenderOpen())
                        {
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile13);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Fourth W5 group, with a different step of 8 × H1 left and 10 × H1 down. Its two
            // tiles sit at (9·H1, H1) and (H1, 11·H1), which with H1 = 20 is (180, 20) and (20,
            // 220).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 8 * lineDsgnIdx;                           int snippetStepLineYOffset = H1 * 10 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 9 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }


                        PqVisual Tile14 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        using (DrawingContext dc = Tile14.RenderOpen())
                        {
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile14);

                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Two W5 tiles per block at (5·H1, −H1) and (10·H1, −2·H1) from the block corner, so
            // they straddle the border with the block above. Rows start at 1 because in row 0
            // these tiles would lie above the canvas; the Tile18 loop below draws their top and
            // bottom edge copies. With H1 = 20, row 1, column 0 gives (100, 260) and (200, 240).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 5 * lineDsgnIdx;                           int snippetStepLineYOffset = H1 * lineDsgnIdx;

                // With rowVal of 1 or less this loop draws nothing, and only the edge copies
                // remain.
                for (int row = 1; row < rowVal; row++)
                {
                    int snippetStepLineYY = snippetStep * row - snippetStepLineYOffset - H1;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 5 + snippetStep * col + snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }
                    
                        
                        PqVisual Tile15 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        using (DrawingContext dc = Tile15.RenderOpen())
                        {
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile15);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Two W5 tiles per block at (−2·H1, 2·W1) and (−H1, W1), reaching into the block to
            // the left. Columns start at 1 because in column 0 these tiles would lie left of the
            // canvas; the Tile17 loop below draws their left and right edge copies. With H1 = 20
            // and W1 = 40, column 1, row 0 gives (240, 80) and (260, 40).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                // The line moves H1 right while the Y offset, built from W1, moves it up.
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                               int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = W1 * 2 + snippetStep * row - snippetStepLineYOffset;

                    for (int col = 1; col < colVal; col++)
                    {
                        int snippetStepLineXX = snippetStep * col + snippetStepLineXOffset - H1 * 2;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }
           
                        
                        PqVisual Tile16 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                        using (DrawingContext dc = Tile16.RenderOpen())
                        {
                            RectSnippet12.X = snippetStepLineXX;
                            RectSnippet12.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet12.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet12.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile16);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = W1 * 2 + snippetStep * row - snippetStepLineYOffset;

                    // One jitter pair and one crop are drawn per row here, shared by both copies,
                    // instead of one per tile.
                    int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                        int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                        int scopeTile11 = pattRndm.Next(1, 5);

                        CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                        TileSnippet11.Freeze();

                        pickImageBrush = new ImageBrush
                        {
                            ImageSource = TileSnippet11,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                        };
                        pickImageBrush.Freeze();
                    }

                    // The visual's W and H are one tile's size even though it holds two rectangles
                    // far apart.
                    PqVisual Tile17 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                    using (DrawingContext dc = Tile17.RenderOpen())
                    {
                        RectSnippet12.X = -H1 * 2 + snippetStepLineXOffset;
                        RectSnippet12.Y = snippetStepLineYY;

                        // RectSnippet13 has the same size as RectSnippet12, so the far copy
                        // matches the near one exactly.
                        RectSnippet13.X = snippetStep * colVal - H1 * 2 + snippetStepLineXOffset;
                        RectSnippet13.Y = snippetStepLineYY;

                    // The same offset goes to both copies, so they stay at the same distance
                    // apart.
                    if (chaosOffsetX > 1)
                    {
                        RectSnippet12.X += chaosOffset11X;
                        RectSnippet13.X += chaosOffset11X;
                    }
                    if (chaosOffsetY > 1)
                    {
                        RectSnippet12.Y += chaosOffset11Y;
                        RectSnippet13.Y += chaosOffset11Y;
                    }

                        // Both rectangles are drawn into the same visual and reach the canvas as
                        // one visual.
                        GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, RectSnippet13, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(Tile17);
                    }
                    pickImageBrush = null;
                }
            }

            for (int lineDsgnIdx = 0; lineDsgnIdx < 2; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * 5 * lineDsgnIdx;                       int snippetStepLineYOffset = H1 * lineDsgnIdx;

                for (int col = 0; col < colVal; col++)
                {
                    int snippetStepLineXX = H1 * 5 + snippetStep * col + snippetStepLineXOffset;

                    int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                        int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                        int scopeTile11 = pattRndm.Next(1, 5);

                        CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet12, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, true);
                        TileSnippet11.Freeze();

                        pickImageBrush = new ImageBrush
                        {
                            ImageSource = TileSnippet11,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                        };
                        pickImageBrush.Freeze();
                    }

                    PqVisual Tile18 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet12.Width, H = RectSnippet12.Height };
                    using (DrawingContext dc = Tile18.RenderOpen())
                    {
                        RectSnippet12.X = snippetStepLineXX;
                        RectSnippet12.Y = -(H1 + snippetStepLineYOffset);

                        RectSnippet13.X = snippetStepLineXX;
                        // Where row rowVal, one past the last, would place the same tile.
                        RectSnippet13.Y = snippetStep * rowVal - (H1 + snippetStepLineYOffset);

                        if (chaosOffsetX > 1)
                        {
                            RectSnippet12.X += chaosOffset11X;
                            RectSnippet13.X += chaosOffset11X;
                        }
                        if (chaosOffsetY > 1)
                        {
                            RectSnippet12.Y += chaosOffset11Y;
                            RectSnippet13.Y += chaosOffset11Y;
                        }

                        // Both copies use the same brush, so the far copy shows the same crop and
                        // transform as the near one.
                        GeoRectangle.RoundRect(dc, RectSnippet12, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        GeoRectangle.RoundRect(dc, RectSnippet13, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(Tile18);
                    }
                    pickImageBrush = null;
                }
            }

            // First W4 group: four tiles per block on a line stepping H1 left and W1 down from
            // (W1, 0). With H1 = 20 and W1 = 40 they sit at (40, 0), (20, 40), (0, 80) and (−20,
            // 120); for these values the last one in column 0 starts left of the origin and is
            // still drawn here.
            for (int lineDsgnIdx = 0; lineDsgnIdx < 4; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = W1 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // W4 crops use the same W1 + 10 margin as the W5 tiles.
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        // Visual sized to the W4 side.
                        PqVisual Tile19 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                        using (DrawingContext dc = Tile19.RenderOpen())
                        {
                            RectSnippet14.X = snippetStepLineXX;
                            RectSnippet14.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet14.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet14.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                      lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile19);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Second W4 line, with the same H1-left, W1-down step, starting at (7·H1, 2·H1). With
            // H1 = 20 and W1 = 40 the tiles sit at (140, 40), (120, 80), (100, 120) and (80, 160).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 4; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 * 2 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 7 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile20 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                        using (DrawingContext dc = Tile20.RenderOpen())
                        {
                            RectSnippet14.X = snippetStepLineXX;
                            RectSnippet14.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet14.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet14.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile20);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Third W4 line, starting at (12·H1, H1). With the example sizes the tiles sit at
            // (240, 20), (220, 60), (200, 100) and (180, 140).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 4; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 12 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile27 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                        using (DrawingContext dc = Tile27.RenderOpen())
                        {
                            RectSnippet14.X = snippetStepLineXX;
                            RectSnippet14.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet14.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet14.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile27);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // A single W4 tile per block at (−H1, 12 × H1). Column 0 would start left of the
            // canvas origin and is drawn by the left/right edge loop further down.
            for (int row = 0; row < rowVal; row++)
            {
                int snippetStepLineYY = H1 * 12 + snippetStep * row;

                for (int col = 1; col < colVal; col++)
                {
                    // With H1 = 20, column 1, row 0 puts the tile at (260, 240).
                    int snippetStepLineXX = snippetStep * col - H1;

                    int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                        int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                        int scopeTile11 = pattRndm.Next(1, 5);

                        CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                        TileSnippet11.Freeze();

                        pickImageBrush = new ImageBrush
                        {
                            ImageSource = TileSnippet11,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                        };
                        pickImageBrush.Freeze();
                    }

                    PqVisual Tile21 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                    using (DrawingContext dc = Tile21.RenderOpen())
                    {
                        RectSnippet14.X = snippetStepLineXX;
                        RectSnippet14.Y = snippetStepLineYY;

                        if (chaosOffsetX > 1)
                        {
                            RectSnippet14.X += chaosOffset11X;
                        }
                        if (chaosOffsetY > 1)
                        {
                            RectSnippet14.Y += chaosOffset11Y;
                        }

                        GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(Tile21);
                    }
                    pickImageBrush = null;
                }
            }

            // One W4 tile per block at (8·H1, −H1), crossing into the block above. Row 0 is
            // skipped, and the Tile24 loop below supplies its top and bottom copies. With H1 = 20,
            // row 1, column 0 gives (160, 260).
            for (int row = 1; row < rowVal; row++)
            {
                // With H1 = 20, row 2 gives 560 − 20 = 540.
                int snippetStepLineYY = snippetStep * row - H1;

                for (int col = 0; col < colVal; col++)
                {
                    int snippetStepLineXX = H1 * 8 + snippetStep * col;

                    int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                        int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                        int scopeTile11 = pattRndm.Next(1, 5);

                        CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                        TileSnippet11.Freeze();

                        pickImageBrush = new ImageBrush
                        {
                            ImageSource = TileSnippet11,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                        };
                        pickImageBrush.Freeze();
                    }

                    PqVisual Tile22 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                    using (DrawingContext dc = Tile22.RenderOpen())
                    {
                        RectSnippet14.X = snippetStepLineXX;
                        RectSnippet14.Y = snippetStepLineYY;

                        if (chaosOffsetX > 1)
                        {
                            RectSnippet14.X += chaosOffset11X;
                        }
                        if (chaosOffsetY > 1)
                        {
                            RectSnippet14.Y += chaosOffset11Y;
                        }

                        GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(Tile22);
                    }
                    pickImageBrush = null;
                }
            }

            // Left and right edge copies for the single-tile loop at (−H1, 12·H1). Each row gets
            // one visual holding both copies, which share brush and jitter. With colVal = 3 and H1
            // = 20 the copies sit at X = −20 and 820.
            for (int row = 0; row < rowVal; row++)
            {
                int snippetStepLineYY = H1 * 12 + snippetStep * row;

                int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                    int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                    int scopeTile11 = pattRndm.Next(1, 5);

                    CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                    TileSnippet11.Freeze();

                    pickImageBrush = new ImageBrush
                    {
                        ImageSource = TileSnippet11,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                    };
                    pickImageBrush.Freeze();
                }

                PqVisual Tile23 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                using (DrawingContext dc = Tile23.RenderOpen())
                {
                    // −H1 equals column 0 of the single-tile loop above, so the left copy stands
                    // in for that column.
                    RectSnippet14.X = -H1;
                    RectSnippet14.Y = snippetStepLineYY;

                    // The far copy sits where column colVal, one past the last, would start.
                    RectSnippet15.X = snippetStep * colVal - H1;
                    RectSnippet15.Y = snippetStepLineYY;

                    if (chaosOffsetX > 1)
                    {
                        RectSnippet14.X += chaosOffset11X;
                        RectSnippet15.X += chaosOffset11X;
                    }
                    if (chaosOffsetY > 1)
                    {
                        RectSnippet14.Y += chaosOffset11Y;
                        RectSnippet15.Y += chaosOffset11Y;
                    }

                    GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, RectSnippet15, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(Tile23);
                }
                pickImageBrush = null;
            }

            // Top and bottom edge copies for the (8·H1, −H1) loop. For each column the copies sit
            // at Y = −H1 and Y = snippetStep × rowVal − H1, which with rowVal = 2 and H1 = 20 is
            // −20 and 540.
            for (int col = 0; col < colVal; col++)
            {
                // With H1 = 20, column 1 gives 160 + 280 = 440.
                int snippetStepLineXX = H1 * 8 + snippetStep * col;

                int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W1 + 10));
                    int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (W1 + 10));
                    int scopeTile11 = pattRndm.Next(1, 5);

                    CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet14, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, true, false);
                    TileSnippet11.Freeze();

                    pickImageBrush = new ImageBrush
                    {
                        ImageSource = TileSnippet11,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                    };
                    pickImageBrush.Freeze();
                }

                PqVisual Tile24 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet14.Width, H = RectSnippet14.Height };
                using (DrawingContext dc = Tile24.RenderOpen())
                {
                    RectSnippet14.X = snippetStepLineXX;
                    RectSnippet14.Y = -H1;

                    RectSnippet15.X = snippetStepLineXX;
                    // Where row rowVal, one past the last, would place this tile.
                    RectSnippet15.Y = snippetStep * rowVal - H1;

                    if (chaosOffsetX > 1)
                    {
                        RectSnippet14.X += chaosOffset11X;
                        RectSnippet15.X += chaosOffset11X;
                    }
                    if (chaosOffsetY > 1)
                    {
                        RectSnippet14.Y += chaosOffset11Y;
                        RectSnippet15.Y += chaosOffset11Y;
                    }

                    // Both copies use the same brush and jitter, so the far copy matches the near
                    // one.
                    GeoRectangle.RoundRect(dc, RectSnippet14, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                            lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, RectSnippet15, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                        lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(Tile24);
                }
                pickImageBrush = null;
            }

            // First W3 (small) group: four tiles per block on the H1-left, W1-down line from (W1,
            // 2·H1), which is the start of the first W4 line moved down by 2·H1. With H1 = 20 and
            // W1 = 40 the tiles sit at (40, 40), (20, 80), (0, 120) and (−20, 160).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 4; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 * 2 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = W1 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Small tiles use an H1 + 10 margin, so for these the maps need only
                            // H1 + 20 pixels in each direction.
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet11, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        // Visual sized to the W3 side.
                        PqVisual Tile28 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet11.Width, H = RectSnippet11.Height };
                        using (DrawingContext dc = Tile28.RenderOpen())
                        {
                            RectSnippet11.X = snippetStepLineXX;
                            RectSnippet11.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet11.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet11.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet11, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile28);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Five W3 tiles per block on the same step, starting at (8·H1, H1). With the example
            // sizes they sit at (160, 20), (140, 60), (120, 100), (100, 140) and (80, 180).
            for (int lineDsgnIdx = 0; lineDsgnIdx < 5; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = H1 + snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 8 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet11, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile25 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet11.Width, H = RectSnippet11.Height };
                        using (DrawingContext dc = Tile25.RenderOpen())
                        {
                            RectSnippet11.X = snippetStepLineXX;
                            RectSnippet11.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet11.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet11.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet11, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile25);
                        }
                        pickImageBrush = null;
                    }
                }
            }

            // Last group: five W3 tiles starting at (13·H1, 0). With the example sizes they sit at
            // (260, 0), (240, 40), (220, 80), (200, 120) and (180, 160). These tiles are the last
            // visuals added to the canvas.
            for (int lineDsgnIdx = 0; lineDsgnIdx < 5; lineDsgnIdx++)
            {
                int snippetStepLineXOffset = H1 * lineDsgnIdx;                           int snippetStepLineYOffset = W1 * lineDsgnIdx;

                for (int row = 0; row < rowVal; row++)
                {
                    int snippetStepLineYY = snippetStep * row + snippetStepLineYOffset;

                    for (int col = 0; col < colVal; col++)
                    {
                        int snippetStepLineXX = H1 * 13 + snippetStep * col - snippetStepLineXOffset;

                        int chaosOffset11X = chaosRndm.Next(chaosOffsetX);                  int chaosOffset11Y = chaosRndm.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startTile11X = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H1 + 10));
                            int startTile11Y = pattRndm.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H1 + 10));
                            int scopeTile11 = pattRndm.Next(1, 5);

                            CroppedBitmap TileSnippet11 = _cropBitmap.CropT3010(map1, map2, RectSnippet11, startTile11X, startTile11Y, scopeTile11, selectedSourceUseIdx, false, false);
                            TileSnippet11.Freeze();

                            pickImageBrush = new ImageBrush
                            {
                                ImageSource = TileSnippet11,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfmRndm, tfmRndm2, false)
                            };
                            pickImageBrush.Freeze();
                        }

                        PqVisual Tile26 = new PqVisual() { Id = Guid.NewGuid(), W = RectSnippet11.Width, H = RectSnippet11.Height };
                        using (DrawingContext dc = Tile26.RenderOpen())
                        {
                            RectSnippet11.X = snippetStepLineXX;
                            RectSnippet11.Y = snippetStepLineYY;

                            if (chaosOffsetX > 1)
                            {
                                RectSnippet11.X += chaosOffset11X;
                            }
                            if (chaosOffsetY > 1)
                            {
                                RectSnippet11.Y += chaosOffset11Y;
                            }

                            GeoRectangle.RoundRect(dc, RectSnippet11, UtilsBrush.ImgBrush(isPreview, currFillBrush, pickImageBrush), currPen, isPreview, cornerRadius,
                                lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(Tile26);
                        }
                        pickImageBrush = null;
                    }
                }
            }
        }
    }
}
