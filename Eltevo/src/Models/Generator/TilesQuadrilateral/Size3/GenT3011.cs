/*
 * Draws a grid of composite blocks onto the canvas. The blocks are spaced 5 × blockH apart in both
 * directions, and each block is built from nine separately rendered tiles. The canvas is cleared
 * first, then five loop groups run in a fixed order: two horizontal rectangles, two vertical
 * rectangles, four corner squares and one central square per block. Every tile becomes its own
 * PqVisual, drawn by GeoRectangle.RoundRect with the shared pen and corner settings. In
 * non-preview mode, each tile is filled with a frozen ImageBrush cut from map1 or map2 through the
 * static _cropBitmap. Because the pat, trans and chaos generators are consumed tile by tile in
 * loop order, the same seeds with auto off reproduce the same layout only if the loop order and
 * draw counts stay unchanged.
 */
namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3;

// ============================================================================
// GenT3011 — Tile Quadrilateral Size 3 Generator
//
// Quadrilateral tile, Size 3 (3000 series).
// Five tile groups are drawn, each from random crops of the two source maps
// (_cropBitmap.CropT3007):
// - two passes of rectangular tiles (innerW × innerH)
// - two passes of rotated rectangular tiles (innerH × innerW)
// - two passes of small square tiles at the top of each block
// - two passes of small square tiles lower in each block
// - one large square tile per block (innerW × innerW)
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
/// GenT3011 provides the static method <c>GenerateT3011</c> which draws the
/// quadrilateral T3011 tiling pattern from two source bitmaps
/// with per-tile corner-type control.
/// </summary>
public static class GenT3011
{
    /// <summary>Crop utility instance — created on the first non-preview run.</summary>
    private static ICropBitmapT3000? _cropBitmap;


    /// <summary>
    /// Draws the T3011 pattern onto <paramref name="drawCanvas"/>.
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
    /// <param name="rowShift1">Row-shift percentage (ignored; no stagger in T3011).</param>
    /// <param name="rowShift2">Row-shift percentage on second layer (ignored; no stagger in T3011).</param>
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
    public static void GenerateT3011(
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
        BitmapImage map2)
    {
        // Clearing first means each call replaces the previous pattern instead of adding to it.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }


        // The double inputs are truncated toward zero, so a blockW1 of 120.7 becomes 120 and all
        // later position arithmetic is integer.
        int blockW = (int)blockW1;
        int blockH = (int)blockH1;
        int gapX = (int)gapX1;


        // pat supplies crop positions and the map choice, and it is read only in non-preview mode;
        // chaos is read for every tile in both modes.
        Random pat = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        // trans1 and trans2 receive the same seed and auto flag and are both passed to every
        // UtilsTransforms.TransformRandom call.
        Random trans1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random trans2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random chaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);


        // Each non-preview call assigns a fresh CropBitmapT3000 to the static field shared by all
        // calls. Preview runs never dereference it, because every CropT3007 call sits inside a
        // !isPreview branch.
        if (!isPreview)
        {
            _cropBitmap = new CropBitmapT3000();
        }


        // Holds the current tile's image brush; in preview it stays null for the whole run.
        ImageBrush? bgImageBrush = null;

        // The fill brush and pen are built once and reused by every tile of every group.
        Brush fillBrush = UtilsBrush.FillBrush(fillCol);
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);


        // The gap is subtracted once from each block dimension, so blockH 40 and gapX 4 give
        // innerH 36. gapY1 plays no part in sizing.
        double innerH = blockH - gapX;
        double innerW = blockW - gapX;
        // These four rectangles fix the tile shapes: a1HorRec is innerH square, tileRec is innerW
        // square, a2RecVer is innerW wide by innerH tall, and a2HorRec is the transposed innerH by
        // innerW. Later code only moves their X and Y.
        Rect a1HorRec = new(0d, 0d, innerH, innerH);
        Rect tileRec = new(0d, 0d, innerW, innerW);
        Rect a2RecVer = new(0, 0, innerW, innerH);
        Rect a2HorRec = new(0d, 0d, innerH, innerW);


        // This is the pitch between block origins in both axes. With blockH 40 it is 200, so block
        // row 1, column 2 starts at (400, 200).
        int innerHorRecNewPos = blockH * 5;

        // ========================================================================
        // Rectangular tiles (innerW × innerH), two passes
        // ========================================================================
        for (int v = 0; v < 2; v++)
        {
            // v = 0 places the rectangle at the block's top, and v = 1 moves it down by 4 × blockH
            // (160 for blockH 40).
            int heightModifier = blockH * 4 * v;

            for (int i = 0; i < rowVal; i++)
            {
                // With blockH 40, row 1 and v = 1 give boxH = 200 + 160 = 360.
                int boxH = (innerHorRecNewPos * i) + heightModifier;

                for (int j = 0; j < colVal; j++)
                {
                    // Each rectangle starts blockH to the right of the block origin, leaving the
                    // left column free for the corner squares; column 2 with blockH 40 gives 40 +
                    // 400 = 440.
                    int boxW = blockH + (innerHorRecNewPos * j);

                    // Both jitter values are drawn even when they go unused, so the chaos sequence
                    // advances identically in preview and full runs. Random.Next(max) returns 0 to
                    // max − 1, returns 0 for max 0, and throws for a negative max.
                    int dW = chaos.Next(chaosOffsetX);
                    int dH = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The crop origin lies in [10, size − blockW − 10). For a 500-pixel width
                        // and blockW 120, that range is 10 to 369. If the larger map is narrower
                        // than blockW + 20, Random.Next throws because the lower bound exceeds the
                        // upper.
                        int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        // mapPick is an integer from 1 to 4. The upper bound of Random.Next is
                        // exclusive.
                        int mapPick = pat.Next(1, 5);

                        // Both rectangle groups cut with a2RecVer's innerW × innerH size and
                        // a1Flag true; the square groups pass false.
                        CroppedBitmap? croppedBitmapA1 = _cropBitmap!.CropT3007(map1, map2, a2RecVer, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, a1Flag: true, finCrops: default);
                        // A frozen bitmap can no longer be modified, which lets WPF share it
                        // without change tracking.
                        croppedBitmapA1.Freeze();

                        // TileMode.None draws the cropped image once inside the tile, and the
                        // random flip or rotation is applied through RelativeTransform.
                        bgImageBrush = new ImageBrush()
                        {
                            ImageSource = croppedBitmapA1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                trans1,
                                trans2,
                                false)
                        };

                        bgImageBrush.Freeze();
                    }

                    // The visual's W and H come from the rectangle's size, which stays fixed, so
                    // reading them before the position is set is harmless.
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = a2RecVer.Width,
                        H = a2RecVer.Height,
                    };

                    using (DrawingContext drawingContext = visual.RenderOpen())
                    {
                        // The same Rect is reused for every tile, so X and Y are overwritten here
                        // each time before any jitter is added.
                        a2RecVer.X = boxW;
                        a2RecVer.Y = boxH;

                        // Jitter is applied only when the maximum exceeds 1. Since the drawn value
                        // is never negative, tiles can shift only right and down.
                        if (chaosOffsetX > 1)
                        {
                            a2RecVer.X += dW;
                        }

                        if (chaosOffsetY > 1)
                        {
                            a2RecVer.Y += dH;
                        }

                        // Every group passes the same corner radius, lock/join flags and four
                        // corner types, so all nine tiles of a block share one corner style.
                        GeoRectangle.RoundRect(drawingContext,
                          a2RecVer,
                          UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                          strokePen,
                          isPreview,
                          cornerRadius,
                          lockCorners,
                          joinCorners,
                          cornerTypeTopLeft,
                          cornerTypeTopRight,
                          cornerTypeBottomLeft,
                          cornerTypeBottomRight);

                        // The visual is added while its DrawingContext is still open, and the
                        // using block closes the context right after.
                        drawCanvas.AddVisual(visual);
                    }

                    // Resetting here keeps one tile's image brush from reaching the next tile's
                    // ImgBrush call.
                    bgImageBrush = null;
                }
            }
        }

        // ========================================================================
        // Rotated rectangular tiles (innerH × innerW), two passes
        // ========================================================================
        for (int v = 0; v < 2; v++)
        {
            // In this group heightModifier is added to X, placing the left vertical rectangle at x
            // offset 0 and the right one at 4 × blockH.
            int heightModifier = blockH * 4 * v;

            for (int i = 0; i < rowVal; i++)
            {
                // Vertical rectangles start blockH below the block origin, under the top corner
                // squares; with blockH 40, row 1 gives 240.
                int boxH = blockH + (innerHorRecNewPos * i);

                for (int j = 0; j < colVal; j++)
                {
                    // With blockH 40, column 1 and v = 1 give boxW = 200 + 160 = 360.
                    int boxW = (innerHorRecNewPos * j) + heightModifier;

                    int dW = chaos.Next(chaosOffsetX);
                    int dH = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                        int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pat.Next(1, 5);

                        // The crop is taken with a2RecVer's size, the same shape as the horizontal
                        // group, while the tile drawn below is a2HorRec.
                        CroppedBitmap? croppedBitmapA2 = _cropBitmap!.CropT3007(map1, map2, a2RecVer, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, a1Flag: true, finCrops: default);
                        croppedBitmapA2.Freeze();

                        bgImageBrush = new ImageBrush()
                        {
                            ImageSource = croppedBitmapA2,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                trans1,
                                trans2,
                                true)
                        };

                        bgImageBrush.Freeze();
                    }

                    // Width and height here are innerH × innerW, the transpose of the horizontal
                    // rectangles.
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = a2HorRec.Width,
                        H = a2HorRec.Height,
                    };

                    using (DrawingContext drawingContext = visual.RenderOpen())
                    {
                        a2HorRec.X = boxW;
                        a2HorRec.Y = boxH;

                        if (chaosOffsetX > 1)
                        {
                            a2HorRec.X += dW;
                        }

                        if (chaosOffsetY > 1)
                        {
                            a2HorRec.Y += dH;
                        }

                        GeoRectangle.RoundRect(drawingContext,
                          a2HorRec,
                          UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                          strokePen,
                          isPreview,
                          cornerRadius,
                          lockCorners,
                          joinCorners,
                          cornerTypeTopLeft,
                          cornerTypeTopRight,
                          cornerTypeBottomLeft,
                          cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    bgImageBrush = null;
                }
            }
        }

        // ========================================================================
        // Small square tiles (innerH × innerH) at the top of each block, two passes
        // ========================================================================
        for (int v = 0; v < 2; v++)
        {
            // As in the vertical group, heightModifier moves along X, giving squares at x offsets
            // 0 and 4 × blockH.
            int heightModifier = blockH * 4 * v;

            for (int i = 0; i < rowVal; i++)
            {
                // These squares sit on the block's top edge, at y offset 0.
                int boxH = innerHorRecNewPos * i;

                for (int j = 0; j < colVal; j++)
                {
                    int boxW = (innerHorRecNewPos * j) + heightModifier;

                    int dW = chaos.Next(chaosOffsetX);
                    int dH = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // Both crop bounds use blockH because these squares are only innerH wide;
                        // the map must exceed blockH + 20 in each axis.
                        int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                        int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pat.Next(1, 5);

                        // a1Flag false and default finCrops mark the small-square crop for
                        // CropT3007.
                        CroppedBitmap? croppedBitmapA1N = _cropBitmap!.CropT3007(map1, map2, a1HorRec, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, a1Flag: false, finCrops: default);
                        croppedBitmapA1N.Freeze();

                        bgImageBrush = new ImageBrush()
                        {
                            ImageSource = croppedBitmapA1N,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                trans1,
                                trans2,
                                false)
                        };
                        bgImageBrush.Freeze();
                    }

                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = a1HorRec.Width,
                        H = a1HorRec.Height,
                    };

                    using (DrawingContext drawingContext = visual.RenderOpen())
                    {
                        a1HorRec.X = boxW;
                        a1HorRec.Y = boxH;

                        if (chaosOffsetX > 1)
                        {
                            a1HorRec.X += dW;
                        }

                        if (chaosOffsetY > 1)
                        {
                            a1HorRec.Y += dH;
                        }

                        GeoRectangle.RoundRect(drawingContext,
                          a1HorRec,
                          UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                          strokePen,
                          isPreview,
                          cornerRadius,
                          lockCorners,
                          joinCorners,
                          cornerTypeTopLeft,
                          cornerTypeTopRight,
                          cornerTypeBottomLeft,
                          cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    bgImageBrush = null;
                }
            }
        }

        // ========================================================================
        // Small square tiles (innerH × innerH) lower in each block, two passes
        // ========================================================================
        for (int v = 0; v < 2; v++)
        {
            int heightModifier = blockH * 4 * v;

            for (int i = 0; i < rowVal; i++)
            {
                // The lower squares sit 4 × blockH down, completing the four block corners: (0,0),
                // (4 × blockH, 0), (0, 4 × blockH) and (4 × blockH, 4 × blockH).
                int boxH = (blockH * 4) + (innerHorRecNewPos * i);

                for (int j = 0; j < colVal; j++)
                {
                    int boxW = (innerHorRecNewPos * j) + heightModifier;

                    int dW = chaos.Next(chaosOffsetX);
                    int dH = chaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        // The margins match the top squares, so both corner passes draw from the
                        // same crop-origin range.
                        int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
                        int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                        int mapPick = pat.Next(1, 5);

                        CroppedBitmap? croppedBitmapA1 = _cropBitmap!.CropT3007(map1, map2, a1HorRec, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, a1Flag: false, finCrops: default);
                        croppedBitmapA1.Freeze();

                        bgImageBrush = new ImageBrush()
                        {
                            ImageSource = croppedBitmapA1,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                trans1,
                                trans2,
                                false)
                        };

                        bgImageBrush.Freeze();
                    }

                    // Reuses a1HorRec, whose size is unchanged from the previous group; only its
                    // position is rewritten below.
                    PqVisual visual = new()
                    {
                        Id = Guid.NewGuid(),
                        W = a1HorRec.Width,
                        H = a1HorRec.Height,
                    };

                    using (DrawingContext drawingContext = visual.RenderOpen())
                    {
                        a1HorRec.X = boxW;
                        a1HorRec.Y = boxH;

                        if (chaosOffsetX > 1)
                        {
                            a1HorRec.X += dW;
                        }

                        if (chaosOffsetY > 1)
                        {
                            a1HorRec.Y += dH;
                        }

                        GeoRectangle.RoundRect(drawingContext,
                          a1HorRec,
                          UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                          strokePen,
                          isPreview,
                          cornerRadius,
                          lockCorners,
                          joinCorners,
                          cornerTypeTopLeft,
                          cornerTypeTopRight,
                          cornerTypeBottomLeft,
                          cornerTypeBottomRight);

                        drawCanvas.AddVisual(visual);
                    }

                    bgImageBrush = null;
                }
            }
        }

        // ========================================================================
        // One large square tile (innerW × innerW) per block
        // ========================================================================
        for (int i = 0; i < rowVal; i++)
        {
            // The central square is offset by blockH in both axes; with blockH 40, block (0,0)
            // puts it at (40, 40).
            int boxH = blockH + (innerHorRecNewPos * i);

            for (int j = 0; j < colVal; j++)
            {
                int boxW = blockH + (innerHorRecNewPos * j);

                int dW = chaos.Next(chaosOffsetX);
                int dH = chaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    // Both crop bounds use blockW because this square is innerW on each side.
                    int cropXPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int cropYPos = pat.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
                    int mapPick = pat.Next(1, 5);

                    // This is the only group that passes finCrops as true, and it crops with
                    // tileRec's innerW square.
                    CroppedBitmap? croppedBitmapHex3 = _cropBitmap!.CropT3007(map1, map2, tileRec, cropXPos, cropYPos, mapPick, selectedSourceUseIdx, a1Flag: false, finCrops: true);
                    croppedBitmapHex3.Freeze();

                    bgImageBrush = new ImageBrush()
                    {
                        ImageSource = croppedBitmapHex3,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(
                            flipHor,
                            flipVer,
                            rot180,
                            rot90Cw,
                            rot90Ccw,
                            trans1,
                            trans2,
                            false)
                    };

                    bgImageBrush.Freeze();
                }

                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = tileRec.Width,
                    H = tileRec.Height,
                };


                using (DrawingContext drawingContext = visual.RenderOpen())
                {
                    // tileRec is used only by this group, so its position changes only here.
                    tileRec.X = boxW;
                    tileRec.Y = boxH;

                    if (chaosOffsetX > 1)
                    {
                        tileRec.X += dW;
                    }

                    if (chaosOffsetY > 1)
                    {
                        tileRec.Y += dH;
                    }

                    // The central square is drawn last, after all eight surrounding tiles of every
                    // block.
                    GeoRectangle.RoundRect(drawingContext,
                      tileRec,
                      UtilsBrush.ImgBrush(isPreview, fillBrush, bgImageBrush),
                      strokePen,
                      isPreview,
                      cornerRadius,
                      lockCorners,
                      joinCorners,
                      cornerTypeTopLeft,
                      cornerTypeTopRight,
                      cornerTypeBottomLeft,
                      cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                // Cleared after the final tile as in the other groups.
                bgImageBrush = null;
            }
        }
    }
}
