/*
 * Fills a VisualsCanvas with a parquet pattern of horizontal and vertical blocks on a grid whose
 * cells are twice blockW1 apart, with each step of an interiorElRatio loop shifting the cells
 * diagonally by one blockH1. After clearing the canvas, six passes run in order: three place
 * horizontal blocks and three place vertical ones. Two of these passes draw a second copy of each
 * block one full grid width or height away, inside the same PqVisual. Window offsets are
 * reassigned between passes and read by later ones, so the passes must stay in this order. The
 * chaos generator is drawn for every visual, while crops from map1/map2 and frozen image brushes
 * are made only outside preview.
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
    internal static class GenP3001
    {
        /// <summary>
        /// Crop helper for the image brushes. A new CropBitmapP3000 replaces it on each non-preview
        /// call, and it is read only inside the !isPreview branches.
        /// </summary>
        private static ICropBitmapP3000 _cropBitmap;
        /// <summary>
        /// The comments below use one worked example: blockW1 = 40, blockH1 = 20, gapX1 = 2, colVal
        /// = 3, rowVal = 2, interiorElRatio = 2. That gives horizontal blocks of 38 by 18, vertical
        /// blocks of 18 by 38, and a grid step of 80 in both directions.
        /// </summary>
        public static void GenerateP3001(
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
            int interiorElRatio
            )
        {
            // Starts from an empty canvas so that regenerating replaces the previous pattern
            // instead of adding to it.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // Use the shared blockW1/blockH1/flooredGapX1 logic
            int blockWorH1Floored = (int)blockW1;
            // The casts truncate toward zero, so every offset computed below is a whole number
            // before chaos jitter is added.
            int blockWorH2Floored = (int)blockH1;
            int flooredGapX1 = (int)gapX1;

            // Pattern, transform and chaos randomness each come from their own generator. The
            // count of pattern draws, which happen only outside preview, therefore never changes
            // the chaos values.
            var seedRandPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            var seedRandTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // A second generator from the same transformSeed and auto flag. Both transform
            // generators are passed together to TransformRandom.
            var seedRandTransform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            var seedRandChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // The crop helper is needed only when image brushes are built, so it is created just
            // for full renders.
            if (!isPreview)
            {
                _cropBitmap = new CropBitmapP3000();
            }
            // Holds the current visual's image brush. It stays null in preview and is reset to
            // null after each visual is added.
            ImageBrush? imgBrush = null;

            Brush fillColor = UtilsBrush.FillBrush(fillCol);
            Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // Both block sides are shortened by gapX1 to leave joints: 40 − 2 = 38 and 20 − 2 = 18
            // in the example.
            double halfFloorWidth = blockWorH1Floored - flooredGapX1;
            double halfFloorHeight = blockWorH2Floored - flooredGapX1;

            // Preview Overlay
            Rect prevRect = new Rect(0, 0, halfFloorWidth, halfFloorHeight);

            // Reused for the visuals of passes 2, 3, 5 and 6. Each assignment creates a new
            // PqVisual, so visuals already on the canvas are not affected.
            PqVisual vis2;

            // Second horizontal rectangle. It is used only in pass 3, for the copy one grid width
            // to the right.
            Rect prevRect2 = new Rect(0, 0, halfFloorWidth, halfFloorHeight);

            // Vertical rectangles with the sizes swapped. prevRect4 is used only in pass 6, for
            // the copy one grid height lower.
            Rect prevRect3 = new Rect(0, 0, halfFloorHeight, halfFloorWidth);
            Rect prevRect4 = new Rect(0, 0, halfFloorHeight, halfFloorWidth);

            int i;
            // Window offsets are reassigned between passes. Each pass reads whatever values the
            // preceding assignments left in them.
            int offsetColWindow;
            int offsetRowWindow;
            // Full grid width, 2 × blockW1 × colVal = 240 in the example. It is the distance
            // between the two copies in pass 3.
            int blockWorH1Interior2 = blockWorH1Floored * colVal * 2;
            // Full grid height, computed from blockW1 as 2 × blockW1 × rowVal = 160 in the
            // example. It is the distance between the two copies in pass 6.
            int blockWorH2Interior2 = blockWorH1Floored * rowVal * 2;

            // Pass 1: horizontal blocks for i from 0 through interiorElRatio inclusive. A ratio of
            // 2 gives three steps, 0 gives one, and a negative ratio gives none.
            for (i = 0; i <= interiorElRatio; i++)
            {
                // Diagonal step: indexC is added to both X and Y, 20 per step in the example.
                int indexC = blockWorH2Floored * i;
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH1Floored * 2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        // Example: i = 1, row 1 and column 2 give X = 80 × 2 + 20 = 180 and Y = 80
                        // + 20 = 100.
                        int offsetColCtr = blockWorH1Floored * 2 * PqColCtr + indexC;
                        PqVisual vis4;

                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        // Both chaos values are drawn before the preview check and whether or not
                        // the jitter is applied. Every visual therefore takes two chaos draws,
                        // including those that hold two blocks.
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            // Crop origin between 10 and the bound from UtilsMaxMapPixel minus the
                            // block size minus 10. With a width of 400 and blockW1 = 40 the X
                            // bound is 350.
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            // This is the third pattern draw for the visual. Changing the order or
                            // number of these draws changes every later crop for the same seed.
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            // The last argument is false in the three horizontal passes and true
                            // in the three vertical ones. It matches the last argument each pass
                            // gives TransformRandom.
                            CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, false);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, false)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        // The visual records the block size. Its drawing context, opened with a
                        // using declaration, is disposed at the end of this loop body, after
                        // AddVisual.
                        vis4 = new PqVisual { Id = Guid.NewGuid(), W = prevRect.Width, H = prevRect.Height };

                        using DrawingContext drawingContext4 = vis4.RenderOpen();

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

                        drawCanvas.AddVisual(vis4);
                        // Cleared so that no visual is drawn with the brush made for the previous
                        // one.
                        imgBrush = null;
                    }
                }
            }

            // Both window offsets start at blockH1 × (interiorElRatio + 1), 60 in the example.
            offsetRowWindow = blockWorH2Floored * (interiorElRatio + 1);
            offsetColWindow = blockWorH2Floored * (interiorElRatio + 1);
            // Pass 2: horizontal blocks shifted by both window offsets, using interiorElRatio − 1
            // steps and one column fewer than the grid. It draws nothing when interiorElRatio is 1
            // or less or when colVal is 1.
            for (i = 0; i < interiorElRatio - 1; i++)
            {
                int indexC = blockWorH2Floored * i;
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH1Floored * 2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal - 1; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH1Floored * 2 * PqColCtr + indexC;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, false);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, false)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis2 = new PqVisual { Id = Guid.NewGuid(), W = prevRect.Width, H = prevRect.Height };

                        using DrawingContext drawingContext3 = vis2.RenderOpen();
                        // Example: i = 0, row 0 and column 1 give X = 60 + 80 = 140 and Y = 60.
                        prevRect.X = offsetColWindow + offsetColCtr;
                        prevRect.Y = offsetRowWindow + offsetRowCtr;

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

                        drawCanvas.AddVisual(vis2);
                        imgBrush = null;
                    }
                }
            }
            // Only the column window changes, to blockH1 × (interiorElRatio − 1) = 20. The row
            // window keeps its value of 60 until pass 6.
            offsetColWindow = blockWorH2Floored * (interiorElRatio - 1);
            // Pass 3: same loop bounds as pass 2. Each visual holds two horizontal blocks: one
            // moved left by the column window, and a copy one grid width further right.
            for (i = 0; i < interiorElRatio - 1; i++)
            {
                int indexC = blockWorH2Floored * i;
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH1Floored * 2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal - 1; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH1Floored * 2 * PqColCtr + indexC;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, false);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, false)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis2 = new PqVisual { Id = Guid.NewGuid(), W = prevRect.Width, H = prevRect.Height };

                        using DrawingContext drawingContext3 = vis2.RenderOpen();
                        // Example: i = 0, row 0 and column 0 put prevRect at X = −20, Y = 60 and
                        // prevRect2 at X = 240 − 20 = 220, Y = 60.
                        prevRect.X = -offsetColWindow + offsetColCtr;
                        prevRect.Y = offsetRowWindow + offsetRowCtr;

                        prevRect2.X = blockWorH1Interior2 - offsetColWindow + offsetColCtr;
                        prevRect2.Y = offsetRowWindow + offsetRowCtr;

                        // Both rectangles get the same jitter, so the two copies stay exactly one
                        // grid width apart.
                        if (chaosOffsetX > 1)
                        {
                            prevRect.X += chaosRandomOffsetX; // Apply per block
                            prevRect2.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRect.Y += chaosRandomOffsetY; // Apply per block
                            prevRect2.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext3, prevRect, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        // The copy is drawn into the same drawing context with the same brush
                        // arguments, pen and corners; only the rectangle differs.
                        GeoRectangle.RoundRect(drawingContext3, prevRect2, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis2);
                        imgBrush = null;
                    }
                }
            }
            // Pass 4: vertical blocks on the same diagonal grid as pass 1, moved down by one
            // blockH1. In the example, i = 0, row 0 and column 0 give X = 0, Y = 20, with a size
            // of 18 by 38.
            for (i = 0; i <= interiorElRatio; i++)
            {
                int indexC = blockWorH2Floored * i;
                for (int PqRowCtr = 0; PqRowCtr < rowVal; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH1Floored * 2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH1Floored * 2 * PqColCtr + indexC;
                        PqVisual vis3;

                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            // The crop receives the horizontal prevRect, while the visual and the
                            // drawn shape use prevRect3.
                            CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, true);

                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, true)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis3 = new PqVisual { Id = Guid.NewGuid(), W = prevRect3.Width, H = prevRect3.Height };

                        using DrawingContext drawingContext4 = vis3.RenderOpen();

                        prevRect3.X = offsetColCtr;
                        prevRect3.Y = blockWorH2Floored + offsetRowCtr;

                        if (chaosOffsetX > 1)
                        {
                            prevRect3.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRect3.Y += chaosRandomOffsetY; // Apply per block
                        }
                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext4, prevRect3, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis3);
                        imgBrush = null;
                    }
                }
            }
            // The column window becomes blockH1 × interiorElRatio = 40 in the example. The row
            // window keeps the 60 set before pass 2.
            offsetColWindow = blockWorH2Floored * interiorElRatio;
            // Pass 5: vertical blocks shifted by both windows, over every column but one row fewer
            // than the grid, so rowVal = 1 draws nothing. Example: i = 0, row 0 and column 0 give
            // X = 40, Y = 60.
            for (i = 0; i <= interiorElRatio; i++)
            {
                int indexC = blockWorH2Floored * i;
                for (int PqRowCtr = 0; PqRowCtr < rowVal - 1; PqRowCtr++)
                {
                    int offsetRowCtr = blockWorH1Floored * 2 * PqRowCtr + indexC;
                    for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                    {
                        int offsetColCtr = blockWorH1Floored * 2 * PqColCtr + indexC;
                        // Randomize X and Y offsets per grid block
                        int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                        int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                        if (!isPreview)
                        {
                            int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                            int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                            int cropTypesCount = seedRandPattern.Next(1, 5);

                            CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, true);
                            cropImg.Freeze(); // Freeze for thread safety
                            imgBrush = new ImageBrush
                            {
                                ImageSource = cropImg,
                                TileMode = TileMode.None,
                                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, true)
                            };
                            imgBrush.Freeze(); // Freeze for thread safety
                        }

                        vis2 = new PqVisual { Id = Guid.NewGuid(), W = prevRect3.Width, H = prevRect3.Height };

                        using DrawingContext drawingContext3 = vis2.RenderOpen();
                        prevRect3.X = offsetColWindow + offsetColCtr;
                        prevRect3.Y = offsetRowWindow + offsetRowCtr;

                        if (chaosOffsetX > 1)
                        {
                            prevRect3.X += chaosRandomOffsetX; // Apply per block
                        }

                        if (chaosOffsetY > 1)
                        {
                            prevRect3.Y += chaosRandomOffsetY; // Apply per block
                        }

                        // Define the rectangle (and apply offset and scale here)
                        GeoRectangle.RoundRect(drawingContext3, prevRect3, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                        drawCanvas.AddVisual(vis2);
                        imgBrush = null;
                    }
                }
            }
            // The row window becomes blockH1 × (interiorElRatio − 1) = 20, while the column window
            // keeps 40.
            offsetRowWindow = blockWorH2Floored * (interiorElRatio - 1);
            // Pass 6 has no row loop: each step draws a single line of vertical blocks. Each
            // visual holds one block moved up by the row window and a copy one grid height lower.
            for (i = 0; i <= interiorElRatio; i++)
            {
                int indexC = blockWorH2Floored * i;

                // indexC shifts the columns and also gives the Y offset of this step's line.
                int offsetColCtr = indexC;
                for (int PqColCtr = 0; PqColCtr < colVal; PqColCtr++)
                {
                    // Column position: the grid step times the column plus the diagonal shift of
                    // this step.
                    int offsetColCtrV2 = blockWorH1Floored * 2 * PqColCtr + offsetColCtr;
                    // Randomize X and Y offsets per grid block
                    int chaosRandomOffsetX = seedRandChaos.Next(chaosOffsetX);
                    int chaosRandomOffsetY = seedRandChaos.Next(chaosOffsetY);

                    if (!isPreview)
                    {
                        int xCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockWorH1Floored + 10));
                        int yCrop = seedRandPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockWorH2Floored + 10));
                        int cropTypesCount = seedRandPattern.Next(1, 5);

                        CroppedBitmap cropImg = _cropBitmap.CropP3001(map1, map2, prevRect, xCrop, yCrop, cropTypesCount, selectedSourceUseIdx, true);
                        cropImg.Freeze(); // Freeze for thread safety
                        imgBrush = new ImageBrush
                        {
                            ImageSource = cropImg,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, seedRandTransform, seedRandTransform2, true)
                        };
                        imgBrush.Freeze(); // Freeze for thread safety
                    }

                    vis2 = new PqVisual { Id = Guid.NewGuid(), W = prevRect3.Width, H = prevRect3.Height };

                    using DrawingContext drawingContext3 = vis2.RenderOpen();
                    // Example: i = 0 and column 0 put prevRect3 at X = 40, Y = −20 and prevRect4
                    // at X = 40, Y = 160 − 20 = 140.
                    prevRect3.X = offsetColWindow + offsetColCtrV2;
                    prevRect3.Y = -offsetRowWindow + offsetColCtr;

                    prevRect4.X = offsetColWindow + offsetColCtrV2;
                    prevRect4.Y = blockWorH2Interior2 - offsetRowWindow + offsetColCtr;

                    // Both copies get the same jitter, so they stay exactly one grid height apart.
                    if (chaosOffsetX > 1)
                    {
                        prevRect3.X += chaosRandomOffsetX; // Apply per block
                        prevRect4.X += chaosRandomOffsetX; // Apply per block
                    }

                    if (chaosOffsetY > 1)
                    {
                        prevRect3.Y += chaosRandomOffsetY; // Apply per block
                        prevRect4.Y += chaosRandomOffsetY; // Apply per block
                    }

                    // Define the rectangle (and apply offset and scale here)
                    GeoRectangle.RoundRect(drawingContext3, prevRect3, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                    GeoRectangle.RoundRect(drawingContext3, prevRect4, UtilsBrush.ImgBrush(isPreview, fillColor, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // Added while the context is still open; the drawing is committed when the
                    // context is disposed at the end of the iteration.
                    drawCanvas.AddVisual(vis2);
                    imgBrush = null;
                }
            }
        }
    }
}
