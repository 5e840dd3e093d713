/*
 * Clears the canvas and draws a parquet of rounded blocks in a three-row repeat. In each of
 * rndRows groups, the band at y = 3*blockH*i is shifted left by rowShift1 percent of the block
 * width, the band blockH lower is not shifted, and the band 2*blockH lower is shifted by rowShift2
 * percent. Each band is drawn by two loops: one puts the blocks at column 0 and column colVal into
 * one shared visual, and one draws columns 1 to colVal - 1, each in its own visual. The six loops
 * run one after another over all groups, and each block takes its chaos values, and outside
 * preview its crop position, map choice and transform, from the shared generators in that order.
 * Outside preview each block is filled with a frozen ImageBrush cropped from one of the source
 * maps.
 */
using System;
using System.Windows;

using System.Windows.Media;
using System.Windows.Media.Imaging;

using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;

using LibGeometry;
using LibGeometry.Rectangles;

using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.Parquet;

internal static class GenP1003
{
    /// <summary>
    /// Kept apart from the field of the same name in GenP1002. It is created afresh on each
    /// non-preview call and only read inside the !isPreview branches.
    /// </summary>
    private static ICropBitmapP1000? _cropBitmap;
    public static void GenerateP1003(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
        BitmapImage map1, BitmapImage map2)
    {
        // Previous output is removed so the new pattern does not stack on top of it.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // Truncated to whole units, so blockH1 = 40.6 gives 40.
        int blockW = (int)blockW1;
        int blockH = (int)blockH1;
        int gapX = (int)gapX1;
        int gapY = (int)gapY1;
        // rndTransform and rndRelative get the same seed and auto flag, and for each block both
        // are passed together to TransformRandom.
        Random rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        Random rndTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random rndRelative = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);
        // Both shifts are percentages of the block width. With blockW = 80, rowShift1 = 25 gives
        // rowShift21 = 20, and rowShift2 = 50 gives rowShiftCenter = 40.
        int rowShift21 = (int)(rowShift1 / 100.0 * blockW);
        int rowShiftCenter = (int)(rowShift2 / 100.0 * blockW);

        if (!isPreview)
        {
            _cropBitmap = new CropBitmapP1000();
        }

        ImageBrush? imgBrush = null;

        Brush fillBrush = UtilsBrush.FillBrush(fillCol);
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // The draw size is the block size minus the gap. Both rectangles are reused, and only
        // their X and Y change per block.
        double drawW = blockW - gapX;
        double drawH = blockH - gapY;
        Rect frontRect = new(0, 0, drawW, drawH);
        Rect backRect = new(0, 0, drawW, drawH);
        // Integer division drops any remainder, so RowCount3 returning 10 gives 3 groups. A result
        // below 3 gives 0 groups, and every loop then draws nothing.
        int rndRows = UtilsRows.RowCount3(rowVal) / 3;
        for (int i = 0; i < rndRows; i++)
        {
            // First band of each group, at y = 0, 3*blockH, 6*blockH, and so on. With blockH = 40
            // and i = 1, this band lies at y = 120, the second at 160 and the third at 200.
            int currY = blockH * 3 * i;
            int currX = blockW * colVal;
            // Drawn before the offset check for every block, so the chaos stream advances
            // identically in preview and full renders.
            int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
            int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);


            if (!isPreview)
            {
                // The crop origin stays at least 10 units from the map edge. If MaxMapPixelWidth
                // returns 600 and blockW = 80, x lies in 10..509. A map narrower than blockW + 20
                // makes Random.Next throw. mapPick is 1 to 4.
                int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                int mapPick = rndPattern.Next(1, 5);
                CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                // Freezing makes the bitmap and brush read-only, with no change tracking.
                croppedBitmap.Freeze();
                imgBrush = new ImageBrush
                {
                    ImageSource = croppedBitmap,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                };
                imgBrush.Freeze();
            }

            PqVisual visual = new()
            {
                Id = Guid.NewGuid(),
                W = frontRect.Width,
                H = frontRect.Height
            };
            // The using block disposes the DrawingContext, closing the visual's drawing, right
            // after AddVisual.
            using (DrawingContext dc = visual.RenderOpen())
            {
                // In this band frontRect is the end at column colVal and backRect is the start at
                // column 0, both pulled left by rowShift21. With the numbers above, backRect
                // starts at x = -20.
                frontRect.X = currX - rowShift21;
                frontRect.Y = currY;
                backRect.X = -rowShift21;
                backRect.Y = currY;

                //chaos
                if (chaosOffsetX > 1)
                {
                    frontRect.X += chaosOffsetXVal;
                    backRect.X += chaosOffsetXVal;
                }
                if (chaosOffsetY > 1)
                {
                    frontRect.Y += chaosOffsetYVal;
                    backRect.Y += chaosOffsetYVal;
                }

                // Both ends are drawn with the same brush, so outside preview they show the same
                // crop and transform. In preview imgBrush is null.
                GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc, backRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                drawCanvas.AddVisual(visual);
            }
            // Reset so that a brush never carries over to the next block.
            imgBrush = null;
        }

        //block bm @front
        for (int i = 0; i < rndRows; i++)
        {
            int currY = blockH * 3 * i;
            // Interior columns 1 to colVal - 1 of the first band, shifted by the same rowShift21
            // as its ends. A colVal of 1 or less draws nothing here.
            for (int j = 1; j < colVal; j++)
            {
                int currX = blockW * j;

                //chaos
                int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
                int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);

                // Preview skips cropping entirely, so rndPattern is only consumed in full renders.
                if (!isPreview)
                {
                    int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = rndPattern.Next(1, 5);
                    CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                    croppedBitmap.Freeze();
                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                    };
                    imgBrush.Freeze();
                }

                // W and H come from the fixed draw size, since frontRect's size never changes.
                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = frontRect.Width,
                    H = frontRect.Height
                };
                using (DrawingContext dc = visual.RenderOpen())
                {
                    // Column j at blockW * j minus the band shift: j = 2, blockW = 80 and
                    // rowShift21 = 20 give x = 140.
                    frontRect.X = currX - rowShift21;
                    frontRect.Y = currY;

                    if (chaosOffsetX > 1)
                    {
                        frontRect.X += chaosOffsetXVal;
                    }
                    if (chaosOffsetY > 1)
                    {
                        frontRect.Y += chaosOffsetYVal;
                    }

                    GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                        isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }

                imgBrush = null;
            }
        }

        //back
        for (int i = 0; i < rndRows; i++)
        {
            // The second band sits blockH below the group start and is not shifted. Here frontRect
            // is at x = 0 and backRect at column colVal, the reverse of the roles in the first
            // band.
            int currY = (blockH * 3 * i) + blockH;
            int currX = blockW * colVal;
            int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
            int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);


            if (!isPreview)
            {
                int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                int mapPick = rndPattern.Next(1, 5);
                CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                croppedBitmap.Freeze();
                imgBrush = new ImageBrush
                {
                    ImageSource = croppedBitmap,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                };
                imgBrush.Freeze();
            }

            PqVisual visual = new()
            {
                Id = Guid.NewGuid(),
                W = frontRect.Width,
                H = frontRect.Height
            };
            using (DrawingContext dc = visual.RenderOpen())
            {
                frontRect.X = 0;
                frontRect.Y = currY;
                // currX = blockW * colVal puts the far end just past the last interior column:
                // colVal = 5 and blockW = 80 give x = 400.
                backRect.X = currX;
                backRect.Y = currY;

                //chaos
                if (chaosOffsetX > 1)
                {
                    frontRect.X += chaosOffsetXVal;
                    backRect.X += chaosOffsetXVal;
                }
                if (chaosOffsetY > 1)
                {
                    frontRect.Y += chaosOffsetYVal;
                    backRect.Y += chaosOffsetYVal;
                }

                GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc, backRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                drawCanvas.AddVisual(visual);
            }
            imgBrush = null;
        }

        //block bm @back
        for (int i = 0; i < rndRows; i++)
        {
            int currY = (blockH * 3 * i) + blockH;
            // Interior of the unshifted second band, so these blocks sit on exact multiples of
            // blockW plus any chaos offset.
            for (int j = 1; j < colVal; j++)
            {
                int currX = blockW * j;

                //chaos
                int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
                int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = rndPattern.Next(1, 5);
                    CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                    croppedBitmap.Freeze();
                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                    };
                    imgBrush.Freeze();
                }

                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = frontRect.Width,
                    H = frontRect.Height
                };
                using (DrawingContext dc = visual.RenderOpen())
                {
                    frontRect.X = currX;
                    frontRect.Y = currY;

                    if (chaosOffsetX > 1)
                    {
                        frontRect.X += chaosOffsetXVal;
                    }
                    if (chaosOffsetY > 1)
                    {
                        frontRect.Y += chaosOffsetYVal;
                    }

                    // Interior loops draw only frontRect; backRect keeps its last end position and
                    // is not drawn.
                    GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                        isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }
                imgBrush = null;
            }
        }

        //back
        for (int i = 0; i < rndRows; i++)
        {
            // The third band lies 2*blockH below the group start and is shifted by rowShiftCenter
            // instead of rowShift21.
            int currY = (blockH * 3 * i) + (blockH * 2);
            int currX = blockW * colVal;
            int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
            int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);


            if (!isPreview)
            {
                int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                int mapPick = rndPattern.Next(1, 5);
                CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                croppedBitmap.Freeze();
                imgBrush = new ImageBrush
                {
                    ImageSource = croppedBitmap,
                    TileMode = TileMode.None,
                    RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                };
                imgBrush.Freeze();
            }

            PqVisual visual = new()
            {
                Id = Guid.NewGuid(),
                W = frontRect.Width,
                H = frontRect.Height
            };
            using (DrawingContext dc = visual.RenderOpen())
            {
                frontRect.X = currX - rowShiftCenter;
                frontRect.Y = currY;
                // backRect starts left of the canvas origin by the shift, for example x = -40 with
                // rowShiftCenter = 40.
                backRect.X = -rowShiftCenter;
                backRect.Y = currY;

                //chaos
                if (chaosOffsetX > 1)
                {
                    frontRect.X += chaosOffsetXVal;
                    backRect.X += chaosOffsetXVal;
                }
                if (chaosOffsetY > 1)
                {
                    frontRect.Y += chaosOffsetYVal;
                    backRect.Y += chaosOffsetYVal;
                }

                GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc, backRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                drawCanvas.AddVisual(visual);
            }
            imgBrush = null;
        }

        //block bm @back
        for (int i = 0; i < rndRows; i++)
        {
            int currY = (blockH * 3 * i) + (blockH * 2);
            // Interior of the third band. This is the last loop, so these visuals are the last
            // added to the canvas.
            for (int j = 1; j < colVal; j++)
            {
                int currX = blockW * j;

                //chaos
                int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
                int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = rndPattern.Next(1, 5);
                    CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                    croppedBitmap.Freeze();
                    imgBrush = new ImageBrush
                    {
                        ImageSource = croppedBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndRelative, false)
                    };
                    imgBrush.Freeze();
                }

                PqVisual visual = new()
                {
                    Id = Guid.NewGuid(),
                    W = frontRect.Width,
                    H = frontRect.Height
                };
                using (DrawingContext dc = visual.RenderOpen())
                {
                    // With j = 2, blockW = 80 and rowShiftCenter = 40, the block lands at x = 120
                    // before any chaos offset.
                    frontRect.X = currX - rowShiftCenter;
                    frontRect.Y = currY;

                    if (chaosOffsetX > 1)
                    {
                        frontRect.X += chaosOffsetXVal;
                    }
                    if (chaosOffsetY > 1)
                    {
                        frontRect.Y += chaosOffsetYVal;
                    }

                    GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                        isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);
                }
                // Cleared so that the next interior block starts without a brush until its own is
                // built.
                imgBrush = null;
            }
        }


    }
}
