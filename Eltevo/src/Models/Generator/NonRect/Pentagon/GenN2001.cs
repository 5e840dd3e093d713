/*
 * Builds a tiled pentagon pattern on a VisualsCanvas. A single static method clears the canvas and
 * derives integer offsets from the board width and the gap. It then runs twelve placement passes;
 * each creates PqVisual objects, draws one or two rounded pentagons into each with
 * GeoPentagonCairo.PentagonCairoRound, and adds them to the canvas. In a non-preview run each
 * piece gets a frozen ImageBrush whose bitmap comes from the static TransBitmapN2000 cropper,
 * using start points and a loop count drawn from patternRnd; a preview never touches the cropper
 * or patternRnd. All jitter comes from one chaosRnd in a fixed draw order, so the order of passes
 * and loops decides which piece gets which offset.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using LibGeometry;
using LibGeometry.Pentagon;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static Eltevo.Utilities.UtilsRandom;

namespace Eltevo.Models.Generator.NonRect.Pentagon
{
    /// <summary>
    /// Static holder for the generator entry point and the cropper it uses during one non-preview
    /// run.
    /// </summary>
    public static class GenN2001
    {
        /// <summary>
        /// Cropper shared by every pass of a non-preview call. It is replaced by a new
        /// TransBitmapN2000 at the start of each such call and left untouched by previews, which
        /// keep the last instance without using it.
        /// </summary>
        private static ITransBitmapN2000? _cropBitmap;

        /// <summary>
        /// Rebuilds the canvas content from scratch. Pieces for column c and row r sit at blockW *
        /// c and blockH * r plus a pass-specific offset. The edge passes also add column c = colVal
        /// and row r = rowVal so the pattern closes at the board edges. With rowVal and colVal both
        /// at zero or less the canvas stays empty; if only one is positive, the edge passes looping
        /// over it still draw. thisVis only reaches the pen helper, and map1 and map2 matter only
        /// when isPreview is false.
        /// </summary>
        public static void GenerateN2001(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double rowShift1,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool joinCorners,
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,
            CornType cornerTypeTopLeft,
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
            int boardW)
        {
            // Clearing first makes each call replace the previous pattern instead of adding to it;
            // the check skips removal when there is nothing to remove.
            if (drawCanvas.ContainVisuals())
                drawCanvas.RemoveAllVisuals();

            // The casts truncate toward zero, so a blockW1 of 12.9 becomes 12 and all placement
            // math below stays in whole units.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gap = (int)gapX1;

            // patternRnd picks crop start points and loop counts, transformRnd1 and transformRnd2
            // are only passed on to the cropper, and chaosRnd supplies the jitter. Both transform
            // generators are built from the same seed and auto flag.
            var patternRnd = SeedRandom(patternSeed, patternSeedAuto);
            var transformRnd1 = SeedRandom(transformSeed, transformSeedAuto);
            var transformRnd2 = SeedRandom(transformSeed, transformSeedAuto);
            var chaosRnd = SeedRandom(chaosSeed, chaosSeedAuto);

            // Every later dereference of _cropBitmap sits inside an !isPreview branch, so within
            // one call this assignment always comes before any use.
            if (!isPreview) _cropBitmap = new TransBitmapN2000();

            // iBrush stays null for a whole preview; in a full run it is rebuilt for each piece
            // and cleared after it.
            ImageBrush? iBrush = null;
            // brush and iBrush are both handed to UtilsBrush.ImgBrush together with isPreview on
            // every draw call.
            Brush? brush = UtilsBrush.FillBrush(fillCol);
            // One pen is built per call and reused by every pentagon drawn below.
            Pen? pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Forces gap to be even so halfGap = gap / 2 loses nothing: a gap of 5 becomes 6 with
            // halfGap 3. A negative odd gap also moves up by one, since its remainder is -1.
            if (gap % 2 != 0) gap += 1;

            int BoardWidth = boardW;
            // Half the board width, rounded half-to-even: 100 gives 50, 101 (50.5) gives 50 and
            // 103 (51.5) gives 52.
            int halfPb1 = (int)Math.Round(BoardWidth / 2.0, MidpointRounding.ToEven);
            // halfPb is the rounded X of MathHelper.CornerPoint for the second argument 30 * 11.
            // halfPb2 doubles it and is both the side of the square crop and the short side of
            // every wall rectangle.
            int halfPb = (int)Math.Round(MathHelper.CornerPoint(BoardWidth, 30 * 11, 0, 0).X);
            int halfPb2 = halfPb * 2;

            // rectTopLeft only fixes the crop size passed to the cropper; it is never moved or
            // drawn.
            Rect rectTopLeft = new Rect(0, 0, halfPb2, halfPb2);

            // Left and bottom walls are halfPb2 wide and halfPb1 + halfPb tall; top and right
            // walls use the transposed size. Rect is a value type, so each draw call receives a
            // copy, and these locals can be repositioned for the next piece without affecting
            // shapes already drawn. The second rect of each kind serves the far edge of a paired
            // pass.
            Rect rectLeftWall1 = new Rect(0, 0, halfPb2, halfPb1 + (halfPb));
            Rect rectLeftWall2 = new Rect(0, 0, halfPb2, halfPb1 + (halfPb));

            Rect rectTopWall1 = new Rect(0, 0, halfPb1 + (halfPb), halfPb2);
            Rect rectTopWall2 = new Rect(0, 0, halfPb1 + (halfPb), halfPb2);

            Rect rectRightWall1 = new Rect(0, 0, halfPb1 + (halfPb), halfPb2);
            Rect rectRightWall2 = new Rect(0, 0, halfPb1 + (halfPb), halfPb2);

            Rect rectBtmWall1 = new Rect(0, 0, halfPb2, halfPb1 + (halfPb));
            Rect rectBtmWall2 = new Rect(0, 0, halfPb2, halfPb1 + (halfPb));

            // Exact because gap was made even above.
            int halfGap = gap / 2;
            // Equals halfPb2 - 2 * halfPb1; with halfPb1 = 50 and halfPb = 43 it is -14. It only
            // feeds halfPb4 in pass 3a.
            int halfPbh3 = halfPb2 - halfPb1 * 2;



            #region 1a.

            // Pass 1a: one visual per row holds two left-wall pentagons, one at x = -halfPb on the
            // left edge and one a full board width to the right at x = blockW * colVal - halfPb.
            // Pass 1b fills c = 1 .. colVal - 1, so each column x = blockW * c - halfPb for c = 0
            // .. colVal is drawn once per row. Rows sit at blockH * r + halfGap.
            int drawPosY = halfGap;

            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY1 = blockH * drawRowIdx + drawPosY;

                // Chaos values are drawn for every piece even when they are not applied, so
                // chaosRnd advances the same way whatever the limits and in both preview and full
                // runs. Random.Next(n) yields 0 .. n - 1, returns 0 for n of 0 or 1, and throws
                // for a negative n.
                int offsetX = chaosRnd.Next(chaosOffsetX);
                int offsetY = chaosRnd.Next(chaosOffsetY);

                if (!isPreview)
                {
                    // Random.Next(10, max) yields 10 .. max - 1 and throws when max is below 10.
                    // The values from MaxMapPixelWidth and MaxMapPixelHeight must therefore be at
                    // least halfPb2 + 20, and the bound keeps start + halfPb2 at least 10 short of
                    // them. The order of these three draws fixes which crop each piece gets for a
                    // given seed.
                    int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                    int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                    // rndLoop is 1 to 4, because the upper bound of Next is exclusive.
                    int rndLoop = patternRnd.Next(1, 5);

                    // The two booleans after selectedSourceUseIdx differ by pass: 1a, 1b, 5a and
                    // 5b pass true, true; 2a and 6 pass false, true; 2b, 2c, 3b and 3c pass true,
                    // false; 3a and 4 pass false, false.
                    var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                        selectedSourceUseIdx, true, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                    // Freezing makes the bitmap, and below the brush, read-only, so WPF can share
                    // them across threads without change tracking.
                    bmp.Freeze();

                    // UniformToFill with TileMode.None scales one copy of the crop to cover the
                    // whole shape bounds and clips the overflow, rather than tiling it.
                    iBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill,
                    };
                    iBrush.Freeze();
                }

                // W and H come from the rect size, which X and Y changes never alter. VisualPosId
                // 1 matches the last draw argument below, as 3, 2 and 0 do in the top-, right- and
                // bottom-wall passes.
                PqVisual visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectLeftWall1.Width,
                    H = rectLeftWall1.Height,
                    VisualPosId = 1,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    // The second pentagon keeps the same Y and is shifted right by blockW *
                    // colVal.
                    rectLeftWall1.X = -(halfPb);
                    rectLeftWall1.Y = drawPosY1;
                    rectLeftWall2.X = blockW * colVal - (halfPb);
                    rectLeftWall2.Y = drawPosY1;
                    
                    // Both shapes get the same jitter, so the two halves of an edge pair move
                    // together. A limit of 0 or 1 always yields an offset of 0, so the > 1 test
                    // only skips additions that would change nothing.
                    if (chaosOffsetX > 1)
                    {
                        rectLeftWall1.X += offsetX;
                        rectLeftWall2.X += offsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectLeftWall1.Y += offsetY;
                        rectLeftWall2.Y += offsetY;
                    }

                    // Only the first rect's position is stored on the visual, even though it holds
                    // two shapes.
                    visual.VisualRectX = rectLeftWall1.X; visual.VisualRectY = rectLeftWall1.Y;

                    // Both draws use the same iBrush, so the two halves of an edge pair show the
                    // same crop.
                    GeoPentagonCairo.PentagonCairoRound(dc, rectLeftWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 1);
                    GeoPentagonCairo.PentagonCairoRound(dc, rectLeftWall2, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 1);

                    // The visual is added to the canvas before the using block disposes its
                    // DrawingContext.
                    drawCanvas.AddVisual(visual);
                }

                // Cleared so that no later piece can pick up this piece's brush.
                iBrush = null;
            }

            #endregion

            #region 1b.

            // Pass 1b: interior columns 1 .. colVal - 1 on the rows of 1a, with one left-wall
            // pentagon per visual; a colVal of 1 or less draws nothing here. With blockW = 100 and
            // halfPb = 43, c = 1 lands at x = 57 and c = 2 at x = 157.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY2 = blockH * drawRowIdx + drawPosY;

                for (int drawColIdx = 1; drawColIdx < colVal; drawColIdx++)
                {
                    int drawPosX = blockW * drawColIdx;

                    // Each piece draws its own jitter, so pieces in the same row move
                    // independently, unlike the shared offset of an edge pair.
                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, true, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    // W and H read rectLeftWall1, whose size never changes, so the position left
                    // over from pass 1a does not matter.
                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectLeftWall1.Width,
                        H = rectLeftWall1.Height,
                        VisualPosId = 1,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // X and Y are rewritten before every draw, so nothing from the previous
                        // piece's position carries over.
                        rectLeftWall1.X = drawPosX - (halfPb);
                        rectLeftWall1.Y = drawPosY2;

                        if (chaosOffsetX > 1) rectLeftWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectLeftWall1.Y += offsetY;

                        visual.VisualRectX = rectLeftWall1.X; visual.VisualRectY = rectLeftWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectLeftWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 1);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 2a.

            // Equals halfPb + gap + halfGap, for example 43 + 6 + 3 = 52; it has the same value as
            // halfPb3 in pass 3a.
            int halfPS1 = halfPb + gap + halfGap;

            // Pass 2a: a full rowVal by colVal grid of left-wall pentagons, one per visual.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                // The halfPb1 terms cancel, so the Y offset reduces to 2 * halfPb + 2 * gap =
                // halfPb2 + 2 * gap. With halfPb = 43 and gap = 6, row r sits at blockH * r + 98.
                int drawPosY3 = blockH * drawRowIdx + (halfPb - halfPb1) + (halfPb1 + halfPb) + (gap * 2);

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // Unlike passes 1a and 1b there is no -halfPb shift; the grid starts at
                    // halfPS1, e.g. 52, 152, 252 for blockW = 100.
                    int drawPosX = blockW * drawColIdx + halfPS1;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, false, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectLeftWall1.Width,
                        H = rectLeftWall1.Height,
                        VisualPosId = 1,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // Only the position changes; the left-wall size set at the top is kept.
                        rectLeftWall1.X = drawPosX;
                        rectLeftWall1.Y = drawPosY3;

                        if (chaosOffsetX > 1) rectLeftWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectLeftWall1.Y += offsetY;

                        visual.VisualRectX = rectLeftWall1.X; visual.VisualRectY = rectLeftWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectLeftWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 1);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 2b.

            // Pass 2b: one visual per column holds two top-wall pentagons, one at y = -halfPb
            // above the board and one at y = blockH * rowVal - halfPb. Pass 2c supplies rows 1 ..
            // rowVal - 1 at blockH * r - halfPb, so each row r = 0 .. rowVal is covered once per
            // column.
            for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
            {
                // The X offset halfPb - halfPb1 + gap can be negative: halfPb 43, halfPb1 50 and
                // gap 6 give -1.
                int drawPosX = blockW * drawColIdx + (halfPb - halfPb1) + gap;

                int offsetX = chaosRnd.Next(chaosOffsetX);
                int offsetY = chaosRnd.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                    int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                    int rndLoop = patternRnd.Next(1, 5);

                    var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                        selectedSourceUseIdx, true, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                    bmp.Freeze();

                    iBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill,
                    };
                    iBrush.Freeze();
                }

                // Top-wall pieces use the transposed size, halfPb1 + halfPb wide and halfPb2 tall.
                PqVisual visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectTopWall1.Width,
                    H = rectTopWall1.Height,
                    VisualPosId = 3,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rectTopWall1.X = drawPosX;
                    // Shifted up by halfPb so the top pentagon straddles the upper board edge, as
                    // the left edge pieces of pass 1a straddle x = 0.
                    rectTopWall1.Y = -halfPb;
                    rectTopWall2.X = drawPosX;
                    rectTopWall2.Y = blockH * rowVal - (halfPb);

                    if (chaosOffsetX > 1)
                    {
                        rectTopWall1.X += offsetX;
                        rectTopWall2.X += offsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectTopWall1.Y += offsetY;
                        rectTopWall2.Y += offsetY;
                    }

                    visual.VisualRectX = rectTopWall1.X; visual.VisualRectY = rectTopWall1.Y;

                    GeoPentagonCairo.PentagonCairoRound(dc, rectTopWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 3);
                    GeoPentagonCairo.PentagonCairoRound(dc, rectTopWall2, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 3);

                    drawCanvas.AddVisual(visual);
                }

                iBrush = null;
            }

            #endregion

            #region 2c.

            // Pass 2c starts at row 1 because rows 0 and rowVal come from the pairs of pass 2b; a
            // rowVal of 1 or less draws nothing.
            for (int drawRowIdx = 1; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY4 = blockH * drawRowIdx - (halfPb);

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // Same X offset as pass 2b, so these pieces line up under the edge pairs of
                    // each column.
                    int drawPosX = blockW * drawColIdx + (halfPb - halfPb1) + gap;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, true, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectTopWall1.Width,
                        H = rectTopWall1.Height,
                        VisualPosId = 3,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectTopWall1.X = drawPosX;
                        rectTopWall1.Y = drawPosY4;

                        if (chaosOffsetX > 1) rectTopWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectTopWall1.Y += offsetY;

                        visual.VisualRectX = rectTopWall1.X; visual.VisualRectY = rectTopWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectTopWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 3);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 3a.

            // halfPb3 = halfPb + gap + halfGap. halfPb4 = halfGap + halfPb1 + halfPb + halfPbh3 +
            // 2 * gap, which reduces to halfGap + 3 * halfPb - halfPb1 + 2 * gap. With halfPb =
            // 43, halfPb1 = 50 and gap = 6 they are 52 and 94.
            int halfPb3 = halfPb + gap + halfGap;
            int halfPb4 = halfGap + (halfPb1 + halfPb) + halfPbh3 + (gap * 2);

            // Pass 3a: a full grid of top-wall pentagons at x offset halfPb4 and y offset halfPb3;
            // pass 4 uses the same row offset.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY5 = blockH * drawRowIdx + halfPb3;

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // With the example numbers, column c starts at blockW * c + 94.
                    int drawPosX = blockW * drawColIdx + halfPb4;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, false, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectTopWall1.Width,
                        H = rectTopWall1.Height,
                        VisualPosId = 3,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectTopWall1.X = drawPosX;
                        rectTopWall1.Y = drawPosY5;

                        if (chaosOffsetX > 1) rectTopWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectTopWall1.Y += offsetY;

                        visual.VisualRectX = rectTopWall1.X; visual.VisualRectY = rectTopWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectTopWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 3);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 3b.

            // Pass 3b: like 2b, but with right-wall pentagons paired across the top edge and
            // blockH * rowVal - halfPb.
            for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
            {
                // X offset halfPb2 + 2 * gap, e.g. 86 + 12 = 98; passes 3b and 3c share it.
                int drawPosX = blockW * drawColIdx + halfPb2 + (gap * 2);

                int offsetX = chaosRnd.Next(chaosOffsetX);
                int offsetY = chaosRnd.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                    int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                    int rndLoop = patternRnd.Next(1, 5);

                    var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                        selectedSourceUseIdx, true, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                    bmp.Freeze();

                    iBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill,
                    };
                    iBrush.Freeze();
                }

                // Right-wall pieces share the top-wall size and carry VisualPosId 2.
                PqVisual visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectRightWall1.Width,
                    H = rectRightWall1.Height,
                    VisualPosId = 2,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rectRightWall1.X = drawPosX;
                    rectRightWall1.Y = -halfPb;
                    rectRightWall2.X = drawPosX;
                    rectRightWall2.Y = blockH * rowVal - (halfPb);

                    if (chaosOffsetX > 1)
                    {
                        rectRightWall1.X += offsetX;
                        rectRightWall2.X += offsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectRightWall1.Y += offsetY;
                        rectRightWall2.Y += offsetY;
                    }

                    visual.VisualRectX = rectRightWall1.X; visual.VisualRectY = rectRightWall1.Y;
                    
                    GeoPentagonCairo.PentagonCairoRound(dc, rectRightWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 2);
                    GeoPentagonCairo.PentagonCairoRound(dc, rectRightWall2, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 2);

                    drawCanvas.AddVisual(visual);
                }

                iBrush = null;
            }

            #endregion

            #region 3c.

            // Pass 3c: rows 1 .. rowVal - 1 for the columns of 3b, filling between its edge pairs;
            // a rowVal of 1 or less draws nothing.
            for (int drawRowIdx = 1; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY6 = blockH * drawRowIdx - (halfPb);

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // Matches the X of pass 3b, so each column of 3b and 3c forms one vertical
                    // line of right-wall pieces.
                    int drawPosX = blockW * drawColIdx + halfPb2 + (gap * 2);

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, true, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectRightWall1.Width,
                        H = rectRightWall1.Height,
                        VisualPosId = 2,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectRightWall1.X = drawPosX;
                        rectRightWall1.Y = drawPosY6;

                        if (chaosOffsetX > 1) rectRightWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectRightWall1.Y += offsetY;

                        visual.VisualRectX = rectRightWall1.X; visual.VisualRectY = rectRightWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectRightWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 2);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 4.

            // Pass 4: a full grid of right-wall pentagons starting halfGap across and halfPb3
            // down. It reuses the rectRightWall1 local left over from pass 3c, but rewrites X and
            // Y before drawing.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY7 = blockH * drawRowIdx + halfPb3;

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // Only halfGap inset, so column c starts at blockW * c + 3 with gap 6.
                    int drawPosX = blockW * drawColIdx + halfGap;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, false, false, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectRightWall1.Width,
                        H = rectRightWall1.Height,
                        VisualPosId = 2,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectRightWall1.X = drawPosX;
                        rectRightWall1.Y = drawPosY7;

                        if (chaosOffsetX > 1) rectRightWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectRightWall1.Y += offsetY;

                        visual.VisualRectX = rectRightWall1.X; visual.VisualRectY = rectRightWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectRightWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 2);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 5a.

            // Pass 5a: bottom-wall edge pairs for each row at x = -halfPb and blockW * colVal -
            // halfPb, with rows at blockH * r + halfPb4. Pass 5b fills the interior columns
            // between them, mirroring passes 1a and 1b.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                // Reuses halfPb4, here as a row offset, e.g. 94 with the example numbers.
                int drawPosY8 = blockH * drawRowIdx + halfPb4;

                int offsetX = chaosRnd.Next(chaosOffsetX);
                int offsetY = chaosRnd.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                    int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                    int rndLoop = patternRnd.Next(1, 5);

                    var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                        selectedSourceUseIdx, true, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                    bmp.Freeze();

                    iBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill,
                    };
                    iBrush.Freeze();
                }

                // VisualPosId 0, together with the last draw argument 0, marks bottom-wall pieces,
                // which have the same size as left-wall pieces.
                PqVisual visual = new PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rectBtmWall1.Width,
                    H = rectBtmWall1.Height,
                    VisualPosId = 0,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rectBtmWall1.X = -(halfPb);
                    rectBtmWall1.Y = drawPosY8;
                    rectBtmWall2.X = blockW * colVal - (halfPb);
                    rectBtmWall2.Y = drawPosY8;

                    if (chaosOffsetX > 1)
                    {
                        rectBtmWall1.X += offsetX;
                        rectBtmWall2.X += offsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectBtmWall1.Y += offsetY;
                        rectBtmWall2.Y += offsetY;
                    }

                    visual.VisualRectX = rectBtmWall1.X; visual.VisualRectY = rectBtmWall1.Y;

                    GeoPentagonCairo.PentagonCairoRound(dc, rectBtmWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 0);
                    GeoPentagonCairo.PentagonCairoRound(dc, rectBtmWall2, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 0);

                    drawCanvas.AddVisual(visual);
                }

                iBrush = null;
            }

            #endregion

            #region 5b.

            // Pass 5b: columns 1 .. colVal - 1 at blockW * c - halfPb on the rows of pass 5a; a
            // colVal of 1 or less draws nothing.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                int drawPosY9 = blockH * drawRowIdx + halfPb4;

                for (int drawColIdx = 1; drawColIdx < colVal; drawColIdx++)
                {
                    // The same column positions as pass 1b, so passes 1 and 5 share their column
                    // lines.
                    int drawPosX = blockW * drawColIdx;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, true, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectBtmWall1.Width,
                        H = rectBtmWall1.Height,
                        VisualPosId = 0,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectBtmWall1.X = drawPosX - (halfPb);
                        rectBtmWall1.Y = drawPosY9;

                        if (chaosOffsetX > 1) rectBtmWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectBtmWall1.Y += offsetY;

                        visual.VisualRectX = rectBtmWall1.X; visual.VisualRectY = rectBtmWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectBtmWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 0);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion

            #region 6.

            // Pass 6: a full grid of bottom-wall pentagons at x offset halfPb3 and y offset halfPb
            // - halfPb1 + gap. It is the last consumer of chaosRnd and patternRnd in this call.
            for (int drawRowIdx = 0; drawRowIdx < rowVal; drawRowIdx++)
            {
                // Uses the offset that passes 2b and 2c apply to X, here applied to Y; with the
                // example numbers it is -1.
                int drawPosY10 = blockH * drawRowIdx + (halfPb - halfPb1) + gap;

                for (int drawColIdx = 0; drawColIdx < colVal; drawColIdx++)
                {
                    // Same X offset as the columns of pass 2a, e.g. 52 with the example numbers.
                    int drawPosX = blockW * drawColIdx + halfPb3;

                    int offsetX = chaosRnd.Next(chaosOffsetX);
                    int offsetY = chaosRnd.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int rndStartX = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (halfPb2 + 10)));
                        int rndStartY = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfPb2 + 10)));
                        int rndLoop = patternRnd.Next(1, 5);

                        var bmp = _cropBitmap.TransBitmapN2001(map1, map2, rectTopLeft, rndStartX, rndStartY, rndLoop,
                            selectedSourceUseIdx, false, true, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd1, transformRnd2);
                        bmp.Freeze();

                        iBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode = TileMode.None,
                            Stretch = Stretch.UniformToFill,
                        };
                        iBrush.Freeze();
                    }

                    PqVisual visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rectBtmWall1.Width,
                        H = rectBtmWall1.Height,
                        VisualPosId = 0,
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rectBtmWall1.X = drawPosX;
                        rectBtmWall1.Y = drawPosY10;

                        if (chaosOffsetX > 1) rectBtmWall1.X += offsetX;
                        if (chaosOffsetY > 1) rectBtmWall1.Y += offsetY;

                        visual.VisualRectX = rectBtmWall1.X; visual.VisualRectY = rectBtmWall1.Y;

                        GeoPentagonCairo.PentagonCairoRound(dc, rectBtmWall1, Utilities.UtilsBrush.ImgBrush(isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, BoardWidth, 0);

                        drawCanvas.AddVisual(visual);
                    }

                    iBrush = null;
                }
            }

            #endregion
        }
    }
}
