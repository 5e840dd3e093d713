/*
 * Builds a repeating quadrilateral tile pattern on a visuals canvas. A fixed set of vertical,
 * horizontal, square and small square rectangles is laid out inside one square cell 29 block
 * heights wide, and that cell is repeated colVal by rowVal times. Every tile passes through the
 * local DrawTile or DrawTilePair, which draw a chaos offset from r3, ask CropBrush for an image
 * brush cut at a random spot of the source maps (skipped in preview), and add one visual per call.
 * Tiles that stick out past the top or left of the grid are drawn as pairs whose second rectangle
 * lies one full grid span away, so opposite edges line up. All random values are drawn in call
 * order, so reordering, adding or removing placement loops changes which crop and offset each tile
 * gets for the same seeds.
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
/// Holds the single T3007 generator. The crop helper lives in a static field, so it outlives each
/// call and is shared by all calls.
/// </summary>
public static class GenT3007
{
    // To Crop Tile
    private static ICropBitmapT3000 _cropBitmap;

    // Shape of a tile, selects the crop source and its margins
    private enum TileShape
    {
        /// <summary>
        /// Narrow, tall rectangle, gTris wide and gPris high.
        /// </summary>
        Vertical,
        /// <summary>
        /// Same two sizes swapped (gPris wide, gTris high). It is cropped from the vertical-sized
        /// rect and rotated through the transform helper.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Square with sides of gPris, two block heights less the gap.
        /// </summary>
        Square,
        /// <summary>
        /// Square with sides of ePris, one block height less the gap.
        /// </summary>
        SmallSquare
    }

    #region T3007
    /// <summary>
    /// Rebuilds the whole canvas on each call. The geometry is built from blockW, blockH and gapX,
    /// each truncated to int; colVal and rowVal give how many pattern cells are repeated across and
    /// down, and the seeds with their auto flags drive crop choice, flips/rotations and position
    /// jitter.
    /// </summary>
    public static void GenerateT3007(Visual thisVis, // Pattern Generation
        CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, // Visual Canvas
        double blockW1, double blockH1, double gapX1, double gapY1, // Position Spacing X & Y
        double rowShift1, double rowShift2, int colVal, int rowVal, // Position Distribution
        int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, // Position Chaos
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw, // Pattern Transformations
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, // Cutting of Corner Type TopLeft & TopRight
        CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight, // Cutting of Corner Type BottomLeft & BottomRight
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, // Pattern Seed
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, // Pattern Seed Auto
        SolidColorBrush fillCol, SolidColorBrush strokeCol, // Color Paths Block
        int strokeValue, BitmapImage map1, BitmapImage map2) // Line Paths Size
    {
        // Clear visuals Element
        if (drawCanvas.ContainVisuals())
        {
            // Earlier visuals are removed first, so repeated calls replace the pattern instead of
            // stacking new tiles on the old ones.
            drawCanvas.RemoveAllVisuals();
        }

        // Block Width, Height & Gap X, Y
        int blockW = (int)blockW1;
        // The cast truncates toward zero, so a block height of 20.9 becomes 20 and every offset
        // below is a whole pixel multiple of it.
        int blockH = (int)blockH1; 
        int gapX = (int)gapX1;

        // Seed Random
        var r0 = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        // Each concern gets its own generator, so crop choices (r0), transforms (r1, r2) and chaos
        // (r3) advance independently. r1 and r2 are built from the same seed and auto flag and are
        // both passed to the transform helper.
        var r1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var r2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        var r3 = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // To Crop Tile
        if (!isPreview){
            // The crop helper is only created for a full render. In preview CropBrush returns
            // before it touches the field, so the field may hold null or an instance from an
            // earlier call at that point.
            _cropBitmap = new CropBitmapT3000();
        }
        
        // Tile Shape W & H resize
        Brush colorBrush = UtilsBrush.FillBrush(fillCol);
        // The pen receives the preview flag so the stroke can differ between preview and full
        // render.
        Pen colorPen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // ePris is the small square's side: one block height minus the gap. With blockH 20 and
        // gapX 4 it is 16.
        double ePris = blockH - gapX;

        // gPris is two block heights minus the gap (36 with blockH 20, gapX 4). gTris is the block
        // width minus the gap (16 with blockW 20). The gap is taken from each tile's size, not
        // added to its position, which leaves the spacing between neighbours.
        double gPris = blockH * 2 - gapX;
        double gTris = blockW - gapX; 
        
        // These Rects carry size only until placement. DrawTile and DrawTilePair overwrite X and Y
        // through ref on every use, so each one holds the position of the last tile drawn with it.
        Rect aPrisP1 = new Rect(0, 0, ePris, ePris);
        // Vertical W & H
        Rect bTrisP1 = new Rect(0, 0, gTris, gPris);
        // A second vertical rect is needed so a pair can hold two positions at once: the copy on
        // the far edge of the grid.
        Rect cTrisP1 = new Rect(0, 0, gTris, gPris);
        
        // Horizontal W & H
        Rect dTrisP1 = new Rect(0, 0, gPris, gTris); 
        // Second horizontal rect, used only as the far-edge half of horizontal edge pairs.
        Rect eTrisP1 = new Rect(0, 0, gPris, gTris);
        
        // Square W & H
        Rect fCarreP1 = new Rect(0, 0, gPris, gPris); 
        // Second square rect, used only as the far-edge half of square edge pairs.
        Rect gCarreP1 = new Rect(0, 0, gPris, gPris);

        // lane1 is the side of one pattern cell. Every loop adds lane1 times the cell index to its
        // base offset, so with blockH 20 cells repeat every 580 pixels both across and down.
        // _1dCol is two block heights; gWidth is two block widths.
        int lane1 = blockH * 29;
        int _1dCol = blockH * 2;
        int gWidth = blockW * 2;

        #region Vertical
        // Two vertical tiles along the cell's top row. The second is shifted right by blockW plus
        // six block heights (140 with blocks of 20).
        for (int k = 0; k < 2; k++)
        {
            // With blockW 20 and blockH 20: start0A is 0 for k 0 and 140 for k 1.
            int start0A = (blockW + blockH * 2 * 3) * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = lane1 * i;
                for (int j = 0; j < colVal; j++)
                {
                    int col = lane1 * j + start0A;
                    DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                }
            }
        }

        // Starting at column 2·blockH and row blockW, each k step moves the tile right by blockW
        // and up by blockH, giving a short diagonal pair.
        for (int k = 0; k < 2; k++)
        {
            int p2 = blockW * k; int p1 = blockH * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockW + lane1 * i - p1;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 2 + lane1 * j + p2;
                    DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                }
            }
        }
        
        // Staircase used by most of the vertical groups that follow. Each k step moves right by
        // 3·_1dCol + blockH and up by _1dCol + blockH (140 and 60 with blockH 20). Each l adds a
        // second tile blockW to the right and blockH higher. Later groups differ only in base row,
        // base column and number of k steps.
        for (int k = 0; k < 3; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    // Rows are reduced by p4 and p2, so later stairs climb toward the top of the
                    // cell.
                    int row = gWidth + _1dCol + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        for (int k = 0; k < 3; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    // Same staircase as above, started lower and further right.
                    int row = _1dCol * 2 + gWidth + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH + _1dCol * 2 + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        for (int k = 0; k < 3; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    // Same staircase, with a base that mixes block heights and block widths.
                    int row = blockH + _1dCol + gWidth * 2 + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH + _1dCol + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        // Four steps instead of three. With blockH 20 the base row is 400, and the last step rises
        // 180 pixels while moving 420 pixels right.
        for (int k = 0; k < 4; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 20 + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        // Same staircase from row 22·blockH and column 6·blockH.
        for (int k = 0; k < 3; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 22 + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 6 + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        // Same staircase from row 27·blockH, near the bottom of the cell.
        for (int k = 0; k < 3; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 27 + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 4 + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }
        
        // Two-step staircase starting 16 block heights in from the left.
        for (int k = 0; k < 2; k++)
        {
            int p3 = (_1dCol * 3 + blockH) * k; int p2 = (_1dCol + blockH) * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockW * l; int p4 = blockH * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 26 + lane1 * i - p4 - p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 16 + lane1 * j + p1 + p3;
                        DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                    }
                }
            }
        }

        // The following groups place one fixed vertical tile per cell.
        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                // Puts the tile blockW short of the next cell's left edge: 560 with blockW 20 and
                // lane1 580.
                int col = lane1 - blockW + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            int row = gWidth + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 24 + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 12 + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 24 + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = _1dCol + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 18 + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 25 + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 27 + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 24 + lane1 * j;
                DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
            }
        }

        // i starts at 1 because the first row would land at -blockH, above the grid. The
        // top/bottom edge pairs below draw that tile together with its copy at the bottom.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 9 * k;
            for (int i = 1; i < rowVal; i++)
            {
                int row = lane1 * i - blockH;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 12 + lane1 * j + p1;
                    DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                }
            }
        }

        // j starts at 1 because column lane1·j - _1dCol would be negative for the first column.
        // The left/right edge pairs draw that column instead.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 5 + lane1 * i + p1;
                for (int j = 1; j < colVal; j++)
                {
                    int col = lane1 * j - _1dCol;
                    DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                }
            }
        }

        // Same column skip as above, but the tiles sit only blockH left of each cell boundary.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 17 + lane1 * i + p1;
                for (int j = 1; j < colVal; j++)
                {
                    int col = lane1 * j - blockH;
                    DrawTile(ref bTrisP1, col, row, TileShape.Vertical);
                }
            }
        }

        // Top & Bottom Edge
        for (int k = 0; k < 2; k++)
        {
            // Uses the same columns as the loop that skipped row 0, so each tile missing from that
            // loop is drawn here.
            int p1 = blockH * 9 * k;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 12 + lane1 * j + p1;
                // The top rectangle sits at -blockH and its partner at lane1·rowVal - blockH,
                // exactly one grid height lower (1160 for two rows at blockH 20). Both share one
                // crop and one chaos offset, so the two halves look alike and keep that spacing.
                DrawTilePair(ref bTrisP1, col, -blockH, ref cTrisP1, col, lane1 * rowVal - blockH, TileShape.Vertical);
            }
        }

        // Left & Right Edge
        for (int k = 0; k < 2; k++)
        {
            // Supplies column 0 of the loop that started j at 1, placing the left copy at -_1dCol.
            int p1 = blockH * 8 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 5 + lane1 * i + p1;
                // The right copy sits at lane1·colVal - _1dCol, one full grid width from the left
                // copy.
                DrawTilePair(ref bTrisP1, -_1dCol, row, ref cTrisP1, lane1 * colVal - _1dCol, row, TileShape.Vertical);
            }
        }

        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 17 + lane1 * i + p1;
                // Left/right pairs for the tiles that sit blockH left of each cell boundary.
                DrawTilePair(ref bTrisP1, -blockH, row, ref cTrisP1, lane1 * colVal - blockH, row, TileShape.Vertical);
            }
        }
        #endregion

        #region Horizontal
        // Horizontal tiles reuse the Vertical sizes swapped. The same placement scheme applies:
        // cell offsets plus fixed base positions.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * k; int p2 = blockW * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    // Each k moves the second tile blockH right and blockW down from the first.
                    int col = blockH * 24 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Staircase used by most horizontal groups. Each k step moves 3·blockH right and 7·blockH
        // down. Each l adds a tile blockH to the right and blockW lower. Unlike the vertical
        // stairs, rows increase here.
        for (int k = 0; k < 4; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 2 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        // Three-step staircase from row 4·blockH and column 5·blockH.
        for (int k = 0; k < 3; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 4 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 5 + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        for (int k = 0; k < 3; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 6 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 10 + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        // Four-step staircase from column 12·blockH. At blockH 20 its last step ends 180 pixels
        // right and 420 lower than the first.
        for (int k = 0; k < 4; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 12 + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        for (int k = 0; k < 3; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 3 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 17 + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        // Only two steps, since it starts 22 block heights in.
        for (int k = 0; k < 2; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 5 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH * 22 + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        for (int k = 0; k < 2; k++)
        {
            int p3 = blockH * 3 * k; int p2 = blockH * 7 * k;
            for (int l = 0; l < 2; l++)
            {
                int p1 = blockH * l; int p4 = blockW * l;
                for (int i = 0; i < rowVal; i++)
                {
                    int row = blockH * 14 + lane1 * i + p4 + p2;
                    for (int j = 0; j < colVal; j++)
                    {
                        int col = blockH + lane1 * j + p1 + p3;
                        DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                    }
                }
            }
        }

        // Each k moves two block heights right and four down.
        for (int k = 0; k < 2; k++)
        {
            int p1 = _1dCol * k; int p2 = blockH * 4 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 22 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Each k moves five block heights right and two down.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 3 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 7 * k; int p2 = blockH * 6 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 20 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // The second tile lies twelve block heights right of the first and one block height
        // higher.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 12 * k; int p2 = blockH * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 25 + lane1 * i - p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 14 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Row 0 is skipped because lane1·0 - blockH is negative. The first horizontal top/bottom
        // edge loop draws it.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int i = 1; i < rowVal; i++)
            {
                int row = lane1 * i - blockH;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 7 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Row 0 is skipped here too; its tile would sit at -_1dCol. The second horizontal
        // top/bottom edge loop draws it.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int i = 1; i < rowVal; i++)
            {
                int row = lane1 * i - _1dCol;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 19 + lane1 * j + p1;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Column 0 is skipped because lane1·0 - blockH is negative. The horizontal left/right edge
        // loop draws it.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 9 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 10 + lane1 * i + p1;
                for (int j = 1; j < colVal; j++)
                {
                    int col = lane1 * j - blockH;
                    DrawTile(ref dTrisP1, col, row, TileShape.Horizontal);
                }
            }
        }

        // Top & Bottom Edge
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 7 + lane1 * j + p1;
                // The partner lies lane1·rowVal lower and shares the crop and chaos offset with
                // the top rectangle.
                DrawTilePair(ref dTrisP1, col, -blockH, ref eTrisP1, col, lane1 * rowVal - blockH, TileShape.Horizontal);
            }
        }

        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 8 * k;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 19 + lane1 * j + p1;
                // These pairs start at -_1dCol to match the loop that placed its rows two block
                // heights above each cell.
                DrawTilePair(ref dTrisP1, col, -_1dCol, ref eTrisP1, col, lane1 * rowVal - _1dCol, TileShape.Horizontal);
            }
        }

        // Left & Right Edge
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 9 * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 10 + lane1 * i + p1;
                // The right copy lies lane1·colVal from the left copy, which starts at -blockH.
                DrawTilePair(ref dTrisP1, -blockH, row, ref eTrisP1, lane1 * colVal - blockH, row, TileShape.Horizontal);
            }
        }
        #endregion

        #region Square
        // Square staircase: each k step moves five block heights right and two down, giving
        // diagonal bands across the cell.
        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 22 + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        // Five steps from column 5·blockH along the cell's top.
        for (int k = 0; k < 5; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 5 + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        for (int k = 0; k < 5; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 5 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 3 + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        // Six steps. With blockH 20 and gapX 4 the last square covers columns 520 to 556, inside
        // the 580-pixel cell.
        for (int k = 0; k < 6; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 10 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        for (int k = 0; k < 5; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 17 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 4 + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        // Three steps from row 22·blockH, so the last step reaches row 26·blockH.
        for (int k = 0; k < 3; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 22 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = _1dCol + lane1 * j + p1;
                    DrawTile(ref fCarreP1, col, row, TileShape.Square);
                }
            }
        }

        for (int i = 0; i < rowVal; i++)
        {
            // Puts the square two block heights above the next cell's top: rows 540 to 576 with
            // blockH 20 and gapX 4.
            int row = lane1 - _1dCol + lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = lane1 * j;
                DrawTile(ref fCarreP1, col, row, TileShape.Square);
            }
        }

        // Row 0 is skipped (its position would be -blockH). The square top/bottom edge loop draws
        // it.
        for (int i = 1; i < rowVal; i++)
        {
            int row = lane1 * i - blockH;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 17 + lane1 * j;
                DrawTile(ref fCarreP1, col, row, TileShape.Square);
            }
        }

        // Column 0 is skipped (its position would be -blockH). The square left/right edge loop
        // draws it.
        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 15 + lane1 * i;
            for (int j = 1; j < colVal; j++)
            {
                int col = lane1 * j - blockH;
                DrawTile(ref fCarreP1, col, row, TileShape.Square);
            }
        }

        // Top & Bottom Edge
        for (int j = 0; j < colVal; j++)
        {
            int col = blockH * 17 + lane1 * j;
            // Pairs the square straddling the top with its copy one grid height lower. Both use
            // one crop and one offset.
            DrawTilePair(ref fCarreP1, col, -blockH, ref gCarreP1, col, lane1 * rowVal - blockH, TileShape.Square);
        }

        // Left & Right Edge
        for (int i = 0; i < rowVal; i++)
        {
            int row = blockH * 15 + lane1 * i;
            // Pairs the square straddling the left side with its copy one grid width to the right.
            DrawTilePair(ref fCarreP1, -blockH, row, ref gCarreP1, lane1 * colVal - blockH, row, TileShape.Square);
        }
        #endregion

        #region SmallSquare
        // Small squares follow the same five-right, two-down staircase as the squares. Every
        // position is inside the grid, so none needs an edge pair.
        for (int k = 0; k < 3; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 14 + lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        // Six steps starting two block heights in from both the top and the left.
        for (int k = 0; k < 6; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = _1dCol + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = _1dCol + lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        for (int k = 0; k < 6; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 7 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        for (int k = 0; k < 6; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 14 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 3 + lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        // Five steps from row 19·blockH.
        for (int k = 0; k < 5; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 19 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH + lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        for (int k = 0; k < 2; k++)
        {
            int p1 = blockH * 5 * k; int p2 = _1dCol * k;
            for (int i = 0; i < rowVal; i++)
            {
                int row = blockH * 26 + lane1 * i + p2;
                for (int j = 0; j < colVal; j++)
                {
                    int col = blockH * 4 + lane1 * j + p1;
                    DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
                }
            }
        }

        // One small square per cell on the top row, 26 block heights in.
        for (int i = 0; i < rowVal; i++)
        {
            int row = lane1 * i;
            for (int j = 0; j < colVal; j++)
            {
                int col = blockH * 26 + lane1 * j;
                DrawTile(ref aPrisP1, col, row, TileShape.SmallSquare);
            }
        }
        #endregion

        // Crop a random part of the source map for one tile
        ImageBrush CropBrush(TileShape shape)
        {
            // Preview returns before any r0 draw. Preview therefore uses no crop randomness and
            // never touches the crop helper.
            if (isPreview)
            {
                return null;
            }

            // Horizontal falls through to the vertical-sized rect and margins. Its turn comes from
            // the rotated flag passed to the transform helper.
            Rect cropRect = shape == TileShape.Square ? fCarreP1 : shape == TileShape.SmallSquare ? aPrisP1 : bTrisP1;
            // The margins keep room for the crop: gPris by gPris for squares, blockH by blockH for
            // small squares, and gTris by gPris for both rectangle shapes.
            int marginW = shape == TileShape.Square ? (int)gPris : shape == TileShape.SmallSquare ? blockH : (int)gTris;
            int marginH = shape == TileShape.SmallSquare ? blockH : (int)gPris;
            bool isRectangle = shape == TileShape.Vertical || shape == TileShape.Horizontal;
            bool isSquare = shape == TileShape.Square;
            bool rotated = shape == TileShape.Horizontal;

            // Random.Next(min, max) returns min through max - 1 and throws
            // ArgumentOutOfRangeException when max is below min. The width reported for the maps
            // must therefore be at least marginW + 20. With width 200 and marginW 36, cropX falls
            // between 10 and 153.
            int cropX = r0.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (marginW + 10));
            int cropY = r0.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (marginH + 10));
            // The upper bound is exclusive, so cropIdx is 1, 2, 3 or 4.
            int cropIdx = r0.Next(1, 5);
            CroppedBitmap cropped = _cropBitmap.CropT3007(map1, map2, cropRect, cropX, cropY, cropIdx, selectedSourceUseIdx, isRectangle, isSquare);
            // Freezing makes the bitmap immutable, so WPF can share it without change tracking. A
            // frozen object throws if modified later.
            cropped.Freeze();
            // The brush gets its transform while still unfrozen. Setting RelativeTransform after
            // the Freeze below would throw.
            var brush = new ImageBrush
            {
                ImageSource = cropped,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, r1, r2, rotated)
            };
            brush.Freeze();
            return brush;
        }

        // Draws one tile with the shared fill, pen, corner radius and corner cut settings. The
        // choice between the flat colour and the image brush is left to UtilsBrush.ImgBrush, which
        // receives the preview flag.
        void DrawRect(DrawingContext dc, Rect tile, ImageBrush hatchBrush)
        {
            GeoRectangle.RoundRect(dc, tile, UtilsBrush.ImgBrush(isPreview, colorBrush, hatchBrush), colorPen, isPreview, cornerRadius, lockCorners, joinCorners, 
                cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
        }

        // Places one tile in its own visual. The two chaos draws come before CropBrush, so r3
        // advances by two per tile in preview and full render alike, and the same chaos seed gives
        // the same jitter in both.
        void DrawTile(ref Rect tile, int col, int row, TileShape shape)
        {
            // Random.Next(n) returns 0 through n - 1, so a chaos offset of 5 shifts by 0 to 4
            // pixels. A negative offset throws.
            int chaosW = r3.Next(chaosOffsetX);
            int chaosH = r3.Next(chaosOffsetY);
            // Called before the new position is set, so the crop helper gets the shared rect's
            // previous X and Y together with its size.
            ImageBrush hatchBrush = CropBrush(shape);
            // The visual records the tile's size and gets a fresh Guid for each tile.
            var visual = new PqVisual { Id = Guid.NewGuid(), W = tile.Width, H = tile.Height };
            using (DrawingContext dc = visual.RenderOpen())
            {
                // Writing through ref updates the shared Rect. Since Rect is a struct, DrawRect
                // gets a copy with this placement.
                tile.X = col;
                tile.Y = row;
                // The jitter applies only above 1; with 1, Next would return 0 anyway. The draw
                // still happens, so the r3 sequence stays in step.
                if (chaosOffsetX > 1)
                {
                    tile.X += chaosW;
                }
                if (chaosOffsetY > 1)
                {
                    tile.Y += chaosH;
                }
                DrawRect(dc, tile, hatchBrush);
                // The visual joins the canvas inside the using block. Its drawing content is
                // committed when the context is disposed at the end of the block.
                drawCanvas.AddVisual(visual);
            }
        }

        // Draws two rectangles into one visual with one brush and one chaos offset. The edge
        // copies therefore keep their exact spacing of one grid span and show the same image. The
        // visual's W and H come from the first rectangle.
        void DrawTilePair(ref Rect tile1, int col1, int row1, ref Rect tile2, int col2, int row2, TileShape shape)
        {
            int chaosW = r3.Next(chaosOffsetX);
            int chaosH = r3.Next(chaosOffsetY);
            ImageBrush hatchBrush = CropBrush(shape);
            var visual = new PqVisual { Id = Guid.NewGuid(), W = tile1.Width, H = tile1.Height };
            using (DrawingContext dc = visual.RenderOpen())
            {
                tile1.X = col1;
                tile1.Y = row1;
                tile2.X = col2;
                tile2.Y = row2;
                if (chaosOffsetX > 1)
                {
                    // Both halves get the same shift, keeping their distance at lane1·colVal or
                    // lane1·rowVal.
                    tile1.X += chaosW; 
                    tile2.X += chaosW;
                }
                if (chaosOffsetY > 1)
                {
                    tile1.Y += chaosH;
                    tile2.Y += chaosH;
                }
                // Both rectangles use the same hatch brush, so the two halves match in preview and
                // full render.
                DrawRect(dc, tile1, hatchBrush);
                DrawRect(dc, tile2, hatchBrush);
                drawCanvas.AddVisual(visual);
            }
        }
    }
    #endregion
}
