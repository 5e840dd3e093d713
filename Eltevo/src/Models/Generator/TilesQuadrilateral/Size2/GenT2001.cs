namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2;

// ============================================================================
// GenT2001 — Tile Quadrilateral Size 2 Generator
//
// Quadrilateral tile, Size 2 (2000 series).
// Three tile groups are drawn, each from random crops of the two source maps
// (_cropBitmap.CropT2001):
// - square tiles (innerW × innerW) in every row and column
// - one pair of rectangular tiles per column, in the first and last row
// - rectangular tiles (innerH × innerW) between the squares from row 1 on,
//   shifted vertically by the row-shift percentage
// ============================================================================

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

/// <summary>
/// GenT2001 provides the static method <c>GenerateT2001</c> which draws the
/// quadrilateral T2001 tiling pattern from two source bitmaps
/// with per-tile corner-type control.
/// </summary>
internal static class GenT2001
{
    /// <summary>Crop utility instance — created on the first non-preview run.</summary>
    private static ICropBitmapT2000? _cropBitmap;


    /// <summary>
    /// Draws the T2001 pattern onto <paramref name="drawCanvas"/>.
    /// </summary>
    /// <param name="thisVis">The parent visual used for pen thickness scaling.</param>
    /// <param name="cornerRadius">Base corner radius applied per corner.</param>
    /// <param name="drawCanvas">Target canvas that receives the bitmap visuals.</param>
    /// <param name="isPreview">
    /// <c>true</c> = flat coloured rectangles; <c>false</c> = bitmap tiles.
    /// </param>
    /// <param name="blockW1">Block width in pixels.</param>
    /// <param name="blockH1">Block height in pixels.</param>
    /// <param name="gapX1">Gap in pixels, applied in both directions.</param>
    /// <param name="gapY1">Vertical gap in pixels (not used).</param>
    /// <param name="rowShift1">Row-shift percentage of the block width, applied vertically to the rectangular tiles.</param>
    /// <param name="colVal">Number of columns.</param>
    /// <param name="rowVal">Number of rows.</param>
    /// <param name="chaosOffsetX">Maximum per-tile random X jitter in pixels.</param>
    /// <param name="chaosOffsetY">Maximum per-tile random Y jitter in pixels.</param>
    /// <param name="lockCorners">When <c>true</c> all four corners use the same type.</param>
    /// <param name="joinCorners">Passed through to GeoRectangle.RoundRect.</param>
    /// <param name="flipHor">Apply horizontal flip transform.</param>
    /// <param name="flipVer">Apply vertical flip transform.</param>
    /// <param name="rot180">Apply 180 degree rotation.</param>
    /// <param name="rot90Cw">Apply 90 degree clockwise rotation.</param>
    /// <param name="rot90Ccw">Apply 90 degree counter-clockwise rotation.</param>
    /// <param name="cornerTypeTopLeft">Corner geometry for top-left corner.</param>
    /// <param name="cornerTypeTopRight">Corner geometry for top-right corner.</param>
    /// <param name="cornerTypeBottomLeft">Corner geometry for bottom-left corner.</param>
    /// <param name="cornerTypeBottomRight">Corner geometry for bottom-right corner.</param>
    /// <param name="selectedSourceUseIdx">Crop offset index for visual differentiation.</param>
    /// <param name="patternSeed">Seed for crop position randomisation.</param>
    /// <param name="transformSeed">Seed for transform randomisation.</param>
    /// <param name="chaosSeed">Seed for chaos offset randomisation.</param>
    /// <param name="patternSeedAuto">When <c>true</c> patternSeed is recalculated.</param>
    /// <param name="transformSeedAuto">When <c>true</c> transformSeed is recalculated.</param>
    /// <param name="chaosSeedAuto">When <c>true</c> chaosSeed is recalculated.</param>
    /// <param name="fillCol">Fill brush colour.</param>
    /// <param name="strokeCol">Stroke pen colour.</param>
    /// <param name="strokeValue">Stroke pen thickness in pixels.</param>
    /// <param name="map1">First source bitmap.</param>
    /// <param name="map2">Second source bitmap.</param>
    public static void GenerateT2001(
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
        BitmapImage map1,
        BitmapImage map2)
    {
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }


        int blockW = (int)blockW1;
        int blockH = (int)blockH1;
        int gapX = (int)gapX1;


        Random pat = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        Random trans1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random trans2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random chaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);


        if (!isPreview)
        {
            _cropBitmap = new CropBitmapT2000();
        }


        ImageBrush? bgImageBrush = null;

        Brush fillBrush = UtilsBrush.FillBrush(fillCol);
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);


        double innerW = blockW - gapX;
        double innerH = blockH - gapX;
        Rect a1RecHor = new(0, 0, innerW, innerW);
        Rect a2RecHor = new(0, 0, innerH, innerW);
        Rect a3RecVer = new(0, 0, innerH, innerW);
        Rect a4RecHor = new(0, 0, innerW, innerH);

        // The row shift is a percentage of the block width, cut to whole pixels. Example: 25 % of
        // 200 gives 50 px.
        int rowShiftPx = (int)(rowShift1 / 100 * blockW);
        // This is the column repeat: one square plus one rectangle across. Example: blockW 200 and
        // blockH 100 give 300.
        int dY = blockW + blockH;


        // Square tiles in every row and column
        for (int i = 0; i < rowVal; i++)
        {
            // Rows repeat every block width, the height of a square plus its gap.
            int bH = blockW * i;

            for (int j = 0; j < colVal; j++)
            {
                // Columns step by dY, leaving a blockH-wide lane after each square for the
                // rectangles.
                int bW = dY * j;

                int dW = chaos.Next(chaosOffsetX);
                int dH = chaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = pat.Next(1, 5);

                    // The column index goes to the crop call, and the last argument is false for
                    // squares and true for the rectangles.
                    CroppedBitmap? strip = _cropBitmap!.CropT2001(map1, map2, a1RecHor, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, j, false);
                    strip.Freeze();

                    bgImageBrush = new ImageBrush()
                    {
                        ImageSource = strip,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, trans1, trans2, false)
                    };
                    bgImageBrush.Freeze();
                }

                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = a1RecHor.Width,
                    H = a1RecHor.Height,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    a1RecHor.X = bW;
                    a1RecHor.Y = bH;
                    if (chaosOffsetX > 1) a1RecHor.X += dW;
                    if (chaosOffsetY > 1) a1RecHor.Y += dH;

                    GeoRectangle.RoundRect(dc,
                        a1RecHor,
                        UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                        strokePen,
                        isPreview,
                        cornerRadius,
                        lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight,
                        cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                bgImageBrush = null;
            }
        }

        // Rectangular tiles in the first and last row of each column
        for (int i = 0; i < colVal; i++)
        {
            // The rectangles sit in the lane right of each column's squares, starting at blockW.
            int bW = blockW + dY * i;

            // One jitter pair is drawn per column and shared by the top and bottom tile, so both
            // move together.
            int dW = chaos.Next(chaosOffsetX);
            int dH = chaos.Next(chaosOffsetY);

            if (!isPreview)
            {
                int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                int mapPick = pat.Next(1, 5);

                // One crop and one brush are used for both the top and bottom tile of this column.
                CroppedBitmap? strip = _cropBitmap!.CropT2001(map1, map2, a4RecHor, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, i, true);
                strip.Freeze();

                bgImageBrush = new ImageBrush()
                {
                    ImageSource = strip,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, trans1, trans2, true)
                };
                bgImageBrush.Freeze();
            }

            // Both rectangles go into one visual, so W and H describe a single tile, not the pair.
            PqVisual visual = new()
            {
                Id = Guid.NewGuid(),
                W = a2RecHor.Width,
                H = a2RecHor.Height,
            };

            using (DrawingContext dc = visual.RenderOpen())
            {
                a2RecHor.X = bW;
                // The first tile is lifted by the row shift. With a positive shift it starts above
                // y 0 and is partly cut off at the top.
                a2RecHor.Y = -rowShiftPx;              // first row
                a3RecVer.X = bW;
                // The last tile sits one row below the grid, also lifted by the shift. Example:
                // blockW 200, 3 rows, shift 50 gives y 550.
                a3RecVer.Y = blockW * rowVal - rowShiftPx; // last row
                if (chaosOffsetX > 1)
                {
                    a2RecHor.X += dW;
                    a3RecVer.X += dW;
                }

                if (chaosOffsetY > 1)
                {
                    a2RecHor.Y += dH;
                    a3RecVer.Y += dH;
                }

                GeoRectangle.RoundRect(dc,
                    a2RecHor,
                    UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                    strokePen,
                    isPreview,
                    cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight,
                    cornerTypeBottomLeft, cornerTypeBottomRight);

                GeoRectangle.RoundRect(dc,
                    a3RecVer,
                    UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                    strokePen,
                    isPreview,
                    cornerRadius,
                    lockCorners, joinCorners,
                    cornerTypeTopLeft, cornerTypeTopRight,
                    cornerTypeBottomLeft, cornerTypeBottomRight);

                drawCanvas.AddVisual(visual);
            }

            bgImageBrush = null;
        }

        // Rectangular tiles between the squares, from the second row on
        for (int i = 1; i < rowVal; i++)
        {
            // Same row step as the squares, so each rectangle lines up with a square row, less the
            // shift.
            int bH = blockW * i;

            for (int j = 0; j < colVal; j++)
            {
                int bW = blockW + dY * j;

                int dW = chaos.Next(chaosOffsetX);
                int dH = chaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = pat.Next(1, 5);

                    // The crop size comes from a4RecHor (innerW × innerH), while the drawn rect is
                    // innerH × innerW. The true flag is passed to the transform for these tiles.
                    CroppedBitmap? strip = _cropBitmap!.CropT2001(map1, map2, a4RecHor, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, j, true);
                    strip.Freeze();

                    bgImageBrush = new ImageBrush()
                    {
                        ImageSource = strip,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, trans1, trans2, true)
                    };
                    bgImageBrush.Freeze();
                }

                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = a2RecHor.Width,
                    H = a2RecHor.Height,
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    a2RecHor.X = bW;
                    a2RecHor.Y = bH - rowShiftPx;
                    if (chaosOffsetX > 1) a2RecHor.X += dW;
                    if (chaosOffsetY > 1) a2RecHor.Y += dH;

                    GeoRectangle.RoundRect(dc,
                        a2RecHor,
                        UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                        strokePen,
                        isPreview,
                        cornerRadius,
                        lockCorners, joinCorners,
                        cornerTypeTopLeft, cornerTypeTopRight,
                        cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                bgImageBrush = null;
            }
        }
    }
}
