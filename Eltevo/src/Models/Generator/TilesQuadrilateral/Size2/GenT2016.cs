/*
 * Fills a canvas with a repeating tile pattern. Each square cell, 2*blockW on a side, holds two
 * large squares on its diagonal and two 3 by 3 groups of small squares in its other two quadrants.
 * GenerateT2016 clears the canvas, truncates the sizes to integers and seeds four random
 * generators. It then runs seven nested loops, one for the large squares and six for rows of small
 * squares, each placing colVal by rowVal copies. Each tile becomes its own visual drawn as a
 * rounded rectangle. In preview no image brush is built; otherwise each tile gets a fresh crop of
 * map1 or map2 with a random flip or rotation.
 */
using System.Windows.Media.Effects;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size2
{
    /// <summary>
    /// Holds one generator plus a static crop helper that outlives each call, so every call and
    /// every thread sees the same instance, and each non-preview call replaces it.
    /// </summary>
    public static class GenT2016
    {
        // crop en-dehors du if
        static LibBitmapUtilities.CroppedBitmapSourceUse.Tiles.ICropBitmapT2000? _cropBitmap;

        /// <summary>
        /// colVal and rowVal count pattern cells, not tiles: each cell adds 20 visuals, so 5 by 4
        /// cells gives 400. chaosOffsetX and chaosOffsetY are exclusive upper bounds for per-tile
        /// jitter and must not be negative, because Random.Next throws on a negative bound. blockW1
        /// sets the large-square pitch and the cell period, and blockH1 the small-square pitch.
        /// </summary>
        public static void GenerateT2016(System.Windows.Media.Visual thisVis, System.Windows.CornerRadius cornerRadius,
        Eltevo.Models.Visuals.VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        LibGeometry.CornType cornerTypeTopLeft, LibGeometry.CornType cornerTypeTopRight,
        LibGeometry.CornType cornerTypeBottomLeft, LibGeometry.CornType cornerTypeBottomRight,
        int selectedSourceUseIdx,
        int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        System.Windows.Media.SolidColorBrush fillCol, System.Windows.Media.SolidColorBrush strokeCol,
        int strokeValue,
        System.Windows.Media.Imaging.BitmapImage map1, System.Windows.Media.Imaging.BitmapImage map2)
        {
            // Clears earlier output so repeated calls replace the pattern instead of stacking a
            // new one on top.
            if (drawCanvas.ContainVisuals())
            {
                drawCanvas.RemoveAllVisuals();
            }

            // The casts truncate toward zero, so 59.9 becomes 59, and every position below is
            // built from these integers.
            int blockW = (int)blockW1;
            int blockH = (int)blockH1;
            int gapX = (int)gapX1;

            // Separate generators keep crops, transforms and jitter independent, so changing
            // chaosSeed moves tiles without changing which image pieces they show. The matching
            // Auto flag is passed along with each seed.
            System.Random patternRnd = Eltevo.Utilities.UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            System.Random transformRnd = Eltevo.Utilities.UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // A second generator is built from the same seed and flag and passed with the first to
            // TransformRandom; each keeps its own position in its sequence.
            System.Random transformRnd2 = Eltevo.Utilities.UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            System.Random chaosRnd = Eltevo.Utilities.UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // A new crop helper is made for each final render, dropping whatever the previous one
            // held. Previews never touch the field, and it is dereferenced only inside the
            // non-preview branches below.
            if (isPreview == false)
            {
                _cropBitmap = new LibBitmapUtilities.CroppedBitmapSourceUse.Tiles.CropBitmapT2000();
            }

            // Stays null for every tile in preview; in a final render it is rebuilt for each tile
            // and reset to null after drawing.
            System.Windows.Media.ImageBrush? imgBrush = null;

            // Brushes
            System.Windows.Media.Brush fillBrush = Eltevo.Utilities.UtilsBrush.FillBrush(fillCol);
            // Built once and shared by every tile drawn below.
            System.Windows.Media.Pen? strokePen = Eltevo.Utilities.UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

            // The drawn size is the pitch minus the gap. With blockW 60, blockH 20 and gapX 4,
            // large squares are 56 wide and small ones 16, leaving 4 units between neighbours. If
            // gapX exceeds blockH, the size is negative and the Rect constructor below throws.
            var carSize = blockW - gapX;
            var carSize2 = blockH - gapX;

            // Only Width and Height count here; X and Y are overwritten for each tile. Rect is a
            // struct, so each loop mutates this one local value.
            System.Windows.Rect r1 = new System.Windows.Rect(0, 0, carSize, carSize);
            System.Windows.Rect r2 = new System.Windows.Rect(0, 0, carSize2, carSize2);

            // Dessine la grille de carreaux
            int stepX = blockW * 2;

            // Large squares: block 0 sits at the cell origin and block 1 is shifted by blockW on
            // both axes, forming the diagonal pair. The period stepX is 2*blockW on both axes, so
            // with blockW 60 the cell at column 1, row 2 gets squares at (120, 240) and (180,
            // 300).
            for (int block = 0; block < 2; block++)
            {
                int stepBlock = blockW * block;

                // Dessine la ligne de x carreaux
                for (int row = 0; row < rowVal; row++)
                {
                    // The same stepBlock is added to both the row and the column offset, which
                    // puts block 1 diagonally rather than beside block 0.
                    int stepRow = stepX * row + stepBlock;

                    for (int col = 0; col < colVal; col++)
                    {
                        int stepCol = stepX * col + stepBlock;

                        // Both jitter values are drawn for every tile, even when an offset is 0 or
                        // 1 and goes unused, so the chaos sequence position depends only on how
                        // many tiles came before. Next(n) returns 0 to n-1, returns 0 for n 0 and
                        // throws for negative n.
                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            // The crop origin keeps 10 units from the near edge and blockW+10 from
                            // the far edge of the returned map width. With a width of 500 and
                            // blockW 60, x1 falls in 10 to 429. If the width is below blockW+20,
                            // the lower bound passes the upper one and Next throws. y1 uses the
                            // same blockW margin against the height.
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10)));
                            // The upper bound of Random.Next is exclusive, so mapPick is 1 to 4.
                            int mapPick = (patternRnd.Next(1, 5));

                            // The crop rectangle is r1, carSize wide, which fits inside the blockW
                            // margin chosen above. The last argument is true only here, for the
                            // large squares, and false in every small-square loop.
                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r1, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                true);
                            // Freezing makes the bitmap read-only, which lets WPF use it across
                            // threads and skip change tracking when the brush shares it.
                            cb1.Freeze();

                            // TileMode.None paints the crop once instead of repeating it.
                            // RelativeTransform acts in the brush's relative 0 to 1 space, so the
                            // flip or rotation follows the tile wherever it is placed. Building it
                            // advances transformRnd only in final renders.
                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        // Each tile gets its own visual and Guid. W and H record the tile size,
                        // read before X and Y are set.
                        Eltevo.Models.Visuals.PqVisual vis1 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r1.Width,
                            H = r1.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis1.RenderOpen())
                        {
                            // Position is assigned, not added, so jitter from the previous tile
                            // never carries over into this one.
                            r1.X = stepCol;
                            r1.Y = stepRow;

                            // Jitter is applied only for offsets above 1, and an offset of 1 would
                            // add 0 anyway. With chaosOffsetX 8 a tile moves right by 0 to 7
                            // units, never left.
                            if (chaosOffsetX > 1)
                            {
                                r1.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r1.Y += stepRowChaosY;
                            }

                            // UtilsBrush.ImgBrush picks the brush from isPreview, the plain fill
                            // brush and this tile's image brush, which is null in preview. The
                            // corner settings are the same for every tile.
                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r1,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis1);
                        }

                        // Because of this reset, no final-render tile reuses an earlier brush;
                        // each one reassigns imgBrush before drawing.
                        imgBrush = null; // Pour clipper la pose de la source.

                    } // cols
                } // rows
            } // blocks

            // Les carreaux carrés
            int carreCol = colVal;
            // Small squares use the same cell counts as the large ones, so all seven loops cover
            // the same colVal by rowVal cells.
            int carreRow = rowVal;

            // Upper-right group, top row: three squares starting at x = blockW and stepping by
            // blockH. With blockW 60 and blockH 20, cell (0, 0) gets squares at x 60, 80 and 100
            // on y 0.
            for (int block = 0; block < 3; block++)
            {
                // Here stepBlock uses blockH and is added only to the column, so the three blocks
                // line up horizontally.
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // This row sits on the cell's top edge, with no blockH added.
                    int stepRow = stepX * row;

                    for (int col = 0; col < carreCol; col++)
                    {
                        // The blockW term skips the large square in the left half. Block 2 ends at
                        // blockW + 3*blockH, which meets the next cell at 2*blockW only when
                        // blockW is 3*blockH.
                        int stepCol = blockW + (stepX * col) + stepBlock;

                        // Jitter is drawn before the pattern values, as in the large-square loop;
                        // reordering these calls shifts every later tile for the same seeds.
                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            // Margins here use blockH, matching the smaller crop r2, so small
                            // squares can start nearer the far map edge: with width 500 and blockH
                            // 20, x1 is 10 to 469.
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            // col and row are cell indices, so all 18 small squares of one cell
                            // pass the same pair to the crop helper.
                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        // W and H come from carSize2, the same for all six small-square loops.
                        Eltevo.Models.Visuals.PqVisual vis2 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis2.RenderOpen())
                        {
                            // r2 still holds the last position from the previous loop; it is
                            // overwritten here before drawing.
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis2);
                        }

                        imgBrush = null; // Pour clipper la pose de la source.

                    } // col
                } // row
            } // block

            for (int block = 0; block < 3; block++)
            {
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // Second row of the upper-right group, one blockH below the first; with blockH
                    // 20 and stepX 120, cell row 1 puts it at y 140.
                    int stepRow = blockH + (stepX * row);

                    for (int col = 0; col < carreCol; col++)
                    {
                        // Same columns as the row above, so the three loops of this group form a 3
                        // by 3 block.
                        int stepCol = blockW + (stepX * col) + stepBlock;

                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            // The crop call is identical to the previous loop; only placement
                            // differs between the six small-square loops.
                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        Eltevo.Models.Visuals.PqVisual vis3 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis3.RenderOpen())
                        {
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis3);
                        }

                        imgBrush = null; // Pour clipper la pose de la source.

                    } // col
                } // row
            } // block

            for (int block = 0; block < 3; block++)
            {
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // Third row of the upper-right group at 2*blockH, y 40 in cell row 0, so the
                    // group spans y 0 to 3*blockH.
                    int stepRow = blockH * 2 + (stepX * row);

                    for (int col = 0; col < carreCol; col++)
                    {
                        // In the example these squares cover x 60 to 76, 80 to 96 and 100 to 116,
                        // with a 4-unit gap before the next cell at 120.
                        int stepCol = blockW + (stepX * col) + stepBlock;

                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        Eltevo.Models.Visuals.PqVisual vis4 = new ()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis4.RenderOpen())
                        {
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis4);
                        }

                        imgBrush = null; // Pour clipper la pose de la source.

                    } // col
                } // row
            } // block

            // Lower-left group, top row: columns restart at the cell's left edge, and rows begin
            // below the large square at the origin.
            for (int block = 0; block < 3; block++)
            {
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // This row is offset by blockW, while the next two use 4*blockH and 5*blockH.
                    // The three rows are evenly spaced only when blockW equals 3*blockH, as in the
                    // 60/20 example, where they fall at y 60, 80 and 100.
                    int stepRow = blockW + (stepX * row);

                    for (int col = 0; col < carreCol; col++)
                    {
                        // With no blockW term, x runs 0, blockH and 2*blockH inside the left half:
                        // 0, 20 and 40 in the example.
                        int stepCol = stepX * col + stepBlock;

                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        Eltevo.Models.Visuals.PqVisual vis5 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis5.RenderOpen())
                        {
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis5);
                        }

                        imgBrush = null; // Pour clipper la pose de la source.

                    } // cols
                } // rows
            } // blocks

            // Second row of the lower-left group, placed at a fixed multiple of blockH.
            for (int block = 0; block < 3; block++)
            {
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // 4*blockH is 80 in the example, and cell row 1 moves it to 200.
                    int stepRow = blockH * 4 + (stepX * row);

                    for (int col = 0; col < carreCol; col++)
                    {
                        // Columns match the previous loop, keeping the lower-left group aligned
                        // under the large square at the origin.
                        int stepCol = stepX * col + stepBlock;

                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        Eltevo.Models.Visuals.PqVisual vis6 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis6.RenderOpen())
                        {
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis6);
                        }

                        imgBrush = null; // Pour clipper la pose de la source.

                    } // cols
                } // rows
            } // blocks

            // Last row of the lower-left group. After it, each cell holds 2 large and 18 small
            // squares, so the canvas gets 20*colVal*rowVal visuals.
            for (int block = 0; block < 3; block++)
            {
                int stepBlock = blockH * block;

                // Dessine la ligne de carreaux
                for (int row = 0; row < carreRow; row++)
                {
                    // 5*blockH is 100 in the example, so this row ends at 116, leaving a 4-unit
                    // gap to the next cell's top at 120.
                    int stepRow = blockH * 5 + (stepX * row);

                    for (int col = 0; col < carreCol; col++)
                    {
                        int stepCol = stepX * col + stepBlock;

                        int stepColChaosX = chaosRnd.Next(chaosOffsetX);
                        int stepRowChaosY = chaosRnd.Next(chaosOffsetY);

                        if (isPreview == false)
                        {
                            int x1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
                            int y1 = (patternRnd.Next(10, Eltevo.Utilities.UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
                            int mapPick = (patternRnd.Next(1, 5));

                            System.Windows.Media.Imaging.CroppedBitmap cb1 = _cropBitmap!.CropT2013(
                                map1, map2,
                                r2, x1, y1, mapPick,
                                selectedSourceUseIdx, col, row,
                                false);
                            cb1.Freeze();

                            imgBrush = new System.Windows.Media.ImageBrush
                            {
                                ImageSource = cb1,
                                TileMode = System.Windows.Media.TileMode.None,
                                RelativeTransform = Eltevo.Utilities.UtilsTransforms.TransformRandom(
                                    flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                                    transformRnd, transformRnd2, false)
                            };
                            imgBrush.Freeze();
                        }
                        // As in every loop, the visual is created before its position is set, so W
                        // and H carry only the size.
                        Eltevo.Models.Visuals.PqVisual vis7 = new()
                        {
                            Id = System.Guid.NewGuid(), // Assigné avant utilisation
                            W = r2.Width,
                            H = r2.Height
                        };

                        using (System.Windows.Media.DrawingContext dc = vis7.RenderOpen())
                        {
                            r2.X = stepCol;
                            r2.Y = stepRow;

                            if (chaosOffsetX > 1)
                            {
                                r2.X += stepColChaosX;
                            }
                            if (chaosOffsetY > 1)
                            {
                                r2.Y += stepRowChaosY;
                            }

                            // Only position, brush and transform vary between tiles; the stroke
                            // pen, radius and corner types are shared.
                            LibGeometry.Rectangles.GeoRectangle.RoundRect(
                                dc, r2,
                                Eltevo.Utilities.UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush),
                                strokePen!,
                                isPreview, cornerRadius,
                                lockCorners, joinCorners,
                                cornerTypeTopLeft,
                                cornerTypeTopRight,
                                cornerTypeBottomLeft,
                                cornerTypeBottomRight);

                            // Ajoute le visuel créé
                            drawCanvas.AddVisual(vis7);
                        }

                        // Reset after the final tile too, so imgBrush is null when the method
                        // returns.
                        imgBrush = null; // Pour clipper la pose de la source.

                    } // cols
                } // rows
            } // blocks
        }
    }
}
