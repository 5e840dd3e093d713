/*
 * Draws a repeating mosaic of rounded rectangles and squares onto a VisualsCanvas. In preview each
 * tile is painted with a flat fill; otherwise each tile shows a randomly placed crop from one of
 * two source bitmaps, with a random flip or rotation. The layout repeats every five block heights
 * in both directions. Nine passes lay down diagonal runs of wide rectangles, single wide
 * rectangles, rectangles with width and height swapped, paired edge pieces that close the
 * left/right and top/bottom borders, and a five-step diagonal of squares. Separate seeded
 * generators drive jitter, crop placement and source pick, and transforms, and every tile becomes
 * its own visual, added in pass order after the canvas is cleared.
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
    /// Stateless apart from the shared cropper, so every call rebuilds the whole canvas from its
    /// arguments.
    /// </summary>
    public static class GenT2015
    {
        /// <summary>
        /// Shared by all calls and replaced only on non-preview runs; preview runs never touch it
        /// because every crop call sits behind the same !isPreview check.
        /// </summary>
        private static ICropBitmapT2000 _cropBitmap;

        /// <summary>
        /// Builds the mosaic directly into drawCanvas and returns nothing. Counts and offsets feed
        /// Random.Next, so chaosOffsetX and chaosOffsetY must not be negative, and in non-preview
        /// runs the larger map must be at least blockW + 20 pixels wide and blockH + 20 high, or
        /// Random.Next(min, max) throws. With colVal or rowVal at zero, most passes draw nothing.
        /// The two edge passes still run over the other count.
        /// </summary>
        public static void GenerateT2015(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1,
            int colVal, int rowVal,
            int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners,
            bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx,
            int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol,
            int strokeValue,
            BitmapImage map1, BitmapImage map2)
        {
            // Clearing first means repeated calls replace the previous mosaic rather than stacking
            // new tiles on top of it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so a block width of 40.7 becomes 40; all later
            // positions are whole pixels.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            // Only the horizontal gap is used, for both dimensions: every tile is shrunk by it on
            // each side length, which leaves the gap between neighbours.
            int gap = (int)gapX1;

            // Each concern has its own generator, so for fixed seeds changing one setting only
            // reshuffles the tiles that depend on that generator.
            var patternRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var transformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Built from the same seed and flag as transformRand but kept as a separate instance,
            // so draws for flips and draws for rotations advance independent sequences.
            var flipTransformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var chaosRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview) _cropBitmap = new CropBitmapT2000();
            // Holds the current tile's brush; it stays null in preview, which makes
            // UtilsBrush.ImgBrush fall back to the flat fill.
            ImageBrush imgBrushArr = null;

            var fill = UtilsBrush.FillBrush(fillCol);
            // One fill and one pen are built up front and reused by every tile in every pass.
            var stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // TL_BL — rectangles — 3 diagonal steps
            double w_H_rect = blockW - gap;
            // Wide rectangle: for blockW 40, blockH 20 and gap 4 it is 36 by 16.
            double h_H_rect = blockH - gap;
            var rectH = new Rect(0, 0, w_H_rect, h_H_rect);

            // Period of the whole pattern in both axes, five block heights; with blockH 20, each
            // repeat cell is 100 by 100.
            int v_TL_BL = blockH * 5;

            // Three diagonal steps, each moved one block height right and down from the last.
            for (int r = 0; r < 3; r++)
            {
                int vr = blockH * r;

                for (int col = 0; col < rowVal; col++)
                {
                    // The loop named col runs over rowVal and sets y, while the inner i loop runs
                    // over colVal and sets x.
                    int yTLBL = v_TL_BL * col + vr;
                    for (int i = 0; i < colVal; i++)
                    {
                        // For blockH 20, cell (0,0) gives x,y of (20,0), (40,20) and (60,40) for r
                        // = 0, 1 and 2.
                        int xTLBL = blockH + v_TL_BL * i + vr;

                        // Both draws happen for every tile even when jitter is off, so the chaos
                        // sequence stays aligned tile by tile regardless of which offsets are
                        // enabled.
                        int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                        int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The crop origin stays at least 10 pixels inside the left edge and
                            // blockW + 10 from the right edge of the larger map; for a 500-pixel
                            // map and blockW 40 it falls in 10..449.
                            int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            // The upper bound is exclusive, so mapPick is always between 1 and 4.
                            int mapPick = patternRand.Next(1, 5);

                            // The crop is sized from rectH, whose width and height never change
                            // even though its position is overwritten per tile.
                            var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                            // Freezing makes the bitmap and later the brush read-only, so they can
                            // be shared by the drawing without change tracking.
                            image.Freeze();

                            imgBrushArr = new ImageBrush
                            {
                                ImageSource = image,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRand, flipTransformRand)
                            };
                            imgBrushArr.Freeze();
                        }
                        // W and H are taken from the size alone, before the position is set, so
                        // the reused Rect carries no stale meaning here.
                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectH.Width, H = rectH.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            // Rect is a value type, so writing X and Y changes only this local
                            // copy that is reused tile after tile.
                            rectH.X = xTLBL;
                            rectH.Y = yTLBL;

                            // A limit of 1 would make Next return 0 anyway, so only limits above 1
                            // move a tile; jitter only ever shifts right and down.
                            if (chaosOffsetX > 1) rectH.X += offsetX_SIV;
                            if (chaosOffsetY > 1) rectH.Y += offsetY_SIV;

                            // The image brush and the flat fill are chosen per tile by ImgBrush,
                            // based on the preview flag.
                            GeoRectangle.RoundRect(dc, rectH, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }

                        // Resetting keeps one tile's brush from lingering in the shared variable
                        // for the next tile.
                        imgBrushArr = null;
                    }
                }
            }

            // TL_BR — rectangles
            double w_V_rect = blockW - gap;
            double h_V_rect = blockH - gap;
            // Same size as rectH; the left/right edge pass uses it as the second rectangle.
            var rectV = new Rect(0, 0, w_V_rect, h_V_rect);

            for (int col = 0; col < rowVal; col++)
            {
                // Offset down by two block widths, not heights, so this row's placement depends on
                // the block's aspect ratio.
                int y_TL_BR = blockW * 2 + v_TL_BL * col;

                for (int i = 0; i < colVal; i++)
                {
                    // One tile per repeat cell, starting flush with the cell's left side.
                    int x_TL_BR = v_TL_BL * i;

                    int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                    int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = patternRand.Next(1, 5);

                        // Like the earlier passes, this one crops and draws through rectH, only
                        // moving it.
                        var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                        image.Freeze();

                        imgBrushArr = new ImageBrush
                        {
                            ImageSource = image,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, flipTransformRand)
                        };
                        imgBrushArr.Freeze();
                    }

                    // Each visual gets a fresh Guid, so tiles stay distinct even when two land on
                    // identical positions.
                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectH.Width, H = rectH.Height };

                    using (var dc = visual.RenderOpen())
                    {
                        rectH.X = x_TL_BR;
                        rectH.Y = y_TL_BR;

                        if (chaosOffsetX > 1) rectH.X += offsetX_SIV;
                        if (chaosOffsetY > 1) rectH.Y += offsetY_SIV;

                        GeoRectangle.RoundRect(dc, rectH, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    imgBrushArr = null;
                }
            }

            // TR_to_BL — rectangles
            for (int row = 0; row < rowVal; row++)
            {
                // Three block heights down inside each repeat cell.
                int yTRtoBL = blockH * 3 + v_TL_BL * row;

                // Starting at 1 skips the tile that would sit at x = -blockH; the edge pass below
                // draws it together with the one past the last column.
                for (int col = 1; col < colVal; col++)
                {
                    // For blockH 20 and col 1 this gives x = 80, one block height left of the next
                    // cell's start at 100.
                    int xTRtoBL = v_TL_BL * col - blockH;

                    int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                    int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = patternRand.Next(1, 5);

                        var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                        image.Freeze();

                        imgBrushArr = new ImageBrush
                        {
                            ImageSource = image,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, flipTransformRand)
                        };
                        imgBrushArr.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectH.Width, H = rectH.Height };

                    using (var dc = visual.RenderOpen())
                    {
                        rectH.X = xTRtoBL;
                        rectH.Y = yTRtoBL;

                        if (chaosOffsetX > 1) rectH.X += offsetX_SIV;
                        if (chaosOffsetY > 1) rectH.Y += offsetY_SIV;

                        GeoRectangle.RoundRect(dc, rectH, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    imgBrushArr = null;
                }
            }

            // Left and right edge rectangles
            for (int row = 0; row < rowVal; row++)
            {
                // Uses the same row offset as the pass above, so the edge pieces line up with that
                // row.
                int yTRtoBL = blockH * 3 + v_TL_BL * row;

                // One jitter pair per row is shared by both edge pieces, so they move together.
                int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = patternRand.Next(1, 5);

                    var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                    image.Freeze();

                    imgBrushArr = new ImageBrush
                    {
                        ImageSource = image,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                            transformRand, flipTransformRand)
                    };
                    imgBrushArr.Freeze();
                }

                // A single visual holds both the left and the right edge piece, and both show the
                // same cropped image and transform.
                var visual = new PqVisual { Id = Guid.NewGuid(), W = rectH.Width, H = rectH.Height };

                using (var dc = visual.RenderOpen())
                {
                    // Left piece hangs one block height outside the canvas origin, matching where
                    // column 0 of the pass above would have been.
                    rectH.X = -blockH;
                    rectH.Y = yTRtoBL;

                    // Right piece takes the missing column index colVal: for colVal 3 and blockH
                    // 20 that is x = 280. With colVal 0 it lands at -20, on top of the left piece.
                    rectV.X = v_TL_BL * colVal - blockH;
                    rectV.Y = yTRtoBL;

                    // The same offset is added to both pieces so the pair keeps its spacing.
                    if (chaosOffsetX > 1)
                    {
                        rectH.X += offsetX_SIV;
                        rectV.X += offsetX_SIV;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rectH.Y += offsetY_SIV;
                        rectV.Y += offsetY_SIV;
                    }

                    GeoRectangle.RoundRect(dc, rectH, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    // The second rectangle has the same size as the first, so the shared brush
                    // fits both.
                    GeoRectangle.RoundRect(dc, rectV, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                        isPreview,cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                imgBrushArr = null;
            }

            // TR_H_V — swapped-side rectangles — 3 diagonal steps
            double w_HV_rect = h_H_rect;
            // Width and height trade places with the wide rectangle: for blockW 40, blockH 20 and
            // gap 4 this is 16 by 36.
            double h_HV_rect = blockW - gap;
            var rectHV = new Rect(0, 0, w_HV_rect, h_HV_rect);
            // A second Rect of the same size, so the top/bottom edge pass can place two pieces in
            // one visual without overwriting the first.
            var rectHV2 = new Rect(0, 0, w_HV_rect, h_HV_rect);

            for (int r = 0; r < 3; r++)
            {
                int vr = blockH * r;

                for (int col = 0; col < rowVal; col++)
                {
                    // Same three-step diagonal as the first pass but shifted one block height down
                    // instead of right, so it mirrors that run across the cell's diagonal.
                    int yTLBL = blockH + v_TL_BL * col + vr;
                    for (int i = 0; i < colVal; i++)
                    {
                        int xTLBL = v_TL_BL * i + vr;
                        
                        int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                        int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                            int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = patternRand.Next(1, 5);

                            var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                            image.Freeze();

                            // The extra true argument to TransformRandom is passed in every
                            // swapped-side pass and in none of the others.
                            imgBrushArr = new ImageBrush
                            {
                                ImageSource = image,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRand, flipTransformRand, true)
                            };
                            imgBrushArr.Freeze();
                        }

                        // The visual's size comes from rectHV, while the crop above is still sized
                        // from rectH.
                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectHV.Width, H = rectHV.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            rectHV.X = xTLBL;
                            rectHV.Y = yTLBL;

                            if (chaosOffsetX > 1) rectHV.X += offsetX_SIV;
                            if (chaosOffsetY > 1) rectHV.Y += offsetY_SIV;

                            GeoRectangle.RoundRect(dc, rectHV, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        imgBrushArr = null;
                    }
                }
            }

            // TR_H_V — swapped-side rectangles
            for (int row = 0; row < rowVal; row++)
            {
                // Top row of each repeat cell.
                int yTLBL = v_TL_BL * row;

                for (int col = 0; col < colVal; col++)
                {
                    // Two block widths in from the cell's left side; like the TL_BR pass, this
                    // depends on blockW.
                    int xTLBL = blockW * 2 + v_TL_BL * col;
                    
                    int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                    int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = patternRand.Next(1, 5);

                        var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                        image.Freeze();

                        imgBrushArr = new ImageBrush
                        {
                            ImageSource = image,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, flipTransformRand, true)
                        };
                        imgBrushArr.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectHV.Width, H = rectHV.Height };

                    using (var dc = visual.RenderOpen())
                    {
                        rectHV.X = xTLBL;
                        rectHV.Y = yTLBL;

                        if (chaosOffsetX > 1) rectHV.X += offsetX_SIV;
                        if (chaosOffsetY > 1) rectHV.Y += offsetY_SIV;

                        GeoRectangle.RoundRect(dc, rectHV, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    imgBrushArr = null;
                }
            }

            // TR_H_V — swapped-side rectangles
            for (int row = 1; row < rowVal; row++)
            {
                // Starting at row 1 skips y = -blockH; the top/bottom edge pass draws that piece
                // and the one past the last row.
                int yTLBL = v_TL_BL * row - blockH;
                for (int col = 0; col < colVal; col++)
                {
                    // Three block heights in from the cell's left side; for blockH 20 and col 0
                    // that is x = 60.
                    int xTLBL = blockH * 3 + v_TL_BL * col;

                    int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                    int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = patternRand.Next(1, 5);

                        var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                        image.Freeze();

                        imgBrushArr = new ImageBrush
                        {
                            ImageSource = image,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, flipTransformRand, true)
                        };
                        imgBrushArr.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectHV.Width, H = rectHV.Height };

                    using (var dc = visual.RenderOpen())
                    {
                        rectHV.X = xTLBL;
                        rectHV.Y = yTLBL;

                        if (chaosOffsetX > 1) rectHV.X += offsetX_SIV;
                        if (chaosOffsetY > 1) rectHV.Y += offsetY_SIV;

                        GeoRectangle.RoundRect(dc, rectHV, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    imgBrushArr = null;
                }
            }

            // TR_H_V — top and bottom edges
            for (int c = 0; c < colVal; c++)
            {
                // Matches the x of the pass above, so the edge pieces close its column.
                int xTLBL = blockH * 3 + v_TL_BL * c;

                int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = patternRand.Next(1, 5);

                    var image = _cropBitmap.CropT2015(map1, map2, rectH, x, y, mapPick, selectedSourceUseIdx);
                    image.Freeze();

                    imgBrushArr = new ImageBrush
                    {
                        ImageSource = image,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                            transformRand, flipTransformRand, true)
                    };
                    imgBrushArr.Freeze();
                }

                var visual = new PqVisual { Id = Guid.NewGuid(), W = rectHV.Width, H = rectHV.Height };

                using (var dc = visual.RenderOpen())
                {
                    rectHV.X = xTLBL;
                    // Top piece sits one block height above the canvas, in the slot row 0 of the
                    // pass above would fill.
                    rectHV.Y = -blockH;

                    rectHV2.X = xTLBL;
                    // Bottom piece takes row index rowVal: for rowVal 2 and blockH 20 that is y =
                    // 180.
                    rectHV2.Y = v_TL_BL * rowVal - blockH;

                    // Shared jitter keeps the top and bottom pieces aligned with each other.
                    if (chaosOffsetX > 1)
                    {
                        rectHV.X += offsetX_SIV;
                        rectHV2.X += offsetX_SIV;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rectHV.Y += offsetY_SIV;
                        rectHV2.Y += offsetY_SIV;
                    }

                    GeoRectangle.RoundRect(dc, rectHV, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rectHV2, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }

                imgBrushArr = null;
            }

            // 5 blocks – squares
            double size_sq = blockH - gap;
            var rectSq = new Rect(0, 0, size_sq, size_sq);

            // Five steps fill the cell's whole diagonal, since the period is five block heights.
            for (int r = 0; r < 5; r++)
            {
                int yOff = blockH * r;
                for (int i = 0; i < rowVal; i++)
                {
                    int yPos = v_TL_BL * i + yOff;
                    for (int j = 0; j < colVal; j++)
                    {
                        // Same offset on both axes puts each square on the main diagonal: for
                        // blockH 20, (0,0), (20,20) … (80,80) in the first cell.
                        int xPos = (v_TL_BL * j) + yOff;
                        
                        int offsetX_SIV = chaosRand.Next(chaosOffsetX);
                        int offsetY_SIV = chaosRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Unlike the rectangle passes, the horizontal limit subtracts blockH,
                            // because a square crop is only one block height wide.
                            int x = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                            int y = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = patternRand.Next(1, 5);

                            // The crop is sized from rectSq, and the extra true argument is passed
                            // only for squares.
                            var image = _cropBitmap.CropT2015(map1, map2, rectSq, x, y, mapPick, selectedSourceUseIdx, true);
                            image.Freeze();

                            imgBrushArr = new ImageBrush
                            {
                                ImageSource = image,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRand, flipTransformRand)
                            };
                            imgBrushArr.Freeze();
                        }

                        // W and H equal the square's side; the visual is sized before its position
                        // is set, as in the other passes.
                        var visual = new PqVisual { Id = Guid.NewGuid(), W = rectSq.Width, H = rectSq.Height };

                        using (var dc = visual.RenderOpen())
                        {
                            rectSq.X = xPos;
                            rectSq.Y = yPos;

                            if (chaosOffsetX > 1) rectSq.X += offsetX_SIV;
                            if (chaosOffsetY > 1) rectSq.Y += offsetY_SIV;

                            GeoRectangle.RoundRect(dc, rectSq, UtilsBrush.ImgBrush(isPreview, fill, imgBrushArr), stroke,
                                isPreview, cornerRadius, lockCorners, joinCorners,
                                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }

                        imgBrushArr = null;
                    }
                }
            }
        }
    }
}
