/*
 * Draws a second paving pattern onto a VisualsCanvas, on a grid whose period is blockW + halfY on
 * both axes. Each cell gets one large square, three small squares in a strip beneath it and two
 * small squares to its right. Three passes each move one reused Rect, add optional chaos jitter,
 * draw with GeoRectangle.RoundRect into a new PqVisual and add that visual to the canvas. Outside
 * preview, every tile gets a frozen ImageBrush cut from map1/map2 by the static _cropBitmap, with
 * a random transform. Random values are consumed in pass order, so reordering the loops changes
 * the result for a given seed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Utilities;
using Eltevo.Models.Visuals;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2;

/// <summary>
/// Тип плитки 11 – брусчатка (2 пустоты в столбце)
/// с группировкой плиток
/// </summary>
public static class GenT2010
{
    /// <summary>
    /// Static and shared by every call. A new instance is assigned only on non-preview calls, and
    /// it is used only inside the !isPreview branches.
    /// </summary>
    private static ICropBitmapT2000? _cropBitmap;

    public static void GenerateT2010(
        Visual thisVis,
        CornerRadius cornerRadius,
        VisualsCanvas drawCanvas,
        bool isPreview,
        double blockW1,
        double blockH1,
        double gapX1,
        double gapY1,
        double rowShift1,
        int    colVal,
        int    rowVal,
        int    chaosOffsetX,
        int    chaosOffsetY,
        bool   lockCorners,
        bool   joinCorners,
        bool   flipHor,
        bool   flipVer,
        bool   rot180,
        bool   rot90Cw,
        bool   rot90Ccw,
        CornType cornerTypeTopLeft,
        CornType cornerTypeTopRight,
        CornType cornerTypeBottomLeft,
        CornType cornerTypeBottomRight,
        int    selectedSourceUseIdx,
        int    patternSeed,
        int    transformSeed,
        int    chaosSeed,
        bool   patternSeedAuto,
        bool   transformSeedAuto,
        bool   chaosSeedAuto,
        SolidColorBrush fillCol,
        SolidColorBrush strokeCol,
        int    strokeValue,
        BitmapImage map1,
        BitmapImage map2
    )
    {
        // Clearing first makes a repeated call replace the previous pattern.
        if (drawCanvas.ContainVisuals())
            drawCanvas.RemoveAllVisuals();

        // Truncation toward zero: 60.9 becomes 60.
        int blockW  = (int)blockW1;
        int blockH  = (int)blockH1;
        int gapSize = (int)gapX1;

        Random padRand        = UtilsRandom.SeedRandom(patternSeed,   patternSeedAuto);
        Random transformRand  = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Both transform generators get the same seed and auto flag, and every textured tile
        // passes both of them to TransformRandom.
        Random transformRand2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // chaosRand is drawn from twice per tile in preview and full mode alike. padRand and the
        // transform generators are used only outside preview.
        Random chaosRand      = UtilsRandom.SeedRandom(chaosSeed,     chaosSeedAuto);

        if (!isPreview) _cropBitmap = new CropBitmapT2000();

        ImageBrush? imageBrush = null;
        Brush  b   = UtilsBrush.FillBrush(fillCol);
        Pen    pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // The side of the large square, one gap smaller than blockW: blockW 60 with gapSize 4
        // gives 56.
        double width_  = blockW - gapSize;

        // Integer division: blockH 40 gives halfY 20, and halfX, the small square side, is 16.
        int halfY = blockH / 2;
        int halfX = halfY - gapSize;

        // Both rects are squares and are mutable structs reused across iterations; only X and Y
        // change.
        var rect       = new Rect(0, 0, width_,  width_);
        var rectVert   = new Rect(0, 0, halfX,   halfX);

        // The period on both axes. In the example, 60 + 20 = 80.
        int rowHeight = blockW + halfY;

        // Основная сетка
        for (int row = 0; row < rowVal; row++)
        {
            int rowY = rowHeight * row;
            for (int col = 0; col < colVal; col++)
            {
                // Large squares sit at multiples of 80 on both axes. Random.Next(n) returns 0..n-1
                // and throws for a negative n, and its value is applied only when the offset is
                // above 1.
                int colX      = rowHeight * col;
                int noiseX    = chaosRand.Next(chaosOffsetX);
                int noiseY    = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    // Random.Next(10, max) throws when max is below 10, so the map bounds must be
                    // at least blockW + 20.
                    int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                    int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = padRand.Next(1, 5);
                    // The column index goes to CropT2010 together with false, which marks the
                    // large squares.
                    CroppedBitmap bmp = _cropBitmap!.CropT2010(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, col, false);
                    bmp.Freeze();
                    imageBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode    = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                            transformRand, transformRand2, false)
                    };
                    imageBrush.Freeze();
                }
                var pqV1 = new PqVisual { Id = Guid.NewGuid(), W = rect.Width, H = rect.Height };
                using DrawingContext dc1 = pqV1.RenderOpen();
                {
                    rect.X = colX;
                    rect.Y = rowY;
                    if (chaosOffsetX > 1) rect.X += noiseX;
                    if (chaosOffsetY > 1) rect.Y += noiseY;
                    GeoRectangle.RoundRect(dc1, rect, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                           lockCorners, joinCorners,
                                           cornerTypeTopLeft, cornerTypeTopRight,
                                           cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqV1);
                }
                imageBrush = null;
            }
        }

        // 3 малые плитки под каждым основным блоком (смещение по X: 0, halfY, 2*halfY)
        for (int k = 0; k < 3; k++)
        {
            // The strip sits blockW below each large square, at Y 60, and the three squares are at
            // X offsets 0, 20 and 40.
            int kOffset = halfY * k;
            for (int row = 0; row < rowVal; row++)
            {
                int rowY = blockW + rowHeight * row;
                for (int col = 0; col < colVal; col++)
                {
                    int colX      = rowHeight * col + kOffset;
                    int noiseX    = chaosRand.Next(chaosOffsetX);
                    int noiseY    = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The small tiles only need map bounds of at least halfY + 20.
                        int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (halfY + 10));
                        int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfY + 10));
                        int mapPick = padRand.Next(1, 5);
                        // Both small-tile passes pass true, with the halfX size from rectVert.
                        CroppedBitmap bmp = _cropBitmap!.CropT2010(map1, map2, rectVert, mapX, mapY, mapPick, selectedSourceUseIdx, col, true);
                        bmp.Freeze();
                        imageBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode    = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, transformRand2, false)
                        };
                        imageBrush.Freeze();
                    }
                    var pqV2 = new PqVisual { Id = Guid.NewGuid(), W = rectVert.Width, H = rectVert.Height };
                    using DrawingContext dc2 = pqV2.RenderOpen();
                    {
                        rectVert.X = colX;
                        rectVert.Y = rowY;
                        if (chaosOffsetX > 1) rectVert.X += noiseX;
                        if (chaosOffsetY > 1) rectVert.Y += noiseY;
                        GeoRectangle.RoundRect(dc2, rectVert, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                               lockCorners, joinCorners,
                                               cornerTypeTopLeft, cornerTypeTopRight,
                                               cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pqV2);
                    }
                    imageBrush = null;
                }
            }
        }

        // 2 малые плитки справа от каждого основного блока (смещение по Y: 0, halfY)
        for (int l = 0; l < 2; l++)
        {
            // The two squares sit at X blockW (60) with Y offsets 0 and 20.
            int lOffset = halfY * l;
            for (int row = 0; row < rowVal; row++)
            {
                // In the example, no tile covers the slots at (60, 40) and (60, 60) of each
                // period, which leaves two empty slots in that column.
                int rowY = rowHeight * row + lOffset;
                for (int col = 0; col < colVal; col++)
                {
                    int colX      = blockW + rowHeight * col;
                    int noiseX    = chaosRand.Next(chaosOffsetX);
                    int noiseY    = chaosRand.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (halfY + 10));
                        int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (halfY + 10));
                        int mapPick = padRand.Next(1, 5);
                        CroppedBitmap bmp = _cropBitmap!.CropT2010(map1, map2, rectVert, mapX, mapY, mapPick, selectedSourceUseIdx, col, true);
                        bmp.Freeze();
                        imageBrush = new ImageBrush
                        {
                            ImageSource = bmp,
                            TileMode    = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                transformRand, transformRand2, false)
                        };
                        imageBrush.Freeze();
                    }
                    var pqV3 = new PqVisual { Id = Guid.NewGuid(), W = rectVert.Width, H = rectVert.Height };
                    using DrawingContext dc3 = pqV3.RenderOpen();
                    {
                        rectVert.X = colX;
                        rectVert.Y = rowY;
                        if (chaosOffsetX > 1) rectVert.X += noiseX;
                        if (chaosOffsetY > 1) rectVert.Y += noiseY;
                        GeoRectangle.RoundRect(dc3, rectVert, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                               lockCorners, joinCorners,
                                               cornerTypeTopLeft, cornerTypeTopRight,
                                               cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(pqV3);
                    }
                    imageBrush = null;
                }
            }
        }
    }
}
