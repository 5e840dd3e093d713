/*
 * Builds one quadrilateral tile pattern. It clears the canvas, then draws five passes of rounded
 * rectangles in four sizes, one visual per tile, on a square repeat cell twice the block width on
 * each side. Each pass walks rowVal by colVal cells, places its tile at the cell origin plus a
 * fixed offset, may shift it by a chaos offset, and hands it to GeoRectangle.RoundRect. Outside
 * preview each tile gets a frozen ImageBrush cropped at a random position, with a random
 * transform. The pattern, transform and chaos generators are made once per call and drawn in a
 * fixed order, so pass order decides which random values each tile receives.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3;

/// <summary>
///     GenerateT3009.
/// </summary>
public static class GenT3009
{
    #region Fields

    /// <summary>
    /// Shared by every call, but replaced at the start of each non-preview call; the crop steps
    /// below only run under that same condition, which is why they can assume it is set.
    /// </summary>
    private static ICropBitmapT3000? _cropBitmap;

    #endregion

    #region Public methods

    /// <summary>
    ///     GenerateT3009 creates a quadrilateral pattern out of tiles of four different sizes
    ///     pattern PQ-T-0046-Ver19-3-T-00 size 1
    /// </summary>
    public static void GenerateT3009
        (
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            double rowShift2,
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
            BitmapImage map1,
            BitmapImage map2
        )
    {
        // Clearing first means a repeated call replaces the pattern instead of stacking new
        // visuals on the old ones.
        if (drawCanvas.ContainVisuals()) drawCanvas.RemoveAllVisuals();

        // The casts truncate, so a block width of 60.7 becomes 60; all later positions are whole
        // pixels.
        var sizeValueA = (int)blockW1;
        var sizeValueB = (int)blockH1;
        var offsetValue = (int)gapX1;

        // All generators come from the same helper, so the same seeds and auto flags give the same
        // sequence of crops, transforms and offsets across calls.
        var seedPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var seedTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var seedTransform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var seedChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // Only a full render needs crops, so preview never builds the cropper and leaves
        // croppedBitmap null for every tile.
        if (!isPreview) _cropBitmap = new CropBitmapT3000();

        ImageBrush? croppedBitmap = null;

        var brFill = UtilsBrush.FillBrush(fillCol);
        var brStroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // The gap is taken off the tile size while positions below ignore it, so each tile leaves
        // the gap as empty space on its right and bottom. Example: block 60 by 20 with gap 4 gives
        // sizeBB 56 and sizeAB 16.
        var sizeAB = sizeValueB - offsetValue;
        var sizeBB = sizeValueA - offsetValue;

        // Four shapes: A is a small square (sizeAB), B a large square (sizeBB), C is wide (sizeBB
        // by sizeAB) and D is tall (sizeAB by sizeBB). Each is a struct reused as a template; only
        // X and Y change per tile.
        var rectA = new Rect(0, 0, sizeAB, sizeAB);
        var rectB = new Rect(0, 0, sizeBB, sizeBB);
        var rectC = new Rect(0, 0, sizeBB, sizeAB);
        var rectD = new Rect(0, 0, sizeAB, sizeBB);

        // One repeat cell is primaryFrame pixels on each side; every pass steps j and k by this
        // amount. With width 60 the cell is 120.
        var primaryFrame = sizeValueA * 2;


        // First pass draws the wide C tiles, two per cell.
        for (var i = 0; i < 2; i++)
        {
            // With width 60 and height 20, i = 0 puts the tile at cell offset (0, 0) and i = 1 at
            // (60, 80).
            var col = sizeValueA * i; // 0,60
            var row = (sizeValueA + sizeValueB) * i; // 0,80

            for (var j = 0; j < rowVal; j++)
            {
                var rowCounter = primaryFrame * j + row;

                for (var k = 0; k < colVal; k++)
                {
                    var colCounter = primaryFrame * k + col;

                    // Both chaos values are drawn for every tile even when they will not be
                    // applied, so each tile always consumes the same number of chaos draws.
                    var chaosX = seedChaos.Next(chaosOffsetX);
                    var chaosY = seedChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The crop origin stays at least 10 pixels inside the larger map, leaving
                        // room for a region of sizeValueA by sizeValueB; the map has to be more
                        // than 20 pixels larger than those sizes for this range to be valid.
                        var randomX = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sizeValueA + 10));
                        var randomY = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (sizeValueB + 10));
                        // Upper bound is exclusive, so mapPick is 1 to 4.
                        var mapPick = seedPattern.Next(1, 5);
                        var bitmapSource = _cropBitmap!.CropT3007(map1, map2, rectC, randomX, randomY, mapPick, selectedSourceUseIdx, true, false);
                        // Freezing makes the bitmap and brush read-only, so WPF can share them
                        // without tracking later changes.
                        bitmapSource.Freeze();
                        // The last argument of TransformRandom is false here and in every pass
                        // except the D pass.
                        croppedBitmap = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedTransform, seedTransform2, false) };
                        croppedBitmap.Freeze();
                    }

                    // Width and height are recorded from the template before its position is set;
                    // only X and Y change between tiles.
                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectC.Width, H = rectC.Height };

                    using (var context = visual.RenderOpen())
                    {
                        rectC.X = colCounter;
                        rectC.Y = rowCounter;

                        // Offsets are applied only when the limit exceeds 1; a limit of 0 or 1
                        // leaves the tile on its grid position.
                        if (chaosOffsetX > 1) rectC.X += chaosX;
                        if (chaosOffsetY > 1) rectC.Y += chaosY;

                        // Rect is a value type, so RoundRect gets a copy of the template with this
                        // tile's position.
                        GeoRectangle.RoundRect(context, rectC, UtilsBrush.ImgBrush(isPreview, brFill, croppedBitmap), brStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    // Reset so one tile's brush cannot be passed on to the next tile.
                    croppedBitmap = null;
                }
            }
        }


        // Second pass draws the tall D tiles. Here the variable named row supplies the X offset
        // and col is subtracted from Y.
        for (var i = 0; i < 2; i++)
        {
            var row = (sizeValueA + sizeValueB) * i; // 80, 0
            var col = sizeValueA * i; // 60, 0

            for (var j = 0; j < rowVal; j++)
            {
                // With width 60 and height 20, i = 0 gives cell offset (0, 60) and i = 1 gives
                // (80, 0).
                var rowCounter = sizeValueA + primaryFrame * j - col;

                for (var k = 0; k < colVal; k++)
                {
                    var colCounter = primaryFrame * k + row;

                    var chaosX = seedChaos.Next(chaosOffsetX);
                    var chaosY = seedChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        var randomX = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sizeValueA + 10));
                        var randomY = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (sizeValueB + 10));
                        var mapPick = seedPattern.Next(1, 5);
                        var bitmapSource = _cropBitmap!.CropT3007(map1, map2, rectC, randomX, randomY, mapPick, selectedSourceUseIdx, true, false);
                        bitmapSource.Freeze();
                        // Only this pass passes true as the last argument of TransformRandom.
                        croppedBitmap = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedTransform, seedTransform2, true) };
                        croppedBitmap.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectD.Width, H = rectD.Height };

                    using (var context = visual.RenderOpen())
                    {
                        rectD.X = colCounter;
                        rectD.Y = rowCounter;

                        if (chaosOffsetX > 1) rectD.X += chaosX;
                        if (chaosOffsetY > 1) rectD.Y += chaosY;

                        GeoRectangle.RoundRect(context, rectD, UtilsBrush.ImgBrush(isPreview, brFill, croppedBitmap), brStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    croppedBitmap = null;
                }
            }
        }

        
        // Third pass draws one large B square per cell. There is no i loop because each cell holds
        // only one.
        for (var j = 0; j < rowVal; j++)
        {
            // The tile sits at (sizeValueB, sizeValueB) inside the cell, which is (20, 20) for
            // height 20.
            var rowCounter = sizeValueB + primaryFrame * j;

            for (var k = 0; k < colVal; k++)
            {
                var colCounter = sizeValueB + primaryFrame * k;

                var chaosX = seedChaos.Next(chaosOffsetX);
                var chaosY = seedChaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var randomX = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sizeValueA + 10));
                    // The crop range reserves sizeValueA pixels on both axes, to match the square
                    // B tile, whose side comes from the width.
                    var randomY = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (sizeValueA + 10));
                    var mapPick = seedPattern.Next(1, 5);
                    // This pass's flag pair (false, true) differs from the pairs used for the C
                    // and D passes (true, false) and the A passes (false, false).
                    var bitmapSource = _cropBitmap!.CropT3007(map1, map2, rectB, randomX, randomY, mapPick, selectedSourceUseIdx, false, true);
                    bitmapSource.Freeze();
                    croppedBitmap = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedTransform, seedTransform2, false) };
                    croppedBitmap.Freeze();
                }

                var visual = new PqVisual { Id = Guid.NewGuid(), W = rectB.Width, H = rectB.Height };

                using (var context = visual.RenderOpen())
                {
                    rectB.X = colCounter;
                    rectB.Y = rowCounter;

                    if (chaosOffsetX > 1) rectB.X += chaosX;
                    if (chaosOffsetY > 1) rectB.Y += chaosY;

                    GeoRectangle.RoundRect(context, rectB, UtilsBrush.ImgBrush(isPreview, brFill, croppedBitmap), brStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }

                croppedBitmap = null;
            }
        }

        // Fourth pass draws small A squares, two per cell.
        for (var i = 0; i < 2; i++)
        {
            var col = sizeValueA * i; // 60, 0
            var row = sizeValueB * i; // 20, 0

            for (var j = 0; j < rowVal; j++)
            {
                // With width 60 and height 20, i = 0 gives cell offset (0, 20) and i = 1 gives
                // (60, 0).
                var rowCounter = sizeValueB + primaryFrame * j - row;

                for (var k = 0; k < colVal; k++)
                {
                    var colCounter = primaryFrame * k + col;

                    var chaosX = seedChaos.Next(chaosOffsetX);
                    var chaosY = seedChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // For the small squares the crop range reserves sizeValueB pixels on both
                        // axes instead of sizeValueA.
                        var randomX = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sizeValueB + 10));
                        var randomY = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (sizeValueB + 10));
                        var mapPick = seedPattern.Next(1, 5);
                        var bitmapSource = _cropBitmap!.CropT3007(map1, map2, rectA, randomX, randomY, mapPick, selectedSourceUseIdx, false, false);
                        bitmapSource.Freeze();
                        croppedBitmap = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedTransform, seedTransform2, false) };
                        croppedBitmap.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };

                    using (var context = visual.RenderOpen())
                    {
                        rectA.X = colCounter;
                        rectA.Y = rowCounter;

                        if (chaosOffsetX > 1) rectA.X += chaosX;
                        if (chaosOffsetY > 1) rectA.Y += chaosY;

                        GeoRectangle.RoundRect(context, rectA, UtilsBrush.ImgBrush(isPreview, brFill, croppedBitmap), brStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    croppedBitmap = null;
                }
            }
        }


        // Fifth pass draws two more A squares per cell, at positions offset from those of the
        // fourth pass.
        for (var i = 0; i < 2; i++)
        {
            var row = sizeValueB * i; // 20, 0
            var col = sizeValueA * i; // 60, 0

            for (var j = 0; j < rowVal; j++)
            {
                // Y starts at sizeValueA + sizeValueB and moves up by sizeValueB for i = 1; with
                // width 60 and height 20 that is 80, then 60.
                var rowCounter = sizeValueA + sizeValueB + primaryFrame * j - row;

                for (var k = 0; k < colVal; k++)
                {
                    // X starts at sizeValueB and moves right by sizeValueA for i = 1, so the two
                    // tiles sit at cell offsets (20, 80) and (80, 60).
                    var colCounter = sizeValueB + primaryFrame * k + col;

                    var chaosX = seedChaos.Next(chaosOffsetX);
                    var chaosY = seedChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        var randomX = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sizeValueB + 10));
                        var randomY = seedPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (sizeValueB + 10));
                        var mapPick = seedPattern.Next(1, 5);
                        var bitmapSource = _cropBitmap!.CropT3007(map1, map2, rectA, randomX, randomY, mapPick, selectedSourceUseIdx, false, false);
                        bitmapSource.Freeze();
                        croppedBitmap = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedTransform, seedTransform2, false) };
                        croppedBitmap.Freeze();
                    }

                    var visual = new PqVisual { Id = Guid.NewGuid(), W = rectA.Width, H = rectA.Height };

                    using (var context = visual.RenderOpen())
                    {
                        rectA.X = colCounter;
                        rectA.Y = rowCounter;

                        if (chaosOffsetX > 1) rectA.X += chaosX;
                        if (chaosOffsetY > 1) rectA.Y += chaosY;

                        GeoRectangle.RoundRect(context, rectA, UtilsBrush.ImgBrush(isPreview, brFill, croppedBitmap), brStroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }

                    croppedBitmap = null;
                }
            }
        }
    }

    #endregion
}
