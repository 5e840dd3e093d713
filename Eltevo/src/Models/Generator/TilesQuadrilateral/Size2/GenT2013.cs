/*
 * Fills the canvas with a repeating pattern of rounded rectangles, with images cut from two source
 * bitmaps. Each cell is 4H by 4H pixels and repeats colVal times across and rowVal times down.
 * Five loop groups draw two horizontal bars, two vertical bars and eight squares in each cell. In
 * final mode each tile gets a random crop from a CropBitmapT2000 kept in a static field, wrapped
 * in a frozen ImageBrush with a random flip or rotation; preview mode skips cropping and hands
 * UtilsBrush.ImgBrush a null image brush beside the fill brush. Four Random instances are drawn
 * from in a fixed tile order, so the loop order decides which random values each tile receives.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2
{
    //======================================================
    // Source Image Use : One Image Two Sizes
    // Big Size Max Rotate Transform 180, Small Size Max Rotate Transform 90
    // Long horizontal 2:1, Long vertical 1:2 Version
    //======================================================

    public static class GenT2013
    {
        /// <summary>
        /// Cropper shared across calls. Each non-preview call replaces it before any crop, and it
        /// is dereferenced only inside non-preview branches, which is what the null-forgiving uses
        /// below depend on. A preview call leaves whatever an earlier call stored.
        /// </summary>
        private static ICropBitmapT2000? _cropBitmap;

        /// <summary>
        /// Tile geometry is built from blockW1 (W), blockH1 (H) and gapX1. The pattern repeats
        /// every 4H in both directions. Every tile in the five groups goes through the same steps:
        /// draw chaos offsets, crop and wrap an image in final mode, position a reused Rect, and
        /// draw it into a new visual.
        /// </summary>
        public static void GenerateT2013(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas? drawCanvas,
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
            // Clears earlier tiles so a repeated call redraws the canvas instead of stacking new
            // visuals on top of the old ones.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // inner values for UI-Sliders
            int W = (int)blockW1;
            // The casts truncate toward zero, so a slider value of 49.9 gives H = 49; every
            // position below is a whole pixel.
            int H = (int)blockH1;

            // gapX shrinks both the width and the height of every tile. This leaves an empty strip
            // of gapX pixels along the right and bottom of each slot.
            int gapX = (int)gapX1;

            //-----------------------

            Random rndCrop = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // rndCrop and the two transform generators are drawn from only in final mode. rndChaos
            // is drawn from on every tile in both modes, so chaos offsets follow the same draw
            // order in preview and final renders.
            Random rndTrans1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Built from the same seed and auto flag as rndTrans1; the two are always passed
            // together to TransformRandom.
            Random rndTrans2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            if (!isPreview)
            {
                // A fresh cropper for each final render, assigned before any loop runs so every
                // CropT2013 call below finds it set.
                _cropBitmap = new CropBitmapT2000();
            }

            // The current tile's image brush. It stays null throughout a preview, so ImgBrush
            // never receives an image there.
            ImageBrush? imgfill1 = null;

            // Fill Brush
            Brush? br = UtilsBrush.FillBrush(fillCol);
            // Outline Stroke
            Pen? pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Each side shrinks by the gap: with W = 100, H = 50 and gapX = 4, sizeM is 96 and
            // sizeS is 46.
            int sizeM = W - gapX;
            int sizeS = H - gapX;

            // size Rect
            Rect rect = new(0, 0, sizeM, sizeS);
            // rectV swaps the sides for the vertical bars, and rectSqr uses the short side for the
            // squares. Rect is a struct reused for every tile of its kind; only X and Y are
            // rewritten before each draw.
            Rect rectV = new(0, 0, sizeS, sizeM);
            Rect rectSqr = new(0, 0, sizeS, sizeS);

            // With W equal to 2H, the twelve pieces tile the cell without overlap. For H = 50 the
            // cell is 200 by 200 and holds two 100x50 bars, two 50x100 bars and eight 50x50
            // squares, 16 H² in all.
            int unitRowValL = H * 4;

            // 1) Group version 2:1 horizontal
            for (int j1 = 0; j1 < 2; j1++)
            {
                // j1 chooses between the two horizontal bars. j1 = 0 sits at (0, 0) in the cell
                // and j1 = 1 at (2H, 3H), which is (100, 150) for H = 50.
                int dH = H * j1;
                // Loop nesting is bar, then row, then column, so every tile of the first bar is
                // drawn before any tile of the second.
                for (int j2 = 0; j2 < rowVal; j2++)
                {
                    int unitGroupY1 = unitRowValL * j2 + dH * 3;
                    for (int j3 = 0; j3 < colVal; j3++)
                    {
                        int unitGroupX1 = unitRowValL * j3 + dH * 2;

                        //-----------------------

                        // chaos
                        int cOffsetX = rndChaos.Next(chaosOffsetX);
                        // Next with an exclusive bound gives 0 to chaosOffsetX - 1, returns 0 for
                        // a bound of 0, and throws for a negative bound. The value is drawn even
                        // when it is not applied, which keeps later draws aligned.
                        int cOffsetY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The crop origin keeps a 10-pixel margin. For a width of 800 and W =
                            // 100 it falls in 10..689. If the width is below W + 20, the upper
                            // bound drops under 10 and Random.Next throws.
                            int randX = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W + 10));
                            // The same rule applies vertically with H, so the height must be at
                            // least H + 20.
                            int randY = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H + 10));

                            // A value from 1 to 4, passed through to the cropper.
                            int crop = rndCrop.Next(1, 5);

                            // At this point rect has its final size, but X and Y still hold the
                            // previous tile's position, or 0 on the first tile. Moving the
                            // position assignments below ahead of this call would change what is
                            // passed.
                            CroppedBitmap img = _cropBitmap!.CropT2013(
                                map1,
                                map2,
                                rect,
                                randX,
                                randY,
                                crop,
                                selectedSourceUseIdx,
                                j3,
                                j2,
                                true);

                            // Freezing makes the bitmap immutable, so WPF can share it without
                            // tracking changes; the brush is frozen in the same way below.
                            img.Freeze();

                            // The last TransformRandom argument is false here; the vertical bars
                            // pass true.
                            imgfill1 = new ImageBrush()
                            {
                                ImageSource = img,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    rndTrans1,
                                    rndTrans2,
                                    false),
                            };
                            imgfill1.Freeze();
                        }

                        // W and H record the tile's size, not its position.
                        PqVisual unitGroup1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rect.Width,
                            H = rect.Height,
                        };

                        // Disposing the context at the end of the using block closes the drawing
                        // for this visual.
                        using (DrawingContext unitDC1 = unitGroup1.RenderOpen())
                        {
                            // X and Y are overwritten first, so offsets added for an earlier tile
                            // never accumulate in the reused rect.
                            rect.X = unitGroupX1;
                            rect.Y = unitGroupY1;

                            // The offset is applied only when the range is above 1; with a bound
                            // of 1, Next returns 0 anyway.
                            if (chaosOffsetX > 1)
                            { rect.X += cOffsetX; }
                            if (chaosOffsetY > 1)
                            { rect.Y += cOffsetY; }

                            GeoRectangle.RoundRect(
                                unitDC1,
                                rect,
                                UtilsBrush.ImgBrush(isPreview, br, imgfill1),
                                pen,
                                isPreview,
                                cornerRadius,
                                lockCorners,
                                joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // One visual is added per tile, so a call adds 12 × colVal × rowVal
                            // visuals, for example 72 for 3 columns and 2 rows.
                            drawCanvas.AddVisual(unitGroup1);
                        }

                        // Cleared so no brush reference is carried into the next iteration.
                        imgfill1 = null;
                    }
                }
            }

            // 2) Group version 1:2 vertikal
            for (int j1 = 0; j1 < 2; j1++)
            {
                int dH = H * j1;
                for (int j2 = 0; j2 < rowVal; j2++)
                {
                    int unitGroupY2 = unitRowValL * j2 + dH * 2;
                    for (int j3 = 0; j3 < colVal; j3++)
                    {
                        // The vertical bars sit at (3H, 0) for j1 = 0 and at (0, 2H) for j1 = 1,
                        // which is (150, 0) and (0, 100) for H = 50. Each fills the side that the
                        // horizontal bars leave open.
                        int unitGroupX2 = H * 3 + unitRowValL * j3 - dH * 3;

                        //-----------------------

                        // chaos
                        int cOffsetX = rndChaos.Next(chaosOffsetX);
                        int cOffsetY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The crop bounds still use W across and H down, the same as for the
                            // horizontal bars.
                            int randX = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (W + 10));
                            int randY = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H + 10));

                            int crop = rndCrop.Next(1, 5);

                            // The same horizontal rect and true flag as group 1 are passed here.
                            // The only argument that differs from group 1 is the true at the end
                            // of TransformRandom.
                            CroppedBitmap img = _cropBitmap!.CropT2013(
                                map1,
                                map2,
                                rect,
                                randX,
                                randY,
                                crop,
                                selectedSourceUseIdx,
                                j3,
                                j2,
                                true);

                            img.Freeze();

                            imgfill1 = new ImageBrush()
                            {
                                ImageSource = img,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    rndTrans1,
                                    rndTrans2,
                                    true),
                            };
                            imgfill1.Freeze();
                        }
                        // The recorded size takes rectV's swapped sides.
                        PqVisual unitGroup1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rectV.Width,
                            H = rectV.Height,
                        };

                        using (DrawingContext unitDC1 = unitGroup1.RenderOpen())
                        {
                            // rectV is positioned and offset in the same way as rect.
                            rectV.X = unitGroupX2;
                            rectV.Y = unitGroupY2;

                            if (chaosOffsetX > 1)
                            { rectV.X += cOffsetX; }
                            if (chaosOffsetY > 1)
                            { rectV.Y += cOffsetY; }

                            GeoRectangle.RoundRect(
                                unitDC1,
                                rectV,
                                UtilsBrush.ImgBrush(isPreview, br, imgfill1),
                                pen,
                                isPreview,
                                cornerRadius,
                                lockCorners,
                                joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            drawCanvas.AddVisual(unitGroup1);
                        }

                        imgfill1 = null;
                    }
                }
            }

            // 3) Group Sqr Version Vertical

            for (int j1 = 0; j1 < 3; j1++)
            {
                int dH = H * j1;
                for (int j2 = 0; j2 < rowVal; j2++)
                {
                    // The first row of three squares sits at y = H, with x = 0, H and 2H in each
                    // cell. When W is 2H, this row fills the space between the first horizontal
                    // bar and the first vertical bar.
                    int unitGroupY2_3 = H + unitRowValL * j2;
                    for (int j3 = 0; j3 < colVal; j3++)
                    {
                        int unitGroupX2_3 = unitRowValL * j3 + dH;

                        //-----------------------

                        // chaos
                        int cOffsetX = rndChaos.Next(chaosOffsetX);
                        int cOffsetY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Squares keep the 10-pixel margin using H on both axes, so each map
                            // dimension must be at least H + 20.
                            int randX = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H + 10));
                            int randY = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H + 10));

                            int crop = rndCrop.Next(1, 5);

                            // Squares pass rectSqr and false, not the bar rect and true.
                            CroppedBitmap img = _cropBitmap!.CropT2013(
                                map1,
                                map2,
                                rectSqr,
                                randX,
                                randY,
                                crop,
                                selectedSourceUseIdx,
                                j3,
                                j2,
                                false);

                            img.Freeze();

                            imgfill1 = new ImageBrush()
                            {
                                ImageSource = img,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    rndTrans1,
                                    rndTrans2,
                                    false),
                            };
                            imgfill1.Freeze();
                        }

                        PqVisual unitGroup1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rectSqr.Width,
                            H = rectSqr.Height,
                        };

                        using (DrawingContext unitDC1 = unitGroup1.RenderOpen())
                        {
                            // The squares in every group reuse rectSqr, so this reset before the
                            // offsets matters just as it does for the bars.
                            rectSqr.X = unitGroupX2_3;
                            rectSqr.Y = unitGroupY2_3;

                            if (chaosOffsetX > 1)
                            { rectSqr.X += cOffsetX; }
                            if (chaosOffsetY > 1)
                            { rectSqr.Y += cOffsetY; }

                            GeoRectangle.RoundRect(
                                unitDC1,
                                rectSqr,
                                UtilsBrush.ImgBrush(isPreview, br, imgfill1),
                                pen,
                                isPreview,
                                cornerRadius,
                                lockCorners,
                                joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            drawCanvas.AddVisual(unitGroup1);
                        }

                        imgfill1 = null;
                    }
                }
            }

            // 4) Group Sqr Version Horizontal
            for (int j1 = 0; j1 < 3; j1++)
            {
                int dH = H * j1;
                for (int j2 = 0; j2 < rowVal; j2++)
                {
                    int unitGroupY3_3 = W + unitRowValL * j2;
                    for (int j3 = 0; j3 < colVal; j3++)
                    {
                        // The second row of three squares sits at y = W, with x = H, 2H and 3H.
                        // When W is 2H, this is the row just below group 3, shifted right by H.
                        int unitGroupX3_3 = H + unitRowValL * j3 + dH;

                        //-----------------------

                        // chaos
                        int cOffsetX = rndChaos.Next(chaosOffsetX);
                        int cOffsetY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The same H-based bounds as group 3.
                            int randX = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H + 10));
                            int randY = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H + 10));

                            int crop = rndCrop.Next(1, 5);

                            CroppedBitmap img = _cropBitmap!.CropT2013(
                                map1,
                                map2,
                                rectSqr,
                                randX,
                                randY,
                                crop,
                                selectedSourceUseIdx,
                                j3,
                                j2,
                                false);

                            img.Freeze();

                            imgfill1 = new ImageBrush()
                            {
                                ImageSource = img,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    rndTrans1,
                                    rndTrans2,
                                    false),
                            };
                            imgfill1.Freeze();
                        }

                        PqVisual unitGroup1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rectSqr.Width,
                            H = rectSqr.Height,
                        };

                        using (DrawingContext unitDC1 = unitGroup1.RenderOpen())
                        {
                            rectSqr.X = unitGroupX3_3;
                            rectSqr.Y = unitGroupY3_3;

                            if (chaosOffsetX > 1)
                            { rectSqr.X += cOffsetX; }
                            if (chaosOffsetY > 1)
                            { rectSqr.Y += cOffsetY; }

                            GeoRectangle.RoundRect(
                                unitDC1,
                                rectSqr,
                                UtilsBrush.ImgBrush(isPreview, br, imgfill1),
                                pen,
                                isPreview,
                                cornerRadius,
                                lockCorners,
                                joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            drawCanvas.AddVisual(unitGroup1);
                        }

                        imgfill1 = null;
                    }
                }
            }

            // 5) Group version 2:1 horizontal Sqr
            for (int j1 = 0; j1 < 2; j1++)
            {
                int dH = H * j1;
                for (int j2 = 0; j2 < rowVal; j2++)
                {
                    int unitGroupY4 = unitRowValL * j2 + dH * 3;
                    for (int j3 = 0; j3 < colVal; j3++)
                    {
                        // Two squares sit at (W, 0) for j1 = 0 and at (W - H, 3H) for j1 = 1. With
                        // W = 2H and H = 50 these are (100, 0) and (50, 150), directly beside each
                        // horizontal bar.
                        int unitGroupX4 = W + unitRowValL * j3 - dH;

                        //-----------------------

                        // chaos
                        int cOffsetX = rndChaos.Next(chaosOffsetX);
                        int cOffsetY = rndChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The same H-based bounds as the other square groups.
                            int randX = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (H + 10));
                            int randY = rndCrop.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (H + 10));

                            int crop = rndCrop.Next(1, 5);

                            CroppedBitmap img = _cropBitmap!.CropT2013(
                                map1,
                                map2,
                                rectSqr,
                                randX,
                                randY,
                                crop,
                                selectedSourceUseIdx,
                                j3,
                                j2,
                                false);

                            img.Freeze();

                            imgfill1 = new ImageBrush()
                            {
                                ImageSource = img,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    rndTrans1,
                                    rndTrans2,
                                    false),
                            };
                            imgfill1.Freeze();
                        }

                        PqVisual unitGroup1 = new()
                        {
                            Id = Guid.NewGuid(),
                            W = rectSqr.Width,
                            H = rectSqr.Height,
                        };

                        using (DrawingContext unitDC1 = unitGroup1.RenderOpen())
                        {
                            rectSqr.X = unitGroupX4;
                            rectSqr.Y = unitGroupY4;

                            if (chaosOffsetX > 1)
                            { rectSqr.X += cOffsetX; }
                            if (chaosOffsetY > 1)
                            { rectSqr.Y += cOffsetY; }

                            GeoRectangle.RoundRect(
                                unitDC1,
                                rectSqr,
                                UtilsBrush.ImgBrush(isPreview, br, imgfill1),
                                pen,
                                isPreview,
                                cornerRadius,
                                lockCorners,
                                joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // This is the last group drawn, so these squares are the last visuals
                            // a call adds to the canvas.
                            drawCanvas.AddVisual(unitGroup1);
                        }

                        imgfill1 = null;
                    }
                }
            }
        }
    }
}
