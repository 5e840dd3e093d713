/*
 * Draws a parquet of rounded-rectangle tiles onto a VisualsCanvas, one PqVisual per tile, after
 * removing whatever the canvas already holds. A base pass lays four families of tiles, two lying
 * and two standing, around each cell of a grid whose pitch is width + height. This leaves an empty
 * square of side width - height in each cell. A second pass fills those squares with interiorEl
 * parallel strips on a grid twice as coarse, in a strip orientation picked by directionEl. For a
 * final render each tile gets a frozen ImageBrush cut from map1/map2 by the shared _cropBitmap,
 * with a random relative transform; in preview no crop or transform is made. Each seeded random
 * source is drawn from in a fixed loop order, so which value lands on which tile depends only on
 * that order.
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

namespace Eltevo.Models.Generator.Parquet;

/// <summary>
/// Single Tile Parquet Algorithm 2.0
/// </summary>
internal static class GenP2003
{
    /// <summary>
    /// Cropper shared by every call. A non-preview call replaces it with a fresh CropBitmapP2000
    /// before any tile is cut. Preview calls leave it as it is and never use it, because each
    /// CropP2002 call sits inside an !isPreview test. Until the first non-preview call it holds
    /// null, which null! silences.
    /// </summary>
    private static ICropBitmapP2000 _cropBitmap = null!;

    /// <summary>
    /// Generate Parquet Visual
    /// </summary>
    public static void GenerateP2003(
        Visual thisVis, CornerRadius cornerRadius,
        VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1,
        int colVal, int rowVal,
        int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx,
        int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
        BitmapImage map1, BitmapImage map2,
        int interiorEl, int directionEl
        )
    {
        // clear exsisting visuals
        if (drawCanvas.ContainVisuals())
        {
            // Wipes the canvas first, so each call rebuilds the whole parquet instead of adding to
            // tiles from an earlier call.
            drawCanvas.RemoveAllVisuals();
        }

        // seeding
        var width = (int)blockW1;
        // Block sizes and gap are truncated to int here, so every position computed below is
        // whole-pixel integer arithmetic; a block width of 120.7 becomes 120.
        var height = (int)blockH1;
        var space = (int)gapX1;
        // Each random source feeds one kind of choice: psR sets the crop origin and map selector,
        // tfR and tfR2 set the brush transforms, and coR sets the chaos jitter. psR, tfR and tfR2
        // are drawn only when isPreview is false. coR is drawn twice for every tile in both modes.
        var psR = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var tfR = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Seeded from the same transformSeed and auto flag as tfR; both are handed together to
        // every UtilsTransforms.TransformRandom call.
        var tfR2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var coR = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // init cropbitmap
        if (!isPreview)
        {
            // A new cropper for every full render, created before the loops because every tile of
            // a non-preview render calls CropP2002 on it.
            _cropBitmap = new CropBitmapP2000();
        }

        // Per-tile image brush. In a non-preview render it is assigned before a tile is drawn and
        // reset to null afterwards. In preview it is never assigned, so UtilsBrush.ImgBrush always
        // receives null for it there.
        ImageBrush? imgBrush = null;
        // The solid fill and the stroke pen are built once and shared by every tile of both
        // passes. The pen also receives the target visual and the preview flag.
        Brush fillBrush = UtilsBrush.FillBrush(fillCol);
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // drawing visual attr
        var h = height - space;
        var w = width - space;
        // Lying tile, w wide and h tall. Only its X and Y are reassigned per tile, so its Width
        // and Height stay w and h for the whole method.
        var rectSour = new Rect(0, 0, w, h);

        // 45 to 90 deg
        var rectDest = new Rect(0, 0, h, w);

        #region Base Pattern Executions

        // *** Visual 1
        for (var rs1 = 0; rs1 < rowVal; ++rs1)
        {
            // Base grid cells are width + height on each side, so with the example sizes Visual 1
            // rows start at y 0, 160, 320 and so on.
            var rowY = (width + height) * rs1;

            // rowVal and colVal are still the caller's counts here; they are halved only later,
            // for the gap-filling pass.
            for (var cs1 = 0; cs1 < colVal; ++cs1)
            {
                // Visual 1 is shifted right by height inside its cell. With the example sizes the
                // tile in column 0 spans x 40 to 156 and y 0 to 36, along the top edge of the
                // cell.
                var colX = height + (width + height) * cs1;

                // *** chaos
                var chaosAddX = coR.Next(chaosOffsetX);
                // Both jitter values are drawn before the > 1 tests below decide whether to use
                // them. So the number of values taken from coR depends only on how many tiles are
                // drawn, not on the offset settings.
                var chaosAddY = coR.Next(chaosOffsetY);

                // *** crop bitmap
                if (!isPreview)
                {
                    // Crop origin for this tile. The lower bound is 10. The upper argument is the
                    // UtilsMaxMapPixel width for the two maps minus (width + 10). With a
                    // 1000-pixel width and block width 120 the arguments are 10 and 870. cropY
                    // follows the same pattern with height.
                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                    // Selector drawn from psR.Next(1, 5) and passed to CropP2002 as its map
                    // argument. It is drawn after cropX and cropY, so per tile psR is consumed in
                    // the order x, y, map.
                    var map = psR.Next(1, 5);

                    // Cuts this tile's bitmap from map1/map2 with the w×h rectangle, the random
                    // origin and selector, the source-use index, and this tile's column and row.
                    // rectSour still holds the previous tile's X and Y here, because they are
                    // reassigned only inside the using block below.
                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSour, cropX, cropY, map, selectedSourceUseIdx, cCol: cs1, cRow: rs1);
                    // Freezing makes the cropped bitmap read-only before a brush refers to it.
                    cropped.Freeze();

                    // One brush per tile with TileMode.None, so the cropped image is not repeated
                    // inside the tile. RelativeTransform applies a flip or rotation chosen from
                    // the enabled options using tfR and tfR2, expressed in the brush's relative 0
                    // to 1 box rather than canvas pixels.
                    imgBrush = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                    };

                    // Frozen so neither the brush nor its transform can change once it has been
                    // drawn into the visual.
                    imgBrush.Freeze();
                }

                // *** create visual
                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSour.Width, H = rectSour.Height };
                // Each tile gets its own PqVisual with a new Guid, and its W and H come from the
                // rectangle size, which never changes in this method. Commands drawn into the
                // context from RenderOpen are committed when the using block disposes it.
                using (var dc = v.RenderOpen())
                {
                    // change rect values
                    rectSour.X = colX;
                    rectSour.Y = rowY;

                    // Chaos shifts the tile only when its offset setting exceeds 1, moving it
                    // right or down by the value drawn above. An offset of 0 or 1 leaves the tile
                    // exactly on the grid.
                    if (chaosOffsetX > 1)
                    {
                        rectSour.X += chaosAddX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectSour.Y += chaosAddY;
                    }

                    // module drawing
                    GeoRectangle.RoundRect(dc, rectSour, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // add visual
                    drawCanvas.AddVisual(v);
                }

                // Cleared so the next tile can never pick up this tile's brush.
                imgBrush = null;
            }
        }

        // *** Visual 2
        for (var rs2 = 0; rs2 < rowVal; ++rs2)
        {
            // Visual 2 sits width below the cell top. With the example sizes it spans x 0 to 116
            // and y 120 to 156, along the bottom edge of the cell.
            var rowY = width + (width + height) * rs2;

            for (var cs2 = 0; cs2 < colVal; ++cs2)
            {
                // No horizontal shift for Visual 2, so it starts at the cell's left edge.
                var colX = (width + height) * cs2;

                // *** chaos
                var chaosAddX = coR.Next(chaosOffsetX);
                var chaosAddY = coR.Next(chaosOffsetY);

                // *** crop bitmap
                if (!isPreview)
                {
                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                    var map = psR.Next(1, 5);

                    // Same crop call as Visual 1, but with this pass's grid indices. psR continues
                    // from where Visual 1 stopped, so each crop depends on how many tiles were cut
                    // before it.
                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSour, cropX, cropY, map, selectedSourceUseIdx, cCol: cs2, cRow: rs2);
                    cropped.Freeze();

                    imgBrush = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                    };

                    imgBrush.Freeze();
                }

                // *** create visual
                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSour.Width, H = rectSour.Height };
                using (var dc = v.RenderOpen())
                {
                    // change rect values
                    rectSour.X = colX;
                    rectSour.Y = rowY;

                    if (chaosOffsetX > 1)
                    {
                        rectSour.X += chaosAddX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectSour.Y += chaosAddY;
                    }

                    // module drawing
                    GeoRectangle.RoundRect(dc, rectSour, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // add visual
                    drawCanvas.AddVisual(v);
                }

                imgBrush = null;
            }
        }

        // *** Visual 3
        for (var rs3 = 0; rs3 < rowVal; ++rs3)
        {
            // Visual 3 uses the standing rectangle rectDest, h wide and w tall, at the cell's
            // top-left corner. With the example sizes it spans x 0 to 36 and y 0 to 116, down the
            // left edge.
            var rowY = (height + width) * rs3;

            for (var cs3 = 0; cs3 < colVal; ++cs3)
            {
                var colX = (width + height) * cs3;

                // *** chaos
                var chaosAddX = coR.Next(chaosOffsetX);
                var chaosAddY = coR.Next(chaosOffsetY);

                // *** crop bitmap
                if (!isPreview)
                {
                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                    var map = psR.Next(1, 5);

                    // The crop is taken with rectSour's w×h size, while the tile drawn is the
                    // standing h×w rectDest.
                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSour, cropX, cropY, map, selectedSourceUseIdx, cCol: cs3, cRow: rs3);
                    cropped.Freeze();

                    // The extra true argument to TransformRandom appears wherever the drawn tile
                    // has swapped sides: Visuals 3 and 4 here, and every rectDestBI2 strip in the
                    // gap pass.
                    imgBrush = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                    };

                    imgBrush.Freeze();
                }

                // *** create visual
                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDest.Width, H = rectDest.Height };
                // W and H are read from rectDest, so the PqVisual records the standing h×w shape
                // that is drawn.
                using (var dc = v.RenderOpen())
                {
                    // change rect values
                    rectDest.X = colX;
                    rectDest.Y = rowY;

                    if (chaosOffsetX > 1)
                    {
                        rectDest.X += chaosAddX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectDest.Y += chaosAddY;
                    }

                    // module drawing
                    GeoRectangle.RoundRect(dc, rectDest, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // add visual
                    drawCanvas.AddVisual(v);
                }

                imgBrush = null;
            }
        }

        // *** Visual 4
        for (var rs4 = 0; rs4 < rowVal; ++rs4)
        {
            // Visual 4 is offset height down. With the example sizes it spans x 120 to 156 and y
            // 40 to 156, down the right edge. Together the four visuals ring the cell and leave a
            // square from 40 to 120 on both axes, width - height on each side.
            var rowY = height + (width + height) * rs4;

            for (var cs4 = 0; cs4 < colVal; ++cs4)
            {
                // colX puts the standing tile against the right side of the cell, starting at
                // width within it.
                var colX = width + (width + height) * cs4;

                // *** chaos
                var chaosAddX = coR.Next(chaosOffsetX);
                var chaosAddY = coR.Next(chaosOffsetY);

                // *** crop bitmap
                if (!isPreview)
                {
                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                    var map = psR.Next(1, 5);

                    // The crop again uses rectSour's w×h size, while the tile drawn is rectDest.
                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSour, cropX, cropY, map, selectedSourceUseIdx, cCol: cs4, cRow: rs4);
                    cropped.Freeze();

                    imgBrush = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                    };

                    imgBrush.Freeze();
                }

                // *** create visual
                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDest.Width, H = rectDest.Height };
                using (var dc = v.RenderOpen())
                {
                    // change rect values
                    rectDest.X = colX;
                    rectDest.Y = rowY;

                    if (chaosOffsetX > 1)
                    {
                        rectDest.X += chaosAddX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rectDest.Y += chaosAddY;
                    }

                    // module drawing
                    GeoRectangle.RoundRect(dc, rectDest, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // add visual
                    drawCanvas.AddVisual(v);
                }

                // End of the base pass. Each of the four loops draws rowVal × colVal tiles, so 3
                // rows by 4 columns yield 48 tiles.
                imgBrush = null;
            }
        }
        #endregion

        #region Multiple Start Point Directions

        // rect sour & dest to BI
        var hInteriorBI = Math.Max(0, height * interiorEl - space);
        // Strip sizes for the gap pass. The long side is interiorEl × height less the gap, floored
        // at 0 by Math.Max. The short side is height - space. With height 40, space 4 and
        // interiorEl 2 this gives 76 by 36. With interiorEl 0 the long side clamps to 0, and the m
        // loops below then run no times.
        var wInteriorBI = height - space;
        // rectSourBI is the lying strip, long side across. rectDestBI2, declared next, swaps the
        // sides and stands.
        var rectSourBI = new Rect(0, 0, hInteriorBI, wInteriorBI);

        // 45 to 90 deg
        var rectDestBI2 = new Rect(0, 0, wInteriorBI, hInteriorBI);

        // row & col BI
        rowVal = (rowVal / 2) + 1;
        // Both counts are halved with integer division and raised by one, because each step of
        // this pass spans two base cells. For example 4 and 5 both give 3, and 0 gives 1. The
        // parameters are overwritten only after the base pass has used them.
        colVal = (colVal / 2) + 1;

        // row & col spacing BI
        var BICol = (width * 2) + (height * 2);
        // BICol, 2·width + 2·height, is two base cells, the step between repeats of this pass.
        // BIRow, width + 2·height, is height plus one base cell. With the example sizes the four
        // anchors (40,40), (200,40), (40,200) and (200,200) are the empty-square corners of base
        // cells (0,0), (1,0), (0,1) and (1,1).
        var BIRow = width + (height * 2);

        // *** Visual 9
        switch (directionEl)
        {
            // Every case fills the same four anchors per step; only the strip orientation differs.
            // Case 1 gives standing strips stepped along X at (height, height) and (height,
            // BIRow), and lying strips stepped along Y at the other two. Case 2 gives standing
            // strips at the two diagonal anchors and lying strips at (BIRow, height) and (height,
            // BIRow).
            case 1:     // up to down
                {
                    // Each pass of m adds one strip per anchor, placed height further along its
                    // stepping axis. So interiorEl strips with a short side of height - space sit
                    // side by side; with the example sizes and interiorEl 2 they start at offsets
                    // 0 and 40.
                    for (var m = 0; m < interiorEl; ++m)
                    {
                        // The last strip ends interiorEl·height - space from its anchor, 76 in the
                        // example, inside the 80-pixel square left by the base pass.
                        var intAdd = height * m;

                        for (var rs9 = 0; rs9 < rowVal; ++rs9)
                        {
                            // Visual 9 row anchor: height + BICol·r, giving 40, 360, 680 with the
                            // example sizes.
                            var addHBI = height + BICol * rs9;

                            for (var cs9 = 0; cs9 < colVal; ++cs9)
                            {
                                // The column anchor plus intAdd makes the Visual 9 strips step
                                // along X. With the example sizes the standing 36×76 strips start
                                // at x 40 and 80, both spanning y 40 to 116.
                                var addWBI = height + BICol * cs9 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                // As in the base pass, the jitter is drawn before the preview
                                // test, so coR advances two values per strip in both modes.
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    // The crop origin range is computed from block width and
                                    // height exactly as in the base pass, not from the strip size.
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    // Gap strips are cropped with rectSourBI's lying size. The
                                    // last two arguments are fixed: 1, and a value from 1 to 4
                                    // that matches Visuals 9 to 12, in place of grid indices.
                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 1);
                                    cropped.Freeze();

                                    // Visual 9 draws rectDestBI2, so its transform gets the extra
                                    // true.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                // W and H come from rectDestBI2, the shape actually drawn for this
                                // strip.
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI;
                                    rectDestBI2.Y = addHBI;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 10
                        for (var rs10 = 0; rs10 < rowVal; ++rs10)
                        {
                            // Visual 10 in case 1 fixes the column at BIRow and adds intAdd to the
                            // row, so its lying strips step down. With the example sizes they
                            // start at (200, 200) and (200, 240).
                            var addHBI2 = BIRow + BICol * rs10 + intAdd;

                            for (var cs10 = 0; cs10 < colVal; ++cs10)
                            {
                                var addWBI2 = BIRow + BICol * cs10;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    // Crop for Visual 10, with 2 as the last argument.
                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 2);
                                    cropped.Freeze();

                                    // Lying strip, so the transform is requested without the extra
                                    // true.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSourBI.Width, H = rectSourBI.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectSourBI.X = addWBI2;
                                    rectSourBI.Y = addHBI2;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectSourBI.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectSourBI.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectSourBI, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 11
                        for (var rs11 = 0; rs11 < rowVal; ++rs11)
                        {
                            // Visual 11 in case 1 has lying strips at column BIRow, stepping down
                            // from row height. With the example sizes they start at (200, 40) and
                            // (200, 80).
                            var addHBI3 = height + BICol * rs11 + intAdd;

                            for (var cs11 = 0; cs11 < colVal; ++cs11)
                            {
                                var addWBI3 = BIRow + BICol * cs11;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    // Crop for Visual 11, with 3 as the last argument.
                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 3);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSourBI.Width, H = rectSourBI.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectSourBI.X = addWBI3;
                                    rectSourBI.Y = addHBI3;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectSourBI.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectSourBI.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectSourBI, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 12
                        for (var rs12 = 0; rs12 < rowVal; ++rs12)
                        {
                            // Visual 12 in case 1 keeps the row at BIRow while the column moves by
                            // intAdd. With the example sizes the standing strips start at (40,
                            // 200) and (80, 200).
                            var addHBI4 = BIRow + BICol * rs12;

                            for (var cs12 = 0; cs12 < colVal; ++cs12)
                            {
                                var addWBI4 = height + BICol * cs12 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 4);
                                    cropped.Freeze();

                                    // Standing strip, so TransformRandom again gets true.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI4;
                                    rectDestBI2.Y = addHBI4;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }
                    }
                    // Each round of m draws Visuals 9 to 12 in turn, so coR and psR draws
                    // interleave per round rather than per visual. The total strip count is
                    // interiorEl × 4 × the halved rowVal × the halved colVal; 2 rounds with 3×3
                    // steps gives 72.
                    break;
                }
            // Case 2 differs from case 1 only in Visuals 10 and 12. Here Visual 10 stands and
            // steps along X, and Visual 12 lies and steps along Y.
            case 2:     // left to right
                {
                    for (var m = 0; m < interiorEl; ++m)
                    {
                        var intAdd = height * m;

                        for (var rs9 = 0; rs9 < rowVal; ++rs9)
                        {
                            // Visual 9 is the same as in case 1: standing strips from (height +
                            // intAdd, height) in each step.
                            var addHBI = height + BICol * rs9;

                            for (var cs9 = 0; cs9 < colVal; ++cs9)
                            {
                                var addWBI = height + BICol * cs9 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);



                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 1);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI;
                                    rectDestBI2.Y = addHBI;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 10
                        for (var rs10 = 0; rs10 < rowVal; ++rs10)
                        {
                            // Visual 10 in case 2 fixes the row at BIRow + BICol·r and adds intAdd
                            // to the column. With the example sizes the standing strips start at
                            // (200, 200) and (240, 200).
                            var addHBI2 = BIRow + BICol * rs10;

                            for (var cs10 = 0; cs10 < colVal; ++cs10)
                            {
                                var addWBI2 = BIRow + BICol * cs10 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    // Crop slot 2. The drawn rectDestBI2 stands, so the transform
                                    // below gets true.
                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 2);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI2;
                                    rectDestBI2.Y = addHBI2;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 11
                        for (var rs11 = 0; rs11 < rowVal; ++rs11)
                        {
                            // Visual 11 matches case 1: lying strips at column BIRow, stepping
                            // down from row height.
                            var addHBI3 = height + BICol * rs11 + intAdd;

                            for (var cs11 = 0; cs11 < colVal; ++cs11)
                            {
                                var addWBI3 = BIRow + BICol * cs11;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 3);
                                    cropped.Freeze();

                                    // Lying rectSourBI strip, so no extra true.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSourBI.Width, H = rectSourBI.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectSourBI.X = addWBI3;
                                    rectSourBI.Y = addHBI3;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectSourBI.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectSourBI.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectSourBI, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 12
                        for (var rs12 = 0; rs12 < rowVal; ++rs12)
                        {
                            // Visual 12 in case 2 adds intAdd to the row and keeps the column at
                            // height. With the example sizes the lying 76×36 strips start at (40,
                            // 200) and (40, 240).
                            var addHBI4 = BIRow + BICol * rs12 + intAdd;

                            for (var cs12 = 0; cs12 < colVal; ++cs12)
                            {
                                var addWBI4 = height + BICol * cs12;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 4);
                                    cropped.Freeze();

                                    // rectSourBI is drawn here, so the transform is requested
                                    // without true.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectSourBI.Width, H = rectSourBI.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectSourBI.X = addWBI4;
                                    rectSourBI.Y = addHBI4;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectSourBI.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectSourBI.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectSourBI, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }
                    }

                    break;
                }
            // Any directionEl other than 1 or 2, including 0 or a negative value, lands here. All
            // four anchors get standing rectDestBI2 strips stepped along X.
            default:    // reg pattern
                {
                    for (var m = 0; m < interiorEl; ++m)
                    {
                        var intAdd = height * m;

                        for (var rs9 = 0; rs9 < rowVal; ++rs9)
                        {
                            // Visual 9 is identical to the other two cases.
                            var addHBI = height + BICol * rs9;

                            for (var cs9 = 0; cs9 < colVal; ++cs9)
                            {
                                var addWBI = height + BICol * cs9 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 1);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI;
                                    rectDestBI2.Y = addHBI;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 10
                        for (var rs10 = 0; rs10 < rowVal; ++rs10)
                        {
                            // Visual 10 has its anchor at (BIRow + intAdd, BIRow). With the
                            // example sizes the strips start at (200, 200) and (240, 200).
                            var addHBI2 = BIRow + BICol * rs10;

                            for (var cs10 = 0; cs10 < colVal; ++cs10)
                            {
                                var addWBI2 = BIRow + BICol * cs10 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 2);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI2;
                                    rectDestBI2.Y = addHBI2;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 11
                        for (var rs11 = 0; rs11 < rowVal; ++rs11)
                        {
                            // Visual 11 keeps the row at height and moves intAdd onto the column,
                            // so unlike cases 1 and 2 its strips stand. With the example sizes
                            // they start at (200, 40) and (240, 40).
                            var addHBI3 = height + BICol * rs11;

                            for (var cs11 = 0; cs11 < colVal; ++cs11)
                            {
                                var addWBI3 = BIRow + BICol * cs11 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    // Crop slot 3 uses the lying rectSourBI size, while a standing
                                    // strip is drawn.
                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 3);
                                    cropped.Freeze();

                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI3;
                                    rectDestBI2.Y = addHBI3;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }

                        // *** Visual 12
                        for (var rs12 = 0; rs12 < rowVal; ++rs12)
                        {
                            // Visual 12 is as in case 1: row BIRow, column height plus intAdd.
                            // With the example sizes the strips start at (40, 200) and (80, 200).
                            var addHBI4 = BIRow + BICol * rs12;

                            for (var cs12 = 0; cs12 < colVal; ++cs12)
                            {
                                var addWBI4 = height + BICol * cs12 + intAdd;

                                // *** chaos
                                var chaosAddX = coR.Next(chaosOffsetX);
                                var chaosAddY = coR.Next(chaosOffsetY);

                                // ** concatenate chunk bitmap
                                if (!isPreview)
                                {
                                    var cropX = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (width + 10));
                                    var cropY = psR.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (height + 10));
                                    var map = psR.Next(1, 5);

                                    var cropped = _cropBitmap.CropP2002(map1, map2, rectSourBI, cropX, cropY, map, selectedSourceUseIdx, 1, 4);
                                    cropped.Freeze();

                                    // true again, matching the standing rectDestBI2 drawn for this
                                    // strip.
                                    imgBrush = new ImageBrush
                                    {
                                        ImageSource = cropped,
                                        TileMode = TileMode.None,
                                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, tfR, tfR2, true)
                                    };

                                    imgBrush.Freeze();
                                }

                                // *** create visual
                                var v = new PqVisual() { Id = Guid.NewGuid(), W = rectDestBI2.Width, H = rectDestBI2.Height };
                                using (var dc = v.RenderOpen())
                                {

                                    // change rect values
                                    rectDestBI2.X = addWBI4;
                                    rectDestBI2.Y = addHBI4;

                                    if (chaosOffsetX > 1)
                                    {
                                        rectDestBI2.X += chaosAddX;
                                    }

                                    if (chaosOffsetY > 1)
                                    {
                                        rectDestBI2.Y += chaosAddY;
                                    }

                                    // module drawing
                                    GeoRectangle.RoundRect(dc, rectDestBI2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                                    // add visual
                                    drawCanvas.AddVisual(v);
                                }

                                imgBrush = null;
                            }
                        }
                    }

                    // Nothing is drawn after the switch. The canvas receives the base tiles first,
                    // then the gap strips, in the order the loops created them.
                    break;
                }
        }

        #endregion
    }
}
