/*
 * Builds a seamless tiled pattern on the canvas from a repeating 3 by 3 grid of cells, each totalW
 * on a side, placed by eleven loops. The diagonal cells each hold four small squares. Three cells
 * each hold a pair of portrait rectangles, and three each hold one large square, so every row and
 * every column of cells has one cell of each kind. Every tile becomes its own PqVisual on the
 * canvas. In a full render each tile also gets a frozen ImageBrush cropped from the two maps, with
 * a random transform; a preview makes no crops. Separate Random objects supply the crop picks, the
 * transforms and the chaos offsets.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3;

/// <summary>
/// Static and stateless apart from the one crop helper field, so every call shares that field.
/// </summary>
public static class GenT3002
{
    /// <summary>
    /// Replaced with a new CropBitmapT3000 at the start of each full render and read only inside
    /// the non-preview branches, so a preview never touches it; being static, the most recently
    /// assigned instance is the one every call sees.
    /// </summary>
    private static ICropBitmapT3000? _cropBitmap;
    
    /// <summary>
    /// Generate a Quadrilateral Seamless Pattern with tiles able to be squares, squares die shape, and rectangles
    /// </summary>
    public static void GenerateT3002(Visual thisVis,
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
        // Clears visuals from an earlier run so a repeated call replaces the pattern instead of
        // stacking new tiles on the old ones.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }
        
        // The cast truncates toward zero, so a block width of 80.9 becomes 80 and every placement
        // offset below is a whole number. totalW sets the cell size and the 3 × totalW repeat;
        // totalH sets the step between small squares and between rectangles in a pair.
        int totalW = (int)blockW1;
        int totalH = (int)blockH1;
        // Only the horizontal gap is read here, and it is subtracted from both tile dimensions
        // below.
        int gapX = (int)gapX1;
        
        // Drawn from only in full renders, three values per tile (crop X, crop Y, form), so a
        // preview consumes none of it.
        Random patternRandom = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        // Both transform streams are built from the same seed and auto-flag arguments, and both
        // are handed to every TransformRandom call.
        Random transformRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        Random transformRandomImg = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Drawn twice per tile, X then Y, in previews and full renders alike, so the number of
        // chaos draws never depends on isPreview.
        Random chaosRandom = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);
        
        // A fresh crop helper for each full render; a preview skips this because it never crops.
        if (!isPreview) _cropBitmap = new CropBitmapT3000();
        
        // Stays null for the whole of a preview; in a full render it holds the current tile's
        // brush until it is cleared at the end of that tile.
        ImageBrush? iBrush = null;
        
        // The fill brush and the pen are built once here and shared by every tile drawn below.
        Brush fillBrush = fillCol.FillBrush();
        Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview); 
        
        // Each tile is the block size minus the gap, which leaves gapX pixels between neighbours.
        // For example, totalW 80, totalH 40 and gapX 4 give drawW 76 and drawH 36. A gap larger
        // than the block gives a negative size, and the Rect constructors below throw
        // ArgumentException on a negative width or height.
        double drawW = totalW - gapX;
        double drawH = totalH - gapX;
        
        // A drawH by drawH square that serves as both the crop rectangle and the drawn shape in
        // the Row 1 to Row 6 loops. Rect is a struct, so setting X and Y per tile changes only
        // this local value; Width and Height stay fixed.
        Rect srcRectSquare = new(0, 0, drawH, drawH);
        // A drawW by drawW square, used as both the crop rectangle and the drawn shape for the
        // large tiles in the Row 10 and Row 11 loops.
        Rect drawRectSquare = new(0, 0, drawW, drawW);
        
        // Drawn in the Row 7 to Row 9 loops; with the example sizes it is 36 wide and 76 high.
        Rect drawRectRectTall = new(0, 0, drawH, drawW); //Portrait h>w
        // Never drawn; it is only passed to the crop in the rectangle loops, so their crop is 76
        // wide and 36 high while the drawn tile is 36 wide and 76 high.
        Rect drawRectRectSquat = new(0, 0, drawW, drawH); //Landscape w>h
        
        // Row 1
        int totalW3 = totalW * 3;
        // The Row 1 and Row 2 loops fill the top-left cell of each repeat: i1 places two small
        // squares side by side and Row 2 adds the pair below. With totalW equal to 2 × totalH the
        // four squares exactly fill the cell; other ratios leave gaps or overlap the next cell.
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The horizontal step inside the pair: 0 for the first square and totalH (40 in the
            // example) for the second.
            int varW = totalH * i1;
            // Each r1 moves down one whole repeat of 3 × totalW; with totalW 80, r1 = 2 starts at
            // y 480.
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                int varR = totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // For example, c1 = 1 and i1 = 1 give x = 240 + 40 = 280.
                    int varC = totalW3 * c1 + varW;
                    // Random.Next(max) returns 0 to max − 1, so a limit of 0 or 1 yields 0 and a
                    // negative limit throws. The draw happens even when the offset is not applied,
                    // keeping the stream at two draws per tile.
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // The crop origin stays at least 10 pixels from the edge, and the upper
                        // bound leaves room for a totalH region plus a 10-pixel margin within the
                        // width reported for the two maps. Next(min, max) excludes max and throws
                        // if max is below min, so each map dimension must be at least totalH + 20.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        // The upper bound is exclusive, so pickForm is 1, 2, 3 or 4.
                        int pickForm = patternRandom.Next(1, 5);
                        // Small-square tiles pass false for both trailing flags; the rectangle
                        // loops pass true for the first and the large-square loops true for the
                        // second.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // A frozen bitmap can no longer change and can be used from other threads,
                        // which lets the brush built on it be frozen as well.
                        cBitmap.Freeze();
                        // TileMode.None paints the cropped image once across the tile instead of
                        // repeating it. RelativeTransform works in the brush's relative 0 to 1
                        // coordinate space, so the flips and rotations chosen by TransformRandom
                        // do not depend on tile size.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Freezing is allowed here because the brush's image source is already
                        // frozen.
                        iBrush.Freeze();
                    }
                    
                    // One visual per tile, each with a new Guid. Width and height come from the
                    // rectangle's size, which never changes, so it does not matter that X and Y
                    // are assigned only afterwards.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // Disposing the context at the end of the using block commits whatever was
                    // drawn into visBox.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Overwrites the position left by the previous tile, since the same Rect
                        // is reused for every small square.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // The offset applies only when the limit is above 1, because a limit of 1
                        // always draws 0. For example, a limit of 5 shifts the tile right by 0 to
                        // 4 pixels.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Draws the positioned rectangle with the corner settings.
                        // UtilsBrush.ImgBrush chooses the fill from isPreview, the flat fill brush
                        // and iBrush, which is null in a preview.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Each placement loop adds one visual per tile: 21 per repeat in all, or
                        // colVal × rowVal × 21 for the whole call.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush so one tile's image brush cannot carry over to the next
                    // tile.
                    iBrush = null;
                }
            }
        }
        
        // Row 2
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The same side-by-side pair step as in Row 1.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // One small square lower than Row 1: with totalH 40 and r1 = 1, y = 40 + 240 =
                // 280.
                int varR = totalH + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // The same column positions as Row 1, so this pair sits directly under it.
                    int varC = totalW3 * c1 + varW;
                    // Still two chaos draws per tile, keeping the stream aligned with the
                    // placement order.
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // The same bounds as Row 1, since the crop region is again a totalH
                        // square.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // The same small-square crop as Row 1, with both trailing flags false.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // Frozen before it becomes the brush's image source, as in every loop.
                        cBitmap.Freeze();
                        // Square tiles pass false as the last TransformRandom argument; only the
                        // rectangle loops pass true.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen so the finished brush cannot be changed after drawing.
                        iBrush.Freeze();
                    }
                    
                    // The size again comes from the small square, so this loop's visuals match Row
                    // 1 in size.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // The tile is drawn and added inside the using block, and its content is
                    // committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // The new base position replaces the previous tile's, before any chaos
                        // shift.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // Same rule as Row 1: the horizontal shift applies only when the limit
                        // exceeds 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        // The vertical shift can push this pair into Row 1's pair above, since it
                        // is not clamped.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Same draw call and corner settings as every other loop; only the
                        // rectangle and the brush differ per tile.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the second pair of the top-left cell.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Resets the brush before the next tile.
                    iBrush = null; 
                }
            }
        }
        
        // Row 3
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The Row 3 and Row 4 loops fill the centre cell of each repeat with four small
            // squares, using the same pair step.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // Starts one cell down at y = totalW, which is 80 in the example.
                int varR = totalW + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // One cell to the right: x = 80 or 120 for c1 = 0.
                    int varC = totalW + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same crop bounds as the other small-square loops.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Small-square crop, both trailing flags false.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // Frozen before being wrapped in the brush.
                        cBitmap.Freeze();
                        // Same transform settings as the other square loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen brush for this tile.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the small square like Rows 1 and 2.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // Content is committed when this block closes.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Moves the shared square to the centre cell's top pair.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Draws the centre cell's top pair.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush for the next tile.
                    iBrush = null; 
                }
            }
        }
        
        // Row 4
        for (int i1 = 0; i1 < 2; i1++)
        {
            // Same pair step as the other small-square loops.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // The lower half of the centre cell: y = totalW + totalH, which is 120 in the
                // example.
                int varR = totalW + totalH + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // The same columns as Row 3, directly below it.
                    int varC = totalW + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same small-square crop bounds.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Small-square crop with both trailing flags false.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // Same transform settings as the other square loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the small square.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Places the lower centre pair.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Completes the centre cell's four small squares.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        // Row 5
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The Row 5 and Row 6 loops fill the bottom-right cell of each repeat the same way.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // Two cells down: y = 2 × totalW, which is 160 in the example.
                int varR = totalW * 2 + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // Two cells right: x = 160 or 200 for c1 = 0.
                    int varC = totalW * 2 + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same small-square crop bounds.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Small-square crop with both trailing flags false.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // Same transform settings as the other square loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the small square.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Places the top pair of the bottom-right cell.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Draws the tile.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        // Row 6
        for (int i1 = 0; i1 < 2; i1++)
        {
            // Same pair step as the other small-square loops.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // y = 2 × totalW + totalH, which is 200 in the example: the lower pair of the
                // bottom-right cell.
                int varR = totalW * 2 + totalH + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // The same columns as Row 5.
                    int varC = totalW * 2 + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same small-square crop bounds.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalH + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Small-square crop with both trailing flags false.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            srcRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // Same transform settings as the other square loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the small square.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = srcRectSquare.Width,
                        H = srcRectSquare.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Places the last small squares of the repeat.
                        srcRectSquare.X = varC;
                        srcRectSquare.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            srcRectSquare.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            srcRectSquare.Y += randY;
                        }
                        
                        // Draws the tile.
                        GeoRectangle.RoundRect(drawCont,
                            srcRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // After this loop, all 12 small squares of each repeat are on the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        //Row 7
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The Row 7 loop places two portrait rectangles side by side in the top-middle cell.
            // Each is drawH wide and drawW high, so with totalW equal to 2 × totalH the pair spans
            // the whole cell.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // The top cell row: y = 0 plus the repeat offset.
                int varR = totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // x = totalW + {0, totalH}, which is 80 and 120 in the example.
                    int varC = totalW + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // The X bound uses totalW because this crop region is drawW wide, while
                        // the Y bound uses totalH for its drawH height.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalW + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // The crop uses the landscape rectangle and passes true as the first
                        // trailing flag, unlike the square loops.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            drawRectRectSquat,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            true,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // The rectangle loops (Rows 7 to 9) pass true as the last TransformRandom
                        // argument, while square tiles pass false.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                true)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the portrait rectangle, so the visual is drawH wide and drawW
                    // high.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = drawRectRectTall.Width,
                        H = drawRectRectTall.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Positions the shared portrait Rect; like the squares, it keeps its size
                        // and only moves.
                        drawRectRectTall.X = varC;
                        drawRectRectTall.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            drawRectRectTall.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            drawRectRectTall.Y += randY;
                        }
                        
                        // Draws the portrait rectangle with the same corner settings as the
                        // squares.
                        GeoRectangle.RoundRect(drawCont,
                            drawRectRectTall,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        // Row 8
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The Row 8 loop puts the next rectangle pair in the middle-right cell.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // One cell down: y = 80 in the example.
                int varR = totalW + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // Two cells right: x = 160 or 200.
                    int varC = totalW * 2 + totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same rectangle crop bounds as Row 7.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalW + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Landscape crop with the first trailing flag true.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            drawRectRectSquat,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            true,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // Passes true as the last transform argument, like the other rectangle
                        // loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                true)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Portrait size for the visual.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = drawRectRectTall.Width,
                        H = drawRectRectTall.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Positions the rectangle pair in the middle-right cell.
                        drawRectRectTall.X = varC;
                        drawRectRectTall.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            drawRectRectTall.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            drawRectRectTall.Y += randY;
                        }
                        
                        // Draws the tile.
                        GeoRectangle.RoundRect(drawCont,
                            drawRectRectTall,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        // Row 9
        for (int i1 = 0; i1 < 2; i1++)
        {
            // The Row 9 loop puts the third rectangle pair in the bottom-left cell.
            int varW = totalH * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // Two cells down: y = 160 in the example.
                int varR = totalW * 2 + totalW3 * r1;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // The left cell column: x = 0 or 40.
                    int varC = totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Same rectangle crop bounds.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalW + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalH + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Landscape crop with the first trailing flag true.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            drawRectRectSquat,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            true,
                            false);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // Passes true as the last transform argument, like the other rectangle
                        // loops.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                true)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Portrait size for the visual.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = drawRectRectTall.Width,
                        H = drawRectRectTall.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Places the bottom-left rectangle pair.
                        drawRectRectTall.X = varC;
                        drawRectRectTall.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            drawRectRectTall.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            drawRectRectTall.Y += randY;
                        }
                        
                        // Draws the tile.
                        GeoRectangle.RoundRect(drawCont,
                            drawRectRectTall,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // After this loop, all 6 rectangles of each repeat are on the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null; 
                }
            }
        }
        
        //Row 10
        for (int i1 = 0; i1 < 2; i1++)
        {
            // Here i1 steps a whole cell diagonally: i1 = 0 places a large square in the
            // middle-left cell and i1 = 1 in the bottom-middle cell, because the same totalW step
            // is added to both x and y.
            int varW = totalW * i1;
            for (int r1 = 0; r1 < rowVal; r1++)
            {
                // y = totalW + 240 × r1 + varW, so 80 for i1 = 0 and 160 for i1 = 1 when r1 = 0.
                int varR = totalW + totalW3 * r1 + varW;
                for (int c1 = 0; c1 < colVal; c1++)
                {
                    // x = 0 for i1 = 0 and 80 for i1 = 1 when c1 = 0.
                    int varC = totalW3 * c1 + varW;
                    int randX = chaosRandom.Next(chaosOffsetX);
                    int randY = chaosRandom.Next(chaosOffsetY);
                    
                    if (!isPreview)
                    {
                        // Both bounds use totalW because the crop region is a drawW square, so
                        // each map dimension must be at least totalW + 20.
                        int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalW + 10));
                        int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalW + 10));
                        int pickForm = patternRandom.Next(1, 5);
                        // Large-square crop, passing true only for the second trailing flag.
                        CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                            map2, 
                            drawRectSquare,
                            pickX,
                            pickY,
                            pickForm,
                            selectedSourceUseIdx,
                            c1,
                            false,
                            true);
                        // Frozen bitmap.
                        cBitmap.Freeze();
                        // False as the last transform argument, as for the small squares.
                        iBrush = new ImageBrush
                        {
                            ImageSource = cBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                                flipVer,
                                rot180,
                                rot90Cw,
                                rot90Ccw,
                                transformRandom,
                                transformRandomImg,
                                false)
                        };
                        
                        // Frozen brush.
                        iBrush.Freeze();
                    }
                    
                    // Sized from the large square, drawW on each side.
                    PqVisual visBox = new()
                    {
                        Id = Guid.NewGuid(),
                        W = drawRectSquare.Width,
                        H = drawRectSquare.Height
                    };
                    
                    // Committed when the block ends.
                    using (DrawingContext drawCont = visBox.RenderOpen())
                    {
                        // Positions the shared large square.
                        drawRectSquare.X = varC;
                        drawRectSquare.Y = varR;
                        
                        // Horizontal chaos shift, applied only above a limit of 1.
                        if (chaosOffsetX > 1) //Chaos Culling offsetX
                        {
                            drawRectSquare.X += randX;
                        }
                        
                        // Vertical chaos shift, applied only above a limit of 1.
                        if (chaosOffsetY > 1) //Chaos Culling offsetY
                        {
                            drawRectSquare.Y += randY;
                        }
                        
                        // Draws the large square.
                        GeoRectangle.RoundRect(drawCont,
                            drawRectSquare,
                            UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                            strokePen,
                            isPreview,
                            cornerRadius,
                            lockCorners,
                            joinCorners,
                            cornerTypeTopLeft,
                            cornerTypeTopRight,
                            cornerTypeBottomLeft,
                            cornerTypeBottomRight);
                        
                        // Adds the tile to the canvas.
                        drawCanvas.AddVisual(visBox);
                    }
                    // Clears the brush.
                    iBrush = null;  
                }
            }
        }
                
        // Row 11
        for (int r1 = 0; r1 < rowVal; r1++)
        {
            // With no i1 loop, this adds one large square per repeat in the top-right cell,
            // completing the three large squares: y = 0 plus the repeat offset.
            int varR = totalW3 * r1;
            for (int c1 = 0; c1 < colVal; c1++)
            {
                // Two cells right: x = 160 in the example.
                int varC = totalW * 2 + totalW3 * c1;
                int randX = chaosRandom.Next(chaosOffsetX);
                int randY = chaosRandom.Next(chaosOffsetY);
                
                if (!isPreview)
                {
                    // Same large-square bounds as Row 10.
                    int pickX = patternRandom.Next(10, map1.MaxMapPixelWidth(map2) - (totalW + 10));
                    int pickY = patternRandom.Next(10, map1.MaxMapPixelHeight(map2) - (totalW + 10));
                    int pickForm = patternRandom.Next(1, 5);
                    // Large-square crop with the second trailing flag true.
                    CroppedBitmap cBitmap = _cropBitmap.CropT3002(map1, 
                        map2, 
                        drawRectSquare,
                        pickX,
                        pickY,
                        pickForm,
                        selectedSourceUseIdx,
                        c1,
                        false,
                        true);
                    // Frozen bitmap.
                    cBitmap.Freeze();
                    // Same square transform settings, last argument false.
                    iBrush = new ImageBrush
                    {
                        ImageSource = cBitmap,
                        TileMode = TileMode.None,
                        RelativeTransform = UtilsTransforms.TransformRandom(flipHor,
                            flipVer,
                            rot180,
                            rot90Cw,
                            rot90Ccw,
                            transformRandom,
                            transformRandomImg,
                            false)
                    };
                    
                    // Frozen brush.
                    iBrush.Freeze();
                }
                
                // Large-square size for the visual.
                PqVisual visBox = new()
                {
                    Id = Guid.NewGuid(),
                    W = drawRectSquare.Width,
                    H = drawRectSquare.Height
                };
                
                // Committed when the block ends.
                using (DrawingContext drawCont = visBox.RenderOpen())
                {
                    // Places the top-right large square of the repeat.
                    drawRectSquare.X = varC;
                    drawRectSquare.Y = varR;
                    
                    // Horizontal chaos shift, applied only above a limit of 1.
                    if (chaosOffsetX > 1) //Chaos Culling offsetX
                    {
                        drawRectSquare.X += randX;
                    }
                    
                    // Vertical chaos shift, applied only above a limit of 1.
                    if (chaosOffsetY > 1) //Chaos Culling offsetY
                    {
                        drawRectSquare.Y += randY;
                    }
                    
                    // Draws the last tile of the repeat.
                    GeoRectangle.RoundRect(drawCont,
                        drawRectSquare,
                        UtilsBrush.ImgBrush(isPreview, fillBrush, iBrush), 
                        strokePen,
                        isPreview,
                        cornerRadius,
                        lockCorners,
                        joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);
                    
                    // This is the 21st visual of each repeat.
                    drawCanvas.AddVisual(visBox);
                }
                // Clears the brush before the next repeat.
                iBrush = null; 
            }
        }
    }
}
