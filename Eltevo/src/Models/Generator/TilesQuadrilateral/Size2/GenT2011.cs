/*
 * Fills drawCanvas with a repeating pattern of rounded-rectangle tiles on a grid of square cells,
 * each blockW1 * 2 on a side, colVal cells across and rowVal down. Six placement passes run one
 * after another and each visits every cell. Together they put ten tiles in each cell: three lying
 * rectangles, three standing ones and four blockH squares, so the canvas ends with 10 * rowVal *
 * colVal visuals. Outside preview, each tile gets its own cropped bitmap from map1/map2 in a
 * frozen ImageBrush with a random transform. The four random generators are shared by every pass
 * in a fixed order, so a seed reproduces a layout only while the pass order and the draws per tile
 * stay as they are.
 */
using System;
using LibGeometry;
using LibGeometry.Rectangles;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2;

/// <summary>
/// Holds no state besides the shared cropper, so GenerateT2011 is called directly and rebuilds the
/// whole pattern on each call.
/// </summary>
public static class GenT2011
{
    /// <summary>
    /// Static, so every call shares it. A new CropBitmapT2000 is assigned at the start of each
    /// non-preview call, and the field is only dereferenced inside !isPreview branches, which is
    /// why the null-forgiving operator holds there.
    /// </summary>
    private static ICropBitmapT2000? _cropBitmap;

    /// <summary>
    /// Redraws the pattern into drawCanvas, computing each tile's position and size from blockW1,
    /// blockH1 and gapX1 and its jitter from chaosOffsetX/Y. In preview no bitmap is cropped and
    /// every tile gets the brush UtilsBrush.ImgBrush returns for a null image brush.
    /// </summary>
    public static void GenerateT2011(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners, bool flipHor, bool flipVer,
        bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
        BitmapImage map1, BitmapImage map2)
    {
        // Clearing first makes each call replace the previous pattern instead of piling new
        // visuals on top of it.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // The cast truncates toward zero, for example 100.7 becomes 100. Every grid position below
        // is built from these integer sizes, so tiles sit on whole-pixel coordinates.
        var blockSzWInt = (int)blockW1;
        var blockSzHInt = (int)blockH1;
        var gapXInt = (int)gapX1;

        // rndPtr1 supplies the crop positions and source image index, and rChaos supplies the
        // jitter. rTrans1 and rTrans2 both receive the same transform seed and auto flag.
        var rndPtr1 = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var rTrans1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var rTrans2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // rChaos is drawn twice per tile in every pass, whether or not isPreview is set, so the
        // jitter sequence doesn't depend on preview mode. rndPtr1, rTrans1 and rTrans2 only
        // advance when real images are cropped.
        var rChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        ImageBrush? imgBr = null;

        // The cropper is only needed when real images are drawn, so preview calls skip creating
        // one.
        if (!isPreview)
        {
            _cropBitmap = new CropBitmapT2000();
        }

        // The fill brush and stroke pen are built once here and reused for every tile in all six
        // passes.
        Brush drawFillCol = UtilsBrush.FillBrush(fillCol);
        Pen drawStrokeCol = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // gapX1 is subtracted from both the width and the height, while positions still step by
        // the full block sizes. For example, blocks of 100 x 50 with gap 4 give 96 x 46 tiles,
        // which leaves a 4-pixel seam on the right and bottom of each tile.
        var blockSzW = blockSzWInt - gapXInt;
        var blockSzH = blockSzHInt - gapXInt;

        // These Rects are mutable structs reused as templates. Each tile overwrites X and Y, while
        // Width and Height stay fixed: the row rect lies W x H, the column rect stands H x W, and
        // the square is H x H.
        var blkSzHalfWRowRect = new Rect(0, 0, blockSzW, blockSzH);
        var blkSzHalfWColRect = new Rect(0, 0, blockSzH, blockSzW);
        var blkSzHalfRect = new Rect(0, 0, blockSzH, blockSzH);
        // This is the cell pitch on both axes. With blockW = 2 * blockH, for example 100 and 50, a
        // 200-pixel cell is a 4 x 4 grid of 50-pixel squares, and the ten tiles below cover all
        // sixteen squares exactly once.
        var blkSzFullInterval = blockSzWInt * 2;

        // y * 2
        for (var y = 0; y < 2; y++)
        {
            // Pass one places two lying rectangles per cell, the second shifted right and down by
            // blockH. With W = 100 and H = 50, cell (0,0) gets tiles at (0,100) and (50,150).
            var rowFactor = blockSzHInt * y;

            // row
            for (var row = 0; row < rowVal; row++)
            {
                var posY = blockSzWInt + blkSzFullInterval * row + rowFactor;

                // col
                for (var col = 0; col < colVal; col++)
                {
                    var posX = blkSzFullInterval * col + rowFactor;

                    // Random.Next(n) returns 0 to n - 1, returns 0 for n of 0 and throws for a
                    // negative n. Both values are drawn here even when they are discarded below,
                    // which keeps the chaos sequence in step.
                    var rndOffsetX = rChaos.Next(chaosOffsetX);
                    var rndOffsetY = rChaos.Next(chaosOffsetY);

                    // if drawing to screen
                    if (!isPreview)
                    {
                        // Random.Next(10, max) throws when max is below 10, so the width returned
                        // for the maps must be at least blockSzWInt + 20. The result falls in [10,
                        // width - blockSzWInt - 10): for a 1000-pixel map and W = 100, that is 10
                        // to 889.
                        var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzWInt + 10));
                        var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                        // The upper bound is exclusive, so the index is 1, 2, 3 or 4.
                        var rndImgIdx = rndPtr1.Next(1, 5);

                        var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfWRowRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col);
                        // A frozen bitmap and brush are immutable, so WPF can share them between
                        // visuals without tracking changes.
                        rtnImage.Freeze();

                        // Building the transform draws from rTrans1 and rTrans2 once per tile, so
                        // each tile gets its own flip or rotation from the enabled options.
                        imgBr = new ImageBrush
                        {
                            ImageSource = rtnImage,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                        };

                        imgBr.Freeze();
                    }

                    // Each tile is its own visual with a fresh Id. W and H come from the
                    // template's size, which the X/Y assignments below never change.
                    var visual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = blkSzHalfWRowRect.Width,
                        H = blkSzHalfWRowRect.Height
                    };

                    // Disposing the DrawingContext at the end of the using block commits the
                    // drawing to the visual.
                    using (var drawingContext = visual.RenderOpen())
                    {
                        blkSzHalfWRowRect.X = posX;
                        blkSzHalfWRowRect.Y = posY;

                        // Jitter is applied only when the range exceeds 1, since Next(1) would
                        // return 0 anyway. Offsets are never negative, so a tile moves only right
                        // or down, by up to range - 1 pixels, and can overlap its neighbour.
                        if (chaosOffsetX > 1)
                        {
                            blkSzHalfWRowRect.X += rndOffsetX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            blkSzHalfWRowRect.Y += rndOffsetY;
                        }

                        // Every tile in every pass uses the same corner radius, lock and join
                        // flags and four corner types.
                        GeoRectangle.RoundRect(drawingContext, blkSzHalfWRowRect,
                            UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    // Resetting the brush keeps one tile's cropped image from reaching the next
                    // tile. In preview it stays null throughout.
                    imgBr = null;
                }
            }
        }

        // row
        for (var row = 0; row < rowVal; row++)
        {
            // Pass two places one more lying rectangle per cell along the top edge, blockW to the
            // right: with W = 100 that is (100,0).
            var posY = blkSzFullInterval * row;

            // col
            for (var col = 0; col < colVal; col++)
            {
                var posX = blockSzWInt + blkSzFullInterval * col;

                // These draws continue the same rChaos sequence that pass one left off, so a
                // tile's jitter depends on how many tiles came before it.
                var rndOffsetX = rChaos.Next(chaosOffsetX);
                var rndOffsetY = rChaos.Next(chaosOffsetY);

                // if drawing to screen
                if (!isPreview)
                {
                    // These crop bounds match pass one because the tile again uses the lying W x H
                    // template.
                    var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzWInt + 10));
                    var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                    var rndImgIdx = rndPtr1.Next(1, 5);

                    var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfWRowRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col);
                    rtnImage.Freeze();

                    imgBr = new ImageBrush
                    {
                        ImageSource = rtnImage,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                    };

                    imgBr.Freeze();
                }

                // The row template still has the size it had in pass one; only its position is
                // reset below.
                var visual = new PqVisual()
                {
                    Id = Guid.NewGuid(),
                    W = blkSzHalfWRowRect.Width,
                    H = blkSzHalfWRowRect.Height
                };

                using (var drawingContext = visual.RenderOpen())
                {
                    // Overwriting X and Y discards the position left by the previous tile, so no
                    // offset accumulates.
                    blkSzHalfWRowRect.X = posX;
                    blkSzHalfWRowRect.Y = posY;

                    if (chaosOffsetX > 1)
                    {
                        blkSzHalfWRowRect.X += rndOffsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        blkSzHalfWRowRect.Y += rndOffsetY;
                    }

                    GeoRectangle.RoundRect(drawingContext, blkSzHalfWRowRect,
                        UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                imgBr = null;
            }
        }

        // x * 3
        for (var x = 0; x < 3; x++)
        {
            // Pass three places three standing rectangles per cell, stepping diagonally by blockH
            // from (blockH, 0). With W = 100 and H = 50, they sit at (50,0), (100,50) and
            // (150,100).
            var columnFactor = blockSzHInt * x;

            // row
            for (var row = 0; row < rowVal; row++)
            {
                var posY = blkSzFullInterval * row + columnFactor;

                // col
                for (var col = 0; col < colVal; col++)
                {
                    var posX = blockSzHInt + blkSzFullInterval * col + columnFactor;

                    var rndOffsetX = rChaos.Next(chaosOffsetX);
                    var rndOffsetY = rChaos.Next(chaosOffsetY);

                    // if drawing to screen
                    if (!isPreview)
                    {
                        // The crop bounds still use blockSzWInt for X and blockSzHInt for Y, even
                        // though this tile stands H x W, so the maps need the same minimum size as
                        // in the lying passes.
                        var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzWInt + 10));
                        var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                        var rndImgIdx = rndPtr1.Next(1, 5);

                        var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfWRowRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col);
                        rtnImage.Freeze();

                        imgBr = new ImageBrush
                        {
                            ImageSource = rtnImage,
                            TileMode = TileMode.None,
                            RelativeTransform = 
                            UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2, true)
                            // random y center rotation for "join" column
                        };

                        imgBr.Freeze();
                    }

                    // The visual takes the column template's size, blockH wide and blockW tall.
                    var visual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = blkSzHalfWColRect.Width,
                        H = blkSzHalfWColRect.Height
                    };

                    using (var drawingContext = visual.RenderOpen())
                    {
                        // The column template gets its own position here, independent of the row
                        // template's last values.
                        blkSzHalfWColRect.X = posX;
                        blkSzHalfWColRect.Y = posY;

                        if (chaosOffsetX > 1)
                        {
                            blkSzHalfWColRect.X += rndOffsetX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            blkSzHalfWColRect.Y += rndOffsetY;
                        }

                        GeoRectangle.RoundRect(drawingContext, blkSzHalfWColRect,
                            UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    imgBr = null;
                }
            }
        }

        // y * 2
        for (var y = 0; y < 2; y++)
        {
            // Pass four places two squares stacked at the left edge of each cell: (0,0) and (0,50)
            // for H = 50.
            var rowFactor = blockSzHInt * y;

            // row
            for (var row = 0; row < rowVal; row++)
            {
                var posY = blkSzFullInterval * row + rowFactor;

                // col
                for (var col = 0; col < colVal; col++)
                {
                    var posX = blkSzFullInterval * col;

                    var rndOffsetX = rChaos.Next(chaosOffsetX);
                    var rndOffsetY = rChaos.Next(chaosOffsetY);

                    // if drawing to screen
                    if (!isPreview)
                    {
                        // Squares bound the crop by blockSzHInt on both axes, so the map width
                        // only needs to reach blockSzHInt + 20 here. The trailing true is passed
                        // to the cropper only by the square passes.
                        var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzHInt + 10));
                        var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                        var rndImgIdx = rndPtr1.Next(1, 5);

                        var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, true);
                        rtnImage.Freeze();

                        imgBr = new ImageBrush
                        {
                            ImageSource = rtnImage,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                        };

                        imgBr.Freeze();
                    }

                    // The visual takes the square template's size, blockH on each side.
                    var visual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = blkSzHalfRect.Width,
                        H = blkSzHalfRect.Height
                    };

                    using (var drawingContext = visual.RenderOpen())
                    {
                        blkSzHalfRect.X = posX;
                        blkSzHalfRect.Y = posY;

                        if (chaosOffsetX > 1)
                        {
                            blkSzHalfRect.X += rndOffsetX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            blkSzHalfRect.Y += rndOffsetY;
                        }

                        GeoRectangle.RoundRect(drawingContext, blkSzHalfRect,
                            UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    imgBr = null;
                }
            }
        }

        // row
        for (var row = 0; row < rowVal; row++)
        {
            // Pass five places one square at the left edge below pass one's first rectangle, at y
            // = W + H. That is (0,150) for 100 and 50.
            var posY = blockSzWInt + blockSzHInt + blkSzFullInterval * row;

            // col
            for (var col = 0; col < colVal; col++)
            {
                var posX = blkSzFullInterval * col;

                var rndOffsetX = rChaos.Next(chaosOffsetX);
                var rndOffsetY = rChaos.Next(chaosOffsetY);

                // if drawing to screen
                if (!isPreview)
                {
                    var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzHInt + 10));
                    var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                    var rndImgIdx = rndPtr1.Next(1, 5);

                    // The square template is passed to the cropper unchanged in size, with the
                    // same trailing flag as pass four.
                    var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, true);
                    rtnImage.Freeze();

                    imgBr = new ImageBrush
                    {
                        ImageSource = rtnImage,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                    };

                    imgBr.Freeze();
                }

                var visual = new PqVisual()
                {
                    Id = Guid.NewGuid(),
                    W = blkSzHalfRect.Width,
                    H = blkSzHalfRect.Height
                };

                using (var drawingContext = visual.RenderOpen())
                {
                    // Squares share one template across passes four to six, and each tile resets
                    // its position.
                    blkSzHalfRect.X = posX;
                    blkSzHalfRect.Y = posY;

                    if (chaosOffsetX > 1)
                    {
                        blkSzHalfRect.X += rndOffsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        blkSzHalfRect.Y += rndOffsetY;
                    }

                    GeoRectangle.RoundRect(drawingContext, blkSzHalfRect,
                        UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                imgBr = null;
            }
        }

        // row
        for (var row = 0; row < rowVal; row++)
        {
            // Pass six places the last square at the right edge, at (W + H, H), which is (150,50)
            // for 100 and 50, and completes the cell.
            var posY = blockSzHInt + blkSzFullInterval * row;

            // col
            for (var col = 0; col < colVal; col++)
            {
                // The X term W + H puts this square directly right of pass three's first standing
                // rectangle.
                var posX = blockSzWInt + blockSzHInt + blkSzFullInterval * col;

                var rndOffsetX = rChaos.Next(chaosOffsetX);
                var rndOffsetY = rChaos.Next(chaosOffsetY);

                // if drawing to screen
                if (!isPreview)
                {
                    var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzHInt + 10));
                    var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                    var rndImgIdx = rndPtr1.Next(1, 5);

                    // Passing col lets the cropper vary per column, and the flag matches the other
                    // square passes.
                    var rtnImage = _cropBitmap!.CropT2011(map1, map2, blkSzHalfRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, true);
                    rtnImage.Freeze();

                    imgBr = new ImageBrush
                    {
                        ImageSource = rtnImage,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                    };

                    imgBr.Freeze();
                }

                var visual = new PqVisual()
                {
                    Id = Guid.NewGuid(),
                    W = blkSzHalfRect.Width,
                    H = blkSzHalfRect.Height
                };

                using (var drawingContext = visual.RenderOpen())
                {
                    blkSzHalfRect.X = posX;
                    blkSzHalfRect.Y = posY;

                    if (chaosOffsetX > 1)
                    {
                        blkSzHalfRect.X += rndOffsetX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        blkSzHalfRect.Y += rndOffsetY;
                    }

                    GeoRectangle.RoundRect(drawingContext, blkSzHalfRect,
                        UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                        isPreview, cornerRadius, lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // This is the last visual added for the cell; all ten tiles of every cell are
                    // on the canvas once the loops end.
                    drawCanvas.AddVisual(visual);
                }

                // This reset runs after every tile, so the method ends holding no image brush.
                imgBr = null;
            }
        }
    }
}
