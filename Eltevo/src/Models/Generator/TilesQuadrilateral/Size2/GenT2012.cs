/*
 * Fills drawCanvas with a pinwheel pattern on a grid of square cells, 3 * blockH on a side, colVal
 * across and rowVal down. Three passes visit every cell and place five tiles per cell: two lying W
 * x H rectangles, two standing H x W ones and an H x H square in the middle. When blockW is twice
 * blockH, the four rectangles wrap around the square and fill the cell exactly. Outside preview,
 * each tile is filled with a freshly cropped, frozen image brush with a random transform. The
 * random generators are shared across the passes in a fixed order, so that order fixes which
 * jitter and crop each tile receives.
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

public static class GenT2012
{
    /// <summary>
    /// Shared by every call and replaced at the start of each non-preview call. It is dereferenced
    /// only inside !isPreview branches, where it has been assigned.
    /// </summary>
    private static ICropBitmapT2000? _cropBitmap;

    public static void GenerateT2012(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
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
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // Truncated block sizes make every position below a whole-pixel value.
        var blockSzWInt = (int)blockW1;
        var blockSzHInt = (int)blockH1;
        var gapXInt = (int)gapX1;

        var rndPtr1 = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var rTrans1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var rTrans2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // rChaos is drawn twice per tile in each pass, so jitter is reproducible across preview
        // and full draws. The other three generators only advance when images are cropped.
        var rChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        ImageBrush? imgBr = null;

        if (!isPreview)
        {
            _cropBitmap = new CropBitmapT2000();
        }

        Brush drawFillCol = UtilsBrush.FillBrush(fillCol);
        Pen drawStrokeCol = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // gapX1 shrinks both tile dimensions but not the spacing. For 100 x 50 with gap 4, tiles
        // are 96 x 46, placed as if they were 100 x 50.
        var blockSzW = blockSzWInt - gapXInt;
        var blockSzH = blockSzHInt - gapXInt;

        // These are reused mutable templates, lying, standing and square, whose X and Y are
        // overwritten per tile.
        var blkSzWRect = new Rect(0, 0, blockSzW, blockSzH);
        var blkSzHRect = new Rect(0, 0, blockSzH, blockSzW);
        var blkSzHalfRect = new Rect(0, 0, blockSzH, blockSzH);
        // The pitch depends only on blockH. If blockW is more than twice blockH, the rectangles
        // reach into neighbouring cells; if it is less, holes remain around the square.
        var blkSzFullInterval = blockSzHInt * 3;

        // y * 2
        for (var y = 0; y < 2; y++)
        {
            // Pass one places two lying rectangles: y = 0 at (H, 0) on the top edge, and y = 1 at
            // (0, 2H) on the bottom edge. For H = 50 that is (50,0) and (0,100).
            var rowFactor = blockSzHInt * y;

            // row
            for (var row = 0; row < rowVal; row++)
            {
                var posY = blkSzFullInterval * row + rowFactor * 2;

                // col
                for (var col = 0; col < colVal; col++)
                {
                    var posX = blockSzHInt + blkSzFullInterval * col - rowFactor;

                    // Both draws happen before the preview check, so the chaos sequence is
                    // identical either way.
                    var rndOffsetX = rChaos.Next(chaosOffsetX);
                    var rndOffsetY = rChaos.Next(chaosOffsetY);

                    // if drawing to screen
                    if (!isPreview)
                    {
                        // Random.Next(10, max) throws if max is below 10, so the map width must be
                        // at least blockSzWInt + 20. The upper bound is exclusive: a 1000-pixel
                        // map with W = 100 gives 10 to 889.
                        var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzWInt + 10));
                        var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                        var rndImgIdx = rndPtr1.Next(1, 5);

                        // Rectangles pass col, row and true to the cropper; the centre square
                        // passes false instead.
                        var rtnImage = _cropBitmap!.CropT2012(map1, map2, blkSzWRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, row, true);
                        rtnImage.Freeze();

                        imgBr = new ImageBrush
                        {
                            ImageSource = rtnImage,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rTrans1, rTrans2)
                        };

                        // Freezing makes the brush immutable so WPF can render it without tracking
                        // changes.
                        imgBr.Freeze();
                    }

                    var visual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = blkSzWRect.Width,
                        H = blkSzWRect.Height
                    };

                    using (var drawingContext = visual.RenderOpen())
                    {
                        blkSzWRect.X = posX;
                        blkSzWRect.Y = posY;

                        // Jitter applies only for a range above 1. Offsets are non-negative, so
                        // tiles shift right or down by up to range - 1 and may overlap.
                        if (chaosOffsetX > 1)
                        {
                            blkSzWRect.X += rndOffsetX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            blkSzWRect.Y += rndOffsetY;
                        }

                        GeoRectangle.RoundRect(drawingContext, blkSzWRect,
                            UtilsBrush.ImgBrush(isPreview, drawFillCol, imgBr), drawStrokeCol,
                            isPreview, cornerRadius, lockCorners, joinCorners,
                            cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    // Clearing the brush stops a cropped image leaking into the next tile.
                    imgBr = null;
                }
            }
        }

        // x * 2
        for (var x = 0; x < 2; x++)
        {
            // Pass two places two standing rectangles: x = 0 at (0,0) on the left edge, and x = 1
            // at (2H, H) on the right edge. For H = 50 that is (0,0) and (100,50).
            var columnFactor = blockSzHInt * x;

            // row
            for (var row = 0; row < rowVal; row++)
            {
                var posY = blkSzFullInterval * row + columnFactor;

                // col
                for (var col = 0; col < colVal; col++)
                {
                    var posX = blkSzFullInterval * col + columnFactor * 2;

                    var rndOffsetX = rChaos.Next(chaosOffsetX);
                    var rndOffsetY = rChaos.Next(chaosOffsetY);

                    // if drawing to screen
                    if (!isPreview)
                    {
                        // The bounds use blockSzWInt for X even though this tile stands H x W.
                        var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzWInt + 10));
                        var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                        var rndImgIdx = rndPtr1.Next(1, 5);

                        var rtnImage = _cropBitmap!.CropT2012(map1, map2, blkSzWRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, row, true);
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

                    // The visual takes the standing template's size, blockH wide and blockW tall.
                    var visual = new PqVisual()
                    {
                        Id = Guid.NewGuid(),
                        W = blkSzHRect.Width,
                        H = blkSzHRect.Height
                    };

                    using (var drawingContext = visual.RenderOpen())
                    {
                        blkSzHRect.X = posX;
                        blkSzHRect.Y = posY;

                        if (chaosOffsetX > 1)
                        {
                            blkSzHRect.X += rndOffsetX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            blkSzHRect.Y += rndOffsetY;
                        }

                        GeoRectangle.RoundRect(drawingContext, blkSzHRect,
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
            // Pass three places the centre square at (H, H), which is (50,50) for H = 50,
            // surrounded by the four rectangles.
            var posY = blockSzHInt + blkSzFullInterval * row;

            // col
            for (var col = 0; col < colVal; col++)
            {
                var posX = blockSzHInt + blkSzFullInterval * col;

                var rndOffsetX = rChaos.Next(chaosOffsetX);
                var rndOffsetY = rChaos.Next(chaosOffsetY);

                // if drawing to screen
                if (!isPreview)
                {
                    // Squares bound the crop by blockSzHInt on both axes, so smaller maps suffice
                    // for this pass.
                    var cropX = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockSzHInt + 10));
                    var cropY = rndPtr1.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockSzHInt + 10));
                    var rndImgIdx = rndPtr1.Next(1, 5);

                    var rtnImage = _cropBitmap!.CropT2012(map1, map2, blkSzHalfRect, cropX, cropY, rndImgIdx, selectedSourceUseIdx, col, row, false);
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

                // The DrawingContext is committed to the visual when the using block disposes it.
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

                    // All five tiles share the same corner settings and stroke pen.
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
}
