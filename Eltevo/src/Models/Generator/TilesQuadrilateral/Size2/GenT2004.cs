/*
 * Clears the canvas and fills it with a repeating pattern of rounded tiles, one PqVisual per
 * placement or edge pair, laid on a lattice whose period is block = 2·blockWidth + blockHeight in
 * both directions. Most placements are wid-by-wid squares; the inner-block and connector
 * placements are smaller hei-by-hei squares. In preview the tiles get only the solid fill and pen;
 * otherwise each tile gets its own image brush cropped from map1/map2 and given a random
 * transform. The three random generators are shared by every loop and are drawn in a fixed order,
 * so reordering loops or adding draws changes which values each tile receives. The rectangles are
 * reused structs whose X and Y are overwritten for each tile.
 */
#region

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eltevo.Models.Generator.TilesQuadrilateral.Size1;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using ICropBitmap = LibBitmapUtilities.CroppedBitmapSourceUse.Tiles.ICropBitmapT2000;

#endregion

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2;

/// <summary>
/// Stateless apart from the static cropper, so calls share _cropBitmap and should not run at the
/// same time.
/// </summary>
internal static class GenT2004
{
    /// <summary>
    /// Cropper for the image brushes, replaced at the start of every non-preview call; preview
    /// calls leave it untouched and never read it.
    /// </summary>
    private static ICropBitmap? _cropBitmap;


    /// <summary>
    /// Builds the whole pattern in one pass; with blockW1=100, blockH1=50 and gapX1=10 the lattice
    /// period is 250 and the large and small tiles are 90 and 40 wide, and those numbers are used
    /// in the examples below.
    /// </summary>
    public static void GenerateT2004(
        Visual thisVis,
        CornerRadius cornerRadius,
        VisualsCanvas drawCanvas,
        bool isPreview,
        double blockW1,
        double blockH1,
        double gapX1,
        double gapY1,
        double rowShift1,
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
        BitmapImage map1, BitmapImage map2)
    {
        // Every call starts from an empty canvas, so repeated calls replace the pattern rather
        // than stacking on top of it.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // block width
        var blockWidth = (int)blockW1;
        // The double inputs are truncated to whole pixels, so 99.9 becomes 99 and all positions
        // below stay integral.
        var blockHeight = (int)blockH1;
        // The same gap value is subtracted from both tile sizes below.
        var gap = (int)gapX1;
        // Picks the crop position and source index for each tile in the non-preview path; preview
        // calls never draw from it.
        var patternRnd = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        // Both transform generators are built from the same seed arguments and are passed together
        // into each TransformRandom call.
        var transformRndT = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var transformRndB = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Supplies the jitter for every tile in every loop, so a tile's offset depends on how many
        // tiles were drawn before it.
        var chaosXyRnd = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // The cropper is only needed when real image brushes are built, so preview runs skip
        // creating it.
        if (!isPreview)
        {
            _cropBitmap = new CropBitmapT2000();
        }

        // Stays null in preview; in full runs it is set for the current tile and reset to null
        // after that tile is drawn.
        ImageBrush? brush = null;
        var fillBrush = UtilsBrush.FillBrush(fillCol);
        var pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
        // Subtracting the gap from the cell size leaves empty space between neighbours, e.g. 100 −
        // 10 = 90.
        var wid = blockWidth - gap;
        var hei = blockHeight - gap;

        // baseRect and baseRectY are wid-by-wid squares placed at the large-tile positions;
        // baseRectY is used only for the second tile of an edge pair.
        var baseRect = new Rect { X = 0.0, Y = 0.0, Width = wid, Height = wid };
        var baseRectY = new Rect { X = 0.0, Y = 0.0, Width = wid, Height = wid };
        // Square of side hei used by the inner-block and connector loops, e.g. 50 − 10 = 40.
        var baseRectX = new Rect { X = 0.0, Y = 0.0, Width = hei, Height = hei };

        // One lattice period, e.g. 2·100 + 50 = 250; every loop steps rows and columns by this
        // amount.
        var block = blockWidth * 2 + blockHeight;

        // Two diagonal copies of the large square per cell: group 0 at (0,0) and group 1 shifted
        // by (blockWidth, blockHeight), e.g. (100,50) in the cell at row 0, column 0.
        for (var group = 0; group < 2; group++)
        {

            var sX = blockWidth * group;
            var sY = blockHeight * group;

            for (var row = 0; row < rowVal; row++)
            {
                // The row's base y plus the group shift, e.g. row 2, group 1 gives 250·2 + 50 =
                // 550.
                var y = block * row + sY;

                for (var col = 0; col < colVal; col++)
                {
                    var x = block * col + sX;
                    // Both offsets are drawn for every tile even when they are not applied, so
                    // each tile always uses two values from the generator. Random.Next(n) returns
                    // values from 0 to n−1 and throws for negative n.
                    var chaosX = chaosXyRnd.Next(chaosOffsetX);
                    var chaosY = chaosXyRnd.Next(chaosOffsetY);
                    PqVisual visual;

                    // The full path builds a fresh frozen image brush per tile; preview skips all
                    // cropping and random pattern draws.
                    if (!isPreview)
                    {
                        var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        // Random.Next throws if its upper bound is below 10, so each map must be
                        // at least blockWidth + 20 pixels in each dimension. For example, a
                        // 1000-pixel map with blockWidth 100 gives x in 10..889.
                        var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                        var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                        // Gives an integer from 1 to 4, passed on to the cropper.
                        var randomSource = patternRnd.Next(1, 5);
                        // The crop uses the current size of baseRect, which is fixed, so its X and
                        // Y from the previous tile do not affect the result. The final false
                        // separates these large tiles from the small-tile crops that pass true.
                        var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                            baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                        // Freezing makes the bitmap read-only, so WPF can skip change
                        // notifications for it before it is shared by the brush.
                        croppedBitmap.Freeze();
                        brush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                        };
                        // The brush is frozen too, for the same reason, once its transform is set.
                        brush.Freeze();
                    }

                    // W and H record the tile size before the position is set; the size never
                    // changes, so both fields match the drawn square.
                    visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
                    using (var ctx = visual.RenderOpen())
                    {
                        // X and Y are assigned fresh each time because baseRect is shared across
                        // all tiles and loops.
                        baseRect.X = x;
                        baseRect.Y = y;

                        // Offsets of 0 or 1 are ignored; Next(1) and Next(0) would return 0
                        // anyway.
                        if (chaosOffsetX > 1)
                        {
                            baseRect.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            baseRect.Y += chaosY;
                        }


                        // Draws the rounded tile into this visual's context with the image or
                        // solid brush, the pen and the per-corner settings.
                        GeoRectangle.RoundRect(ctx,
                            baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                            lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    // Clears the brush so the next tile never reuses this one's image.
                    brush = null;
                }
            }
        }


        // next row
        for (var row = 0; row < rowVal; row++)
        {
            // Third large square of the cell, e.g. row 0, column 0 lands at (50, 150).
            var y = block * row + blockWidth + blockHeight;
            for (var col = 0; col < colVal; col++)
            {
                var x = block * col + blockHeight;
                var chaosX = chaosXyRnd.Next(chaosOffsetX);
                var chaosY = chaosXyRnd.Next(chaosOffsetY);

                PqVisual visual;
                if (!isPreview)
                {
                    var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                    var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                    var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                    var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                    var randomSource = patternRnd.Next(1, 5);
                    var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                        baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                    croppedBitmap.Freeze();
                    brush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                    };
                    brush.Freeze();
                }


                visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
                using (var ctx = visual.RenderOpen())
                {
                    baseRect.X = x;
                    baseRect.Y = y;

                    if (chaosOffsetX > 1)
                    {
                        baseRect.X += chaosX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        baseRect.Y += chaosY;
                    }


                    GeoRectangle.RoundRect(ctx,
                        baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                        lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                brush = null;
            }
        }


        // next next row
        for (var row = 1; row < rowVal; row++)
        {
            // Row 0 is skipped because its position would be y = −blockHeight, e.g. (150, −50);
            // the vertical-columns loop draws that spot and its matching tile at the bottom edge.
            var y = block * row - blockHeight;
            for (var col = 0; col < colVal; col++)
            {
                var x = blockHeight + blockWidth + block * col;
                var chaosX = chaosXyRnd.Next(chaosOffsetX);
                var chaosY = chaosXyRnd.Next(chaosOffsetY);
                PqVisual visual;
                if (!isPreview)
                {
                    var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                    var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                    var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                    var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                    var randomSource = patternRnd.Next(1, 5);
                    var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                        baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                    croppedBitmap.Freeze();
                    brush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                    };
                    brush.Freeze();
                }

                visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
                using (var ctx = visual.RenderOpen())
                {
                    baseRect.X = x;
                    baseRect.Y = y;

                    if (chaosOffsetX > 1)
                    {
                        baseRect.X += chaosX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        baseRect.Y += chaosY;
                    }

                    GeoRectangle.RoundRect(ctx,
                        baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                        lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                brush = null;
            }
        }

        // next row next col
        for (var row = 0; row < rowVal; row++)
        {
            var y = blockWidth + block * row;
            // Column 0 is skipped because its position would be x = −blockHeight, e.g. (−50, 100);
            // the horizontal-rows loop draws that spot together with its partner at the right
            // edge.
            for (var col = 1; col < colVal; col++)
            {
                // For row 0, column 1 this gives (200, 100).
                var x = block * col - blockHeight;
                var chaosX = chaosXyRnd.Next(chaosOffsetX);
                var chaosY = chaosXyRnd.Next(chaosOffsetY);
                PqVisual visual;
                if (!isPreview)
                {
                    var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                    var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                    var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                    var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                    var randomSource = patternRnd.Next(1, 5);
                    var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                        baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                    croppedBitmap.Freeze();
                    brush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                    };
                    brush.Freeze();
                }

                visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
                using (var ctx = visual.RenderOpen())
                {
                    baseRect.X = x;
                    baseRect.Y = y;

                    if (chaosOffsetX > 1)
                    {
                        baseRect.X += chaosX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        baseRect.Y += chaosY;
                    }

                    GeoRectangle.RoundRect(ctx,
                        baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                        lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                brush = null;
            }
        }


        // vertical columns
        for (var col = 0; col < colVal; col++)
        {
            // Same x as the earlier loop that started at row 1, e.g. 150 for column 0.
            var x = blockHeight + blockWidth + block * col;

            var chaosX = chaosXyRnd.Next(chaosOffsetX);
            var chaosY = chaosXyRnd.Next(chaosOffsetY);
            PqVisual visual;
            if (!isPreview)
            {
                var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                var randomSource = patternRnd.Next(1, 5);
                var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                    baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                croppedBitmap.Freeze();
                brush = new ImageBrush
                {
                    ImageSource = croppedBitmap,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                };
                brush.Freeze();
            }

            // One visual holds both edge tiles. They share one brush and one jitter, so the top
            // and bottom copies look the same and move together.
            visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
            using (var ctx = visual.RenderOpen())
            {
                baseRect.X = x;
                // Top copy, placed one blockHeight above the canvas origin, e.g. y = −50.
                baseRect.Y = -blockHeight;
                baseRectY.X = x;
                // Bottom copy at the position row = rowVal would have, e.g. rowVal 4 gives 250·4 −
                // 50 = 950.
                baseRectY.Y = block * rowVal - blockHeight;

                // The same offset is added to both rectangles so the pair stays exactly one
                // pattern height apart.
                if (chaosOffsetX > 1)
                {
                    baseRect.X += chaosX;
                    baseRectY.X += chaosX;
                }

                if (chaosOffsetY > 1)
                {
                    baseRect.Y += chaosY;
                    baseRectY.Y += chaosY;
                }


                GeoRectangle.RoundRect(ctx,
                    baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                // The second rectangle is drawn into the same context, so both tiles belong to the
                // one visual added below.
                GeoRectangle.RoundRect(ctx,
                    baseRectY, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);


                drawCanvas.AddVisual(visual);
            }

            brush = null;
        }

        // horizontal rows
        for (var row = 0; row < rowVal; row++)
        {
            // Same y as the earlier loop that started at column 1, e.g. 100 for row 0.
            var y = blockWidth + block * row;

            var chaosX = chaosXyRnd.Next(chaosOffsetX);
            var chaosY = chaosXyRnd.Next(chaosOffsetY);
            PqVisual visual;
            if (!isPreview)
            {
                var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                var randomX = patternRnd.Next(10, maxSourceWidth - (blockWidth + 10));
                var randomY = patternRnd.Next(10, maxSourceHeight - (blockWidth + 10));
                var randomSource = patternRnd.Next(1, 5);
                var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                    baseRect, randomX, randomY, randomSource, selectedSourceUseIdx, false);
                croppedBitmap.Freeze();
                brush = new ImageBrush
                {
                    ImageSource = croppedBitmap,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                };
                brush.Freeze();
            }

            visual = new PqVisual { Id = Guid.NewGuid(), W = baseRect.Width, H = baseRect.Height };
            using (var ctx = visual.RenderOpen())
            {
                // Left copy starts one blockHeight left of the origin, e.g. x = −50.
                baseRect.X = -blockHeight;
                baseRect.Y = y;
                // Right copy at the position column = colVal would have, e.g. colVal 3 gives 750 −
                // 50 = 700.
                baseRectY.X = block * colVal - blockHeight;
                baseRectY.Y = y;

                if (chaosOffsetX > 1)
                {
                    baseRect.X += chaosX;
                    baseRectY.X += chaosX;
                }

                if (chaosOffsetY > 1)
                {
                    baseRect.Y += chaosY;
                    baseRectY.Y += chaosY;
                }


                GeoRectangle.RoundRect(ctx,
                    baseRect, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                GeoRectangle.RoundRect(ctx,
                    baseRectY, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);


                drawCanvas.AddVisual(visual);
            }

            brush = null;
        }

        // inner blocks ---------
        for (var group = 0; group < 3; group++)
        {


            // Three small squares per cell along a diagonal: each group moves down by blockWidth
            // and left by blockHeight.
            var sX = blockWidth * group;
            var sY = blockHeight * group;

            for (var row = 0; row < rowVal; row++)
            {
                // sX, which holds blockWidth·group, drives y here, and sY drives x below.
                var y = block * row + sX;

                for (var col = 0; col < colVal; col++)
                {
                    // Cell 0,0 gives (100,0), (50,100) and (0,200) for groups 0, 1 and 2.
                    var x = blockWidth + block * col - sY;

                    var chaosX = chaosXyRnd.Next(chaosOffsetX);
                    var chaosY = chaosXyRnd.Next(chaosOffsetY);
                    PqVisual visual;
                    if (!isPreview)
                    {
                        var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        // Margins use blockHeight for these small tiles, so the maps need to be at
                        // least blockHeight + 20 pixels in each dimension.
                        var randomX = patternRnd.Next(10, maxSourceWidth - (blockHeight + 10));
                        var randomY = patternRnd.Next(10, maxSourceHeight - (blockHeight + 10));
                        var randomSource = patternRnd.Next(1, 5);
                        // Crops to the hei-sized square, and the final argument is true for these
                        // small tiles.
                        var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                            baseRectX, randomX, randomY, randomSource, selectedSourceUseIdx, true);
                        croppedBitmap.Freeze();
                        brush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                        };
                        brush.Freeze();
                    }


                    // Size comes from baseRectX, so the recorded W and H match the 40-pixel tiles
                    // rather than the large ones.
                    visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = baseRectX.Width, H = baseRectX.Height
                    };
                    using (var ctx = visual.RenderOpen())
                    {
                        baseRectX.X = x;
                        baseRectX.Y = y;

                        if (chaosOffsetX > 1)
                        {
                            baseRectX.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            baseRectX.Y += chaosY;
                        }

                        GeoRectangle.RoundRect(ctx,
                            baseRectX, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                            lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    brush = null;
                }
            }
        }


        // horizontal center connector
        for (var group = 0; group < 3; group++)
        {


            var sX = blockWidth * group;
            var sY = blockHeight * group;

            for (var row = 0; row < rowVal; row++)
            {
                // Same diagonal steps as the inner blocks but starting blockHeight lower, e.g. y =
                // 50, 150, 250 for cell 0,0.
                var y = blockHeight + block * row + sX;

                for (var col = 0; col < colVal; col++)
                {
                    // Starts blockWidth further right than the inner blocks, e.g. x = 200, 150,
                    // 100 for cell 0,0.
                    var x = blockWidth * 2 + block * col - sY;

                    var chaosX = chaosXyRnd.Next(chaosOffsetX);
                    var chaosY = chaosXyRnd.Next(chaosOffsetY);
                    PqVisual visual;
                    if (!isPreview)
                    {
                        var maxSourceWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        var maxSourceHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        var randomX = patternRnd.Next(10, maxSourceWidth - (blockHeight + 10));
                        var randomY = patternRnd.Next(10, maxSourceHeight - (blockHeight + 10));
                        var randomSource = patternRnd.Next(1, 5);
                        // Same small-tile crop as the inner blocks: hei-sized, with the final
                        // argument true.
                        var croppedBitmap = _cropBitmap.CropT2004(map1, map2,
                            baseRectX, randomX, randomY, randomSource, selectedSourceUseIdx, true);
                        croppedBitmap.Freeze();
                        brush = new ImageBrush
                        {
                            ImageSource = croppedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRndT, transformRndB)
                        };
                        brush.Freeze();
                    }


                    visual = new PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = baseRectX.Width,
                        H = baseRectX.Height
                    };
                    using (var ctx = visual.RenderOpen())
                    {
                        baseRectX.X = x;
                        baseRectX.Y = y;


                        if (chaosOffsetX > 1)
                        {
                            baseRectX.X += chaosX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            baseRectX.Y += chaosY;
                        }


                        GeoRectangle.RoundRect(ctx,
                            baseRectX, UtilsBrush.ImgBrush(isPreview, fillBrush, brush), pen, isPreview, cornerRadius,
                            lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    brush = null;
                }
            }
        }
    }
}
