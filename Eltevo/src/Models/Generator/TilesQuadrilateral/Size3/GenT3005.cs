/*
 * Fills a VisualsCanvas with a repeating pattern of rounded-rectangle planks. GenerateT3005 clears
 * the canvas and derives four plank sizes from blockW1, blockH1 and gapX1. It then runs 27
 * placement loops in a fixed order, and each loop stamps one plank size at fixed offsets inside
 * every cell of a colVal-by-rowVal grid whose cells are 6·blockH wide and 15·blockH tall. Each
 * plank is drawn by GeoRectangle.RoundRect into a PqVisual with the shared pen and corner
 * settings. In preview it gets a flat fill; in a full render it gets an ImageBrush cut from
 * map1/map2 by the static _cropBitmap and given a random relative transform. Crop start, map pick,
 * transform and jitter come from seeded Random streams consumed plank by plank, so each plank's
 * look depends on how many draws came before it.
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
    /// Keeps no per-call state besides _cropBitmap. Everything else lives in locals of
    /// GenerateT3005, so the layout is rebuilt from the arguments on every call.
    /// </summary>
    public static class GenT3005
    {
        /// <summary>
        /// Static, so one cropper is shared by every call. Only full renders assign it (a new
        /// CropBitmapT3000 at the start of each one), and only code inside the !isPreview branches
        /// calls it, so a preview runs even while it is still null. Each crop call passes a rect
        /// for the size, a random start point, a map pick, selectedSourceUseIdx and two flags.
        /// </summary>
        private static ICropBitmapT3000 _cropBitmap;

        /// <summary>
        /// Draws the whole pattern and returns nothing; the result is the set of PqVisual objects
        /// added to drawCanvas. With rowVal ≤ 0 only the centerVisual8 loop still draws, because it
        /// loops over columns alone. With colVal ≤ 0 only the centerVisual17 and centerVisual18
        /// loops draw, because they loop over rows alone. When both are ≤ 0 the call just clears
        /// the canvas.
        /// </summary>
        public static void GenerateT3005(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
                                    double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2, int colVal, int rowVal,
                                    int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180,
                                    bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft,
                                    CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
                                    bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol,
                                    SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2)
        {
            // Clearing first makes every call a full redraw. The loops below only add visuals, so
            // without this the new planks would pile on top of the previous pattern. If a later
            // step throws, the planks added before the throw stay on the canvas.
            if (drawCanvas.ContainVisuals()) { drawCanvas.RemoveAllVisuals(); }

            // The casts truncate toward zero, so 30.9 becomes 30 and -0.5 becomes 0. All later
            // positions are built from these ints, so every plank origin sits on whole units
            // before the integer jitter is added.
            int blockWitdh = (int)blockW1;
            int blocHheight = (int)blockH1;
            int gapX = (int)gapX1;

            // Four separate random streams. random feeds only the crop start and map pick. randT
            // and brushT feed only TransformRandom. chaos feeds only the jitter. A draw on one
            // stream therefore never shifts another stream's sequence.
            var random = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // randT and brushT are built from the same seed and auto flag and are only ever handed
            // to TransformRandom together. If SeedRandom gives the same sequence for the same
            // input, the two start in step.
            var randT = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var brushT = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // chaos is drawn twice per visual in every mode, preview included. With a repeatable
            // chaos seed, each plank therefore gets the same jitter in a preview and in a full
            // render, since the pattern draws that only full renders make go to a separate stream.
            var chaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // Replaced on every full render before the first crop below. Previews skip this and
            // never call the cropper, so the instance from the last full render, or null, stays in
            // the field.
            if (!isPreview) { _cropBitmap = new CropBitmapT3000(); }

            // One variable is reused by every plank. In preview it is never assigned and stays
            // null. In a full render each cell builds a new frozen brush into it and clears it
            // again after drawing.
            ImageBrush imgBrush = null;
            // The flat fill and the stroke pen are built once and passed to every RoundRect call,
            // so all planks share one stroke. The fill reaches each plank only through the value
            // UtilsBrush.ImgBrush returns.
            Brush brushFill = UtilsBrush.FillBrush(fillCol);
            Pen brushStroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Both plank dimensions subtract the same gapX. With blockW = 30, blockH = 10 and gapX
            // = 2 (the example used below), smallWitdh = 28 and smallHeight = 8, which leaves a
            // 2-unit gap between planks placed on a blockW or blockH pitch.
            double smallWitdh = blockWitdh - gapX;
            double smallHeight = blocHheight - gapX;
            // Plank shapes: rectSmal1S is an 18 × 18 square, rectLargeS is a 58 × 58 square,
            // rectSmal2S and rectSmal3S are 58 wide × 18 tall, and rectSmal4S and rectSmal5S are
            // the same plank turned upright (18 × 58). Rect is a struct, so each variable is one
            // local value that is repositioned for every plank. Its size never changes.
            var rectSmal1S = new Rect(0, 0, smallHeight, smallHeight);
            var rectLargeS = new Rect(0, 0, smallWitdh, smallWitdh);
            // rectSmal2S is also the crop size for every upright and horizontal plank loop
            // (centerVisual1 to centerVisual18), so the image cut for an upright plank is wide
            // rather than tall. rectSmal3S has the same size and is only used as the right-hand
            // partner in the centerVisual17 and centerVisual18 loops.
            var rectSmal2S = new Rect(0, 0, smallWitdh, smallHeight);
            var rectSmal3S = new Rect(0, 0, smallWitdh, smallHeight);
            // rectSmal5S matches rectSmal4S and is only drawn as the bottom partner in the
            // centerVisual8 loop. This lets the top and bottom edge planks of a column sit in one
            // visual at two positions.
            var rectSmal4S = new Rect(0, 0, smallHeight, smallWitdh);
            var rectSmal5S = new Rect(0, 0, smallHeight, smallWitdh);

            // lShape1 is the horizontal step between columns and lShape2 the vertical step between
            // rows. With blockH = 10 they are 60 and 150, so cell (k = 2, j = 1) adds (120, 150)
            // to every offset used below. Both depend only on blockH, while many in-cell offsets
            // use blockW, so changing blockW moves planks within a cell but not the cell grid.
            int lShape1 = blocHheight * 6;
            int lShape2 = blocHheight * 15;

            // First of 27 placement loops, all run in this order. Reordering or inserting a loop
            // changes which random values every later plank receives. This loop draws upright
            // planks (rectSmal4S) in two passes. With blockH = 10 the planks of cell (0,0) land at
            // (10,10) and (0,20), so the second pass steps one blockH down and one blockH left.
            for (int i = 0; i < 2; i++)
            {
                // Zero on the first pass and blockH on the second. It is added to Y and subtracted
                // from X, which gives the down-left step of the pair.
                int outS1 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // Rows start at lShape2·j. For j = 2, blockH = 10 and the second pass, inY1 =
                    // 10 + 300 + 10 = 320.
                    int inY1 = blocHheight + lShape2 * j + outS1;

                    for (int k = 0; k < colVal; k++)
                    {
                        // Columns advance by lShape1. For k = 3 on the second pass with blockH =
                        // 10, inX1 = 10 + 180 − 10 = 180.
                        int inX1 = blocHheight + lShape1 * k - outS1;

                        // Both chaos values are drawn for every visual, before and apart from the
                        // isPreview and chaosOffset checks, so the chaos stream advances by
                        // exactly two per visual. Random.Next(n) returns 0 to n − 1 (chaosOffsetX
                        // = 5 gives 0–4), so jitter only moves planks right or down. Next(0)
                        // returns 0, and a negative bound throws ArgumentOutOfRangeException.
                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        // Only full renders cut images. Previews skip this block, so random is
                        // never drawn and imgBrush reaches UtilsBrush.ImgBrush as null.
                        if (!isPreview)
                        {
                            // Random.Next(min, max) returns min up to max − 1 and throws
                            // ArgumentOutOfRangeException when max < min, so the width
                            // MaxMapPixelWidth reports must be at least blockW + 20. For example,
                            // a reported width of 200 with blockW = 30 gives startX in 10..159.
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            // The vertical margin uses blockH because the crop rect rectSmal2S is
                            // blockH − gapX tall. A reported height of 120 with blockH = 10 gives
                            // startY in 10..99.
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            // Upper bound is exclusive, so the map pick passed to CropT3004 is 1,
                            // 2, 3 or 4.
                            int mapPick = random.Next(1, 5);

                            // The crop takes its size from rectSmal2S (28 × 8 in the example),
                            // even though this loop draws upright rectSmal4S planks. startX,
                            // startY and mapPick are drawn in that order for every plank, and that
                            // order must hold for a seed to reproduce the same crops.
                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            // Freezing makes the bitmap read-only, so the brush built next can
                            // hold it without change tracking. The brush itself is frozen right
                            // after.
                            croppedBitmap.Freeze();

                            // TileMode.None paints the image once, and with TileBrush's default
                            // Stretch of Fill it is scaled to the plank's bounds.
                            // RelativeTransform works in the brush's own 0–1 coordinates, so the
                            // random flip or rotation acts on the image and never moves the plank.
                            // The upright loops (centerVisual1 to centerVisual8) pass true as
                            // TransformRandom's last argument.
                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                            };
                            // A frozen brush is immutable, so WPF needs no change tracking for it
                            // while it renders inside the visual.
                            imgBrush.Freeze();
                        }

                        // Each plank gets a new visual with a fresh Guid, so ids never repeat
                        // across calls. W and H are read from rectSmal4S before its position is
                        // set, which works because only X and Y of the rect ever change.
                        PqVisual centerVisual1 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal4S.Width,
                            H = rectSmal4S.Height
                        };

                        // RenderOpen starts new drawing content for the visual. The content is
                        // committed when the using block disposes ctx, which here happens after
                        // AddVisual.
                        using (DrawingContext ctx = centerVisual1.RenderOpen())
                        {
                            // X and Y are assigned, not incremented, so jitter added to the shared
                            // rect for the previous plank never carries over.
                            rectSmal4S.X = inX1;
                            rectSmal4S.Y = inY1;
                            // With chaosOffsetX of 0 or 1, planks stay on the grid; with 1,
                            // Next(1) would return 0 anyway. The value was still drawn above, so
                            // changing an offset alters values but never the number of draws later
                            // planks skip.
                            if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                            // Every plank gets the same pen, cornerRadius, lockCorners,
                            // joinCorners and four corner types. Only the rect and the fill vary.
                            // The fill is whatever UtilsBrush.ImgBrush returns for isPreview,
                            // brushFill and this plank's imgBrush.
                            GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            // One visual per cell and pass, so with positive counts this loop adds
                            // 2·rowVal·colVal visuals.
                            drawCanvas.AddVisual(centerVisual1);
                        }
                        // Clearing after drawing means a plank can only ever be filled by the
                        // brush built in its own iteration.
                        imgBrush = null;
                    }
                }
            }

            // Second upright loop. Its base Y is 2·blockW rather than a multiple of blockH, so it
            // moves when blockW changes. With blockW = 30 and blockH = 10, cell (0,0) gets planks
            // at (0,60) and (10,70); the second pass steps one blockH right and one blockH down.
            for (int i = 0; i < 2; i++)
            {
                int outS2 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1 with blockW = 30 and blockH = 10, this gives 60 + 150 + outS2,
                    // so 210 on the first pass and 220 on the second.
                    int inY2 = blockWitdh * 2 + lShape2 * j + outS2;

                    for (int k = 0; k < colVal; k++)
                    {
                        // outS2 is added to both X and Y, unlike the first loop, where X is
                        // reduced.
                        int inX2 = lShape1 * k + outS2;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            // Same crop recipe as the first loop: rectSmal2S size, flags true and
                            // false, and TransformRandom with true. Each plank takes three values
                            // from random, so the first loop's 2·rowVal·colVal planks fix where
                            // this loop starts in that stream.
                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual2 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal4S.Width,
                            H = rectSmal4S.Height
                        };

                        using (DrawingContext ctx = centerVisual2.RenderOpen())
                        {
                            rectSmal4S.X = inX2;
                            rectSmal4S.Y = inY2;
                            if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual2);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Third upright loop, starting 6·blockH down and 3·blockH across and stepping
            // down-left like the first. With blockH = 10 the pair is at (30,60) then (20,70).
            for (int i = 0; i < 2; i++)
            {
                int outS3 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY3 = blocHheight * 6 + lShape2 * j + outS3;

                    for (int k = 0; k < colVal; k++)
                    {
                        // Subtracting outS3 gives the down-left step. Column k = 1 puts the pair
                        // at x = 90 and 80.
                        int inX3 = blocHheight * 3 + lShape1 * k - outS3;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual3 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal4S.Width,
                            H = rectSmal4S.Height
                        };

                        using (DrawingContext ctx = centerVisual3.RenderOpen())
                        {
                            rectSmal4S.X = inX3;
                            rectSmal4S.Y = inY3;
                            if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual3);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Fourth upright loop. X starts at blockW and Y at 9·blockH, and the pair steps
            // down-right: (30,90) then (40,100) in the example.
            for (int i = 0; i < 2; i++)
            {
                int outS4 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY4 = blocHheight * 9 + lShape2 * j + outS4;

                    for (int k = 0; k < colVal; k++)
                    {
                        // For column k = 2 with blockW = 30, x = 30 + 120 + outS4, so 150 then
                        // 160.
                        int inX4 = blockWitdh + lShape1 * k + outS4;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual4 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal4S.Width,
                            H = rectSmal4S.Height
                        };

                        using (DrawingContext ctx = centerVisual4.RenderOpen())
                        {
                            rectSmal4S.X = inX4;
                            rectSmal4S.Y = inY4;
                            if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual4);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Fifth upright loop, with Y base 11·blockH and X base 5·blockH, stepping down-left:
            // (50,110) then (40,120).
            for (int i = 0; i < 2; i++)
            {
                int outS5 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY5 = blocHheight * 11 + lShape2 * j + outS5;

                    for (int k = 0; k < colVal; k++)
                    {
                        // For column k = 1, x = 50 + 60 − outS5, so 110 then 100.
                        int inX5 = blocHheight * 5 + lShape1 * k - outS5;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual5 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal4S.Width,
                            H = rectSmal4S.Height
                        };

                        using (DrawingContext ctx = centerVisual5.RenderOpen())
                        {
                            rectSmal4S.X = inX5;
                            rectSmal4S.Y = inY5;
                            if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual5);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Single pass: one upright plank per cell at (5·blockH, 0) from the cell origin. That
            // is (50,0) in cell (0,0) and (110,150) in cell (1,1). Without a pass loop it adds
            // rowVal·colVal visuals.
            for (int j = 0; j < rowVal; j++)
            {
                int inY6 = lShape2 * j;

                for (int k = 0; k < colVal; k++)
                {
                    // There is no pass offset, so the plank sits 5·blockH from each column's left
                    // edge.
                    int inX6 = blocHheight * 5 + lShape1 * k;

                    int chaosX = chaos.Next(chaosOffsetX);
                    int chaosY = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                        int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                        int mapPick = random.Next(1, 5);

                        CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                        };
                        imgBrush.Freeze();
                    }

                    PqVisual centerVisual6 = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectSmal4S.Width,
                        H = rectSmal4S.Height
                    };

                    using (DrawingContext ctx = centerVisual6.RenderOpen())
                    {
                        rectSmal4S.X = inX6;
                        rectSmal4S.Y = inY6;
                        if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                        if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                        GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                               cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(centerVisual6);
                    }
                    imgBrush = null;
                }
            }

            // Starts at j = 1, so it draws only on the boundaries between rows: one upright plank
            // per column at y = 15·blockH·j − blockH. For rowVal = 3 and blockH = 10 that is y =
            // 140 and 290. With rowVal ≤ 1 it draws nothing; the top and bottom boundaries come
            // from the next loop.
            for (int j = 1; j < rowVal; j++)
            {
                // For j = 1 this is 15·blockH − blockH, one blockH above the start of row 1.
                int inY7 = lShape2 * j - blocHheight;

                for (int k = 0; k < colVal; k++)
                {
                    int inX7 = blocHheight * 4 + lShape1 * k;

                    int chaosX = chaos.Next(chaosOffsetX);
                    int chaosY = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                        int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                        int mapPick = random.Next(1, 5);

                        CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                        };
                        imgBrush.Freeze();
                    }

                    PqVisual centerVisual7 = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectSmal4S.Width,
                        H = rectSmal4S.Height
                    };

                    using (DrawingContext ctx = centerVisual7.RenderOpen())
                    {
                        rectSmal4S.X = inX7;
                        rectSmal4S.Y = inY7;
                        if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; }
                        if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; }

                        GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                               cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(centerVisual7);
                    }
                    imgBrush = null;
                }
            }

            // Completes the column of boundary planks. Each column gets one visual holding two
            // upright planks: one at y = −blockH above the grid and one at y = lShape2·rowVal −
            // blockH below it. With rowVal = 3 and blockH = 10 that is −10 and 440, which with the
            // previous loop's 140 and 290 gives a run spaced 150 apart at x = 40 + 60k.
            for (int k = 0; k < colVal; k++)
            {
                int inX8 = blocHheight * 4 + lShape1 * k;
                // One jitter pair is drawn per column and shared by both planks of the visual, so
                // the top and bottom planks move together.
                int chaosX = chaos.Next(chaosOffsetX);
                int chaosY = chaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                    int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                    int mapPick = random.Next(1, 5);

                    CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                    croppedBitmap.Freeze();

                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, true),
                    };
                    imgBrush.Freeze();
                }

                // W and H describe a single plank, although this visual holds two planks far
                // apart.
                PqVisual centerVisual8 = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectSmal4S.Width,
                    H = rectSmal4S.Height
                };

                using (DrawingContext ctx = centerVisual8.RenderOpen())
                {
                    rectSmal4S.X = inX8;
                    rectSmal4S.Y = -blocHheight;
                    // rectSmal5S carries the bottom plank, so the top one in rectSmal4S keeps its
                    // position while both are drawn through the same ctx.
                    rectSmal5S.X = inX8;
                    // lShape2·rowVal is where a next row would begin. Subtracting blockH puts the
                    // bottom plank one blockH above it, matching the boundary planks of the
                    // previous loop.
                    rectSmal5S.Y = lShape2 * rowVal - blocHheight;
                    if (chaosOffsetX > 1) { rectSmal4S.X += chaosX; rectSmal5S.X += chaosX; }
                    if (chaosOffsetY > 1) { rectSmal4S.Y += chaosY; rectSmal5S.Y += chaosY; }

                    GeoRectangle.RoundRect(ctx, rectSmal4S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                           cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // The bottom plank reuses the same image brush, so both planks show the same
                    // cropped image with the same transform.
                    GeoRectangle.RoundRect(ctx, rectSmal5S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                           cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(centerVisual8);
                }
                imgBrush = null;
            }

            // From here the loops draw horizontal planks (rectSmal2S), 28 × 8 in the example.
            // Passes shift by blockW on both axes, so cell (0,0) gets planks at (0,0) and (30,30).
            for (int i = 0; i < 2; i++)
            {
                int outS9 = blockWitdh * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1 with blockW = 30, y is 150 on the first pass and 180 on the
                    // second.
                    int inY9 = lShape2 * j + outS9;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX9 = lShape1 * k + outS9;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            // The crop is the same as in the upright loops, but from this loop on
                            // every TransformRandom call gets false as its last argument.
                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        // W and H now come from rectSmal2S, the rect this loop draws.
                        PqVisual centerVisual9 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual9.RenderOpen())
                        {
                            // rectSmal2S is both the crop size and the drawn rect in these loops.
                            // After this assignment, the rect handed to the next CropT3004 call
                            // still carries this plank's position.
                            rectSmal2S.X = inX9;
                            rectSmal2S.Y = inY9;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual9);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Horizontal planks at a fixed X of blockH. The pass only moves Y by blockH, so the
            // two planks stack: (10,30) and (10,40) with blockH = 10.
            for (int i = 0; i < 2; i++)
            {
                int outS10 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY10 = blocHheight * 3 + lShape2 * j + outS10;

                    for (int k = 0; k < colVal; k++)
                    {
                        // inX10 has no pass term, so both passes share one X.
                        int inX10 = blocHheight + lShape1 * k;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual10 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual10.RenderOpen())
                        {
                            rectSmal2S.X = inX10;
                            rectSmal2S.Y = inY10;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual10);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Down-left pair of horizontal planks from (3·blockH, 4·blockH): (30,40) then (20,50)
            // in the example.
            for (int i = 0; i < 2; i++)
            {
                int outS11 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY11 = blocHheight * 4 + lShape2 * j + outS11;

                    for (int k = 0; k < colVal; k++)
                    {
                        // For k = 1, x = 30 + 60 − outS11, so 90 then 80.
                        int inX11 = blocHheight * 3 + lShape1 * k - outS11;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual11 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual11.RenderOpen())
                        {
                            rectSmal2S.X = inX11;
                            rectSmal2S.Y = inY11;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual11);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Down-left pair from (4·blockH, 7·blockH): (40,70) then (30,80).
            for (int i = 0; i < 2; i++)
            {
                int outS12 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1, y = 70 + 150 + outS12, giving 220 then 230.
                    int inY12 = blocHheight * 7 + lShape2 * j + outS12;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX12 = blocHheight * 4 + lShape1 * k - outS12;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual12 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual12.RenderOpen())
                        {
                            rectSmal2S.X = inX12;
                            rectSmal2S.Y = inY12;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual12);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Down-right pair from (3·blockH, 9·blockH): (30,90) then (40,100).
            for (int i = 0; i < 2; i++)
            {
                int outS13 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY13 = blocHheight * 9 + lShape2 * j + outS13;

                    for (int k = 0; k < colVal; k++)
                    {
                        // outS13 is added on both axes, so the pair steps down and right.
                        int inX13 = blocHheight * 3 + lShape1 * k + outS13;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual13 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual13.RenderOpen())
                        {
                            rectSmal2S.X = inX13;
                            rectSmal2S.Y = inY13;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual13);
                        }
                        imgBrush = null;
                    }
                }
            }

            // The second pass moves Y by 2·blockH and X by blockH, because outS14 is doubled only
            // on Y: (0,120) then (10,140).
            for (int i = 0; i < 2; i++)
            {
                int outS14 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY14 = blocHheight * 12 + lShape2 * j + outS14 * 2;

                    for (int k = 0; k < colVal; k++)
                    {
                        // X gets outS14 once, while Y above gets it twice.
                        int inX14 = lShape1 * k + outS14;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual14 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual14.RenderOpen())
                        {
                            rectSmal2S.X = inX14;
                            rectSmal2S.Y = inY14;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual14);
                        }
                        imgBrush = null;
                    }
                }
            }

            // X starts one blockH left of each cell, so in column 0 the planks reach outside the
            // grid at x = −10. The passes stack at 13·blockH and 14·blockH: (−10,130) and
            // (−10,140), then (50,130) and (50,140) in column 1.
            for (int i = 0; i < 2; i++)
            {
                int outS15 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY15 = blocHheight * 13 + lShape2 * j + outS15;

                    for (int k = 0; k < colVal; k++)
                    {
                        // For k = 0 this is −blockH, so the plank starts left of the grid's left
                        // edge.
                        int inX15 = lShape1 * k - blocHheight;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual15 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal2S.Width,
                            H = rectSmal2S.Height
                        };

                        using (DrawingContext ctx = centerVisual15.RenderOpen())
                        {
                            rectSmal2S.X = inX15;
                            rectSmal2S.Y = inY15;
                            if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual15);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Single pass at (−blockH, 9·blockH) per cell: (−10,90), (50,90) and so on with blockH
            // = 10.
            for (int j = 0; j < rowVal; j++)
            {
                int inY16 = blocHheight * 9 + lShape2 * j;

                for (int k = 0; k < colVal; k++)
                {
                    // Same X rule as the previous loop: 6·blockH·k − blockH.
                    int inX16 = lShape1 * k - blocHheight;

                    int chaosX = chaos.Next(chaosOffsetX);
                    int chaosY = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                        int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                        int mapPick = random.Next(1, 5);

                        CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                        };
                        imgBrush.Freeze();
                    }

                    PqVisual centerVisual16 = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectSmal2S.Width,
                        H = rectSmal2S.Height
                    };

                    using (DrawingContext ctx = centerVisual16.RenderOpen())
                    {
                        rectSmal2S.X = inX16;
                        rectSmal2S.Y = inY16;
                        if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; }
                        if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; }

                        GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                               cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(centerVisual16);
                    }
                    imgBrush = null;
                }
            }

            // Row-only loop. Per row and pass it adds one visual with a left plank at x = −blockH
            // and a right one at x = lShape1·colVal − blockH, one cell width past the last
            // column's start. With colVal = 4 and blockH = 10 that is x = −10 and 230, at y = 130
            // and 140 in row 0.
            for (int i = 0; i < 2; i++)
            {
                int outS17 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY17 = blocHheight * 13 + lShape2 * j + outS17;
                    // Jitter is drawn once per visual and applied to both planks, so the left and
                    // right planks shift together.
                    int chaosX = chaos.Next(chaosOffsetX);
                    int chaosY = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                        int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                        int mapPick = random.Next(1, 5);

                        CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();

                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                        };
                        imgBrush.Freeze();
                    }

                    PqVisual centerVisual17 = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectSmal2S.Width,
                        H = rectSmal2S.Height
                    };

                    using (DrawingContext ctx = centerVisual17.RenderOpen())
                    {
                        rectSmal2S.X = -blocHheight;
                        rectSmal2S.Y = inY17;
                        // rectSmal3S holds the right plank, so the left one in rectSmal2S keeps
                        // its place. Both are drawn with the same image brush.
                        rectSmal3S.X = lShape1 * colVal - blocHheight;
                        rectSmal3S.Y = inY17;
                        if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; rectSmal3S.X += chaosX; }
                        if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; rectSmal3S.Y += chaosY; }

                        GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                               cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        GeoRectangle.RoundRect(ctx, rectSmal3S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                               cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(centerVisual17);
                    }
                    imgBrush = null;
                }
            }

            // Single-pass version at y = 9·blockH per row with the same left/right pair: (−10,90)
            // and (230,90) for colVal = 4.
            for (int j = 0; j < rowVal; j++)
            {
                int inY18 = blocHheight * 9 + lShape2 * j;
                int chaosX = chaos.Next(chaosOffsetX);
                int chaosY = chaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                    int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                    int mapPick = random.Next(1, 5);

                    CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal2S, startX, startY, mapPick, selectedSourceUseIdx, true, false);
                    croppedBitmap.Freeze();

                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                    };
                    imgBrush.Freeze();
                }

                PqVisual centerVisual18 = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectSmal2S.Width,
                    H = rectSmal2S.Height
                };

                using (DrawingContext ctx = centerVisual18.RenderOpen())
                {
                    rectSmal2S.X = -blocHheight;
                    rectSmal2S.Y = inY18;
                    rectSmal3S.X = lShape1 * colVal - blocHheight;
                    rectSmal3S.Y = inY18;
                    if (chaosOffsetX > 1) { rectSmal2S.X += chaosX; rectSmal3S.X += chaosX; }
                    if (chaosOffsetY > 1) { rectSmal2S.Y += chaosY; rectSmal3S.Y += chaosY; }

                    GeoRectangle.RoundRect(ctx, rectSmal2S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                           cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    GeoRectangle.RoundRect(ctx, rectSmal3S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                           cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(centerVisual18);
                }
                imgBrush = null;
            }

            // Large squares (rectLargeS), blockW − gapX on a side, at x = blockW. outS19 =
            // 6·blockW·i, so the second pass is 6·blockW lower: y = 0 and 180 in row 0 with blockW
            // = 30. Because 180 exceeds lShape2 = 150 in that example, the second square falls
            // within the next row's span.
            for (int i = 0; i < 2; i++)
            {
                int outS19 = blockWitdh * 6 * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1 on the second pass with blockW = 30, y = 150 + 180 = 330.
                    int inY19 = lShape2 * j + outS19;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX19 = blockWitdh + lShape1 * k;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            // The vertical margin subtracts blockW because this crop (rectLargeS)
                            // is W tall, not H.
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWitdh + 10));
                            int mapPick = random.Next(1, 5);

                            // The square crop uses the flag pair (false, true). Groups that cut
                            // with rectSmal2S pass (true, false), and groups that cut with
                            // rectSmal1S pass (false, false).
                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectLargeS, startX, startY, mapPick, selectedSourceUseIdx, false, true);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual19 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectLargeS.Width,
                            H = rectLargeS.Height
                        };

                        using (DrawingContext ctx = centerVisual19.RenderOpen())
                        {
                            rectLargeS.X = inX19;
                            rectLargeS.Y = inY19;
                            if (chaosOffsetX > 1) { rectLargeS.X += chaosX; }
                            if (chaosOffsetY > 1) { rectLargeS.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectLargeS, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual19);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Large squares at x = 2·blockW, stacked 3·blockH apart: (60,30) and (60,60) in the
            // example.
            for (int i = 0; i < 2; i++)
            {
                int outS20 = blocHheight * 3 * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // The Y base is blockW, not a blockH multiple: 30 and 60 in row 0, and 180 and
                    // 210 in row 1.
                    int inY20 = blockWitdh + lShape2 * j + outS20;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX20 = blockWitdh * 2 + lShape1 * k;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWitdh + 10));
                            int mapPick = random.Next(1, 5);

                            // Same square crop and flags as the previous loop. With blockW = 30
                            // and gapX = 2 the cut is 28 × 28.
                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectLargeS, startX, startY, mapPick, selectedSourceUseIdx, false, true);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual20 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectLargeS.Width,
                            H = rectLargeS.Height
                        };

                        using (DrawingContext ctx = centerVisual20.RenderOpen())
                        {
                            rectLargeS.X = inX20;
                            rectLargeS.Y = inY20;
                            if (chaosOffsetX > 1) { rectLargeS.X += chaosX; }
                            if (chaosOffsetY > 1) { rectLargeS.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectLargeS, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual20);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Large squares on the cell's left edge (x = 0) at 7·blockH and 10·blockH: (0,70) and
            // (0,100).
            for (int i = 0; i < 2; i++)
            {
                int outS21 = blocHheight * 3 * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY21 = blocHheight * 7 + lShape2 * j + outS21;

                    for (int k = 0; k < colVal; k++)
                    {
                        // X is the cell's left edge, so with k = 2 the squares sit at x = 120.
                        int inX21 = lShape1 * k;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWitdh + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWitdh + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectLargeS, startX, startY, mapPick, selectedSourceUseIdx, false, true);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual21 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectLargeS.Width,
                            H = rectLargeS.Height
                        };

                        using (DrawingContext ctx = centerVisual21.RenderOpen())
                        {
                            rectLargeS.X = inX21;
                            rectLargeS.Y = inY21;
                            if (chaosOffsetX > 1) { rectLargeS.X += chaosX; }
                            if (chaosOffsetY > 1) { rectLargeS.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectLargeS, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual21);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Small squares (rectSmal1S) on the row at y = H, with the second one 2W further
            // right.
            for (int i = 0; i < 2; i++)
            {
                // With blockW = 30 and blockH = 10 the pair lands at (0,10) and (60,10).
                int outS22 = blockWitdh * 2 * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY22 = blocHheight + lShape2 * j;

                    for (int k = 0; k < colVal; k++)
                    {
                        // X changes per pass, while Y stays one blockH below the row start.
                        int inX22 = lShape1 * k + outS22;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Both margins subtract blockH because rectSmal1S spans H on both
                            // axes.
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            // The crop size is rectSmal1S, smallHeight on each side, which is 8 ×
                            // 8 in the example.
                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual22 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual22.RenderOpen())
                        {
                            rectSmal1S.X = inX22;
                            rectSmal1S.Y = inY22;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual22);
                        }
                        imgBrush = null;
                    }
                }
            }

            // X and Y shift by different amounts per pass, blockW across and blockH down: (30,30)
            // then (60,40).
            for (int i = 0; i < 2; i++)
            {
                int outSX23 = blockWitdh * i;
                int outSY23 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    int inY23 = blocHheight * 3 + lShape2 * j + outSY23;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX23 = blocHheight * 3 + lShape1 * k + outSX23;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual23 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual23.RenderOpen())
                        {
                            rectSmal1S.X = inX23;
                            rectSmal1S.Y = inY23;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual23);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Y is fixed at 3·blockW within the cell, and the pass moves X by blockW: (0,90) and
            // (30,90).
            for (int i = 0; i < 2; i++)
            {
                int outS24 = blockWitdh * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1 with blockW = 30, y = 90 + 150 = 240 for both passes.
                    int inY24 = blockWitdh * 3 + lShape2 * j;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX24 = lShape1 * k + outS24;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual24 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual24.RenderOpen())
                        {
                            rectSmal1S.X = inX24;
                            rectSmal1S.Y = inY24;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual24);
                        }
                        imgBrush = null;
                    }
                }
            }

            // The pass moves X right by 2·blockW and Y up by blockH: (10,90) then (70,80).
            for (int i = 0; i < 2; i++)
            {
                int outSX25 = blockWitdh * 2 * i;
                int outSY25 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // outSY25 is subtracted, so the second pass sits one blockH higher.
                    int inY25 = blocHheight * 9 + lShape2 * j - outSY25;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX25 = blocHheight + lShape1 * k + outSX25;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual25 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual25.RenderOpen())
                        {
                            rectSmal1S.X = inX25;
                            rectSmal1S.Y = inY25;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual25);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Row at 11·blockH with X from blockW stepping by blockW: (30,110) and (60,110).
            for (int i = 0; i < 2; i++)
            {
                int outS26 = blockWitdh * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // Y has no pass term, so both squares share a row.
                    int inY26 = blocHheight * 11 + lShape2 * j;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX26 = blockWitdh + lShape1 * k + outS26;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual26 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual26.RenderOpen())
                        {
                            rectSmal1S.X = inX26;
                            rectSmal1S.Y = inY26;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual26);
                        }
                        imgBrush = null;
                    }
                }
            }

            // Last loop. X starts at blockH and steps by blockW, and Y starts at 13·blockH and
            // steps by blockH: (10,130) then (40,140). When it ends, every visual is already on
            // drawCanvas and the method returns.
            for (int i = 0; i < 2; i++)
            {
                int outSX27 = blockWitdh * i;
                int outSY27 = blocHheight * i;

                for (int j = 0; j < rowVal; j++)
                {
                    // For row j = 1, y = 130 + 150 + outSY27, giving 280 then 290.
                    int inY27 = blocHheight * 13 + lShape2 * j + outSY27;

                    for (int k = 0; k < colVal; k++)
                    {
                        int inX27 = blocHheight + lShape1 * k + outSX27;

                        int chaosX = chaos.Next(chaosOffsetX);
                        int chaosY = chaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int startX = random.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blocHheight + 10));
                            int startY = random.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blocHheight + 10));
                            int mapPick = random.Next(1, 5);

                            CroppedBitmap croppedBitmap = _cropBitmap.CropT3004(map1, map2, rectSmal1S, startX, startY, mapPick, selectedSourceUseIdx, false, false);
                            croppedBitmap.Freeze();

                            imgBrush = new ImageBrush
                            {
                                ImageSource = croppedBitmap,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randT, brushT, false),
                            };
                            imgBrush.Freeze();
                        }

                        PqVisual centerVisual27 = new PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rectSmal1S.Width,
                            H = rectSmal1S.Height
                        };

                        using (DrawingContext ctx = centerVisual27.RenderOpen())
                        {
                            rectSmal1S.X = inX27;
                            rectSmal1S.Y = inY27;
                            if (chaosOffsetX > 1) { rectSmal1S.X += chaosX; }
                            if (chaosOffsetY > 1) { rectSmal1S.Y += chaosY; }

                            GeoRectangle.RoundRect(ctx, rectSmal1S, UtilsBrush.ImgBrush(isPreview, brushFill, imgBrush), brushStroke, isPreview,
                                                   cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                            drawCanvas.AddVisual(centerVisual27);
                        }
                        imgBrush = null;
                    }
                }
            }
        }
    }
}
