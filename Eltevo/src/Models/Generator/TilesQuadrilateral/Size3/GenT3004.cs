/*
 * Fills a visuals canvas with a repeating layout of rounded tiles in three shapes, and each tile
 * or wrapped tile pair becomes its own visual. The layout repeats every blockH * 19 units on both
 * axes, colVal times across and rowVal times down. Within each period, regions A to AF place tiles
 * at fixed multiples of blockH and blockW: some as diagonal runs, some as single tiles, and some
 * as pairs that wrap across the left and right or top and bottom edges. In a full render each tile
 * gets a frozen ImageBrush cut at random from the two maps, with a random relative transform. In
 * preview no crop is built. Four seeded Random instances drive the crops, transforms and chaos
 * offsets, so the fixed region order decides which random values each tile uses.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3
{
    /// <summary>
    /// All state lives in locals except _cropBitmap, so every call to GenerateT3004 shares that one
    /// cropper field.
    /// </summary>
    public static class GenT3004
    {

        /// <summary>
        /// Replaced with a new CropBitmapT3000 at the start of each non-preview call. It is read
        /// only inside non-preview branches, so a preview call neither replaces nor reads it. If
        /// the first call is a preview, the field simply stays null.
        /// </summary>
        private static ICropBitmapT3000 _cropBitmap;

        /// <summary>
        /// Draws regions A to AF in that fixed order and adds one PqVisual per tile or per wrapped
        /// tile pair. When rowVal and colVal are both at least 1, the number of visuals is 48 *
        /// rowVal * colVal + 5 * rowVal * (colVal - 1) + 4 * (rowVal - 1) * colVal + 5 * rowVal + 4
        /// * colVal. For rowVal = colVal = 2 that is 192 + 10 + 8 + 10 + 8 = 228 visuals. Each
        /// visual draws two randOffset values, and outside preview also three randPattern values.
        /// </summary>
        public static void GenerateT3004
        (
            Visual thisVis,
            CornerRadius cornerRadius,
            Models.Visuals.VisualsCanvas drawCanvas,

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
            BitmapImage map2
        )
        {
            // Clearing first means a repeated call replaces the previous layout instead of laying
            // a second set of tiles over it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The cast truncates toward zero, so a blockW1 of 30.9 becomes 30. Every later
            // position and size is built from these whole numbers.
            int blockW = (int)blockW1;
            // blockH is truncated the same way, and the period is derived from it. A blockH1 of
            // 20.5 gives a period of 20 * 19 = 380, not 389.5.
            int blockH = (int)blockH1;

            // This horizontal gap is the only gap used. It is subtracted from both tile dimensions
            // below, so every shape shrinks by the same amount on each axis.
            int gap = (int)gapX1;

            // Separate generators keep the sequences independent. Crop choices, the two transform
            // streams and the chaos offsets each advance only their own Random, so adding or
            // removing draws from one leaves the others unchanged.
            Random randPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // Advanced only through TransformRandom, which is called once per tile in a full
            // render and not at all in preview.
            Random randTransform1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Built from the same seed arguments as randTransform1. Every TransformRandom call
            // receives both, always in the order randTransform1, randTransform2.
            Random randTransform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // Drawn twice for every visual, whether or not isPreview is set. A preview and a full
            // render that start from the same sequence therefore place every tile at the same
            // offset.
            Random randOffset = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // A new cropper for each full render. It is stored in the static field and used by
            // every CropT3004 call in the regions below.
            if (!isPreview)
            {
                _cropBitmap = new CropBitmapT3000();
            }

            // Stays null for the whole of a preview. In a full render it holds the current tile's
            // frozen brush and is set back to null after each tile or tile pair.
            ImageBrush source = null;

            // Built once and passed to ImgBrush with every tile, together with that tile's source.
            Brush fill = UtilsBrush.FillBrush(fillCol);

            // Built once; every RoundRect call in the method receives this same pen.
            Pen stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Width shared by two of the three shapes: one block width minus the gap. With blockW
            // 30 and gap 4 it is 26. The examples below use these sizes together with blockH 20.
            double w3004a = blockW - gap;
            // Height spans two block heights minus the gap, so with blockH 20 and gap 4 it is 36.
            double h3004a = (blockH * 2) - gap;

            // Three shapes, each in a pair. a and b are h3004a squares (36 by 36 in the example),
            // c and d are w3004a squares (26 by 26), and e and f are w3004a wide and h3004a tall
            // (26 by 36). The second rect of each pair is used only for the far copy in the wrap
            // regions. Each rect is shared by all tiles of its shape, and only its X and Y are
            // rewritten per tile.
            Rect rect3004a = new Rect(0, 0, h3004a, h3004a);
            Rect rect3004b = new Rect(0, 0, h3004a, h3004a);
            Rect rect3004c = new Rect(0, 0, w3004a, w3004a);
            Rect rect3004d = new Rect(0, 0, w3004a, w3004a);
            Rect rect3004e = new Rect(0, 0, w3004a, h3004a);
            Rect rect3004f = new Rect(0, 0, w3004a, h3004a);

            // Length of one repeat period on both axes; each region adds shiftRow * i across and
            // shiftRow * j down. With blockH 20 it is 380, so colVal 3 gives a layout 1140 units
            // wide before wrap copies and chaos shifts.
            int shiftRow = (blockH * 19);

            #region A
            // Region A: six w3004a squares per period in a diagonal run, each step moving blockW
            // right and two block heights down. With the example sizes, k from 0 to 5 gives X
            // offsets 0, 30, ..., 150 and Y offsets 40, 80, ..., 240 inside the period.
            for (int k = 0; k < 6; k++)
            {
                // Row step of the run. Two block heights per step matches the height of the tall
                // shape drawn in later regions.
                int rA3 = blockH * 2 * k;
                int cA4 = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // The run starts two block heights below the period top. In period row j = 1,
                    // k = 0 sits at Y = 40 + 380 = 420.
                    int rowA = blockH * 2 + (shiftRow) * j + rA3;
                    for (int i = 0; i < colVal; i++)
                    {
                        // This run has no fixed column start: in period column 2, k = 3 lands at X
                        // = 760 + 90 = 850.
                        int colA = (shiftRow) * i + cA4;
                        // Offset for Chaos
                        int offA = randOffset.Next(chaosOffsetX);
                        // Both offsets are drawn before the preview check and even when chaos is
                        // off. Every visual therefore uses exactly two randOffset values, and
                        // later tiles keep their offsets when preview is toggled. Next(n) returns
                        // 0 to n - 1, returns 0 for n = 0, and throws ArgumentOutOfRangeException
                        // for a negative n.
                        int offB = randOffset.Next(chaosOffsetY);

                        // The crop and brush are built only for the full render, so randPattern
                        // and both transform generators do not advance during a preview.
                        if (!isPreview)
                        {
                            // Both axes use the block width plus 10 as the margin, because this
                            // shape is a square of side w3004a.
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = blockW + 10; // min source height pixel
                            // cropX is at most maxWidth - 1, so cropX + blockW stays at or below
                            // the value from MaxMapPixelWidth minus 11.
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            // The height margin also uses blockW, because this shape's height is
                            // w3004a as well.
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            // Random.Next(10, maxWidth) throws ArgumentOutOfRangeException when
                            // maxWidth is below 10, so MaxMapPixelWidth must return at least
                            // minWidth + 10. The same holds for the height. Example: blockW 40
                            // gives minWidth 50, so the value must be at least 60. A width of 1000
                            // gives maxWidth 950 and cropX from 10 to 949, because the upper bound
                            // is exclusive.
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            // Next(1, 5) excludes 5, so mapPick is 1, 2, 3 or 4.
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            // Every w3004a square crop, in regions A to M, passes the flag pair
                            // false, true; the other two shapes pass different pairs. This tile
                            // has used three randPattern values by this point.
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004c,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                true
                            );
                            // Freezing makes the cropped bitmap unmodifiable, so the frozen brush
                            // built next can hold it without change notifications.
                            cropped.Freeze();
                            // TileMode.None paints the crop once instead of repeating it.
                            // RelativeTransform works in the brush's 0 to 1 box coordinates, so
                            // the transform from TransformRandom is relative to the painted area,
                            // not in canvas units.
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            // The frozen brush cannot change afterwards; the draw call below only
                            // reads it.
                            source.Freeze();
                        }

                        // Each tile is its own visual with a new Guid, so two tiles at the same
                        // spot still get distinct Ids. W and H are read from the rect size, which
                        // never changes; only X and Y change per tile.
                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004c.Width,
                            H = rect3004c.Height
                        };

                        // The drawing is committed to the visual when the using block disposes the
                        // context, which happens after AddVisual has run.
                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            // The position is set here because rect3004c is shared by every tile
                            // of this shape. This overwrites the previous tile's X and Y.
                            rect3004c.X = colA;
                            rect3004c.Y = rowA;

                            // A chaosOffsetX of 0 or 1 leaves the tile on its grid spot, and
                            // Next(1) would return 0 anyway. With chaosOffsetX 8 the tile moves
                            // right by 0 to 7 units, never left.
                            if (chaosOffsetX > 1)
                            {
                                // The offset is added after the grid position, so it shifts the
                                // tile from its own spot and does not build up from tile to tile.
                                rect3004c.X += offA;
                            }

                            // The vertical shift follows the same rule: 0 or 1 means no shift, and
                            // larger values move the tile down only.
                            if (chaosOffsetY > 1)
                            {
                                rect3004c.Y += offB;
                            }

                            // In preview source is null, so what ImgBrush paints with depends only
                            // on isPreview and fill. The corner settings are the same for every
                            // tile in the method.
                            GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            // The visual is added while the context is still open; nothing else
                            // happens between this call and the end of the using block.
                            drawCanvas.AddVisual(visual);
                        }
                        // Clearing the reference keeps this tile's brush from reaching the next
                        // tile on a path that builds no new brush.
                        source = null;
                    }
                }
            }
            #endregion

            #region B
            // Region B: four w3004a squares per period in the same diagonal step as A, starting
            // one block height across and nine down. For example, k = 3 gives X = 20 + 90 = 110
            // and Y = 180 + 120 = 300.
            for (int k = 0; k < 4; k++)
            {
                int rB7 = blockH * 2 * k;
                int cB8 = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // Rows start nine block heights below the period top. The last tile, k = 3,
                    // ends at Y = 300 + 26 = 326 with the example sizes.
                    int rowB = blockH * 9 + (shiftRow) * j + rB7;
                    for (int i = 0; i < colVal; i++)
                    {
                        // The column start uses blockH, so changing blockH alone moves the whole
                        // run sideways, while blockW only sets the step between its tiles.
                        int colB = blockH + (shiftRow) * i + cB8;
                        // Offset for Chaos
                        int offAB = randOffset.Next(chaosOffsetX);
                        // Offsets are always drawn X first, then Y. Swapping these two lines would
                        // exchange the axes of every offset from here to the last region.
                        int offBB = randOffset.Next(chaosOffsetY);

                        // Each tile takes three randPattern values, so the crops in region B
                        // depend on how many tiles region A produced: 6 * rowVal * colVal.
                        if (!isPreview)
                        {
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = blockW + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            // Same shape and flag pair as region A, so crops of one shape are
                            // requested the same way across regions.
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004c,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                true
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004c.Width,
                            H = rect3004c.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            // X and Y are absolute canvas coordinates; the visual carries no
                            // offset of its own.
                            rect3004c.X = colB;
                            rect3004c.Y = rowB;

                            if (chaosOffsetX > 1)
                            {
                                rect3004c.X += offAB;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004c.Y += offBB;
                            }

                            GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region C
            // Region C: three w3004a squares per period, starting eight block heights across and
            // one down. For example, k = 2 gives X = 160 + 60 = 220 and Y = 20 + 80 = 100 in the
            // first period.
            for (int k = 0; k < 3; k++)
            {
                int rC6 = blockH * 2 * k;
                int cC15 = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // With a row start of one block height, k = 0 to 2 give Y = 20, 60 and 100 in
                    // period row 0.
                    int rowC = blockH + (shiftRow) * j + rC6;
                    for (int i = 0; i < colVal; i++)
                    {
                        // With a column start of eight block heights, k = 0 to 2 give X = 160, 190
                        // and 220 in period column 0.
                        int colC = blockH * 8 + (shiftRow) * i + cC15;
                        // Offset for Chaos
                        int offAC = randOffset.Next(chaosOffsetX);
                        int offBC = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // The margins match regions A and B because the shape is the same;
                            // only the position formulas differ.
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = blockW + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            // Nothing in the method catches an exception from this call, so a
                            // failed crop ends the method and leaves the tiles already added on
                            // the canvas.
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004c,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                true
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004c.Width,
                            H = rect3004c.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            // With chaos off, period column 1, row 1, k = 0 sits at X = 160 + 380
                            // = 540 and Y = 20 + 380 = 400.
                            rect3004c.X = colC;
                            rect3004c.Y = rowC;

                            if (chaosOffsetX > 1)
                            {
                                rect3004c.X += offAC;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004c.Y += offBC;
                            }

                            GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region D
            // Region D: one w3004a square per period, at the period top and one blockW left of the
            // next column boundary. For example, X = 380 - 30 = 350 and Y = 0, and column 1 gives
            // X = 730.
            for (int j = 0; j < rowVal; j++)
            {
                // There is no fixed row start: row j sits exactly on the period boundary Y = 380 *
                // j, so a chaos shift can only push it down into the period.
                int rowD = (shiftRow) * j;
                for (int i = 0; i < colVal; i++)
                {
                    // With the example sizes the tile spans X 350 to 376, inside the 380 period
                    // before any chaos shift.
                    int colD = shiftRow - blockW + (shiftRow) * i;
                    // Offset for Chaos
                    int offAD = randOffset.Next(chaosOffsetX);
                    // One tile per period, so this region uses rowVal * colVal pairs of offset
                    // values.
                    int offBD = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // Period row 2 puts this tile at Y = 760 before chaos.
                        rect3004c.X = colD;
                        rect3004c.Y = rowD;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAD;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBD;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region E
            // Region E: one w3004a square per period, two block heights across and one blockW
            // above the next row boundary. For example, X = 40 and Y = 350, and row 1 gives Y =
            // 730.
            for (int j = 0; j < rowVal; j++)
            {
                // The blockW term that moves D along X moves E along Y instead.
                int rowE = shiftRow - blockW + (shiftRow) * j;
                for (int i = 0; i < colVal; i++)
                {
                    // With the example sizes the tile spans X 40 to 66 within each period.
                    int colE = blockH * 2 + (shiftRow) * i;
                    // Offset for Chaos
                    int offAE = randOffset.Next(chaosOffsetX);
                    // E runs right after D, so its offsets come directly after D's rowVal * colVal
                    // pairs in the randOffset sequence.
                    int offBE = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004c.X = colE;
                        rect3004c.Y = rowE;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAE;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBE;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region F
            // Region F: w3004a squares seven block heights down and two block heights left of each
            // column boundary. Column 0 is skipped because its tile would start at X = -40; region
            // J draws that tile together with its copy at the right edge.
            for (int k = 0; k < rowVal; k++)
            {
                // The row start is shared by every column in row k: 140 + 380 * k with the example
                // sizes.
                int rH7 = blockH * 7 + shiftRow * k;
                // Starting at 1 gives colVal - 1 tiles per row. With colVal 1 this loop draws
                // nothing, and J alone supplies the tiles at this height.
                for (int i = 1; i < colVal; i++)
                {
                    // For example, i = 1 gives X = 380 - 40 = 340 and, in row 0, Y = 140.
                    int cH5 = (shiftRow) * i - (blockH * 2);
                    // Offset for Chaos
                    int offAH = randOffset.Next(chaosOffsetX);
                    int offBH = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        // For i = 2 the tile sits at X = 720, so consecutive tiles are one period
                        // apart.
                        rect3004c.X = cH5;
                        rect3004c.Y = rH7;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAH;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBH;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region G
            // Region G: like F, but fourteen block heights down and one block height left of each
            // column boundary; i = 1 gives X = 360 and Y = 280. Region K draws column 0 and the
            // right edge.
            for (int k = 0; k < rowVal; k++)
            {
                int rG14 = blockH * 14 + shiftRow * k;
                for (int i = 1; i < colVal; i++)
                {
                    // With the example sizes the tile at X = 360 reaches 386, so it crosses the
                    // column boundary at 380 into the next period.
                    int cG1 = (shiftRow) * i - blockH;
                    // Offset for Chaos
                    int offAG = randOffset.Next(chaosOffsetX);
                    int offBG = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004c.X = cG1;
                        rect3004c.Y = rG14;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAG;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBG;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region H
            // Region H: w3004a squares five block heights across and one block height above each
            // row boundary. Row 0 is skipped because its tile would start at Y = -20; region L
            // draws it with a copy at the bottom edge.
            for (int k = 1; k < rowVal; k++)
            {
                // For example, k = 1 gives Y = 360 and column 0 gives X = 100. The tile reaches Y
                // = 386, across the row boundary.
                int rI7 = shiftRow * k - blockH;
                for (int i = 0; i < colVal; i++)
                {
                    // The column start is five block heights, so successive columns give X = 100,
                    // 480, 860 with the example sizes.
                    int cI5 = blockH * 5 + (shiftRow) * i;
                    // Offset for Chaos
                    int offAI = randOffset.Next(chaosOffsetX);
                    int offBI = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004c.X = cI5;
                        rect3004c.Y = rI7;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAI;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBI;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region I
            // Region I: w3004a squares thirteen block heights across and two above each row
            // boundary, from row 1. Region M covers row 0 and its bottom copy.
            for (int k = 1; k < rowVal; k++)
            {
                // For example, k = 1 and i = 0 give X = 260 and Y = 340. With rowVal 1 this loop
                // draws nothing.
                int rJ5 = (shiftRow) * k - (blockH * 2);
                for (int i = 0; i < colVal; i++)
                {
                    int cJ12 = blockH * 13 + (shiftRow) * i;
                    // Offset for Chaos
                    int offAJ = randOffset.Next(chaosOffsetX);
                    int offBJ = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = blockW + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004c,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            true
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004c.Width,
                        H = rect3004c.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004c.X = cJ12;
                        rect3004c.Y = rJ5;

                        if (chaosOffsetX > 1)
                        {
                            rect3004c.X += offAJ;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004c.Y += offBJ;
                        }

                        GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region J
            // Region J: the edge partner of F. Each row gets one visual holding two w3004a squares
            // at the same Y. One sits at X = -40, partly past the left edge, and the other colVal
            // periods further right, so both partial tiles show the same crop.
            for (int k = 0; k < rowVal; k++)
            {
                int rK7 = blockH * 7 + shiftRow * k;
                // Offset for Chaos
                int offAK = randOffset.Next(chaosOffsetX);
                // One offset pair per row, not per column, because both copies share it.
                int offBK = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = blockW + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    // One crop feeds both copies; the same brush is drawn twice below.
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004c,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        true
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                // W and H describe one square even though this visual holds two copies far apart.
                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004c.Width,
                    H = rect3004c.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    // Example with colVal 3: the left copy is at X = -40 and the right copy at
                    // 1140 - 40 = 1100. With F's tiles at 340 and 720, this row has one tile every
                    // 380 units.
                    rect3004c.X = -(blockH * 2);
                    rect3004c.Y = rK7;

                    // Using colVal rather than colVal - 1 puts the right copy where F's loop would
                    // have placed i = colVal, one period beyond F's last tile.
                    rect3004d.X = (shiftRow) * colVal - (blockH * 2);
                    rect3004d.Y = rK7;

                    // One offset moves both copies, so they stay exactly shiftRow * colVal apart.
                    if (chaosOffsetX > 1)
                    {
                        rect3004c.X += offAK;
                        rect3004d.X += offAK;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004c.Y += offBK;
                        rect3004d.Y += offBK;
                    }

                    // Both copies are drawn into this visual's context before it is added, so they
                    // form one item on the canvas.
                    GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    // The far copy gets the same brush, pen and corner settings as the near one.
                    GeoRectangle.RoundRect(dc, rect3004d, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                // Reset once per row, since one brush serves both copies.
                source = null;
            }
            #endregion

            #region K
            // Region K: the edge partner of G, pairing X = -20 and X = shiftRow * colVal - 20 at
            // fourteen block heights down in each row.
            for (int k = 0; k < rowVal; k++)
            {
                int rL14 = blockH * 14 + shiftRow * k;
                // Offset for Chaos
                int offAL = randOffset.Next(chaosOffsetX);
                int offBL = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = blockW + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004c,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        true
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004c.Width,
                    H = rect3004c.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004c.X = -blockH;
                    rect3004c.Y = rL14;
                    // With colVal 3 the right copy is at 1120, one period after G's last tile at
                    // 740.
                    rect3004d.X = (shiftRow) * colVal - blockH;
                    rect3004d.Y = rL14;

                    if (chaosOffsetX > 1)
                    {
                        rect3004c.X += offAL;
                        rect3004d.X += offAL;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004c.Y += offBL;
                        rect3004d.Y += offBL;
                    }

                    GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004d, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region L
            // Region L: the edge partner of H. Each column gets a visual with one copy at Y = -20,
            // above the top edge, and one rowVal periods further down less 20. Example with rowVal
            // 2: Y = -20 and 740, at X = 100 in column 0.
            for (int k = 0; k < colVal; k++)
            {
                int cL5 = (blockH * 5) + shiftRow * k;
                // Offset for Chaos
                int offAM = randOffset.Next(chaosOffsetX);
                int offBM = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = blockW + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004c,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        true
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004c.Width,
                    H = rect3004c.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004c.X = cL5;
                    rect3004c.Y = -blockH;

                    rect3004d.X = cL5;
                    // rowVal is used here because this pair wraps vertically; the horizontal pairs
                    // in J, K, V, W and AF use colVal.
                    rect3004d.Y = (shiftRow) * rowVal - blockH;

                    if (chaosOffsetX > 1)
                    {
                        rect3004c.X += offAM;
                        rect3004d.X += offAM;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004c.Y += offBM;
                        rect3004d.Y += offBM;
                    }

                    // The top copy is drawn first and the bottom copy second, both into the same
                    // context.
                    GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004d, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region M
            // Region M: the edge partner of I, pairing Y = -40 and Y = shiftRow * rowVal - 40 at
            // thirteen block heights across, which is X = 260 in column 0.
            for (int k = 0; k < colVal; k++)
            {
                int cM13 = (blockH * 13) + shiftRow * k;
                // Offset for Chaos
                int offAN = randOffset.Next(chaosOffsetX);
                int offBN = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = blockW + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004c,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        true
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004c.Width,
                    H = rect3004c.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004c.X = cM13;
                    rect3004c.Y = -(blockH * 2);

                    rect3004d.X = cM13;
                    // With rowVal 2 the bottom copy is at Y = 720, one period below I's tile at
                    // 340.
                    rect3004d.Y = (shiftRow) * rowVal - (blockH * 2);

                    if (chaosOffsetX > 1)
                    {
                        rect3004c.X += offAN;
                        rect3004d.X += offAN;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004c.Y += offBN;
                        rect3004d.Y += offBN;
                    }

                    GeoRectangle.RoundRect(dc, rect3004c, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004d, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region N
            // Region N: the first region for the tall shape, w3004a wide and h3004a tall (26 by 36
            // in the example). Six tiles run diagonally from the period's top-left corner; k = 5
            // sits at X = 150 and Y = 200.
            for (int k = 0; k < 6; k++)
            {
                int rN = blockH * 2 * k;
                int cN = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // There is no fixed row or column start, so in period column 2, row 1, k = 0
                    // sits exactly at X = 760, Y = 380.
                    int rowN = (shiftRow) * j + rN;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colN = (shiftRow) * i + cN;
                        // Offset for Chaos
                        int offO = randOffset.Next(chaosOffsetX);
                        int offP = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = blockW + 10; // min source width pixel
                            // The height margin now uses two block heights, matching the taller
                            // side, while the width margin stays blockW + 10. With blockH 20 the
                            // map height value must be at least 60 for Next(10, maxHight) to have
                            // a valid range.
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            // This shape passes the flag pair true, false, as does every crop in
                            // regions N to W. The rect passed is rect3004e, whose width is w3004a
                            // and whose height is h3004a.
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004e,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                true,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        // W and H come from rect3004e, so these visuals report the tall shape's
                        // size.
                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004e.Width,
                            H = rect3004e.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004e.X = colN;
                            rect3004e.Y = rowN;

                            if (chaosOffsetX > 1)
                            {
                                rect3004e.X += offO;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004e.Y += offP;
                            }

                            GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region O
            // Region O: six tall tiles per period, one block height across and seven down. For
            // example, k = 2 gives X = 20 + 60 = 80 and Y = 140 + 80 = 220.
            for (int k = 0; k < 6; k++)
            {
                int rO = blockH * 2 * k;
                int cO = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // The last tile of the run, k = 5, sits at Y = 340 and reaches 376, just
                    // inside the period.
                    int rowO = blockH * 7 + (shiftRow) * j + rO;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colO = blockH + (shiftRow) * i + cO;
                        // Offset for Chaos
                        int offR = randOffset.Next(chaosOffsetX);
                        int offS = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004e,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                true,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004e.Width,
                            H = rect3004e.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004e.X = colO;
                            rect3004e.Y = rowO;

                            if (chaosOffsetX > 1)
                            {
                                rect3004e.X += offR;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004e.Y += offS;
                            }

                            GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region P
            // Region P: two tall tiles per period, two block heights across and fourteen down. For
            // example, k = 1 gives X = 70 and Y = 320.
            for (int k = 0; k < 2; k++)
            {
                int rP = blockH * 2 * k;
                int cP = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    // The second tile, at Y = 320, reaches 356 with the example sizes.
                    int rowP = blockH * 14 + (shiftRow) * j + rP;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colP = blockH * 2 + (shiftRow) * i + cP;
                        // Offset for Chaos
                        int offU = randOffset.Next(chaosOffsetX);
                        int offV = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004e,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                true,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004e.Width,
                            H = rect3004e.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004e.X = colP;
                            rect3004e.Y = rowP;

                            if (chaosOffsetX > 1)
                            {
                                rect3004e.X += offU;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004e.Y += offV;
                            }

                            GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region Q
            // Region Q: two tall tiles per period, eleven block heights across and one down. For
            // example, k = 1 gives X = 250 and Y = 60.
            for (int k = 0; k < 2; k++)
            {
                int rQ = blockH * 2 * k;
                int cQ = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    int rowQ = blockH + (shiftRow) * j + rQ;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colQ = blockH * 11 + (shiftRow) * i + cQ;
                        // Offset for Chaos
                        int offQX = randOffset.Next(chaosOffsetX);
                        int offQY = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = blockW + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004e,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                true,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004e.Width,
                            H = rect3004e.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004e.X = colQ;
                            rect3004e.Y = rowQ;

                            if (chaosOffsetX > 1)
                            {
                                rect3004e.X += offQX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004e.Y += offQY;
                            }

                            GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region R
            // Region R: tall tiles eight block heights across and one above each row boundary,
            // from row 1. Region U holds the row 0 tile and its bottom copy. For example, k = 1
            // gives Y = 360 and X = 160.
            for (int k = 1; k < rowVal; k++)
            {
                int rS11 = (shiftRow) * k - blockH;
                for (int i = 0; i < colVal; i++)
                {
                    // Each column adds one period, so columns 0 to 2 give X = 160, 540 and 920.
                    int cS8 = (blockH * 8) + shiftRow * i;
                    // Offset for Chaos
                    int offSS = randOffset.Next(chaosOffsetX);
                    int offST = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004e,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            true,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004e.Width,
                        H = rect3004e.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004e.X = cS8;
                        rect3004e.Y = rS11;

                        if (chaosOffsetX > 1)
                        {
                            rect3004e.X += offSS;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004e.Y += offST;
                        }

                        GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region S
            // Region S: tall tiles five block heights down and two left of each column boundary,
            // from column 1. Region V pairs the column 0 tile with its right-edge copy. For
            // example, i = 1 gives X = 340 and Y = 100.
            for (int k = 0; k < rowVal; k++)
            {
                int rS5 = (blockH * 5) + shiftRow * k;
                for (int i = 1; i < colVal; i++)
                {
                    int cS2 = (shiftRow) * i - (blockH * 2);
                    // Offset for Chaos
                    int offSX = randOffset.Next(chaosOffsetX);
                    int offSY = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004e,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            true,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004e.Width,
                        H = rect3004e.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004e.X = cS2;
                        rect3004e.Y = rS5;

                        if (chaosOffsetX > 1)
                        {
                            rect3004e.X += offSX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004e.Y += offSY;
                        }

                        GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region T
            // Region T: tall tiles twelve block heights down and one left of each column boundary,
            // from column 1; region W covers both edges. For example, i = 1 gives X = 360 and Y =
            // 240.
            for (int k = 0; k < rowVal; k++)
            {
                int rR12 = (shiftRow) * k + (blockH * 12);
                for (int i = 1; i < colVal; i++)
                {
                    int cR6 = (shiftRow) * i - blockH;
                    // Offset for Chaos
                    int offM = randOffset.Next(chaosOffsetX);
                    int offN = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = blockW + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004e,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            true,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004e.Width,
                        H = rect3004e.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004e.X = cR6;
                        rect3004e.Y = rR12;

                        if (chaosOffsetX > 1)
                        {
                            rect3004e.X += offM;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004e.Y += offN;
                        }

                        GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region U
            // Region U: the vertical wrap pair for R. It draws rect3004e at Y = -20 and rect3004f
            // at Y = shiftRow * rowVal - 20 in each column, at X = 160 plus 380 per column.
            for (int k = 0; k < colVal; k++)
            {
                int cP8 = (blockH * 8) + shiftRow * k;
                // Offset for Chaos
                int offU = randOffset.Next(chaosOffsetX);
                // These names also appear in region P, but each set is scoped to its own loop
                // body, so the values are unrelated.
                int offV = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = (blockH * 2) + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004e,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        true,
                        false
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004e.Width,
                    H = rect3004e.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004e.X = cP8;
                    rect3004e.Y = -blockH;

                    rect3004f.X = cP8;
                    // With rowVal 2 the bottom copy is at Y = 740, one period below R's tile at
                    // 360.
                    rect3004f.Y = (shiftRow) * rowVal - blockH;

                    if (chaosOffsetX > 1)
                    {
                        rect3004e.X += offU;
                        rect3004f.X += offU;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004e.Y += offV;
                        rect3004f.Y += offV;
                    }

                    GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004f, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region V
            // Region V: the horizontal wrap pair for S, five block heights down, at X = -40 and X
            // = shiftRow * colVal - 40.
            for (int k = 0; k < rowVal; k++)
            {
                int rQ5 = (blockH * 5) + shiftRow * k;
                // Offset for Chaos
                int offM = randOffset.Next(chaosOffsetX);
                int offN = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = (blockH * 2) + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004e,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        true,
                        false
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004e.Width,
                    H = rect3004e.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004e.X = -(blockH * 2);
                    rect3004e.Y = rQ5;

                    // With colVal 3 the right copy is at 1100, one period after S's last tile at
                    // 720.
                    rect3004f.X = (shiftRow) * colVal - (blockH * 2);
                    rect3004f.Y = rQ5;

                    if (chaosOffsetX > 1)
                    {
                        rect3004e.X += offM;
                        rect3004f.X += offM;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect3004e.Y += offN;
                        rect3004f.Y += offN;
                    }

                    GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004f, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region W
            // Region W: the horizontal wrap pair for T, twelve block heights down, at X = -20 and
            // X = shiftRow * colVal - 20.
            for (int k = 0; k < rowVal; k++)
            {
                int rW12 = (shiftRow) * k + (blockH * 12);
                // Offset for Chaos
                int offWX = randOffset.Next(chaosOffsetX);
                int offWY = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = blockW + 10; // min source width pixel
                    int minHight = (blockH * 2) + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004e,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        true,
                        false
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004e.Width,
                    H = rect3004e.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004e.X = -blockH;
                    rect3004e.Y = rW12;

                    // With colVal 3 the right copy is at 1120, one period after T's last tile at
                    // 740.
                    rect3004f.X = (shiftRow) * colVal - blockH;
                    rect3004f.Y = rW12;

                    if (chaosOffsetX > 1)
                    {
                        rect3004e.X += offWX;
                        rect3004f.X += offWX;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004e.Y += offWY;
                        rect3004f.Y += offWY;
                    }

                    GeoRectangle.RoundRect(dc, rect3004e, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004f, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region X
            // Region X: the first region for the h3004a square (36 by 36 in the example). Five
            // squares run diagonally from one blockW across at the period top; k = 4 gives X = 30
            // + 120 = 150 and Y = 160.
            for (int k = 0; k < 5; k++)
            {
                int rX = blockH * 2 * k;
                int cX = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    int rowX = (shiftRow) * j + rX;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colX = blockW + (shiftRow) * i + cX;
                        // Offset for Chaos
                        int offXX = randOffset.Next(chaosOffsetX);
                        int offXY = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Both margins now use two block heights, because this square's side
                            // is h3004a. With blockH 20, each map extent value must be at least
                            // 60.
                            int minWidth = (blockH * 2) + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            // This shape passes the flag pair false, false, as does every crop in
                            // regions X to AF.
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004a,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004a.Width,
                            H = rect3004a.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004a.X = colX;
                            rect3004a.Y = rowX;

                            if (chaosOffsetX > 1)
                            {
                                rect3004a.X += offXX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004a.Y += offXY;
                            }

                            GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region Y
            // Region Y: six squares per period, one block height across and five down. For
            // example, k = 5 gives X = 170 and Y = 300, reaching 336.
            for (int k = 0; k < 6; k++)
            {
                int rY = blockH * 2 * k;
                int cY = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    int rowY = blockH * 5 + (shiftRow) * j + rY;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colY = blockH + (shiftRow) * i + cY;
                        // Offset for Chaos
                        int offYX = randOffset.Next(chaosOffsetX);
                        int offYY = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = (blockH * 2) + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004a,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004a.Width,
                            H = rect3004a.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004a.X = colY;
                            rect3004a.Y = rowY;

                            if (chaosOffsetX > 1)
                            {
                                rect3004a.X += offYX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004a.Y += offYY;
                            }

                            GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region Z
            // Region Z: three squares per period, two block heights across and twelve down. For
            // example, k = 2 gives X = 100 and Y = 320.
            for (int k = 0; k < 3; k++)
            {
                int rZ = blockH * 2 * k;
                int cZ = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    int rowZ = blockH * 12 + (shiftRow) * j + rZ;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colZ = blockH * 2 + (shiftRow) * i + cZ;
                        // Offset for Chaos
                        int offZX = randOffset.Next(chaosOffsetX);
                        int offZY = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = (blockH * 2) + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004a,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004a.Width,
                            H = rect3004a.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004a.X = colZ;
                            rect3004a.Y = rowZ;

                            if (chaosOffsetX > 1)
                            {
                                rect3004a.X += offZX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004a.Y += offZY;
                            }

                            GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region AA
            // Region AA: two squares per period, fourteen block heights across and one down. For
            // example, k = 1 gives X = 310 and Y = 60.
            for (int k = 0; k < 2; k++)
            {
                int rAA = blockH * 2 * k;
                int cAA = blockW * k;
                for (int j = 0; j < rowVal; j++)
                {
                    int rowAA = blockH + (shiftRow) * j + rAA;
                    for (int i = 0; i < colVal; i++)
                    {
                        int colAA = blockH * 14 + (shiftRow) * i + cAA;
                        // Offset for Chaos
                        int offAAX = randOffset.Next(chaosOffsetX);
                        int offAAY = randOffset.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int minWidth = (blockH * 2) + 10; // min source width pixel
                            int minHight = (blockH * 2) + 10; // min source height pixel
                            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                            int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                            int cropX = randPattern.Next(10, maxWidth); // crop origin X
                            int cropY = randPattern.Next(10, maxHight); // crop origin Y
                            int mapPick = randPattern.Next(1, 5); // map pick (source map)
                            CroppedBitmap cropped = _cropBitmap.CropT3004
                            (
                                map1,
                                map2,
                                rect3004a,
                                cropX,
                                cropY,
                                mapPick,
                                selectedSourceUseIdx,
                                false,
                                false
                            );
                            cropped.Freeze();
                            source = new ImageBrush
                            {
                                ImageSource = cropped,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                            };
                            source.Freeze();
                        }

                        Visuals.PqVisual visual = new Visuals.PqVisual
                        {
                            Id = Guid.NewGuid(),
                            W = rect3004a.Width,
                            H = rect3004a.Height
                        };

                        using (DrawingContext dc = visual.RenderOpen())
                        {
                            rect3004a.X = colAA;
                            rect3004a.Y = rowAA;

                            if (chaosOffsetX > 1)
                            {
                                rect3004a.X += offAAX;
                            }

                            if (chaosOffsetY > 1)
                            {
                                rect3004a.Y += offAAY;
                            }

                            GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                            drawCanvas.AddVisual(visual);
                        }
                        source = null;
                    }
                }
            }
            #endregion

            #region AB
            // Region AB: one square per period at the period's left boundary, seventeen block
            // heights down. With the example sizes it spans Y = 340 to 376.
            for (int j = 0; j < rowVal; j++)
            {
                int rowAB = blockH * 17 + (shiftRow) * j;
                for (int i = 0; i < colVal; i++)
                {
                    // X sits exactly on the column boundary, and chaos can only move it right.
                    int colAB = (shiftRow) * i;
                    // Offset for Chaos
                    int offABX = randOffset.Next(chaosOffsetX);
                    int offABY = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = (blockH * 2) + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004a,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004a.Width,
                        H = rect3004a.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004a.X = colAB;
                        rect3004a.Y = rowAB;

                        if (chaosOffsetX > 1)
                        {
                            rect3004a.X += offABX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004a.Y += offABY;
                        }

                        GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region AC
            // Region AC: squares eleven block heights across and one above each row boundary, from
            // row 1; region AE covers row 0 and its bottom copy. For example, k = 1 gives Y = 360
            // and X = 220.
            for (int k = 1; k < rowVal; k++)
            {
                int rowAC = (shiftRow) * k - blockH;
                for (int i = 0; i < colVal; i++)
                {
                    int colAC = blockH * 11 + (shiftRow) * i;
                    // Offset for Chaos
                    int offACX = randOffset.Next(chaosOffsetX);
                    int offACY = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = (blockH * 2) + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004a,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004a.Width,
                        H = rect3004a.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004a.X = colAC;
                        rect3004a.Y = rowAC;

                        if (chaosOffsetX > 1)
                        {
                            rect3004a.X += offACX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004a.Y += offACY;
                        }

                        GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region AD
            // Region AD: squares ten block heights down and one left of each column boundary, from
            // column 1; region AF covers both edges. For example, i = 1 gives X = 360 and Y = 200.
            for (int k = 0; k < rowVal; k++)
            {
                int rowAD = blockH * 10 + (shiftRow) * k;
                for (int i = 1; i < colVal; i++)
                {
                    int colAD = (shiftRow) * i - blockH;
                    // Offset for Chaos
                    int offADX = randOffset.Next(chaosOffsetX);
                    int offADY = randOffset.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int minWidth = (blockH * 2) + 10; // min source width pixel
                        int minHight = (blockH * 2) + 10; // min source height pixel
                        int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                        int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                        int cropX = randPattern.Next(10, maxWidth); // crop origin X
                        int cropY = randPattern.Next(10, maxHight); // crop origin Y
                        int mapPick = randPattern.Next(1, 5); // map pick (source map)
                        CroppedBitmap cropped = _cropBitmap.CropT3004
                        (
                            map1,
                            map2,
                            rect3004a,
                            cropX,
                            cropY,
                            mapPick,
                            selectedSourceUseIdx,
                            false,
                            false
                        );
                        cropped.Freeze();
                        source = new ImageBrush
                        {
                            ImageSource = cropped,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                        };
                        source.Freeze();
                    }

                    Visuals.PqVisual visual = new Visuals.PqVisual
                    {
                        Id = Guid.NewGuid(),
                        W = rect3004a.Width,
                        H = rect3004a.Height
                    };

                    using (DrawingContext dc = visual.RenderOpen())
                    {
                        rect3004a.X = colAD;
                        rect3004a.Y = rowAD;

                        if (chaosOffsetX > 1)
                        {
                            rect3004a.X += offADX;
                        }

                        if (chaosOffsetY > 1)
                        {
                            rect3004a.Y += offADY;
                        }

                        GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                    }
                    source = null;
                }
            }
            #endregion

            #region AE
            // Region AE: the vertical wrap pair for AC. It draws rect3004a at Y = -20 and
            // rect3004b at Y = shiftRow * rowVal - 20. With rowVal 2, column 0 gives Y = -20 and
            // 740 at X = 220.
            for (int i = 0; i < colVal; i++)
            {
                int cT11 = (blockH * 11) + shiftRow * i;
                // Offset for Chaos
                int offSS = randOffset.Next(chaosOffsetX);
                // These names also appear in regions R and AF, each scoped to its own loop.
                int offST = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = (blockH * 2) + 10; // min source width pixel
                    int minHight = (blockH * 2) + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004a,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        false
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004a.Width,
                    H = rect3004a.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004a.X = cT11;
                    rect3004a.Y = -blockH;

                    rect3004b.X = cT11;
                    rect3004b.Y = (shiftRow) * rowVal - blockH;

                    if (chaosOffsetX > 1)
                    {
                        rect3004a.X += offSS;
                        rect3004b.X += offSS;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004a.Y += offST;
                        rect3004b.Y += offST;
                    }

                    GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004b, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion

            #region AF
            // Region AF: the horizontal wrap pair for AD, ten block heights down, at X = -20 and X
            // = shiftRow * colVal - 20. It runs last, so its visuals are the last added and its
            // draws are the last taken from each generator.
            for (int k = 0; k < rowVal; k++)
            {
                int rU10 = (shiftRow) * k + (blockH * 10);
                // Offset for Chaos
                int offSS = randOffset.Next(chaosOffsetX);
                int offST = randOffset.Next(chaosOffsetY);

                if (!isPreview)
                {
                    int minWidth = (blockH * 2) + 10; // min source width pixel
                    int minHight = (blockH * 2) + 10; // min source height pixel
                    int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - minWidth; // max source width pixel
                    int maxHight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - minHight; // max source height pixel
                    int cropX = randPattern.Next(10, maxWidth); // crop origin X
                    int cropY = randPattern.Next(10, maxHight); // crop origin Y
                    int mapPick = randPattern.Next(1, 5); // map pick (source map)
                    CroppedBitmap cropped = _cropBitmap.CropT3004
                    (
                        map1,
                        map2,
                        rect3004a,
                        cropX,
                        cropY,
                        mapPick,
                        selectedSourceUseIdx,
                        false,
                        false
                    );
                    cropped.Freeze();
                    source = new ImageBrush
                    {
                        ImageSource = cropped,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, randTransform1, randTransform2, false)
                    };
                    source.Freeze();
                }

                Visuals.PqVisual visual = new Visuals.PqVisual
                {
                    Id = Guid.NewGuid(),
                    W = rect3004a.Width,
                    H = rect3004a.Height
                };

                using (DrawingContext dc = visual.RenderOpen())
                {
                    rect3004a.X = -blockH;
                    rect3004a.Y = rU10;

                    // With colVal 3 the right copy is at 1120, one period after AD's last tile at
                    // 740.
                    rect3004b.X = (shiftRow) * colVal - blockH;
                    rect3004b.Y = rU10;

                    if (chaosOffsetX > 1)
                    {
                        rect3004a.X += offSS;
                        rect3004b.X += offSS;
                    }

                    if (chaosOffsetY > 1)
                    {
                        rect3004a.Y += offST;
                        rect3004b.Y += offST;
                    }

                    GeoRectangle.RoundRect(dc, rect3004a, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(dc, rect3004b, UtilsBrush.ImgBrush(isPreview, fill, source), stroke, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    drawCanvas.AddVisual(visual);
                }
                source = null;
            }
            #endregion
        }
    }
}
