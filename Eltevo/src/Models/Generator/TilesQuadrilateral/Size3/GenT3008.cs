/*
 * Draws a repeating mosaic of rounded-rectangle tiles onto a VisualsCanvas, on a colVal by rowVal
 * grid of cells that are 7·blockH wide and high. Fourteen placement passes run in a fixed order,
 * and each puts tiles at fixed multiples of blockW and blockH inside every cell. Some passes skip
 * the first row or column, and companion passes add the tiles for the slot at −blockH and for one
 * slot past the last row or column. Every tile becomes its own PqVisual, drawn by
 * GeoRectangle.RoundRect with shared corner settings, pen and fill brush; outside preview it also
 * gets a frozen ImageBrush cropped from the source maps at a random position, with a random flip
 * or rotation. All randomness comes from four seeded generators that are consumed tile by tile
 * across the passes.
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

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size3
{
  /// <summary>
  /// The crop helper is the only state kept between calls; every other value lives inside
  /// GenerateT3008.
  /// </summary>
  public static class GenT3008
  {
    /// <summary>
    /// This crop helper is shared by every tile of one run and replaced at the start of each
    /// non-preview call. Only the non-preview branches read it, so a preview call never depends on
    /// which instance it holds.
    /// </summary>
    private static ICropBitmapT3000 _cropBitmap;

    /// <summary>
    /// Clears the canvas and rebuilds the whole mosaic in one call. Tile sizes and positions are
    /// derived from blockW1, blockH1, gapX1, colVal and rowVal, plus optional chaos offsets. Crop
    /// positions, map picks, transforms and chaos offsets come from seeded generators, so the same
    /// inputs and seeds reproduce the same mosaic as long as the order of the passes and of the
    /// draws inside them stays unchanged.
    /// </summary>
    public static void GenerateT3008(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2)
    {
      // Removing the earlier visuals first makes each call replace the previous mosaic rather than
      // add to it.
      if (drawCanvas.ContainVisuals())
      {
        drawCanvas.RemoveAllVisuals();
      }

      // The double sizes are truncated toward zero, so 20.7 becomes 20, and every position below
      // is an integer combination of these two values.
      var blockW = (int)blockW1;
      var blockH = (int)blockH1;

      // One gap value shrinks tiles in both directions. Tiles keep the full blockW/blockH step
      // between positions but are drawn smaller, which leaves the gap as empty space after each
      // tile.
      var gap = (int)gapX1;

      // Init Randoms
      var rndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
      // The generators are read strictly in sequence by the passes below. rndChaos gives two
      // values per visual in every mode, and rndPattern gives three per visual only outside
      // preview. Moving, adding or removing a pass, or reordering draws inside one, shifts the
      // values that every later tile receives for the same seeds.
      var rndTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
      // A second transform generator is built from the same seed and auto flag, and it is passed
      // to TransformRandom together with rndTransform.
      var rndTransformPreview = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
      var rndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

      // Init Cropped Bitmap Source & Image Brush
      if (!isPreview)
      {
        // A new crop helper is created for each full render. Preview runs skip it because they
        // never crop a bitmap.
        _cropBitmap = new CropBitmapT3000();
      }

      // This holds the current tile's image brush. It stays null in preview and is set back to
      // null after each tile, so no tile can draw with the brush built for the one before it.
      ImageBrush imgBrush = null;

      // One fill brush and one pen are built once and reused by every tile. In preview,
      // UtilsBrush.ImgBrush always receives a null image brush.
      var fillBrush = UtilsBrush.FillBrush(fillCol);
      var strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

      // The drawn size is the step minus the gap: blockW 20, blockH 30 and gap 4 give 16 by 26. If
      // the gap exceeds a block size the result is negative, and the Rect constructors below throw
      // ArgumentException.
      var blockW2 = blockW - gap;
      var blockH2 = blockH - gap;


      // Calculate Block Geometry
      var block = new Rect(0, 0, blockH2, blockH2);
      // These are five reusable rects. block is a blockH2 square, blockThemeR and blockThemeL are
      // blockW2 squares, and the two centre rects are blockW2 wide by blockH2 high. Rect is a
      // struct held in locals, so the passes move each one by overwriting X and Y in place while
      // Width and Height never change.
      var blockThemeR = new Rect(0, 0, blockW2, blockW2);
      var blockThemeL = new Rect(0, 0, blockW2, blockW2);
      var blockThemeCenter = new Rect(0, 0, blockW2, blockH2);
      var blockTheme2Center = new Rect(0, 0, blockW2, blockH2);


      // Generate Geometry
      var rectJump5 = blockH * 7;      // Jump To Next Row

      // rectJump5, 7·blockH, is the step between cells on both axes, also for X. With blockW and
      // blockH both 20, cell (c, r) starts at (140c, 140r). Pass 1 places three blockThemeR
      // squares per cell at offsets (0,0), (20,20) and (40,40).
      for (int j = 0; j < 3; j++)
      {
        // The X step of the diagonal uses blockH and the Y step uses blockW. With blockW 20 and
        // blockH 30 the offsets become (0,0), (30,20) and (60,40).
        int rectJumpA1 = blockH * j;
        int rectJumpA2 = blockW * j;

        // If rowVal or colVal is zero or negative the inner loops never run, so this pass, like
        // every other one, adds nothing.
        for (int r = 0; r < rowVal; r++)
        {
          int rowTotalY = rectJump5 * r + rectJumpA2;

          for (int c = 0; c < colVal; c++)
          {
            // The cell origin plus the diagonal step gives the tile's unjittered left edge. For
            // example, c 2 and j 1 with blockH 20 give 280 + 20 = 300.
            int rowTotalX = rectJump5 * c + rectJumpA1;

            // Random.Next(n) returns a value from 0 to n − 1, so offsets of 0 or 1 always yield 0,
            // and a negative offset makes Next throw ArgumentOutOfRangeException.
            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
              // The Y bound also subtracts blockW because blockThemeR is blockW2 on both sides.
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
              // The map pick is drawn from 1 to 4. The upper bound 5 is exclusive.
              int mapPick = rndPattern.Next(1, 5);

              // blockThemeR is passed here for its size. Its X and Y still hold the previous
              // tile's position, because the rect is moved only inside the drawing block below.
              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
              // Freezing makes the bitmap and the brush unmodifiable, so they can be rendered
              // without change tracking and are not altered by later tiles.
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            // The visual gets a new Guid, and its W and H are taken from the rect's fixed size
            // before the rect is moved.
            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = blockThemeR.Width,
              H = blockThemeR.Height,
            };

            // Row Theme FullWidth
            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              // The rect is positioned inside the using block. The visual is added to the canvas
              // before the context closes, and its drawing is committed when the using block ends.
              blockThemeR.X = rowTotalX;
              blockThemeR.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                // The offset is applied only above 1. Since Next(1) already returns 0, this
                // changes nothing for an offset of 1 and only skips the addition for 0.
                blockThemeR.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                blockThemeR.Y += chaosYTheme;
              }

              // UtilsBrush.ImgBrush picks between the flat fill and this tile's image brush
              // according to isPreview. The corner settings are identical for every tile of every
              // pass.
              GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }
            
            // Resetting here is what keeps a stale brush from reaching the next tile.
            imgBrush = null;
          }
        }
      }

      // Row Theme Left & Right
      for (int j = 0; j < 2; j++)
      {
        // Pass 2 continues the diagonal with two more blockThemeR squares: X = 2·blockW + blockH·j
        // and Y = blockH + blockW·j. With both sizes 20 these are (40,20) and (60,40) inside each
        // cell.
        var rectJumpA3 = blockH * j;
        var rectJumpA4 = blockW * j;

        for (int r = 0; r < rowVal; r++)
        {
          // The cell row origin, shifted down one blockH and then by blockW per step: r 1 and j 1
          // with both sizes 20 give 20 + 140 + 20 = 180.
          var rowTotalY = blockH + rectJump5 * r + rectJumpA4;

          for (int c = 0; c < colVal; c++)
          {
            var rowTotalX = blockW * 2 + rectJump5 * c + rectJumpA3;

            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
              // The three rndPattern draws happen in the same X, Y, map order in every pass. This
              // keeps the sequence position of each tile predictable.
              int mapPick = rndPattern.Next(1, 5);

              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = blockThemeR.Width,
              H = blockThemeR.Height
            };


            // Row Theme Left + Right
            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              blockThemeR.X = rowTotalX;
              blockThemeR.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                blockThemeR.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                blockThemeR.Y += chaosYTheme;
              }

              GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }
            
            imgBrush = null;
          }
        }
      }


      // Row Theme Block Center
      for (int r = 1; r < rowVal; r++)
      {
        // Pass 3 starts at r = 1. Y = 7·blockH·r − blockH lies one blockH above the top of cell
        // row r, so r = 0 would land at −blockH; pass 5 draws that slot and the one at r = rowVal.
        // X = 3·blockH + 7·blockH·c, giving (60, 120) for c 0 and r 1 with blockH 20. A rowVal of
        // 1 makes this pass empty.
        var rowTotalCenter = (rectJump5 * r) - blockH;

        for (int c = 0; c < colVal; c++)
        {
          // The column offset uses 3·blockH, and pass 5 uses the same formula so that its edge
          // tiles line up with these.
          var colTotal = blockH * 3 + rectJump5 * c;

          int chaosXTheme = rndChaos.Next(chaosOffsetX);
          int chaosYTheme = rndChaos.Next(chaosOffsetY);

          PqVisual tileVisual;

          if (!isPreview)
          {
            // Generate Random Pos & Map Pick & Build Image Brush
            int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
            int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
            int mapPick = rndPattern.Next(1, 5);

            CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
            croppedBitmap.Freeze();

            imgBrush = new ImageBrush
            {
              ImageSource = croppedBitmap,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
            };
            imgBrush.Freeze();
          }

          tileVisual = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = blockThemeR.Width,
            H = blockThemeR.Height,
          };

          // Row Theme Center
          using (DrawingContext dc = tileVisual.RenderOpen())
          {
            blockThemeR.X = colTotal;
            blockThemeR.Y = rowTotalCenter;

            // Chaos
            if (chaosOffsetX > 1)
            {
              blockThemeR.X += chaosXTheme;
            }
            if (chaosOffsetY > 1)
            {
              blockThemeR.Y += chaosYTheme;
            }

            GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

            drawCanvas.AddVisual(tileVisual);
          }

          imgBrush = null;
        }
      }


      // Row Theme Up + Down
      for (int j = 0; j < rowVal; j++)
      {
        // Pass 4 is the column counterpart of pass 3. c starts at 1 and X = 7·blockH·c − blockH
        // lies one blockH left of cell column c, at Y = 5·blockH + 7·blockH·j. Pass 6 supplies the
        // c = 0 and c = colVal slots, and a colVal of 1 makes this pass empty.
        var rowTotalY = (blockH * 5) + rectJump5 * j;

        for (int c = 1; c < colVal; c++)
        {
          var colTotalT3008 = (rectJump5 * c) - blockH;

          int chaosXTheme = rndChaos.Next(chaosOffsetX);
          int chaosYTheme = rndChaos.Next(chaosOffsetY);
          PqVisual tileVisual;

          if (!isPreview)
          {
            // Generate Random Pos & Map Pick & Build Image Brush
            int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
            int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
            int mapPick = rndPattern.Next(1, 5);

            CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
            croppedBitmap.Freeze();

            imgBrush = new ImageBrush
            {
              ImageSource = croppedBitmap,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
            };
            imgBrush.Freeze();
          }

          tileVisual = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = blockThemeR.Width,
            H = blockThemeR.Height,
          };

          // Row Theme FullWidth Left & Right
          using (DrawingContext dc = tileVisual.RenderOpen())
          {
            blockThemeR.X = colTotalT3008;
            blockThemeR.Y = rowTotalY;

            // Chaos
            if (chaosOffsetX > 1)
            {
              blockThemeR.X += chaosXTheme;
            }
            if (chaosOffsetY > 1)
            {
              blockThemeR.Y += chaosYTheme;
            }

            GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

            drawCanvas.AddVisual(tileVisual);
          }
          
          imgBrush = null;
        }
      }


      // Row Theme Up && Down
      for (int j = 0; j < colVal; j++)
      {
        // Pass 5 runs once per column and puts two rects into one visual: blockThemeR at Y =
        // −blockH above the grid and blockThemeL at Y = 7·blockH·rowVal − blockH. These are the r
        // = 0 and r = rowVal slots that pass 3 leaves out. With rowVal 3 and blockH 20 they sit at
        // Y −20 and 400.
        var colTotal = blockH * 3 + rectJump5 * j;

        int chaosXTheme = rndChaos.Next(chaosOffsetX);
        int chaosYTheme = rndChaos.Next(chaosOffsetY);

        PqVisual tileVisual;

        if (!isPreview)
        {
          // Generate Random Pos & Map Pick & Build Image Brush
          int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
          int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
          int mapPick = rndPattern.Next(1, 5);

          CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
          croppedBitmap.Freeze();

          imgBrush = new ImageBrush
          {
            ImageSource = croppedBitmap,
            TileMode = TileMode.None,
            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
          };
          imgBrush.Freeze();
        }

        tileVisual = new PqVisual
        {
          Id = Guid.NewGuid(),
          W = blockThemeR.Width,
          H = blockThemeR.Height,
        };

        using (DrawingContext dc = tileVisual.RenderOpen())
        {
          blockThemeR.X = colTotal;
          blockThemeR.Y = -blockH;

          blockThemeL.X = colTotal;
          // blockThemeL exists so that the second position can be set without disturbing
          // blockThemeR; pass 6 reuses both rects the same way.
          blockThemeL.Y = rectJump5 * rowVal - blockH;

          // Chaos
          if (chaosOffsetX > 1)
          {
            // Both rects get the same chaos offsets and the same brush, so the top and bottom
            // copies move and look alike.
            blockThemeR.X += chaosXTheme;
            blockThemeL.X += chaosXTheme;
          }
          if (chaosOffsetY > 1)
          {
            blockThemeR.Y += chaosYTheme;
            blockThemeL.Y += chaosYTheme;
          }

          GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
          GeoRectangle.RoundRect(dc, blockThemeL, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

          drawCanvas.AddVisual(tileVisual);
        }
        
        imgBrush = null;
      }


      // Row Theme Left && Right
      for (int j = 0; j < rowVal; j++)
      {
        // Pass 6 mirrors pass 5 on the sides. It places one visual per row holding rects at X =
        // −blockH and X = 7·blockH·colVal − blockH, both at Y = 5·blockH + 7·blockH·j. With colVal
        // 4 and blockH 20 these are X −20 and 540.
        var rowTotal = blockH * 5 + rectJump5 * j;

        int chaosXTheme = rndChaos.Next(chaosOffsetX);
        int chaosYTheme = rndChaos.Next(chaosOffsetY);

        PqVisual tileVisual;

        if (!isPreview)
        {
          // Generate Random Pos & Map Pick & Build Image Brush
          int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
          int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
          int mapPick = rndPattern.Next(1, 5);

          CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeR, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, true);
          croppedBitmap.Freeze();

          imgBrush = new ImageBrush
          {
            ImageSource = croppedBitmap,
            TileMode = TileMode.None,
            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
          };
          imgBrush.Freeze();
        }

        tileVisual = new PqVisual
        {
          Id = Guid.NewGuid(),
          W = blockThemeR.Width,
          H = blockThemeR.Height,
        };

        using (DrawingContext dc = tileVisual.RenderOpen())
        {
          blockThemeR.X = -blockH;
          blockThemeR.Y = rowTotal;

          blockThemeL.X = rectJump5 * colVal - blockH;
          blockThemeL.Y = rowTotal;

          // Chaos
          if (chaosOffsetX > 1)
          {
            blockThemeR.X += chaosXTheme;
            blockThemeL.X += chaosXTheme;
          }
          if (chaosOffsetY > 1)
          {
            blockThemeR.Y += chaosYTheme;
            blockThemeL.Y += chaosYTheme;
          }

          GeoRectangle.RoundRect(dc, blockThemeR, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
          GeoRectangle.RoundRect(dc, blockThemeL, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

          drawCanvas.AddVisual(tileVisual);
        }

        imgBrush = null;
      }


      // Row Theme Left & Right Spalten
      for (int j = 0; j < 2; j++)
      {
        // Pass 7 switches to blockThemeCenter, which is blockW2 wide and blockH2 high. It places
        // two tiles at X = blockH·j and Y = 2·blockW + blockW·j, which are (0,40) and (20,60) when
        // both sizes are 20.
        var rectJumpA1 = blockW * j;
        var rectJumpA2 = blockH * j;

        for (int r = 0; r < rowVal; r++)
        {
          var rowTotalY = blockW * 2 + rectJump5 * r + rectJumpA1;

          for (int c = 0; c < colVal; c++)
          {
            var rowTotalX = rectJump5 * c + rectJumpA2;

            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
              // The Y bound now subtracts blockH because this crop rect is blockH2 high, while X
              // still uses blockW for its blockW2 width.
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
              int mapPick = rndPattern.Next(1, 5);

              // Passes 7 to 11 crop with blockThemeCenter and the flag pair true, false. Passes 1
              // to 6 use blockThemeR with false, true, and passes 12 to 14 use block with false,
              // false.
              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeCenter, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, true, false);
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = blockThemeCenter.Width,
              H = blockThemeCenter.Height,
            };

            // Row Theme Left & Right Spalten
            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              blockThemeCenter.X = rowTotalX;
              blockThemeCenter.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                blockThemeCenter.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                blockThemeCenter.Y += chaosYTheme;
              }

              GeoRectangle.RoundRect(dc, blockThemeCenter, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }
            
            imgBrush = null;
          }
        }
      }


      // Row Theme Left & Right Spalten
      for (int j = 0; j < 3; j++)
      {
        // Pass 8 places three blockThemeCenter tiles at X = blockW + blockH·j and Y = blockH +
        // blockW·j. With both sizes 20 these are (20,20), (40,40) and (60,60) in each cell.
        var rectJumpA2 = blockH * j;
        var rectJumpA3 = blockW * j;

        for (int r = 0; r < rowVal; r++)
        {
          var rowTotalY = blockH + rectJump5 * r + rectJumpA3;

          for (int c = 0; c < colVal; c++)
          {
            // The column offset starts one blockW in from the cell edge, for example 20 + 140c +
            // 20j with both sizes 20.
            var rowTotalX = blockW + rectJump5 * c + rectJumpA2;

            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
              int mapPick = rndPattern.Next(1, 5);

              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeCenter, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, true, false);
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = blockThemeCenter.Width,
              H = blockThemeCenter.Height,
            };

            // Row Theme Left & Right Spalten
            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              blockThemeCenter.X = rowTotalX;
              blockThemeCenter.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                blockThemeCenter.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                blockThemeCenter.Y += chaosYTheme;
              }

              GeoRectangle.RoundRect(dc, blockThemeCenter, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }
            
            imgBrush = null;
          }
        }
      }


      // Row Theme Center Spalten
      for (int r = 0; r < rowVal; r++)
      {
        // Pass 9 places one blockThemeCenter tile per cell at (5·blockH, 0), which is (100, 0)
        // with blockH 20.
        var rowTotalY = rectJump5 * r;

        for (int c = 0; c < colVal; c++)
        {
          var rowTotalX = blockH * 5 + rectJump5 * c;

          int chaosXTheme = rndChaos.Next(chaosOffsetX);
          int chaosYTheme = rndChaos.Next(chaosOffsetY);

          PqVisual tileVisual;

          if (!isPreview)
          {
            // Generate Random Pos & Map Pick & Build Image Brush
            int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
            int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
            int mapPick = rndPattern.Next(1, 5);

            CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeCenter, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, true, false);
            croppedBitmap.Freeze();

            imgBrush = new ImageBrush
            {
              ImageSource = croppedBitmap,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
            };
            imgBrush.Freeze();
          }

          tileVisual = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = blockThemeCenter.Width,
            H = blockThemeCenter.Height,
          };

          using (DrawingContext dc = tileVisual.RenderOpen())
          {
            blockThemeCenter.X = rowTotalX;
            blockThemeCenter.Y = rowTotalY;

            // Chaos
            if (chaosOffsetX > 1)
            {
              blockThemeCenter.X += chaosXTheme;
            }
            if (chaosOffsetY > 1)
            {
              blockThemeCenter.Y += chaosYTheme;
            }

            GeoRectangle.RoundRect(dc, blockThemeCenter, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

            drawCanvas.AddVisual(tileVisual);
          }

          imgBrush = null;
        }
      }


      // Row Theme Anker Links && Rechts
      for (int r = 0; r < rowVal; r++)
      {
        // Pass 10 repeats the pass 4 scheme for blockThemeCenter. c starts at 1, X = 7·blockH·c −
        // blockH and Y = blockW + 7·blockH·r, so c 1 and r 0 with both sizes 20 give (120, 20).
        // Pass 11 covers the outer columns.
        var rowTotalY = blockW + rectJump5 * r;

        for (int c = 1; c < colVal; c++)
        {
          var rowTotalX = (rectJump5 * c) - blockH;

          int chaosXTheme = rndChaos.Next(chaosOffsetX);
          int chaosYTheme = rndChaos.Next(chaosOffsetY);

          PqVisual tileVisual;

          if (!isPreview)
          {
            // Generate Random Pos & Map Pick & Build Image Brush
            int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
            int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
            int mapPick = rndPattern.Next(1, 5);

            CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeCenter, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, true, false);
            croppedBitmap.Freeze();

            imgBrush = new ImageBrush
            {
              ImageSource = croppedBitmap,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
            };
            imgBrush.Freeze();
          }

          tileVisual = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = blockThemeCenter.Width,
            H = blockThemeCenter.Height,
          };

          // Row Theme Anker Links && Rechts
          using (DrawingContext dc = tileVisual.RenderOpen())
          {
            blockThemeCenter.X = rowTotalX;
            blockThemeCenter.Y = rowTotalY;

            // Chaos
            if (chaosOffsetX > 1)
            {
              blockThemeCenter.X += chaosXTheme;
            }
            if (chaosOffsetY > 1)
            {
              blockThemeCenter.Y += chaosYTheme;
            }

            GeoRectangle.RoundRect(dc, blockThemeCenter, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

            drawCanvas.AddVisual(tileVisual);
          }
          
          imgBrush = null;
        }
      }


      // Row Theme Anker Rand Links && Rechts
      for (int r = 0; r < rowVal; r++)
      {
        // Pass 11 places one visual per row holding blockThemeCenter at X = −blockH and
        // blockTheme2Center at X = 7·blockH·colVal − blockH, both at Y = blockW + 7·blockH·r.
        // These are the c = 0 and c = colVal slots that pass 10 skips.
        var rowTotalY = blockW + rectJump5 * r;

        int chaosXTheme = rndChaos.Next(chaosOffsetX);
        int chaosYTheme = rndChaos.Next(chaosOffsetY);

        PqVisual tileVisual;

        if (!isPreview)
        {
          // Generate Random Pos & Map Pick & Build Image Brush
          int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
          int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
          int mapPick = rndPattern.Next(1, 5);

          CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, blockThemeCenter, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, true, false);
          croppedBitmap.Freeze();

          imgBrush = new ImageBrush
          {
            ImageSource = croppedBitmap,
            TileMode = TileMode.None,
            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
          };
          imgBrush.Freeze();
        }

        tileVisual = new PqVisual
        {
          Id = Guid.NewGuid(),
          W = blockThemeCenter.Width,
          H = blockThemeCenter.Height,
        };

        using (DrawingContext dc = tileVisual.RenderOpen())
        {
          blockThemeCenter.X = -blockH;
          blockThemeCenter.Y = rowTotalY;
          // blockTheme2Center is moved and drawn only in this pass. Its size matches
          // blockThemeCenter, so both halves of the pair have the same shape.
          blockTheme2Center.X = rectJump5 * colVal - blockH;
          blockTheme2Center.Y = rowTotalY;

          // Chaos
          if (chaosOffsetX > 1)
          {
            blockThemeCenter.X += chaosXTheme;
            blockTheme2Center.X += chaosXTheme;
          }
          if (chaosOffsetY > 1)
          {
            blockThemeCenter.Y += chaosYTheme;
            blockTheme2Center.Y += chaosYTheme;
          }

          GeoRectangle.RoundRect(dc, blockThemeCenter, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
          GeoRectangle.RoundRect(dc, blockTheme2Center, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

          drawCanvas.AddVisual(tileVisual);
        }

        imgBrush = null;
      }


      // Row Vertical Theme Left & Right Spalten
      for (int j = 0; j < 2; j++)
      {
        // Pass 12 uses block, the blockH2 square, at X = blockH·j and Y = 3·blockH + blockW·j.
        // With both sizes 20 these are (0,60) and (20,80).
        var rectJumpA1 = blockH * j;
        var rectJumpA2 = blockW * j;

        for (int r = 0; r < rowVal; r++)
        {
          var rowTotalY = blockH * 3 + rectJump5 * r + rectJumpA2;

          for (int c = 0; c < colVal; c++)
          {
            var rowTotalX = rectJump5 * c + rectJumpA1;

            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
              int mapPick = rndPattern.Next(1, 5);

              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, block, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, false);
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = block.Width,
              H = block.Height,
            };

            // Row Vertical Theme Left & Right Spalten
            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              block.X = rowTotalX;
              block.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                block.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                block.Y += chaosYTheme;
              }

              GeoRectangle.RoundRect(dc, block, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }
            
            imgBrush = null;
          }
        }
      }


      // Row Vertical Theme Diagonal
      for (int j = 0; j < 4; j++)
      {
        // Pass 13 draws a four-step diagonal of blocks starting one blockW to the right of the
        // cell origin: X = blockW + blockH·j and Y = blockW·j. With both sizes 20 these are
        // (20,0), (40,20), (60,40) and (80,60).
        var rectJumpA1 = blockH * j;
        var rectJumpA2 = blockW * j;

        for (int r = 0; r < rowVal; r++)
        {
          // This pass draws the most tiles, 4·rowVal·colVal. Each tile takes two rndChaos values
          // and, outside preview, three rndPattern values.
          var rowTotalY = rectJump5 * r + rectJumpA2;

          for (int c = 0; c < colVal; c++)
          {
            var rowTotalX = blockW + rectJump5 * c + rectJumpA1;

            int chaosXTheme = rndChaos.Next(chaosOffsetX);
            int chaosYTheme = rndChaos.Next(chaosOffsetY);

            PqVisual tileVisual;

            if (!isPreview)
            {
              // Generate Random Pos & Map Pick & Build Image Brush
              int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
              int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
              int mapPick = rndPattern.Next(1, 5);

              CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, block, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, false);
              croppedBitmap.Freeze();

              imgBrush = new ImageBrush
              {
                ImageSource = croppedBitmap,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
              };
              imgBrush.Freeze();
            }

            tileVisual = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = block.Width,
              H = block.Height,
            };

            using (DrawingContext dc = tileVisual.RenderOpen())
            {
              block.X = rowTotalX;
              block.Y = rowTotalY;

              // Chaos
              if (chaosOffsetX > 1)
              {
                block.X += chaosXTheme;
              }
              if (chaosOffsetY > 1)
              {
                block.Y += chaosYTheme;
              }

              GeoRectangle.RoundRect(dc, block, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

              drawCanvas.AddVisual(tileVisual);
            }

            imgBrush = null;
          }
        }
      }


      // Row Vertical Theme Single
      for (int r = 0; r < rowVal; r++)
      {
        // Pass 14 places one block per cell at (3·blockW, blockH), which is (60, 20) with both
        // sizes 20.
        var rowTotalY = blockH + rectJump5 * r;

        for (int c = 0; c < colVal; c++)
        {
          var rowTotalX = blockW * 3 + rectJump5 * c;

          int chaosXTheme = rndChaos.Next(chaosOffsetX);
          int chaosYTheme = rndChaos.Next(chaosOffsetY);

          PqVisual tileVisual;

          if (!isPreview)
          {
            // Generate Random Pos & Map Pick & Build Image Brush
            int rndPosX = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
            int rndPosY = rndPattern.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
            int mapPick = rndPattern.Next(1, 5);

            CroppedBitmap croppedBitmap = _cropBitmap.CropT3007(map1, map2, block, rndPosX, rndPosY, mapPick, selectedSourceUseIdx, false, false);
            croppedBitmap.Freeze();

            imgBrush = new ImageBrush
            {
              ImageSource = croppedBitmap,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rndTransform, rndTransformPreview, false)
            };
            imgBrush.Freeze();
          }

          tileVisual = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = block.Width,
            H = block.Height,
          };

          using (DrawingContext dc = tileVisual.RenderOpen())
          {
            block.X = rowTotalX;
            block.Y = rowTotalY;

            // Chaos
            if (chaosOffsetX > 1)
            {
              block.X += chaosXTheme;
            }
            if (chaosOffsetY > 1)
            {
              block.Y += chaosYTheme;
            }

            GeoRectangle.RoundRect(dc, block, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

            drawCanvas.AddVisual(tileVisual);
          }

          // This is the last tile of the last pass. After it the canvas holds every visual added
          // in pass order, and the generators are not reused.
          imgBrush = null;
        }
      }
    }
  }
}
