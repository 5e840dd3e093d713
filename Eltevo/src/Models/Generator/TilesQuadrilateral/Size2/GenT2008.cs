/*
 * Builds a tiled pattern on a VisualsCanvas in five placement passes that share one set of sizes,
 * seeded random sources and reused rectangles. Squares sit on a grid whose pitch is twice blockW.
 * A second lattice of squares sits half a pitch lower and is shifted left by rowShift; for each of
 * its rows, the leftmost square and one extra square past the right end are drawn as a single
 * visual. The last two passes fill the gap beside every square with a pair of narrow rectangles.
 * Outside preview, each shape gets an image brush cropped at a random spot of the source maps and
 * randomly transformed. The passes draw from the random sources in a fixed order.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2;

/// <summary>
/// Holds no state except the shared cropper field; all drawing happens in GenerateT2008.
/// </summary>
public static class GenT2008
{
    /// <summary>
    /// Shared by every call. A non-preview call replaces it before its first crop, and preview
    /// calls never use it.
    /// </summary>
    private static ICropBitmapT2000 _cropBitmap;

    /// <summary>
    /// For colVal of at least 1, the method adds 6·colVal·rowVal visuals: passes one, two and three
    /// together give 2·colVal·rowVal, and each of the last two passes gives 2·colVal·rowVal. With
    /// colVal 3 and rowVal 2 that is 36 visuals.
    /// </summary>
    public static void GenerateT2008(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, 
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, int colVal, int rowVal, 
        int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, 
        bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, 
        CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, 
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, 
        int strokeValue, BitmapImage map1, BitmapImage map2)
    {
        // Clearing first makes a redraw replace the earlier pattern instead of stacking on top of
        // it.
        if (drawCanvas.ContainVisuals()) drawCanvas.RemoveAllVisuals();

        // Casting truncates toward zero, so a width of 40.7 becomes 40 pixels.
        var blockW = (int)blockW1;
        var blockH = (int)blockH1;
        var gapX = (int)gapX1;
        var patternRng = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var transformRng = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Built from the same seed arguments as transformRng; both sources are passed to every
        // TransformRandom call.
        var transformRng2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var chaosRng = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // A fresh cropper is made only for full renders, because crops happen only when isPreview
        // is false.
        if (!isPreview) _cropBitmap = new CropBitmapT2000();
        ImageBrush imgBrush = null;
        var fillBrush = UtilsBrush.FillBrush(fillCol);
        // One pen is built here and used for the stroke of every shape.
        var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // The gap is subtracted from both block sizes. For example, blockW 40 and gapX 4 give
        // squares 36 pixels wide; with blockH 20 the narrow fillers are 16 by 36.
        var hBlockW = blockW - gapX;
        var hBlockH = blockH - gapX;
        // Rect is a struct, and these four values are changed in place. Only X and Y are
        // reassigned later, so the sizes set here hold for every tile.
        var rectNormal = new Rect(0, 0, hBlockW, hBlockW);
        var rectRight = new Rect(0, 0, hBlockW, hBlockW);
        // The fillers are hBlockH wide and hBlockW tall, so they stand upright.
        var rectBottom = new Rect(0, 0, hBlockH, hBlockW);
        // Used only as the crop size of the fillers; its width and height are the reverse of
        // rectBottom's.
        var rectBottomHalf = new Rect(0, 0, hBlockW, hBlockH);

        // Step between neighbouring tiles of one lattice: one block plus one block-sized gap.
        var hBlockW2 = blockW * 2;
        // Percentage of blockW, truncated. For example, 25 percent of 40 gives 10 pixels.
        var rowShift = (int)((rowShift1 / 100.0) * blockW);

        // Pass one draws the main square lattice with its top-left corner at the origin.
        for (var row = 0; row < rowVal; row++)
        {
            var yPos = hBlockW2 * row;
            for (var col = 0; col < colVal; col++)
            {
                var xPos = hBlockW2 * col;
                // Both offsets are drawn for every tile even when the guards below skip them, so
                // the chaos source advances the same way per tile.
                var xOffset = chaosRng.Next(chaosOffsetX);
                var yOffset = chaosRng.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixW = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                    var pixH = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                    // Keeps the crop origin at least 10 pixels inside the map. With a width of 500
                    // and blockW 40 the upper bound is 450, so a 40-wide crop started there ends
                    // 10 pixels short of the edge.
                    var randX = patternRng.Next(10, pixW - (blockW + 10));
                    var randY = patternRng.Next(10, pixH - (blockW + 10));
                    var randomSwap = patternRng.Next(1, 5);
                    // rectNormal still holds the position of the previous tile at this point (zero
                    // for the first tile); only its size is set for this tile.
                    var croppedMap = _cropBitmap.CropT2008(map1, map2, rectNormal, randX, randY, randomSwap, selectedSourceUseIdx, true);
                    // A frozen WPF Freezable is immutable, so the bitmap and brush can be shared
                    // freely and need no change tracking.
                    croppedMap.Freeze();
                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedMap, TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRng, transformRng2, false)
                    };
                    imgBrush.Freeze();
                }

                // The visual records the size of a single shape, taken before the rectangle is
                // positioned.
                var pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rectNormal.Width, H = rectNormal.Height }; // ### DrawingContext Render ###
                using (var drawingContext = pqVisual.RenderOpen())
                {
                    rectNormal.X = xPos;   rectNormal.Y = yPos;
                    // Offsets of 0 or 1 are ignored.
                    if (chaosOffsetX > 1) rectNormal.X += xOffset;
                    if (chaosOffsetY > 1) rectNormal.Y += yOffset;

                    // UtilsBrush.ImgBrush receives isPreview along with both brushes. In preview,
                    // imgBrush is still null here.
                    GeoRectangle.RoundRect(drawingContext, rectNormal, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                        strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqVisual);
                }
                // Cleared so that a brush cannot carry over from one tile to the next.
                imgBrush = null;
            }
        }

        // Pass two draws the lower lattice, half a pitch down. It starts at column 1 because pass
        // three draws column 0.
        for (var row = 0; row < rowVal; row++)
        {
            var yPos = blockW + (hBlockW2 * row);
            for (var col = 1; col < colVal; col++)
            {
                var xPos = hBlockW2 * col;
                var xOffset = chaosRng.Next(chaosOffsetX);
                var yOffset = chaosRng.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixW = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                    var pixH = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                    var randX = patternRng.Next(10, pixW - (blockW + 10));
                    var randY = patternRng.Next(10, pixH - (blockW + 10));
                    var randomSwap = patternRng.Next(1, 5);
                    var croppedMap = _cropBitmap.CropT2008(map1, map2, rectNormal, randX, randY, randomSwap, selectedSourceUseIdx, true);
                    croppedMap.Freeze();
                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedMap, TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRng, transformRng2, false)
                    };
                    imgBrush.Freeze();
                }

                var pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rectNormal.Width, H = rectNormal.Height }; // ### DrawingContext Render ###
                using (var drawingContext = pqVisual.RenderOpen())
                {
                    // The whole lower lattice moves left by rowShift.
                    rectNormal.X = xPos - rowShift; rectNormal.Y = yPos;
                    if (chaosOffsetX > 1) rectNormal.X += xOffset;
                    if (chaosOffsetY > 1) rectNormal.Y += yOffset;

                    GeoRectangle.RoundRect(drawingContext, rectNormal, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                        strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqVisual);
                }
                imgBrush = null;
            }
        }

        // Pass three draws one visual per row that holds two squares, the left-edge square and one
        // past the right end. Both squares share the same brush and the same chaos offset.
        for (var row = 0; row < rowVal; row++)
        {
            var yPos = blockW + (hBlockW2 * row);
            var xOffset = chaosRng.Next(chaosOffsetX);
            var yOffset = chaosRng.Next(chaosOffsetY);
            if (!isPreview)
            {
                var pixW = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                var pixH = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                var randX = patternRng.Next(10, pixW - (blockW + 10));
                var randY = patternRng.Next(10, pixH - (blockW + 10));
                var randomSwap = patternRng.Next(1, 5);
                // Here rectNormal holds the position of the last square drawn in pass two.
                var croppedMap = _cropBitmap.CropT2008(map1, map2, rectNormal, randX, randY, randomSwap, selectedSourceUseIdx, true);
                croppedMap.Freeze();
                imgBrush = new ImageBrush
                {
                    ImageSource = croppedMap, TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRng, transformRng2, false)
                };
                imgBrush.Freeze();
            }

            // Sized to one square, although two are drawn into it.
            var pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rectNormal.Width, H = rectNormal.Height }; // ### DrawingContext Render ###
            using (var drawingContext = pqVisual.RenderOpen())
            {
                rectNormal.X = -rowShift; rectNormal.Y = yPos;
                // One pitch past the last pass-two column. With colVal 3, blockW 40 and rowShift
                // 10 this is x 230, while the last pass-two square sits at 150.
                rectRight.X = -rowShift+(hBlockW2*colVal) ; rectRight.Y = yPos;
                if (chaosOffsetX > 1) rectNormal.X += xOffset;  if (chaosOffsetX > 1) rectRight.X += xOffset;
                if (chaosOffsetY > 1) rectNormal.Y += yOffset;  if (chaosOffsetY > 1) rectRight.Y += yOffset;

                GeoRectangle.RoundRect(drawingContext, rectNormal, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                    strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(drawingContext, rectRight, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                    strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                drawCanvas.AddVisual(pqVisual);
            }
            imgBrush = null;
        }

        // Passes four and five fill the gap to the right of each square with two fillers, placed
        // side by side at offsets of 0 and blockH.
        for (var dist = 0; dist < 2; dist++)
        {
            var transY = blockH * dist;
            for (var row = 0; row < rowVal; row++)
            {
                var yPos = hBlockW2 * row;
                for (var col = 0; col < colVal; col++)
                {
                    // With blockW 40 and blockH 20, column 0 gives x 40 and x 60. These fill the
                    // 40-pixel gap between the squares at 0 and 80.
                    var xPos = blockW + (hBlockW2  * col) + transY;
                    var xOffset = chaosRng.Next(chaosOffsetX);
                    var yOffset = chaosRng.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        var pixW = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        var pixH = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        var randX = patternRng.Next(10, pixW - (blockW + 10));
                        var randY = patternRng.Next(10, pixH - (blockW + 10));
                        var randomSwap = patternRng.Next(1, 5);
                        // The cropped region uses the reversed size and a false flag, and
                        // TransformRandom below receives true; the square passes use the opposite
                        // flags.
                        var croppedMap = _cropBitmap.CropT2008(map1, map2, rectBottomHalf, randX, randY, randomSwap, selectedSourceUseIdx, false);
                        croppedMap.Freeze();
                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedMap, TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRng, transformRng2, true)
                        };
                        imgBrush.Freeze();
                    }

                    // Sized to one filler.
                    var pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rectBottom.Width, H = rectBottom.Height }; // ### DrawingContext Render ###
                    using (var drawingContext = pqVisual.RenderOpen())
                    {
                        rectBottom.X = xPos; rectBottom.Y = yPos;
                        if (chaosOffsetX > 1) rectBottom.X += xOffset;
                        if (chaosOffsetY > 1) rectBottom.Y += yOffset;

                        GeoRectangle.RoundRect(drawingContext, rectBottom, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                            strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pqVisual);
                    }
                    imgBrush = null;
                }
            }
        }

        // Same as pass four, but on the lower lattice, so the fillers move down by blockW and left
        // by rowShift.
        for (var dist = 0; dist < 2; dist++)
        {
            var transY = blockH * dist;
            for (var row = 0; row < rowVal; row++)
            {
                var yPos = blockW + (hBlockW2 * row);
                for (var col = 0; col < colVal; col++)
                {
                    var xPos = blockW + (hBlockW2 * col) + transY;
                    var xOffset = chaosRng.Next(chaosOffsetX);
                    var yOffset = chaosRng.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        var pixW = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        var pixH = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        var randX = patternRng.Next(10, pixW - (blockW + 10));
                        var randY = patternRng.Next(10, pixH - (blockW + 10));
                        var randomSwap = patternRng.Next(1, 5);
                        var croppedMap = _cropBitmap.CropT2008(map1, map2, rectBottomHalf, randX, randY, randomSwap, selectedSourceUseIdx, false);
                        croppedMap.Freeze();
                        imgBrush = new ImageBrush
                        {
                            ImageSource = croppedMap, TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRng, transformRng2, true)
                        };
                        imgBrush.Freeze();
                    }

                    var pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rectBottom.Width, H = rectBottom.Height }; // ### DrawingContext Render ###
                    using (var drawingContext = pqVisual.RenderOpen())
                    {
                        // The rowShift shift keeps these fillers aligned with the shifted squares
                        // from passes two and three.
                        rectBottom.X = xPos - rowShift; rectBottom.Y = yPos;
                        if (chaosOffsetX > 1) rectBottom.X += xOffset;
                        if (chaosOffsetY > 1) rectBottom.Y += yOffset;

                        GeoRectangle.RoundRect(drawingContext, rectBottom, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                            strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pqVisual);
                    }
                    imgBrush = null;
                }
            }
        }
    }
}
