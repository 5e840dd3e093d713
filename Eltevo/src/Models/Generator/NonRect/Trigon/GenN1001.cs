/*
 * Fills a canvas with a staggered grid of equilateral triangles, each placed as its own PqVisual.
 * The single method clears the canvas, derives an even board side and the triangle height from
 * boardW, then runs six passes over the rows. The first three draw rects C and D with final
 * argument 1 and VisualPosId 1; the last three draw rects A and B with argument 0 and VisualPosId
 * 0; the first pass of each group draws a pair of triangles at the left and right edges of every
 * row. Outside preview each visual gets its own frozen ImageBrush cropped from the maps through
 * _cropBitmap. Four seeded Random instances are drawn from in pass order, so the pass order and
 * the number of draws per tile fix which crop, rotation and offset each triangle receives.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;
using LibGeometry;
using LibGeometry.Trigon;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.NonRect.Trigon;

public static class GenN1001
{
    /// <summary>
    /// Shared across calls. A new instance is created at the start of every non-preview call;
    /// preview calls neither replace it nor use it, because every crop below sits inside a
    /// !isPreview block.
    /// </summary>
    private static ITransBitmapN1000 _cropBitmap;

    /// <summary>
    /// blockW1, blockH1 and gapX1 are truncated to int. blockW and blockH set the column and row
    /// pitch, while boardW alone sets the triangle size, so the two are independent. rowShift1 is
    /// read as a percentage. chaosOffsetX and chaosOffsetY must not be negative, because
    /// Random.Next throws on a negative bound.
    /// </summary>
    public static void GenerateN1001(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double rowShift1,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft,
        int selectedSourceUseIdx,
        int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
        BitmapImage map1, BitmapImage map2,
        int boardW)
    {
        // Removes earlier output so a repeated call replaces the pattern instead of stacking on
        // top of it.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // Truncation, not rounding: 40.9 becomes 40.
        var blockW = (int)blockW1;
        var blockH = (int)blockH1;
        var gapX = (int)gapX1;

        // patternRand picks crop positions and rotation, transformRand and flipRand go to the
        // cropper, and chaosRand gives per-tile jitter. flipRand is built from the same seed
        // arguments as transformRand.
        var patternRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        var transformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var flipRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var chaosRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // The cropper must exist before the first crop in pass 1, and it is only called inside the
        // !isPreview blocks below.
        if (!isPreview)
        {
            _cropBitmap = new TransBitmapN1000();
        }

        // Reassigned for each visual outside preview; in preview it stays null when handed to
        // UtilsBrush.ImgBrush along with the colour brush.
        ImageBrush brushImgBmp = null;
        Brush brushColor = UtilsBrush.FillBrush(fillCol);
        var pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        var boardSize = boardW;
        // Forces an even side. Math.Round sends midpoints to the even integer, so boardW 101 gives
        // half 50 (50.5 → 50) and side 100, while 103 gives half 52 and side 104.
        var boardSizeHalf = (int)Math.Round(boardSize / 2.0);
        var boardSizeEven = boardSizeHalf * 2;
        // Equilateral height, √3/2 of the side: side 100 gives 86.6, stored as 87.
        var boardSizeTri = (int)Math.Round(Math.Sqrt(3) / 2 * boardSizeEven);

        // Size of each crop taken from the maps; the crop position comes from pixMapX and pixMapY,
        // not from this rect.
        var squareRect = new Rect(0, 0, boardSizeEven, boardSizeEven);
        // Rect is a struct, and these four act as mutable cursors. Every tile overwrites X and Y
        // before drawing, so no position carries over between tiles. All four share the size
        // boardSizeEven × boardSizeTri.
        var trigonRectA = new Rect(0, 0, boardSizeEven, boardSizeTri);
        var trigonRectB = new Rect(0, 0, boardSizeEven, boardSizeTri);
        var trigonRectC = new Rect(0, 0, boardSizeEven, boardSizeTri);
        var trigonRectD = new Rect(0, 0, boardSizeEven, boardSizeTri);

        // One side plus one gap. Rect C triangles sit this far left of their column start.
        var displacementH = boardSizeEven + gapX;
        // Horizontal offset for odd rows, truncated to int: rowShift1 50, boardSizeHalf 50 and
        // gapX 10 give 0.5 × 60 = 30.
        var dvSwap = (int)(rowShift1 / 100 * (boardSizeHalf + gapX));

        // Pass 1: one visual per row holding two argument-1 triangles. C sits at column 0 and D
        // one row width (blockW × colVal) further right, and both use the same brush and jitter.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            // Rows are spaced by blockH, not by the triangle height, so a blockH below
            // boardSizeTri makes rows overlap.
            var rowStep = blockH * rindex;
            // Both draws happen even when the offset is 0 or 1, because Next(0) and Next(1) return
            // 0. chaosRand therefore advances by two values per visual whatever the settings.
            var chaosX = chaosRand.Next(chaosOffsetX);
            var chaosY = chaosRand.Next(chaosOffsetY);

            if (!isPreview)
            {
                // Keeps the crop at least 10 px from the near edges, with a 10 px margin past the
                // square at the far edge. For a width of 500 and a side of 100 this is Next(10,
                // 390), so X is 10 to 389. The size from UtilsMaxMapPixel must be at least
                // boardSizeEven + 20, or the upper bound drops below 10 and Random.Next throws.
                var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                // Upper bound is exclusive: a value from 1 to 4.
                var rotMapVal = patternRand.Next(1, 5);
                var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 1);
                // Frozen bitmaps and brushes are immutable, skip change tracking and can be used
                // from any thread.
                bmp.Freeze();
                brushImgBmp = new ImageBrush
                {
                    ImageSource = bmp,
                    TileMode = TileMode.None,
                    Stretch = Stretch.UniformToFill
                };
                brushImgBmp.Freeze();
            }

            // Size is taken from rect C; all four rects share it, so W and H are boardSizeEven ×
            // boardSizeTri.
            PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectC.Width, H = trigonRectC.Height, VisualPosId = 1 };
            using (var dc = drawVis.RenderOpen())
            {
                // Even rows start at the column base; odd rows move right by dvSwap, which
                // staggers alternate rows.
                if (rindex % 2 == 0)
                {
                    trigonRectC.X = -displacementH;
                    trigonRectC.Y = rowStep;
                    trigonRectD.X = (blockW * colVal) - displacementH;
                    trigonRectD.Y = rowStep;
                }
                else
                {
                    trigonRectC.X = -displacementH + dvSwap;
                    trigonRectC.Y = rowStep;
                    trigonRectD.X = (blockW * colVal) - displacementH + dvSwap;
                    trigonRectD.Y = rowStep;
                }

                // Jitter applies only above 1. The same chaosX and chaosY move both triangles, so
                // C and D stay exactly one row width apart.
                if (chaosOffsetX > 1)
                {
                    trigonRectC.X += chaosX;
                    trigonRectD.X += chaosX;
                }
                if (chaosOffsetY > 1)
                {
                    trigonRectC.Y += chaosY;
                    trigonRectD.Y += chaosY;
                }

                // The visual records only rect C's position, even though it also holds rect D's
                // triangle.
                drawVis.VisualRectX = trigonRectC.X;
                drawVis.VisualRectY = trigonRectC.Y;

                // Both calls pass the same brushImgBmp, so the left and right edge triangles of a
                // row use one crop.
                GeoTrigon.TrigonEquilateral(dc, trigonRectC, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 1);
                GeoTrigon.TrigonEquilateral(dc, trigonRectD, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 1);

                drawCanvas.AddVisual(drawVis);
            }
            // Cleared after each visual so no later tile picks up this crop; outside preview it is
            // reassigned before its next use.
            brushImgBmp = null;
        }

        // Pass 2: argument-1 triangles for columns 1 to colVal−1, at one side plus a gap left of
        // the column start. Pass 1 already holds the slots for column 0 and column colVal, since
        // its C and D use the same formula with cindex 0 and colVal.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            var rowStep = blockH * rindex;
            for (var cindex = 1; cindex < colVal; cindex++)
            {
                var colStep = blockW * cindex;
                var chaosX = chaosRand.Next(chaosOffsetX);
                var chaosY = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                    var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                    var rotMapVal = patternRand.Next(1, 5);
                    var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 1);
                    bmp.Freeze();
                    brushImgBmp = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill
                    };
                    brushImgBmp.Freeze();
                }

                // Every tile is its own visual with a new Guid, even though the size is the same
                // for all of them.
                PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectC.Width, H = trigonRectC.Height, VisualPosId = 1 };
                using (var dc = drawVis.RenderOpen())
                {
                    if (rindex % 2 == 0)
                    {
                        trigonRectC.X = colStep - displacementH;
                        trigonRectC.Y = rowStep;
                    }
                    else
                    {
                        trigonRectC.X = colStep - displacementH + dvSwap;
                        trigonRectC.Y = rowStep;
                    }

                    if (chaosOffsetX > 1)
                    {
                        trigonRectC.X += chaosX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        trigonRectC.Y += chaosY;
                    }

                    drawVis.VisualRectX = trigonRectC.X;
                    drawVis.VisualRectY = trigonRectC.Y;

                    // Brush, pen and corner settings are identical for all tiles; only the
                    // position and, outside preview, the crop differ.
                    GeoTrigon.TrigonEquilateral(dc, trigonRectC, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 1);

                    drawCanvas.AddVisual(drawVis);
                }

                brushImgBmp = null;
            }
        }

        // Pass 3: argument-1 triangles for every column from 0 to colVal−1, one gap right of the
        // column start. That places each one side plus two gaps right of the pass-2 triangle in
        // the same column.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            var rowStep = blockH * rindex;

            for (var cindex = 0; cindex < colVal; cindex++)
            {
                var colStep = blockW * cindex;
                var chaosX = chaosRand.Next(chaosOffsetX);
                var chaosY = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                    var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                    var rotMapVal = patternRand.Next(1, 5);
                    // rindex is passed, but the column is not, so the cropper sees the same row
                    // index for every tile in a row.
                    var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 1);
                    bmp.Freeze();
                    brushImgBmp = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill
                    };
                    brushImgBmp.Freeze();
                }

                PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectC.Width, H = trigonRectC.Height, VisualPosId = 1 };
                using (var dc = drawVis.RenderOpen())
                {
                    if (rindex % 2 == 0)
                    {
                        trigonRectC.X = colStep + gapX;
                        trigonRectC.Y = rowStep;
                    }
                    else
                    {
                        trigonRectC.X = colStep + gapX + dvSwap;
                        trigonRectC.Y = rowStep;
                    }

                    if (chaosOffsetX > 1)
                    {
                        trigonRectC.X += chaosX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        trigonRectC.Y += chaosY;
                    }

                    drawVis.VisualRectX = trigonRectC.X;
                    drawVis.VisualRectY = trigonRectC.Y;

                    GeoTrigon.TrigonEquilateral(dc, trigonRectC, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 1);

                    drawCanvas.AddVisual(drawVis);
                }

                brushImgBmp = null;
            }
        }

        // Pass 4 mirrors pass 1 for argument-0 triangles in rects A and B. They sit half a side
        // left of column 0 and of column colVal, and VisualPosId is 0.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            var rowStep = blockH * rindex;
            var chaosX = chaosRand.Next(chaosOffsetX);
            var chaosY = chaosRand.Next(chaosOffsetY);

            if (!isPreview)
            {
                var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                var rotMapVal = patternRand.Next(1, 5);
                // The final argument is 0 here, matching the 0 given to TrigonEquilateral for this
                // group.
                var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 0);
                bmp.Freeze();
                brushImgBmp = new ImageBrush
                {
                    ImageSource = bmp,
                    TileMode = TileMode.None,
                    Stretch = Stretch.UniformToFill
                };
                brushImgBmp.Freeze();
            }

            PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectA.Width, H = trigonRectA.Height, VisualPosId = 0 };
            using (var dc = drawVis.RenderOpen())
            {
                if (rindex % 2 == 0)
                {
                    trigonRectA.X = -boardSizeHalf;
                    trigonRectA.Y = rowStep;
                    trigonRectB.X = (blockW * colVal) - boardSizeHalf;
                    trigonRectB.Y = rowStep;
                }
                else
                {
                    trigonRectA.X = -boardSizeHalf + dvSwap;
                    trigonRectA.Y = rowStep;
                    trigonRectB.X = (blockW * colVal) - boardSizeHalf + dvSwap;
                    trigonRectB.Y = rowStep;
                }

                if (chaosOffsetX > 1)
                {
                    trigonRectA.X += chaosX;
                    trigonRectB.X += chaosX;
                }
                if (chaosOffsetY > 1)
                {
                    trigonRectA.Y += chaosY;
                    trigonRectB.Y += chaosY;
                }

                // As in pass 1, only rect A's position is recorded for the pair.
                drawVis.VisualRectX = trigonRectA.X;
                drawVis.VisualRectY = trigonRectA.Y;

                GeoTrigon.TrigonEquilateral(dc, trigonRectA, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 0);
                GeoTrigon.TrigonEquilateral(dc, trigonRectB, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 0);

                drawCanvas.AddVisual(drawVis);
            }
            brushImgBmp = null;
        }

        // Pass 5: argument-0 triangles for columns 1 to colVal−1, half a side left of the column
        // start. Together with pass 4's edge pair, this covers columns 0 to colVal.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            var rowStep = blockH * rindex;
            for (var cindex = 1; cindex < colVal; cindex++)
            {
                var colStep = blockW * cindex;
                var chaosX = chaosRand.Next(chaosOffsetX);
                var chaosY = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                    var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                    var rotMapVal = patternRand.Next(1, 5);
                    var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 0);
                    bmp.Freeze();
                    brushImgBmp = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill
                    };
                    brushImgBmp.Freeze();
                }

                PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectA.Width, H = trigonRectA.Height, VisualPosId = 0 };
                using (var dc = drawVis.RenderOpen())
                {
                    if (rindex % 2 == 0)
                    {
                        trigonRectA.X = colStep - boardSizeHalf;
                        trigonRectA.Y = rowStep;
                    }
                    else
                    {
                        // The odd-row stagger uses the same dvSwap as the argument-1 passes, so
                        // both groups shift together.
                        trigonRectA.X = colStep - boardSizeHalf + dvSwap;
                        trigonRectA.Y = rowStep;
                    }

                    if (chaosOffsetX > 1)
                    {
                        trigonRectA.X += chaosX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        trigonRectA.Y += chaosY;
                    }

                    drawVis.VisualRectX = trigonRectA.X;
                    drawVis.VisualRectY = trigonRectA.Y;

                    GeoTrigon.TrigonEquilateral(dc, trigonRectA, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 0);

                    drawCanvas.AddVisual(drawVis);
                }
                brushImgBmp = null;
            }
        }

        // Pass 6: argument-0 triangles for every column, at half a side plus two gaps right of the
        // column start. That places each one side plus two gaps right of the pass-5 triangle in
        // the same column.
        for (var rindex = 0; rindex < rowVal; rindex++)
        {
            var rowStep = blockH * rindex;
            for (var cindex = 0; cindex < colVal; cindex++)
            {
                var colStep = blockW * cindex;
                var chaosX = chaosRand.Next(chaosOffsetX);
                var chaosY = chaosRand.Next(chaosOffsetY);

                if (!isPreview)
                {
                    var pixMapX = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (boardSizeEven + 10));
                    var pixMapY = patternRand.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (boardSizeEven + 10));
                    var rotMapVal = patternRand.Next(1, 5);
                    var bmp = _cropBitmap.TransBitmapN1001(map1, map2, squareRect, pixMapX, pixMapY, rotMapVal, selectedSourceUseIdx, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, flipRand, rindex, 0);
                    bmp.Freeze();
                    brushImgBmp = new ImageBrush
                    {
                        ImageSource = bmp,
                        TileMode = TileMode.None,
                        Stretch = Stretch.UniformToFill
                    };
                    brushImgBmp.Freeze();
                }

                PqVisual drawVis = new() { Id = Guid.NewGuid(), W = trigonRectA.Width, H = trigonRectA.Height, VisualPosId = 0 };
                using (var dc = drawVis.RenderOpen())
                {
                    if (rindex % 2 == 0)
                    {
                        // Pass 3 uses colStep + gapX, so the two groups are offset by half a side
                        // plus one gap: 60 px for a side of 100 and gapX 10.
                        trigonRectA.X = colStep + boardSizeHalf + (gapX * 2);
                        trigonRectA.Y = rowStep;
                    }
                    else
                    {
                        trigonRectA.X = colStep + boardSizeHalf + (gapX * 2) + dvSwap;
                        trigonRectA.Y = rowStep;
                    }

                    if (chaosOffsetX > 1)
                    {
                        trigonRectA.X += chaosX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        trigonRectA.Y += chaosY;
                    }

                    drawVis.VisualRectX = trigonRectA.X;
                    drawVis.VisualRectY = trigonRectA.Y;

                    // After this pass the canvas holds 4 × rowVal × colVal visuals. For rowVal 3
                    // and colVal 4 that is 3 + 9 + 12 per group, so 48 visuals, six of which
                    // contain two triangles.
                    GeoTrigon.TrigonEquilateral(dc, trigonRectA, UtilsBrush.ImgBrush(isPreview, brushColor, brushImgBmp), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, boardSize, 0);

                    drawCanvas.AddVisual(drawVis);
                }

                // Reset as in the other passes; the method ends here, leaving every visual already
                // added to drawCanvas.
                brushImgBmp = null;
            }
        }
    }
}
