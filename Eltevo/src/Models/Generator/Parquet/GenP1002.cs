/*
 * Clears the target canvas and fills it with a grid of rounded rectangles, each block drawn into
 * its own PqVisual that is added to drawCanvas. An outer pass over k lays out the rows at y =
 * 2*blockH*i (k = 0) and then the rows blockH lower (k = 1). Inside each pass, one loop draws the
 * column-0 block together with its twin at column colVal in a single visual, and a second loop
 * draws the interior columns 1 to colVal - 1. Row pairs with odd index i are pushed left by a
 * percentage of the block width, and each block may get a random chaos offset. Outside preview
 * every block is filled with an ImageBrush cropped from a random spot of the source maps and given
 * a random flip or rotation.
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

internal static class GenP1002
{
    /// <summary>
    /// Cropper for the full render. A new instance replaces it on each non-preview call, and it is
    /// only read inside the !isPreview branches, so a preview call never uses it.
    /// </summary>
    private static ICropBitmapP1000? _cropBitmap;
    public static void GenerateP1002(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
        BitmapImage map1, BitmapImage map2)
    {
        // Each call redraws from scratch, so any visuals from the previous generation are removed
        // first.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }

        // Sizes are truncated, not rounded, to whole units: blockW1 = 80.9 gives 80.
        int blockW = (int)blockW1;
        int blockH = (int)blockH1;
        int gapX = (int)gapX1;
        int gapY = (int)gapY1;
        // Separate generators keep the random streams apart. Pattern draws the crop position and
        // the map choice, transform and relative both feed the brush transform, and chaos draws
        // the offsets. rndTransform and rndRelative receive identical seed arguments.
        Random rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        Random rndTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random rndRelative = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);
        // The row shift is a percentage of the block width: rowShift1 = 25 with blockW = 80 gives
        // 20 units.
        int rowShift = (int)(rowShift1 / 100.0 * blockW);

        if (!isPreview)
        {
            _cropBitmap = new CropBitmapP1000();
        }

        ImageBrush? imgBrush = null;

        Brush fillBrush = UtilsBrush.FillBrush(fillCol);
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // The gap is taken off the block size, so blocks placed blockW apart leave gapX between
        // them: blockW = 80 and gapX = 4 draw blocks 76 wide. frontRect and backRect are reused
        // for every block, and only their X and Y change.
        double drawW = blockW - gapX;
        double drawH = blockH - gapY;
        Rect frontRect = new(0, 0, drawW, drawH);
        Rect backRect = new(0, 0, drawW, drawH);
        // The first pass (k = 0) runs rowVal / 2 + 1 times, so rowVal = 5 gives i = 0..2. The
        // second pass adds the extra count returned by UtilsRows.AddRow.
        int rndRowShift = UtilsRows.AddRow(rowVal);
        for (int k = 0; k < 2; k++)
        {
            int row = k == 0 ? 0 : rndRowShift;
            for (int i = 0; i <= (rowVal / 2) + row; i++)
            {
                int currY = 0;
                currY = blockH * 2 * i;
                int backX = blockW * colVal;
                // Chaos values are drawn for every block, even when the offset is not applied, so
                // the chaos stream advances the same way in preview and in full renders.
                // Random.Next(0) returns 0, and a negative maximum throws.
                int chaosOffsetXVal = rndChaos.Next(chaosOffsetX);
                int chaosOffsetYVal = rndChaos.Next(chaosOffsetY);

                if (!isPreview)
                {
                    // Picks a crop origin at least 10 units in from the map edges. If
                    // MaxMapPixelWidth returns 1000 and blockW = 80, x falls in 10..909. A map
                    // narrower than blockW + 20 makes the upper bound smaller than 10, and
                    // Random.Next throws. mapPick is 1 to 4.
                    int x = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
                    int y = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
                    int mapPick = rndPattern.Next(1, 5);
                    CroppedBitmap croppedBitmap = _cropBitmap.CropP1001(map1, map2, frontRect, x, y, mapPick, selectedSourceUseIdx);
                    // Frozen bitmaps and brushes are read-only and carry no change tracking.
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
                using DrawingContext dc = visual.RenderOpen();

                // Rows come in pairs of the same shift. With blockH = 50, rows at y = 0 and 50 are
                // unshifted, rows at y = 100 and 150 move left by rowShift, and rows at y = 200
                // and 250 are unshifted again.
                if (i % 2 == 0)
                {
                    frontRect.X = 0;
                    frontRect.Y = k == 0 ? currY : currY + blockH;
                    // The back rectangle sits at column colVal, one block past the last interior
                    // column, so the two ends of a row share one visual, one brush and one chaos
                    // offset.
                    backRect.X = backX;
                    backRect.Y = k == 0 ? currY : currY + blockH;
                }
                else
                {
                    frontRect.X = -rowShift;
                    frontRect.Y = k == 0 ? currY : currY + blockH;
                    backRect.X = backX - rowShift;
                    backRect.Y = k == 0 ? currY : currY + blockH;
                }

                // Offsets apply only above 1, and both ends move together so the pair keeps its
                // spacing.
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

                // In preview imgBrush is still null here, because it is only assigned in the
                // non-preview branch.
                GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                GeoRectangle.RoundRect(dc, backRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                    isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                drawCanvas.AddVisual(visual);

                // Cleared so that one block's brush is never carried into the next.
                imgBrush = null;
            }

            //block bm @front
            for (int i = 0; i <= (rowVal / 2) + row; i++)
            {
                int currY = blockH * 2 * i;
                // Interior columns 1 through colVal - 1. With colVal = 1 this loop draws nothing,
                // and only the end pairs exist.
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
                    using DrawingContext dc = visual.RenderOpen();

                    // Uses the same parity as the end loop, so interior blocks shift together with
                    // their row's ends.
                    if (i % 2 == 0)
                    {
                        frontRect.X = currX;
                        frontRect.Y = k == 0 ? currY : currY + blockH;
                    }
                    else
                    {
                        frontRect.X = currX - rowShift;
                        frontRect.Y = k == 0 ? currY : currY + blockH;
                    }

                    if (chaosOffsetX > 1)
                    {
                        frontRect.X += chaosOffsetXVal;
                    }
                    if (chaosOffsetY > 1)
                    {
                        frontRect.Y += chaosOffsetYVal;
                    }
                    // Only frontRect is placed and drawn here; backRect keeps its last end
                    // position and is not used.
                    GeoRectangle.RoundRect(dc, frontRect, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen,
                        isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    drawCanvas.AddVisual(visual);

                    imgBrush = null;
                }
            }
        }
    }
}
