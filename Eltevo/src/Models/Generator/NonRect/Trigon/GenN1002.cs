/*
 * Builds a layout of right-triangle visuals on a VisualsCanvas and, outside preview, fills each
 * triangle with a region cropped from one of two bitmaps. GenerateN1002 clears the canvas, makes
 * the gap even, derives a diagonal inset and several pixel offsets from the board size, then picks
 * one of three layouts by interiorElDir. Each layout runs nested row and column loops that draw
 * jitter from a chaos stream for every tile. Outside preview, each tile is also cropped and
 * transformed through the shared static cropper and rendered with GeoTrigon.TrigonRight into a new
 * PqVisual added to the canvas. Reused Rect values carry positions between iterations, and the
 * static cropper is shared between calls.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;
using LibGeometry;
using LibGeometry.Trigon;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.NonRect.Trigon
{
    /// <summary>
    /// Apart from the cropper field below, nothing persists between calls: the single entry point
    /// rebuilds every visual from its arguments each time it runs.
    /// </summary>
    public static class GenN1002
    {
        /// <summary>
        /// Cropper shared by every call. A non-preview call replaces it with a fresh
        /// TransBitmapN1000 before any tile is built. Preview calls neither create nor read it, so
        /// preview works even while the field is still null.
        /// </summary>
        private static ITransBitmapN1000 _cropBitmap;
        /// <summary>
        /// Adds rowVal × colVal tiles per grid. interiorElDir 1 gives four grids. interiorElDir 2
        /// gives four grids, each drawn twice at two set offsets. Any other value gives six groups,
        /// each drawn twice, with rows alternating between an unshifted and a left-shifted pattern.
        /// Each added visual carries a VisualPosId equal to the orientation code passed to
        /// TrigonRight for it. With isPreview true nothing is cropped, so map1, map2,
        /// selectedSourceUseIdx, the flip and rotation flags and the pattern and transform seeds
        /// have no effect on the result.
        /// </summary>
        public static void GenerateN1002(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double rowShift1,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool joinCorners,
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,
            CornType cornerTypeTopLeft,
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
            BitmapImage map2,
            int boardW,
            int boardH,
            int interiorElDir)
        {
            // Existing visuals are removed first, so a new run replaces the pattern instead of
            // stacking on top of the previous one.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so a block width of 120.9 spaces columns 120 pixels
            // apart. From here on, only these integer steps set row and column spacing.
            int blockW2 = (int)blockW1;
            int blockH2 = (int)blockH1;
            int gapX2 = (int)gapX1;

            // Four separate Random instances are used, so draws from one never shift another's
            // sequence. The pattern stream picks crop origins and the map expander, the two
            // transform streams go to the cropper, and the chaos stream supplies positional
            // jitter. Changing how many jitter values are drawn therefore never changes which
            // bitmap region a tile receives.
            Random random_Pattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Both transform streams are built from the same seed and auto flag, and every crop
            // call receives both of them together.
            Random random_Transform1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random random_Transform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Drawn from for every tile, or once per row in the two row-spanning groups of the
            // default layout, whether or not the jitter is applied.
            Random random_ChaosOffset = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // A full render gets a new cropper. Preview skips this because it never crops.
            if (!isPreview)
            {
                _cropBitmap = new TransBitmapN1000();
            }

            // Holds the current tile's bitmap brush. It is assigned only on the non-preview path
            // and is cleared after each tile, so in preview it is null every time
            // UtilsBrush.ImgBrush receives it.
            ImageBrush imgTileFill = null!;
            // A single solid brush is built once from fillCol. It is handed to UtilsBrush.ImgBrush
            // with isPreview and the current bitmap brush for every shape.
            Brush strokeFillBrush = UtilsBrush.FillBrush(fillCol);
            // One pen outlines every shape. It is built from the stroke colour and width, and the
            // owning visual and isPreview are passed through to UtilsPen.
            Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Forces an even gap: 5 becomes 6, while 6 stays 6. The inset below and every offset
            // are derived from this adjusted value, never from gapX1.
            if (gapX2 % 2 != 0)
            {
                gapX2 += 1;
            }

            // Half the diagonal of a gap-sized square, rounded twice. For gap 6: sqrt(72) ≈ 8.49
            // rounds to 8, and halved that gives 4. Math.Round defaults to round-half-to-even, so
            // gap 8 gives sqrt(128) ≈ 11.31 → 11 → 5.5 → 6, and gap 12 gives sqrt(288) ≈ 16.97 →
            // 17 → 8.5 → 8. A gap of 0 gives an inset of 0. Every layout uses this inset to shift
            // some of its groups.
            int hypotenuse2X = (int)Math.Round((int)Math.Round(Math.Sqrt(Math.Pow(gapX2, 2) + Math.Pow(gapX2, 2))) / 2.0);

            int blocksLeft, blocksTop, blocksSet;
            int offsetX, offsetXX, offsetXXX, offsetY, offsetYY;
            int rectX, rectY;
            int chaosOffsetX1, chaosOffsetY1;
            double tileSizeW, tileSizeH;

            // Each shape's bounding box is the full board size, not the block size. blockW2 and
            // blockH2 only set spacing, so a block smaller than the board makes neighbouring
            // bounding boxes overlap.
            tileSizeW = boardW;
            tileSizeH = boardH;

            // Row shift as a percentage of one tile step. With board width 100, gap 6 and inset 4
            // the step is 110, so rowShift1 = 50 gives (int)(0.5 × 110) = 55. The default layout
            // subtracts this value from the x position of its odd rows. Case 2 reuses the variable
            // for its own set offsets.
            offsetX = (int)((rowShift1 / 100) * (tileSizeW + gapX2 + hypotenuse2X));
            // One tile step including one inset: 110 in the running example. Case 1 starts its
            // fourth grid at this x offset.
            offsetXX = (int)(tileSizeW + gapX2 + hypotenuse2X);
            // Like offsetXX but with the inset counted twice: 114 in the example. Cases 1 and 2
            // start their right-hand groups here. The default layout overwrites the value with a
            // per-set offset before reading it.
            offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X * 2);
            // Vertical counterparts of the two horizontal steps: 110 and 114 for a board height of
            // 100. Case 2 overwrites offsetY per set and uses offsetYY to place its third group
            // below the first.
            offsetY = (int)(tileSizeH + gapX2 + hypotenuse2X);
            offsetYY = (int)(tileSizeH + gapX2 + hypotenuse2X * 2);

            // Crop size passed to the cropper. It is always the full board at the origin, so every
            // bitmap region matches a shape's bounding box.
            Rect rectTileFill = new(0, 0, tileSizeW, tileSizeH);
            // Placement rectangles reused for every tile. Only X and Y are rewritten, and Width
            // and Height stay at the board size, so each visual's W and H can be read from them
            // before positioning. A holds orientation 0 and 2 shapes and B holds orientation 1 and
            // 3 shapes. A1 and C hold the second shape drawn into a row-spanning visual.
            Rect rectTriggerA = new(0, 0, tileSizeW, tileSizeH);
            Rect rectTriggerA1 = new(0, 0, tileSizeW, tileSizeH);
            Rect rectTriggerB = new(0, 0, tileSizeW, tileSizeH);
            Rect rectTriggerC = new(0, 0, tileSizeW, tileSizeH);

            // Picks the layout. Values 1 and 2 have dedicated branches; every other value,
            // including 0 and negative values, falls to the default branch.
            switch (interiorElDir)
            {
                // 1st, Top
                case 1:
                    // First of four full grids: rowVal × colVal tiles at plain block steps with
                    // orientation code 2. It is the only grid in this branch whose crop receives
                    // the caller's rot90 flags.
                    for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                    {
                        // Row origin at a plain block step: with blockH 120, row 2 starts at y =
                        // 240.
                        rectY = blockH2 * blocksTop;
                        for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                        {
                            rectX = blockW2 * blocksLeft;
                            // Random.Next(n) returns 0 to n − 1, so chaosOffsetX = 5 moves a tile
                            // 0–4 pixels right. Values of 0 and 1 both yield 0. A negative limit
                            // makes Random.Next throw ArgumentOutOfRangeException, even in
                            // preview.
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                            // Bitmap work runs only outside preview. In preview no crop is made
                            // and the pattern and transform streams are never drawn from.
                            if (!isPreview)
                            {
                                // The crop origin is drawn from 10 up to, but not including, the
                                // map width minus the board width minus 10. With a map 1000 pixels
                                // wide and a board of 100 the range is 10–889, so the crop ends at
                                // most at x = 989. The width must be at least the board width plus
                                // 20; otherwise the lower bound exceeds the upper and Random.Next
                                // throws ArgumentOutOfRangeException.
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                // The same rule applies vertically: the height reported for the
                                // maps must be at least the board height plus 20.
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                // Random.Next(1, 5) yields 1, 2, 3 or 4, and the value is handed
                                // to the cropper unchanged.
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                // Crops a board-sized region at (cropX, cropY) and applies the
                                // flip and rotation flags with the two transform streams. The last
                                // two arguments are the row index and a flag. Throughout this
                                // method the flag is 1 exactly when the orientation code given to
                                // TrigonRight for that tile is odd, so it is 0 here for code 2.
                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    0
                                );

                                // Freezing makes the bitmap immutable, so the brush can hold it
                                // without change tracking and WPF can share it across threads.
                                cropTileFill.Freeze();

                                // UniformToFill keeps the crop's aspect ratio while covering the
                                // whole shape, and TileMode.None draws the image once instead of
                                // repeating it.
                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                // The brush is frozen as well, because it becomes part of the
                                // drawing recorded into this tile's visual.
                                imgTileFill.Freeze();
                            }

                            // VisualPosId is set to the same code passed as the final TrigonRight
                            // argument below, 2 here. That pairing holds for every visual in this
                            // method. W and H come from the placement rectangle, whose size never
                            // changes.
                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerA.Width,
                                H = rectTriggerA.Height,
                                VisualPosId = 2
                            };

                            // Disposing the DrawingContext at the end of the using block commits
                            // what was drawn into visualTileFill.
                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                // Position is the grid cell plus optional jitter. Jitter is added
                                // only when its limit exceeds 1, which yields the same result as
                                // adding the zero that Next(0) or Next(1) returns.
                                rectTriggerA.X = rectX;
                                rectTriggerA.Y = rectY;
                                if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                // Records the final top-left corner, jitter included, so the
                                // visual carries the position where its shape was drawn.
                                visualTileFill.VisualRectX = rectTriggerA.X;
                                visualTileFill.VisualRectY = rectTriggerA.Y;

                                // Draws the shape with the board size as its nominal size and
                                // orientation code 2. The brush is whatever UtilsBrush.ImgBrush
                                // returns for the preview flag, the solid fill and the current
                                // bitmap brush.
                                GeoTrigon.TrigonRight
                                (
                                    dc,
                                    rectTriggerA,
                                    UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                    strokePen,
                                    isPreview,
                                    cornerRadius,
                                    joinCorners,
                                    cornerTypeTopLeft,
                                    (int)tileSizeW,
                                    (int)tileSizeH,
                                    2
                                );

                                // Each cell becomes its own visual, so this grid adds rowVal ×
                                // colVal visuals to the canvas.
                                drawCanvas.AddVisual(visualTileFill);
                            }

                            // Drops this tile's brush reference. The next tile builds its own
                            // brush when not in preview.
                            imgTileFill = null!;
                        }
                    }

                    // Second grid, orientation code 0. It uses the same rows as the first grid,
                    // shifted right by offsetXXX (114 in the example).
                    for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                    {
                        rectY = blockH2 * blocksTop;
                        for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                        {
                            // Column 0 of this grid starts at x = 114 and column 1 at 234, with
                            // blockW 120.
                            rectX = blockW2 * blocksLeft + offsetXXX;
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                            if (!isPreview)
                            {
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                // Only flipHor, flipVer and rot180 reach the cropper for this
                                // grid. Both quarter-turn flags are passed as false, whatever the
                                // caller chose.
                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    false,
                                    false,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    0
                                );

                                cropTileFill.Freeze();

                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                imgTileFill.Freeze();
                            }

                            // Tagged 0 to match the orientation code this grid passes to
                            // TrigonRight.
                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerA.Width,
                                H = rectTriggerA.Height,
                                VisualPosId = 0
                            };

                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                rectTriggerA.X = rectX;
                                rectTriggerA.Y = rectY;
                                if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                visualTileFill.VisualRectX = rectTriggerA.X;
                                visualTileFill.VisualRectY = rectTriggerA.Y;

                                // Orientation code 0 draws into rectTriggerA at the position set
                                // just above.
                                GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerA,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        0
                                    );

                                drawCanvas.AddVisual(visualTileFill);
                            }

                            imgTileFill = null!;
                        }
                    }

                    // Third grid, orientation code 3. It is offset down and right by the inset (4,
                    // 4 in the example) from the first grid, uses rectTriggerB, and passes flag 1
                    // to the cropper.
                    for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                    {
                        // Row 0 of this grid starts at y = 4 in the example, and row 1 at 124.
                        rectY = blockH2 * blocksTop + hypotenuse2X;
                        for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                        {
                            rectX = blockW2 * blocksLeft + hypotenuse2X;
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                            if (!isPreview)
                            {
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                // Flag 1 matches the odd orientation code 3. The quarter-turn
                                // flags are again forced to false.
                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    false,
                                    false,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    1
                                );

                                cropTileFill.Freeze();

                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                imgTileFill.Freeze();
                            }

                            // The W and H of rectTriggerB equal those of rectTriggerA, because all
                            // placement rectangles share the board size.
                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerB.Width,
                                H = rectTriggerB.Height,
                                VisualPosId = 3
                            };                            

                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                // In every layout, rectTriggerB holds the odd-orientation shapes
                                // and is positioned the same way rectTriggerA is for the even
                                // ones.
                                rectTriggerB.X = rectX;
                                rectTriggerB.Y = rectY;
                                if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                visualTileFill.VisualRectX = rectTriggerB.X;
                                visualTileFill.VisualRectY = rectTriggerB.Y;

                                GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerB,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        3
                                    );

                                drawCanvas.AddVisual(visualTileFill);
                            }

                            imgTileFill = null!;
                        }
                    }

                    // Fourth grid, orientation code 1. It sits down by the inset and right by
                    // offsetXX: x starts at 110 and y at 4 in the example.
                    for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                    {
                        rectY = blockH2 * blocksTop + hypotenuse2X;
                        for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                        {
                            // offsetXX equals offsetXXX minus the inset, so this grid starts 4
                            // pixels to the left of the second grid, 110 instead of 114.
                            rectX = blockW2 * blocksLeft + offsetXX;
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                            if (!isPreview)
                            {
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    false,
                                    false,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    1
                                );

                                cropTileFill.Freeze();

                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                imgTileFill.Freeze();
                            }

                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerB.Width,
                                H = rectTriggerB.Height,
                                VisualPosId = 1
                            };                            

                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                rectTriggerB.X = rectX;
                                rectTriggerB.Y = rectY;
                                if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                visualTileFill.VisualRectX = rectTriggerB.X;
                                visualTileFill.VisualRectY = rectTriggerB.Y;

                                // Orientation code 1, paired with VisualPosId 1 and cropper flag 1
                                // for this grid.
                                GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerB,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        1
                                    );

                                drawCanvas.AddVisual(visualTileFill);
                            }

                            imgTileFill = null!;
                        }
                    }
                    // Case 1 ends after four grids, adding 4 × rowVal × colVal visuals.
                    break;

                // 2nd, Bottom
                case 2:
                    // lower left inverted triangle
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // Each of case 2's four groups runs twice. Set 0 has no offset, and set 1
                        // shifts both right and down by one tile step (110, 110 in the example).
                        // These assignments overwrite offsetX and offsetY, so the row shift plays
                        // no part in this branch. The cast applies to the sum before the
                        // multiplication.
                        offsetX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;
                        offsetY = (int)(tileSizeH + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            // Rows of set 1 start one vertical tile step lower: row 0 at y = 110.
                            rectY = blockH2 * blocksTop + offsetY;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                // Set 0 fills from x = 0 and set 1 from x = 110.
                                rectX = blockW2 * blocksLeft + offsetX;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    // Unlike case 1, every group in this branch passes the
                                    // caller's rot90Cw and rot90Ccw flags to the cropper.
                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        0
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerA.Width,
                                    H = rectTriggerA.Height,
                                    VisualPosId = 2
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerA.X = rectX;
                                    rectTriggerA.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerA.X;
                                    visualTileFill.VisualRectY = rectTriggerA.Y;

                                    // Orientation code 2, with cropper flag 0 and VisualPosId 2,
                                    // for both sets.
                                    GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerA,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            2
                                        );

                                    drawCanvas.AddVisual(visualTileFill);
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    // Second group, orientation 0, mirrored horizontally. Set 0 starts at x =
                    // offsetXXX (114), and set 1 moves left by a tile step to 114 − 110 = 4, while
                    // y still moves down by a tile step.
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        offsetX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;
                        offsetY = (int)(tileSizeH + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop + offsetY;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                // Subtracting offsetX moves this group leftward as the set index
                                // grows, the opposite direction from the first group.
                                rectX = offsetXXX + blockW2 * blocksLeft - offsetX;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        0
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerA.Width,
                                    H = rectTriggerA.Height,
                                    VisualPosId = 0
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerA.X = rectX;
                                    rectTriggerA.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerA.X;
                                    visualTileFill.VisualRectY = rectTriggerA.Y;

                                    // Orientation code 0 in rectTriggerA, paired with VisualPosId
                                    // 0 and cropper flag 0.
                                    GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerA,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            0
                                        );

                                    drawCanvas.AddVisual(visualTileFill);
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    //higher left triangle
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // Third group, orientation 1, mirrored vertically. Set 0 starts at y =
                        // offsetYY (114), and set 1 moves up to 114 − 110 = 4, while x moves right
                        // by a tile step.
                        offsetX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;
                        offsetY = (int)(tileSizeH + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            // Rows inside a set still advance downward by blockH; only the
                            // starting y of each set moves up.
                            rectY = offsetYY + blockH2 * blocksTop - offsetY;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetX;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    // Flag 1 for the odd orientation code 1 that this group draws.
                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        1
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerB.Width,
                                    H = rectTriggerB.Height,
                                    VisualPosId = 1
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerB.X = rectX;
                                    rectTriggerB.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerB.X;
                                    visualTileFill.VisualRectY = rectTriggerB.Y;

                                    GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerB,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            1
                                        );

                                    drawCanvas.AddVisual(visualTileFill);
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // Fourth group, orientation 3. Both sets take the first group's positions
                        // plus the inset, so set 0 starts at (4, 4) and set 1 at (114, 114) in the
                        // example.
                        offsetX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;
                        offsetY = (int)(tileSizeH + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            // The inset is added after the set offset, so the diagonal step
                            // between sets matches the first group's.
                            rectY = offsetY + hypotenuse2X + blockH2 * blocksTop;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetX + hypotenuse2X;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        1
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerB.Width,
                                    H = rectTriggerB.Height,
                                    VisualPosId = 3
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerB.X = rectX;
                                    rectTriggerB.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerB.X;
                                    visualTileFill.VisualRectY = rectTriggerB.Y;

                                    GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerB,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            3
                                        );

                                    drawCanvas.AddVisual(visualTileFill);
                                }

                                imgTileFill = null!;
                            }
                        }
                    }
                    // Case 2 adds 8 × rowVal × colVal visuals: four groups with two sets each.
                    break;

                // Any other interiorElDir. There are six groups, each run for two sets that differ
                // only in offsetXXX, which is reused here as 0 for set 0 and one tile step (110)
                // for set 1. Even rows draw tiles at plain block positions. Odd rows draw tiles
                // moved left by the row shift offsetX, with one extra cell at the row's end.
                default:
                    // Group 1: orientation 1 tiles for the even rows, at y offset by the inset.
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // In this branch offsetXXX is reassigned per set before it is first read,
                        // so its earlier value of tile step plus twice the inset does not apply
                        // here.
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop + hypotenuse2X;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetXXX;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                // The crop and brush are built for odd rows too, although those
                                // rows are not drawn here. The pattern and transform streams
                                // therefore advance once per cell regardless of row parity.
                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        1
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerB.Width,
                                    H = rectTriggerB.Height,
                                    VisualPosId = 1
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerB.X = rectX;
                                    rectTriggerB.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerB.X;
                                    visualTileFill.VisualRectY = rectTriggerB.Y;

                                    // Only even rows (0, 2, 4…) draw and add the visual. On odd
                                    // rows the PqVisual has been created and positioned but is
                                    // never added to the canvas.
                                    if (blocksTop % 2 == 0)
                                    { 
                                        GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerB,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            1
                                        );

                                        drawCanvas.AddVisual(visualTileFill);
                                    }
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    // Group 2: orientation 0 tiles for the even rows, at y = row × blockH with x
                    // moved right by the inset, 4 in the example.
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop;

                            for (blocksLeft = 0; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetXXX + hypotenuse2X;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        0
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerA.Width,
                                    H = rectTriggerA.Height,
                                    VisualPosId = 0
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    rectTriggerA.X = rectX;
                                    rectTriggerA.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerA.X;
                                    visualTileFill.VisualRectY = rectTriggerA.Y;

                                    // Even rows again. The odd rows of this orientation come from
                                    // groups 5 and 6.
                                    if (blocksTop % 2 == 0)
                                    {
                                        GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerA,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            0
                                        );

                                        drawCanvas.AddVisual(visualTileFill);
                                    }
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    // full tile downward move
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // Group 3: one visual per row instead of one per cell. On odd rows it
                        // holds two orientation 1 shapes: one at column 0's position shifted left
                        // by offsetX, and one a full row width further right. With offsetX 55,
                        // blockW 120 and colVal 4, set 0 places them at x = −55 and x = 425, and
                        // set 1 adds 110 to both.
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            // Same y as the even-row orientation 1 tiles: the row start plus the
                            // inset. Jitter is drawn once per row and applied to both shapes.
                            rectY = blockH2 * blocksTop + hypotenuse2X;
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);


                            // One crop per row, so both shapes in this visual are filled from the
                            // same bitmap brush.
                            if (!isPreview)
                            {
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    1
                                );

                                cropTileFill.Freeze();

                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                imgTileFill.Freeze();
                            }

                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerB.Width,
                                H = rectTriggerB.Height,
                                VisualPosId = 1
                            };

                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                // Column 0's position minus the row shift. Group 4 uses the same
                                // formula for columns 1 to colVal − 1, so no cell is drawn twice.
                                rectTriggerB.X = -offsetX + offsetXXX;
                                rectTriggerB.Y = rectY;

                                // The position a column numbered colVal would have, one cell past
                                // the last regular column, shifted left the same way. With group 4
                                // this gives colVal + 1 shapes per odd row. When colVal is 0 this
                                // equals the first shape's x, so both shapes land on the same
                                // spot.
                                rectTriggerC.X = blockW2 * colVal - offsetX + offsetXXX;
                                rectTriggerC.Y = rectY;

                                // Both shapes take the same jitter, so they move together within
                                // their shared visual.
                                if (chaosOffsetX > 1)
                                {
                                    rectTriggerB.X += chaosOffsetX1;
                                    rectTriggerC.X += chaosOffsetX1;
                                }

                                if (chaosOffsetY > 1)
                                {
                                    rectTriggerB.Y += chaosOffsetY1;
                                    rectTriggerC.Y += chaosOffsetY1;
                                }

                                // The visual records only the first shape's position, although it
                                // draws two. Its W and H likewise describe one board-sized shape.
                                visualTileFill.VisualRectX = rectTriggerB.X;
                                visualTileFill.VisualRectY = rectTriggerB.Y;

                                // Only odd rows (1, 3, 5…) draw, the complement of groups 1 and 2.
                                // On even rows the visual is left off the canvas.
                                if (blocksTop % 2 != 0)
                                {
                                    GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerB,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        1
                                    );

                                    // The second shape goes into the same DrawingContext, so both
                                    // belong to one visual and share its VisualPosId of 1.
                                    GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerC,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        1
                                    );

                                    drawCanvas.AddVisual(visualTileFill);
                                }
                            }

                            imgTileFill = null!;
                        }
                    }

                    // Group 4: the orientation 1 cells of the odd rows between column 0 and the
                    // extra end cell.
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop + hypotenuse2X;

                            // Starting at 1 leaves column 0 to group 3, which has already drawn it
                            // together with the extra end cell.
                            for (blocksLeft = 1; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetXXX;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        1
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerB.Width,
                                    H = rectTriggerB.Height,
                                    VisualPosId = 1
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    // The row shift is applied here: with offsetX 55, column 1 of
                                    // set 0 lands at 120 − 55 = 65.
                                    rectTriggerB.X = rectX - offsetX;
                                    rectTriggerB.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerB.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerB.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerB.X;
                                    visualTileFill.VisualRectY = rectTriggerB.Y;

                                    if (blocksTop % 2 != 0)
                                    {
                                        GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerB,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            1
                                        );

                                        drawCanvas.AddVisual(visualTileFill);
                                    }
                                }

                                imgTileFill = null!;
                            }
                        }
                    }

                    // full tile upward move
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        // Group 5: the orientation 0 counterpart of group 3, at y = row × blockH
                        // with x moved right by the inset. In the example, set 0 places its pair
                        // at x = −51 and x = 429.
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop;
                            chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                            chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                            if (!isPreview)
                            {
                                int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                var cropTileFill = _cropBitmap.TransBitmapN1001
                                (
                                    map1,
                                    map2,
                                    rectTileFill,
                                    cropX,
                                    cropY,
                                    randomSelectMapExpander,
                                    selectedSourceUseIdx,
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    random_Transform1,
                                    random_Transform2,
                                    blocksTop,
                                    0
                                );

                                cropTileFill.Freeze();

                                imgTileFill = new ImageBrush()
                                {
                                    ImageSource = cropTileFill,
                                    TileMode = TileMode.None,
                                    Stretch = Stretch.UniformToFill
                                };

                                imgTileFill.Freeze();
                            }

                            var visualTileFill = new PqVisual()
                            {
                                Id = Guid.NewGuid(),
                                W = rectTriggerA.Width,
                                H = rectTriggerA.Height,
                                VisualPosId = 0
                            };

                            using (DrawingContext dc = visualTileFill.RenderOpen())
                            {
                                // Column 0's inset position minus the row shift. Group 6 covers
                                // columns 1 onward with the same formula.
                                rectTriggerA.X = -offsetX + hypotenuse2X + offsetXXX;
                                rectTriggerA.Y = rectY;

                                // One cell past the last column, shifted the same way. It uses a
                                // separate rectangle so both shapes can be drawn in one pass.
                                rectTriggerA1.X = blockW2 * colVal - offsetX + hypotenuse2X + offsetXXX;
                                rectTriggerA1.Y = rectY;

                                if (chaosOffsetX > 1)
                                {
                                    rectTriggerA.X += chaosOffsetX1;
                                    rectTriggerA1.X += chaosOffsetX1;
                                }

                                if (chaosOffsetY > 1)
                                {
                                    rectTriggerA.Y += chaosOffsetY1;
                                    rectTriggerA1.Y += chaosOffsetY1;
                                }

                                visualTileFill.VisualRectX = rectTriggerA.X;
                                visualTileFill.VisualRectY = rectTriggerA.Y;

                                // As in group 3, only odd rows draw and add this two-shape visual.
                                if (blocksTop % 2 != 0)
                                {
                                    GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerA,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        0
                                    );

                                    GeoTrigon.TrigonRight
                                    (
                                        dc,
                                        rectTriggerA1,
                                        UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                        strokePen,
                                        isPreview,
                                        cornerRadius,
                                        joinCorners,
                                        cornerTypeTopLeft,
                                        (int)tileSizeW,
                                        (int)tileSizeH,
                                        0
                                    );

                                    drawCanvas.AddVisual(visualTileFill);
                                }
                            }

                            imgTileFill = null!;
                        }
                    }

                    // Group 6: the orientation 0 cells of the odd rows between column 0 and the
                    // extra end cell.
                    for (blocksSet = 0; blocksSet < 2; blocksSet++)
                    {
                        offsetXXX = (int)(tileSizeW + gapX2 + hypotenuse2X) * blocksSet;

                        for (blocksTop = 0; blocksTop < rowVal; blocksTop++)
                        {
                            rectY = blockH2 * blocksTop;

                            // Column 0 is left to group 5.
                            for (blocksLeft = 1; blocksLeft < colVal; blocksLeft++)
                            {
                                rectX = blockW2 * blocksLeft + offsetXXX + hypotenuse2X;
                                chaosOffsetX1 = random_ChaosOffset.Next(chaosOffsetX);
                                chaosOffsetY1 = random_ChaosOffset.Next(chaosOffsetY);

                                if (!isPreview)
                                {
                                    int cropX = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2)) - ((int)tileSizeW + 10));
                                    int cropY = random_Pattern.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2)) - ((int)tileSizeH + 10));
                                    int randomSelectMapExpander = random_Pattern.Next(1, 5);

                                    var cropTileFill = _cropBitmap.TransBitmapN1001
                                    (
                                        map1,
                                        map2,
                                        rectTileFill,
                                        cropX,
                                        cropY,
                                        randomSelectMapExpander,
                                        selectedSourceUseIdx,
                                        flipHor,
                                        flipVer,
                                        rot180,
                                        rot90Cw,
                                        rot90Ccw,
                                        random_Transform1,
                                        random_Transform2,
                                        blocksTop,
                                        0
                                    );

                                    cropTileFill.Freeze();

                                    imgTileFill = new ImageBrush()
                                    {
                                        ImageSource = cropTileFill,
                                        TileMode = TileMode.None,
                                        Stretch = Stretch.UniformToFill
                                    };

                                    imgTileFill.Freeze();
                                }

                                var visualTileFill = new PqVisual()
                                {
                                    Id = Guid.NewGuid(),
                                    W = rectTriggerA.Width,
                                    H = rectTriggerA.Height,
                                    VisualPosId = 0
                                };

                                using (DrawingContext dc = visualTileFill.RenderOpen())
                                {
                                    // Column 1 of set 0 lands at 120 + 4 − 55 = 69 in the example.
                                    rectTriggerA.X = rectX - offsetX;
                                    rectTriggerA.Y = rectY;
                                    if (chaosOffsetX > 1) rectTriggerA.X += chaosOffsetX1;
                                    if (chaosOffsetY > 1) rectTriggerA.Y += chaosOffsetY1;

                                    visualTileFill.VisualRectX = rectTriggerA.X;
                                    visualTileFill.VisualRectY = rectTriggerA.Y;

                                    if (blocksTop % 2 != 0)
                                    {
                                        GeoTrigon.TrigonRight
                                        (
                                            dc,
                                            rectTriggerA,
                                            UtilsBrush.ImgBrush(isPreview, strokeFillBrush, imgTileFill),
                                            strokePen,
                                            isPreview,
                                            cornerRadius,
                                            joinCorners,
                                            cornerTypeTopLeft,
                                            (int)tileSizeW,
                                            (int)tileSizeH,
                                            0
                                        );

                                        drawCanvas.AddVisual(visualTileFill);
                                    }
                                }

                                imgTileFill = null!;
                            }
                        }
                    }
                    // For colVal of at least 1, each set gives every row colVal visuals per
                    // orientation. Odd rows carry colVal + 1 shapes per orientation, because one
                    // of their visuals draws two.
                    break;
            }
        }
    }
}
