/*
 * Fills a VisualsCanvas with a parquet pattern of tall vertical strips and short horizontal
 * blocks, one PqVisual per piece. The canvas is cleared first. One outer loop over interiorEl then
 * runs four rowVal by colVal passes: two place strips sized by prevRect and two place blocks sized
 * by prevRectHor, and each step of the outer loop shifts all four passes by one truncated blockH1.
 * Separate seeded generators drive jitter, crop choice and brush transform; the chaos generator is
 * drawn for every piece, while the pattern generator is drawn only outside preview. Outside
 * preview each piece also gets a frozen ImageBrush cropped from map1/map2 through the static
 * _cropBitmap created at the start of the call.
 */
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Parquet
{
    internal static class GenP2005
    {
        /// <summary>
        /// Crop helper for the image brushes. A new CropBitmapP2000 replaces it at the start of
        /// each non-preview call, and it is read only inside the !isPreview branches, so a preview
        /// call neither creates nor uses it.
        /// </summary>
        private static ICropBitmapP2000 _cropBitmap;
        /// <summary>
        /// Draws 4 × interiorEl × rowVal × colVal pieces. The comments below use one worked
        /// example: blockW1 = 60, blockH1 = 20, gapX1 = 2, interiorEl = 3. That gives strips 18
        /// wide by 58 tall, blocks 58 by 18, and a column pitch and row pitch of 120 each.
        /// </summary>
        public static void GenerateP2005(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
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
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx,
            int patternSeed, int transformSeed, int chaosSeed,
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol,
            SolidColorBrush strokeCol, int strokeValue,
            BitmapImage map1,
            BitmapImage map2,
            int interiorEl
            )
        {
            // Starts from an empty canvas so that regenerating replaces the previous pattern
            // instead of stacking on top of it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Use the shared blockW1/blockH1/flooredGapX1 logic
            int blockWorH1Floored = (int)blockW1;
            // The casts truncate toward zero, so 20.7 becomes 20. Every offset below is built from
            // these whole numbers, so pieces sit on integer coordinates before chaos jitter is
            // added.
            int blockWorH2Floored = (int)blockH1;
            int flooredGapX1 = (int)gapX1;

            // Each kind of randomness has its own generator, so the number of draws taken from one
            // cannot change the values another produces. In particular, the chaos draws do not
            // depend on whether the pattern generator is drawn.
            var seedRandPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var seedRandTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // A second generator built from the same transformSeed and auto flag. Both transform
            // generators are handed together to UtilsTransforms.TransformRandom for each brush.
            var seedRandTransform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var seedRandChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // The crop helper is needed only when image brushes are built, so it is created just
            // for full renders.
            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP2000();
            }
            // Holds the image brush of the current piece. It stays null throughout a preview and
            // is reset to null after each piece is drawn.
            ImageBrush? imgBrush = null;

            Brush fillColor = UtilsBrush.FillBrush(fillCol);
            Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            int i;
            // Strip thickness and block length are each shortened by gapX1 to leave a joint
            // between pieces. In the example halfHeight is 20 − 2 = 18 and halfWidth is 60 − 2 =
            // 58.
            double halfHeight = blockWorH2Floored - flooredGapX1;
            double halfWidth = blockWorH1Floored - flooredGapX1;

            // Preview Overlay
            Rect prevRectHor = new Rect(0, 0, halfWidth, halfHeight);

            // Vertical strip: halfHeight wide and interiorEl block heights tall minus the gap, 18
            // by 3 × 20 − 2 = 58 in the example. Only its size is fixed here; X and Y are
            // overwritten for each piece.
            Rect prevRect = new Rect(0, 0, halfHeight, blockWorH2Floored * interiorEl - flooredGapX1);
            // The same strip with width and height swapped, 58 by 18 in the example. It is passed
            // as the crop rectangle for the two vertical passes, whose brush transforms are
            // requested with the last TransformRandom argument set to true.
            Rect prevRectAlt = new Rect(0, 0, blockWorH2Floored * interiorEl - flooredGapX1, halfHeight);
            // Span of interiorEl stacked block heights, 60 in the example. Passes 2 to 4 each add
            // it once, either to X or to Y, to separate themselves from pass 1.
            int blockWorH2Interior = blockWorH2Floored * interiorEl;
            // Column pitch of one block width plus one strip span, 60 + 60 = 120 in the example.
            int blockWorH12Interior = blockWorH1Floored + blockWorH2Interior;
            // Row pitch of two strip spans, 120 in the example. Passes 2 and 4 sit one span, 60,
            // below passes 1 and 3 inside each row.
            int blockWorH2Interior2 = blockWorH2Interior * 2;
            // Each step i shifts all four passes by indexC. When interiorEl is zero or negative
            // the loop does not run and the canvas is left empty.
            for (i = 0; i < interiorEl; i++)
            {
                // Step offset, 20 for i = 1 in the example. Passes 1 and 2 add it to X, passes 3
                // and 4 add it to Y.
                int indexC = blockWorH2Floored * i;
                // Pass 1: vertical strips whose top is the row pitch times the row and whose left
                // is the column pitch times the column plus indexC.
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH2Interior2 * PqRowCtr;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        // Example: i = 1 and column 1 give X = 120 + 20 = 140, and row 0 gives Y =
                        // 0.
                        int offsetColCtr = blockWorH12Interior * PqColCtr + indexC;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        // Both chaos values are drawn before the preview check and whether or not
                        // the jitter is applied below. As a result, every piece takes two chaos
                        // draws in preview and in a full render alike.
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        PqVisual vis4;
                        if (!isPreview)
                        {
                            // Crop origin between 10 and the width from
                            // UtilsMaxMapPixel.MaxMapPixelWidth minus blockW1 minus 10. For a
                            // width of 500 and blockW1 = 60 the upper bound is 430.
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            // This is the third pattern draw for the piece. Reordering the three
                            // draws changes every later crop for the same seed.
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            // The last two arguments identify this pass as 1, 1; the other passes
                            // use 1, 2, then 2, 1, then 2, 2.
                            CroppedBitmap cropImg = _cropBitmap.CropP2005(map1, map2, prevRectAlt, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, 1, 1);
                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, true)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        // The visual records the strip size. Its drawing context, opened on the
                        // next line with a using declaration, is disposed at the end of this loop
                        // body, after AddVisual has run.
                        vis4 = new PqVisual { Id = Guid.NewGuid(), W = prevRect.Width, H = prevRect.Height };

                        using DrawingContext drawingContext4 = vis4.RenderOpen();

                        // Position is set on the shared rectangle after its size was copied into
                        // the visual, so only the rectangle passed to RoundRect carries this
                        // piece's X and Y.
                        prevRect.X = offsetColCtr;
                        prevRect.Y = offsetRowCtr;

                        // Jitter is added only when the bound is above 1; the chaos draws above
                        // still happen when it is skipped.
                        if (chaosOffsetX > 1)
                        {
                            prevRect.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRect.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext4, prevRect, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        // The visual is added while its drawing context is still open. The drawing
                        // is committed when the context is disposed at the end of the iteration.
                        drawCanvas.AddVisual(vis4);
                        // Cleared so that no piece is drawn with the brush made for the previous
                        // one.
                        imgBrush = null;
                    }
                }
                // Pass 2: vertical strips moved right by one block width and down by one strip
                // span. In the example, row 0 and column 0 at i = 0 land at X = 60, Y = 60.
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {

                    int offsetRowCtr = blockWorH2Interior + blockWorH2Interior2 * PqRowCtr;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH1Floored + blockWorH12Interior * PqColCtr + indexC;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        PqVisual vis3;
                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            CroppedBitmap cropImg = _cropBitmap.CropP2005(map1, map2, prevRectAlt, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, 1, 2);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, true)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis3 = new PqVisual { Id = Guid.NewGuid(), W = prevRect.Width, H = prevRect.Height };

                        using DrawingContext drawingContext3 = vis3.RenderOpen();

                        prevRect.X = offsetColCtr;
                        prevRect.Y = offsetRowCtr;

                        if (chaosOffsetX > 1)
                        {
                            prevRect.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRect.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext3, prevRect, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis3);
                        imgBrush = null;
                    }
                }
                // Pass 3: horizontal blocks, 58 by 18 in the example, moved one strip span right
                // of the column origin, with indexC moving them down instead of right. Row 0 and
                // column 0 at i = 1 land at X = 60, Y = 20.
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH2Interior2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH12Interior * PqColCtr + blockWorH2Interior;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        PqVisual vis4;
                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            // The horizontal passes crop with prevRectHor itself and request their
                            // transforms with the last TransformRandom argument set to false.
                            CroppedBitmap cropImg = _cropBitmap.CropP2005(map1, map2, prevRectHor, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, 2, 1);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, false)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        // For the two horizontal passes the visual takes its size from
                        // prevRectHor.
                        vis4 = new PqVisual { Id = Guid.NewGuid(), W = prevRectHor.Width, H = prevRectHor.Height };

                        using DrawingContext drawingContext4 = vis4.RenderOpen();

                        prevRectHor.X = offsetColCtr;
                        prevRectHor.Y = offsetRowCtr;

                        if (chaosOffsetX > 1)
                        {
                            prevRectHor.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRectHor.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext4, prevRectHor, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis4);
                        imgBrush = null;
                    }
                }
                // Pass 4: horizontal blocks at the column origin, one strip span lower than pass
                // 3. Row 0 and column 0 at i = 1 land at X = 0, Y = 60 + 20 = 80.
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH2Interior + blockWorH2Interior2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH12Interior * PqColCtr;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        PqVisual vis3;
                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            CroppedBitmap cropImg = _cropBitmap.CropP2005(map1, map2, prevRectHor, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, 2, 2);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, false)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis3 = new PqVisual { Id = Guid.NewGuid(), W = prevRectHor.Width, H = prevRectHor.Height };

                        using DrawingContext drawingContext3 = vis3.RenderOpen();

                        prevRectHor.X = offsetColCtr;
                        prevRectHor.Y = offsetRowCtr;

                        if (chaosOffsetX > 1)
                        {
                            prevRectHor.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRectHor.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext3, prevRectHor, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis3);
                        imgBrush = null;
                    }
                }
            }
        }
    }
}
