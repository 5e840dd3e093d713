/*
 * Draws a repeating paving pattern onto a VisualsCanvas. Each cell of a rowVal × colVal grid, with
 * a period of blockW + blockH on both axes, gets horizontal tiles, upright tiles and a 2 × 2 group
 * of small squares, laid down in seven separate passes. Each pass sets the position of one of a
 * few shared Rect structs, optionally adds jitter from chaosRand, draws the tile with
 * GeoRectangle.RoundRect into a new PqVisual and adds that visual to the canvas. Outside preview,
 * each tile also gets a frozen ImageBrush cropped from map1/map2 through the static _cropBitmap,
 * with a random RelativeTransform. Every tile takes its random values in a fixed order, so for a
 * given seed the order of passes and loops decides which values each tile receives.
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
/// Тип плитки 10 – брусчатка
/// с группировкой плиток
/// </summary>
public static class GenT2009
{
    /// <summary>
    /// Static, so it is shared by every call. A new instance is assigned only on non-preview calls,
    /// and it is used only inside the !isPreview branches, so a preview call never touches it.
    /// </summary>
    private static ICropBitmapT2000? _cropBitmap;

    /// <summary>
    /// Clears the canvas and then runs seven passes in a fixed order. Random values are consumed
    /// pass by pass, so inserting or reordering a pass changes which texture, transform and jitter
    /// every later tile gets for the same seeds.
    /// </summary>
    public static void GenerateT2009(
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
        // Starting from an empty canvas makes a repeated call replace the pattern instead of
        // stacking a second one on top.
        if (drawCanvas.ContainVisuals())
            drawCanvas.RemoveAllVisuals();

        // The double sizes are truncated toward zero, so 60.9 becomes 60. The whole layout below
        // uses these integers.
        int blockW  = (int)blockW1;
        int blockH  = (int)blockH1;
        int gapSize = (int)gapX1;

        // padRand picks the crop position and mapPick for each textured tile. It is drawn from
        // only when isPreview is false, three times per tile.
        Random padRand       = UtilsRandom.SeedRandom(patternSeed,   patternSeedAuto);
        Random transformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Both transform generators are built from the same seed and auto flag, and every textured
        // tile passes both of them to TransformRandom.
        Random transformRand2= UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // chaosRand is drawn from twice per visual in both preview and full mode. The jitter
        // sequence therefore does not depend on isPreview, only on the order in which tiles are
        // visited.
        Random chaosRand     = UtilsRandom.SeedRandom(chaosSeed,     chaosSeedAuto);

        if (!isPreview) _cropBitmap = new CropBitmapT2000();

        ImageBrush? imageBrush = null;
        Brush  b    = UtilsBrush.FillBrush(fillCol);
        Pen    pen  = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // Each tile is one gap smaller than its slot. Example: blockW 60, blockH 40 and gapSize 4
        // give a 56 × 36 tile.
        double width_  = blockW - gapSize;
        double height_ = blockH - gapSize;

        // Integer division: blockH 40 gives halfY 20 and halfX 16, and an odd blockH 41 also gives
        // halfY 20. halfX is the side of the small centre squares.
        int halfY = blockH / 2;
        int halfX = halfY - gapSize;

        // Rect is a struct. These few values are reused by every pass, which changes only X and Y
        // while the sizes stay fixed. The upright rects swap width and height, so they are 36 × 56
        // in the example.
        var rect          = new Rect(0, 0, width_,   height_);
        var rect2         = new Rect(0, 0, width_,   height_);
        var rectVertLeft  = new Rect(0, 0, height_,  width_);
        var rectVertRight = new Rect(0, 0, height_,  width_);
        var rectCenter    = new Rect(0, 0, halfX,    halfX);

        // rowHeight is the period on both axes, since the column positions use it too. With blockW
        // 60 and blockH 40, rowHeight is 100 and offsetLeftX is 40; later examples use these
        // numbers.
        int rowHeight   = blockW + blockH;
        int offsetLeftX = blockW  - halfY;
        int rowsCount   = rowVal;
        int colsCount   = colVal;

        // Строки полос (левая и правая колонки)
        for (int row = 0; row < rowsCount; row++)
        {
            int rowY      = rowHeight * row;
            // Random.Next(n) returns 0..n-1, returns 0 for n of 0 or 1, and throws for a negative
            // n. The value is drawn even when it is not applied, so the sequence length stays the
            // same.
            int noiseX    = chaosRand.Next(chaosOffsetX);
            int noiseY    = chaosRand.Next(chaosOffsetY);

            if (!isPreview)
            {
                // Random.Next(10, max) throws when max is below 10, so the value MaxMapPixelWidth
                // returns must be at least blockW + 20. For example, 500 with blockW 60 gives mapX
                // in 10..429. The height bound also subtracts blockW.
                int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                // The upper bound is exclusive, so mapPick is 1, 2, 3 or 4.
                int mapPick = padRand.Next(1, 5);
                // rect supplies the fixed width_ × height_ size here; its X and Y for this tile
                // are set only further down. The two false flags are the ones used for every
                // horizontal tile.
                CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, false, false);
                // Freezing makes the bitmap and then the brush read-only before they are handed to
                // the drawing.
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
            // This single visual holds both the left-edge and right-edge tile of the row, while W
            // and H record the size of just one tile. The using declaration closes dc1 at the end
            // of the loop body, which comes after AddVisual.
            var pqV1 = new PqVisual { Id = Guid.NewGuid(), W = rect.Width, H = rect.Height };
            using DrawingContext dc1 = pqV1.RenderOpen();
            {
                // The left tile starts offsetLeftX to the left of the origin. The right tile
                // starts one period per column further right: with 3 columns, X is -40 and 260.
                // When colsCount is 0, both tiles land at -40.
                rect.X  = -offsetLeftX;
                rect.Y  = rowY;
                rect2.X = -offsetLeftX + rowHeight * colsCount;
                rect2.Y = rowY;
                // Both tiles share one pair of noise values, so the edge pair moves together.
                if (chaosOffsetX > 1) { rect.X  += noiseX; rect2.X += noiseX; }
                if (chaosOffsetY > 1) { rect.Y  += noiseY; rect2.Y += noiseY; }
                // ImgBrush receives isPreview, the solid fill and the texture brush, which is
                // still null in preview.
                GeoRectangle.RoundRect(dc1, rect,  UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                       lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight,
                                       cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc1, rect2, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                       lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight,
                                       cornerTypeBottomLeft, cornerTypeBottomRight);
                drawCanvas.AddVisual(pqV1);
            }
            // Cleared after each tile; every non-preview iteration builds its own brush.
            imageBrush = null;
        }

        // Горизонтальные полосы между колонками
        for (int row = 0; row < rowsCount; row++)
        {
            int rowY = rowHeight * row;
            // There are colsCount - 1 tiles per row, one between each pair of neighbouring
            // columns, so 0 or 1 columns draw none here.
            for (int col = 0; col < colsCount - 1; col++)
            {
                // In the example, col 0 is at X 40 and col 1 at X 140, both at Y rowHeight * row.
                int colX       = offsetLeftX + rowHeight * col;
                int noiseX     = chaosRand.Next(chaosOffsetX);
                int noiseY     = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                    int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = padRand.Next(1, 5);
                    CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, false, false);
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
                var pqV2 = new PqVisual { Id = Guid.NewGuid(), W = rect.Width, H = rect.Height };
                using DrawingContext dc2 = pqV2.RenderOpen();
                {
                    rect.X = colX;
                    rect.Y = rowY;
                    if (chaosOffsetX > 1) rect.X += noiseX;
                    if (chaosOffsetY > 1) rect.Y += noiseY;
                    GeoRectangle.RoundRect(dc2, rect, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                           lockCorners, joinCorners,
                                           cornerTypeTopLeft, cornerTypeTopRight,
                                           cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqV2);
                }
                imageBrush = null;
            }
        }

        // Горизонтальные полосы со смещением по вертикали
        for (int row = 0; row < rowsCount; row++)
        {
            // This row sits offsetLeftX below the row line: Y is 40 for row 0 and 140 for row 1,
            // with one tile per column at X 0, 100 and so on.
            int rowY = offsetLeftX + rowHeight * row;

            for (int col = 0; col < colsCount; col++)
            {
                int colX      = rowHeight * col;
                int noiseX    = chaosRand.Next(chaosOffsetX);
                int noiseY    = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                    int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = padRand.Next(1, 5);
                    CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, false, false);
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
                var pqV3 = new PqVisual { Id = Guid.NewGuid(), W = rect.Width, H = rect.Height };
                using DrawingContext dc3 = pqV3.RenderOpen();
                {
                    rect.X  = colX;
                    rect.Y  = rowY;
                    if (chaosOffsetX > 1) rect.X += noiseX;
                    if (chaosOffsetY > 1) rect.Y += noiseY;
                    GeoRectangle.RoundRect(dc3, rect,  UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                           lockCorners, joinCorners,
                                           cornerTypeTopLeft, cornerTypeTopRight,
                                           cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqV3);
                }
                imageBrush = null;
            }
        }

        // Вертикальные полосы по верхнему и нижнему краю
        for (int col = 0; col < colsCount; col++)
        {
            // The upright tiles are centred on the period boundary at halfY: X is 20 for col 0 and
            // 120 for col 1.
            int colX      = halfY + rowHeight * col;
            int noiseX    = chaosRand.Next(chaosOffsetX);
            int noiseY    = chaosRand.Next(chaosOffsetY);

            if (!isPreview)
            {
                int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                int mapPick = padRand.Next(1, 5);
                // Every upright pass passes true as the flag to both CropT2009 and
                // TransformRandom. The crop still takes its size from the horizontal rect.
                CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, true, false);
                bmp.Freeze();
                imageBrush = new ImageBrush
                {
                    ImageSource = bmp,
                    TileMode    = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(
                        flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                        transformRand, transformRand2, true)
                };
                imageBrush.Freeze();
            }
            // One visual holds the top and bottom edge tiles of this column. W and H come from the
            // upright size, height_ × width_.
            var pqV4 = new PqVisual { Id = Guid.NewGuid(), W = rectVertLeft.Width, H = rectVertLeft.Height };
            using DrawingContext dc4 = pqV4.RenderOpen();
            {
                rectVertLeft.X  = colX;
                // The top tile starts halfY above the origin and the bottom tile one period per
                // row lower. With 2 rows, Y is -20 and 180. With rowsCount 0 this pass still runs,
                // and both tiles sit at -20.
                rectVertLeft.Y  = -halfY;
                rectVertRight.X = colX;
                rectVertRight.Y = -halfY + rowHeight * rowsCount;
                if (chaosOffsetX > 1) { rectVertLeft.X  += noiseX; rectVertRight.X += noiseX; }
                if (chaosOffsetY > 1) { rectVertLeft.Y  += noiseY; rectVertRight.Y += noiseY; }
                GeoRectangle.RoundRect(dc4, rectVertLeft,  UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                       lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight,
                                       cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc4, rectVertRight, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                       lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight,
                                       cornerTypeBottomLeft, cornerTypeBottomRight);
                drawCanvas.AddVisual(pqV4);
            }
            imageBrush = null;
        }

        // Вертикальные полосы между строками
        for (int row = 1; row < rowsCount; row++)
        {
            int rowY  = rowHeight * row - halfY;

            // One upright tile per column on each inner row line, at X 20, 120 and so on.
            for (int col = 0; col < colsCount; col++)
            {
                int colX      = halfY + rowHeight * col;
                int noiseX    = chaosRand.Next(chaosOffsetX);
                int noiseY    = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                    int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = padRand.Next(1, 5);
                    CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, true, false);
                    bmp.Freeze();
                    imageBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode    = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                            transformRand, transformRand2, true)
                    };
                    imageBrush.Freeze();
                }
                // Only rectVertLeft is moved in this pass and the next; rectVertRight keeps the
                // bottom-edge position from the edge pass.
                var pqV5 = new PqVisual { Id = Guid.NewGuid(), W = rectVertLeft.Width, H = rectVertLeft.Height };
                using DrawingContext dc5 = pqV5.RenderOpen();
                {
                    rectVertLeft.X  = colX;
                    rectVertLeft.Y  = rowY;
                    if (chaosOffsetX > 1) rectVertLeft.X += noiseX;
                    if (chaosOffsetY > 1) rectVertLeft.Y += noiseY;
                    GeoRectangle.RoundRect(dc5, rectVertLeft,  UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                           lockCorners, joinCorners,
                                           cornerTypeTopLeft, cornerTypeTopRight,
                                           cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqV5);
                }
                imageBrush = null;
            }
        }

        // Вертикальные полосы справа от центральных блоков
        for (int row = 0; row < rowsCount; row++)
        {
            // Each tile starts at blockH down and blockW across within its period, which is (60,
            // 40) for row 0 and col 0.
            int rowY = blockH + rowHeight * row;

            for (int col = 0; col < colsCount; col++)
            {
                int colX      = blockW + rowHeight * col;
                int noiseX    = chaosRand.Next(chaosOffsetX);
                int noiseY    = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockW + 10));
                    int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = padRand.Next(1, 5);
                    CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rect, mapX, mapY, mapPick, selectedSourceUseIdx, true, false);
                    bmp.Freeze();
                    imageBrush = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode    = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                            transformRand, transformRand2, true)
                    };
                    imageBrush.Freeze();
                }
                var pqV6 = new PqVisual { Id = Guid.NewGuid(), W = rectVertLeft.Width, H = rectVertLeft.Height };
                using DrawingContext dc6 = pqV6.RenderOpen();
                {
                    rectVertLeft.X  = colX;
                    rectVertLeft.Y  = rowY;
                    if (chaosOffsetX > 1) rectVertLeft.X += noiseX;
                    if (chaosOffsetY > 1) rectVertLeft.Y += noiseY;
                    GeoRectangle.RoundRect(dc6, rectVertLeft,  UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                           lockCorners, joinCorners,
                                           cornerTypeTopLeft, cornerTypeTopRight,
                                           cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(pqV6);
                }
                imageBrush = null;
            }
        }

        // Центральные квадратные плитки (2 × 2 в каждом блоке)
        for (int i = 0; i < 2; i++)
        {
            int iOffset = offsetLeftX * i;
            for (int j = 0; j < 2; j++)
            {
                int jOffset = offsetLeftX * j;
                for (int row = 0; row < rowsCount; row++)
                {
                    // Example: i = 1, j = 0, row 0, col 0 places the square at (40, 40); i = 0, j
                    // = 1 places it at (0, 80).
                    int rowY = blockH + rowHeight * row + jOffset;
                    for (int col = 0; col < colsCount; col++)
                    {
                        int colX      = rowHeight * col + iOffset;
                        int noiseX    = chaosRand.Next(chaosOffsetX);
                        int noiseY    = chaosRand.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Here the map bounds subtract blockH rather than blockW, so the map
                            // size must be at least blockH + 20.
                            int mapX = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)  - (blockH + 10));
                            int mapY = padRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                            int mapPick = padRand.Next(1, 5);
                            // The crop takes the halfX square size from rectCenter, and this is
                            // the only pass that passes false, true.
                            CroppedBitmap bmp = _cropBitmap!.CropT2009(map1, map2, rectCenter, mapX, mapY, mapPick, selectedSourceUseIdx, false, true);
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
                        var pqV7 = new PqVisual { Id = Guid.NewGuid(), W = rectCenter.Width, H = rectCenter.Height };
                        using DrawingContext dc7 = pqV7.RenderOpen();
                        {
                            rectCenter.X = colX;
                            rectCenter.Y = rowY;
                            if (chaosOffsetX > 1) rectCenter.X += noiseX;
                            if (chaosOffsetY > 1) rectCenter.Y += noiseY;
                            GeoRectangle.RoundRect(dc7, rectCenter, UtilsBrush.ImgBrush(isPreview, b, imageBrush), pen, isPreview, cornerRadius,
                                                   lockCorners, joinCorners,
                                                   cornerTypeTopLeft, cornerTypeTopRight,
                                                   cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(pqV7);
                        }
                        imageBrush = null;
                    }
                }
            }
        }
    }
}
