/*
 * Builds a repeating layout of rounded rectangles on a VisualsCanvas: squares, wide horizontal
 * tiles and tall vertical tiles. Each group of tiles is placed by its own row and column loops at
 * fixed offsets inside a period of eight times the block height. Every tile becomes its own
 * PqVisual drawn through GeoRectangle.RoundRect, except in the edge groups, which draw a matching
 * pair of tiles on opposite sides of the field into one visual. Four seeded Random instances split
 * the randomness: one picks crop positions and maps, two feed the brush transform, and one shifts
 * tiles by chaos offsets. Outside preview mode each tile gets a frozen ImageBrush cut through the
 * static _cropBitmap field, which is created at the start of that same call. Every group draws
 * from the same generators in a fixed order, so reordering or changing a group changes the pattern
 * produced by a given seed.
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
 
      /// <summary>
      /// Static generator for this layout; its single static field is shared by every call.
      /// </summary>
      public static class GenT2005
      {
         #region Generate
         /// <summary>
         /// Crop helper used for every tile brush. Each non-preview call replaces it with a new
         /// CropT2000, and preview calls leave it untouched and never read it, so a full render
         /// always crops with the instance created at the top of that same call.
         /// </summary>
         private static ICropBitmapT2000 _cropBitmap;

         /// <summary>
         /// Regenerates the whole layout into drawCanvas. colVal and rowVal count layout periods,
         /// not tiles: each period holds several tiles from each group, and the edge groups add one
         /// pair per row or column. With colVal at 0 the grid loops draw nothing, but the
         /// row-driven edge pairs of groups 6 and 13 still run, both copies landing at x =
         /// -blockH2. With isPreview true no bitmap is read, and each tile is drawn with what
         /// UtilsBrush.ImgBrush returns for fillBrush and a null image brush.
         /// </summary>
         public static void GenerateT2005(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas,
            bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1,
            int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners,
            bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw, CornType cornerTypeTopLeft,
            CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
            int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, 
            bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
            SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue,
            BitmapImage map1, BitmapImage map2)
         {
            #region Checks
            // Clearing first makes each call replace the previous layout instead of stacking new
            // tiles on top of it.
            if (drawCanvas.ContainVisuals())
               drawCanvas.RemoveAllVisuals();
            #endregion

            #region Initialization
            // The casts truncate toward zero, so 64.9 becomes 64; every position below is an
            // integer sum of these values.
            int blockW2 = (int)blockW1;
            int blockH2 = (int)blockH1;
            // Only the horizontal gap is taken, and it is subtracted from both block width and
            // block height below, so tiles keep the same spacing on both axes.
            int gapW2 = (int)gapX1;

            // rngP supplies cropX, cropY and mapPick for each tile, and it is drawn only when
            // isPreview is false.
            Random rngP = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
            // rngMain and rngCopy are built from the same seed arguments, and both are handed to
            // every TransformRandom call; they too advance only in full mode.
            Random rngMain = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            Random rngCopy = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
            // rngC is drawn twice for every tile or edge pair in both modes, even when the offset
            // is not applied. The number of draws therefore stays the same whatever chaosOffsetX
            // and chaosOffsetY are.
            Random rngC = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

            // Preview calls skip creating the helper, because every crop below sits behind the
            // same !isPreview test.
            if (!isPreview)
               _cropBitmap = new CropBitmapT2000();

            // Stays null in preview mode; in full mode it is rebuilt for each tile and cleared
            // again after drawing.
            ImageBrush imgBrush = null;
            // fillBrush and strokePen are built once and shared by every tile in every group.
            Brush fillBrush = UtilsBrush.FillBrush(fillCol);
            Pen strokePen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);
            #endregion

            #region Initialize Base Rects
            // Example: blockW2 = 128, blockH2 = 64 and a gap of 8 give squares of 120 by 120, wide
            // tiles of 120 by 56 and tall tiles of 56 by 120. Each rect starts at its slot's
            // corner, so the gap falls on the right and bottom of the slot.
            double rectW2 = blockW2 - gapW2;
            double rectH2 = blockH2 - gapW2;

            // Rect is a struct, so these locals are mutable copies reused for every tile. The
            // loops only write X and Y, so Width and Height never change after this point. rect1
            // and rect2 are squares of side rectW2, and rect2 is used only as the far twin in the
            // square edge pairs.
            Rect rect1 = new Rect(0, 0, rectW2, rectW2);
            Rect rect2 = new Rect(0, 0, rectW2, rectW2);
            // rect3 and rect4 are tall, with width rectH2 and height rectW2. rect4 is used only as
            // the bottom twin of the vertical edge pairs.
            Rect rect3 = new Rect(0, 0, rectH2, rectW2);
            Rect rect4 = new Rect(0, 0, rectH2, rectW2);
            // rect5 and rect6 are wide, with width rectW2 and height rectH2. rect6 is used only as
            // the right twin of the horizontal edge pairs, while rect5 also sets the crop size for
            // the vertical tiles.
            Rect rect5 = new Rect(0, 0, rectW2, rectH2);
            Rect rect6 = new Rect(0, 0, rectW2, rectH2);

            // layoutPeriod is the repeat period of the whole layout in both directions, so every
            // row and column step moves by this amount. For example, blockH2 = 64 gives a period
            // of 512.
            int layoutPeriod = blockH2 * 8;
            #endregion

            #region Square Tiles
            // 1. Squares, three diagonal offsets
            for (int i = 0; i < 3; i++)
            {
               // Each pass i moves a diagonal copy of the square grid right by blockH2 and down by
               // blockW2 + blockH2. With blockW2 = 128 and blockH2 = 64, the passes start at (0,
               // 0), (64, 192) and (128, 384) inside each period.
               int offsetYIsland = (blockW2 + blockH2) * i;
               int offsetXIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  // Example: row 1 in pass 2 with layoutPeriod 512 gives y = 512 + 384 = 896.
                  int positionY = (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = (layoutPeriod * col) + offsetXIsland;
                     // Random.Next(max) returns 0 to max - 1, so chaosOffsetX = 5 allows shifts of
                     // 0 to 4. A value of 0 or 1 always gives 0, and a negative value makes
                     // Random.Next throw.
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        // The crop origin stays at least 10 pixels in from the left and leaves
                        // blockW2 + 10 pixels after it in the width from MaxMapPixelWidth.
                        // Example: a width of 1000 and blockW2 = 128 give cropX from 10 to 861. A
                        // width below blockW2 + 20 makes the lower bound exceed the upper one, and
                        // Random.Next throws.
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        // cropY uses blockW2 as its margin too, because square tiles have the same
                        // extent on both axes.
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                        // Random.Next(1, 5) excludes the upper bound, so mapPick is 1, 2, 3 or 4.
                        int mapPick = rngP.Next(1, 5);
                        // rect1 sets the crop size; its X and Y still hold the previous tile's
                        // position here, because they are written only inside the drawing block.
                        // Square tiles pass the flags false, true, horizontal tiles pass false,
                        // false and vertical tiles pass true, false.
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                        // Freezing makes the bitmap and then the brush read-only, so WPF can share
                        // them without change tracking; nothing below modifies either one
                        // afterwards.
                        croppedBitmap.Freeze();
                        // TileMode.None paints the crop once per tile. RelativeTransform works in
                        // the brush's own 0-to-1 space, so the random transform applies to each
                        // tile's bounding box rather than to canvas coordinates.
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                        imgBrush.Freeze();
                     }

                     // W and H come from the rect's fixed size, so they can be set before this
                     // tile's position is known.
                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                     // RenderOpen returns a context whose drawing is stored into the visual when
                     // the using block disposes it.
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        // Writing X and Y here reuses the struct for this tile. The chaos shift is
                        // added only when the offset setting is above 1, even though rngC was
                        // drawn in every case.
                        rect1.X = positionX;
                        rect1.Y = positionY;
                        if (chaosOffsetX > 1) rect1.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect1.Y += internalOffsetY;
                        // UtilsBrush.ImgBrush receives the preview flag, the plain fill and the
                        // image brush, so the choice of fill is made there for every tile.
                        GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     // Clearing the brush keeps this tile's image out of the next tile's ImgBrush
                     // call when that tile builds no brush.
                     imgBrush = null;
                  }
               }
            }

            // 2. Squares, two diagonal offsets
            for (int i = 0; i < 2; i++)
            {
               // Two diagonal passes, each offset by blockH2 across and blockW2 + blockH2 down.
               // They start at x = blockW2 + blockH2 and y = blockH2, so they sit beside and below
               // the squares of group 1.
               int offsetYIsland = (blockW2 + blockH2) * i;
               int offsetXIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  // Example: blockW2 = 128, blockH2 = 64, pass 1, row 0, col 0 give y = 64 + 192 =
                  // 256 and x = 192 + 64 = 256.
                  int positionY = blockH2 + (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = blockW2 + blockH2 + (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        // Each tile draws its own cropX, cropY and mapPick from rngP in this fixed
                        // order, so changing the order changes every later crop for the same seed.
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                        croppedBitmap.Freeze();
                        // The last TransformRandom argument is false here, as for all square and
                        // horizontal tiles; only the vertical tiles pass true.
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                        imgBrush.Freeze();
                     }

                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect1.X = positionX;
                        rect1.Y = positionY;
                        if (chaosOffsetX > 1) rect1.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect1.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 3. Squares, third column
            for (int row = 0; row < rowVal; row++)
            {
               // One square per period at x = 3 * blockW2 and y = blockW2. Example: blockW2 = 128
               // and layoutPeriod 512 put row 1, col 2 at (1408, 640).
               int positionY = blockW2 + (layoutPeriod * row);
               for (int col = 0; col < colVal; col++)
               {
                  int positionX = blockW2 * 3 + (layoutPeriod * col);
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect1.X = positionX;
                     rect1.Y = positionY;
                     if (chaosOffsetX > 1) rect1.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect1.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 4. Squares between rows
            for (int row = 1; row < rowVal; row++)
            {
               // Starting at row 1 places each square blockH2 above a period's top edge, so it
               // straddles the joint with the period above. The row 0 and row rowVal copies are
               // drawn as the top and bottom pairs of group 7, and with rowVal of 1 or less this
               // loop draws nothing.
               int positionY = (layoutPeriod * row) - blockH2;
               for (int col = 0; col < colVal; col++)
               {
                  // Example: blockW2 = 128, blockH2 = 64 and layoutPeriod 512 give x = 320 for col
                  // 0 and 832 for col 1.
                  int positionX = (blockW2 * 2) + blockH2 + (layoutPeriod * col);
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect1.X = positionX;
                     rect1.Y = positionY;
                     if (chaosOffsetX > 1) rect1.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect1.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 5. Squares between columns
            for (int row = 0; row < rowVal; row++)
            {
               // Mirrors group 4 along the other axis. Columns start at 1, so each square
               // straddles a vertical period joint, and the col 0 and col colVal copies are drawn
               // as the left and right pairs of group 6.
               int positionY = (blockW2 * 2) + blockH2 + (layoutPeriod * row);
               for (int col = 1; col < colVal; col++)
               {
                  // Example: layoutPeriod 512, blockH2 64 and col 1 give x = 448.
                  int positionX = (layoutPeriod * col) - blockH2;
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect1.X = positionX;
                     rect1.Y = positionY;
                     if (chaosOffsetX > 1) rect1.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect1.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 6. Edge squares, left and right
            for (int row = 0; row < rowVal; row++)
            {
               // Same y as group 5, so each pair fills the two ends of a group 5 row.
               int positionY = (blockW2 * 2) + blockH2 + (layoutPeriod * row);
               // One chaos pair and one brush are drawn per row, and both squares use them. The
               // left and right copies therefore match exactly, and the pattern wraps across the
               // field's side edges.
               int internalOffsetX = rngC.Next(chaosOffsetX);
               int internalOffsetY = rngC.Next(chaosOffsetY);

               if (!isPreview)
               {
                  int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                  int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                  int mapPick = rngP.Next(1, 5);
                  CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                  croppedBitmap.Freeze();
                  imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                  imgBrush.Freeze();
               }

               // One visual holds both squares; its W and H describe a single square, not the
               // pair.
               PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
               using (DrawingContext drawingContext = visual.RenderOpen())
               {
                  // x = -blockH2 puts the left square half outside the field, and
                  // layoutPeriod * colVal - blockH2 puts its twin at the same phase one full field
                  // width to the right.
                  rect1.X = -blockH2;
                  rect1.Y = positionY;
                  // Example: colVal = 3, layoutPeriod 512 and blockH2 64 put the right twin at x =
                  // 1472, which is 1536 to the right of the left one at -64.
                  rect2.X = (layoutPeriod * colVal) - blockH2;
                  rect2.Y = positionY;
                  // The same offsets go to both rects, keeping the twins exactly layoutPeriod *
                  // colVal apart.
                  if (chaosOffsetX > 1) { rect1.X += internalOffsetX; rect2.X += internalOffsetX; }
                  if (chaosOffsetY > 1) { rect1.Y += internalOffsetY; rect2.Y += internalOffsetY; }

                  // Both squares are drawn with the same brush into the same context before the
                  // visual is added.
                  GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  GeoRectangle.RoundRect(drawingContext, rect2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  drawCanvas.AddVisual(visual);
               }
               imgBrush = null;
            }

            // 7. Edge squares, top and bottom
            for (int col = 0; col < colVal; col++)
            {
               // Each column draws one chaos pair and one brush and gives both to the top and the
               // bottom square, so the copies match across the field's top and bottom edges.
               int positionX = (blockW2 * 2) + blockH2 + (layoutPeriod * col);
               int internalOffsetX = rngC.Next(chaosOffsetX);
               int internalOffsetY = rngC.Next(chaosOffsetY);

               if (!isPreview)
               {
                  int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                  int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW2 + 10));
                  int mapPick = rngP.Next(1, 5);
                  CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect1, cropX, cropY, mapPick, selectedSourceUseIdx, false, true);
                  croppedBitmap.Freeze();
                  imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                  imgBrush.Freeze();
               }

               PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
               using (DrawingContext drawingContext = visual.RenderOpen())
               {
                  rect1.X = positionX;
                  // The top square sits at -blockH2, and its twin sits one full field height lower
                  // at layoutPeriod * rowVal - blockH2. Both use the x of the between-rows squares,
                  // which fills row 0 and the last row.
                  rect1.Y = -blockH2;
                  rect2.X = positionX;
                  // Example: rowVal = 2, layoutPeriod 512 and blockH2 64 put the bottom twin at y
                  // = 960.
                  rect2.Y = (layoutPeriod * rowVal) - blockH2;
                  // Shifting both rects by the same amounts keeps the twins exactly layoutPeriod *
                  // rowVal apart.
                  if (chaosOffsetX > 1) { rect1.X += internalOffsetX; rect2.X += internalOffsetX; }
                  if (chaosOffsetY > 1) { rect1.Y += internalOffsetY; rect2.Y += internalOffsetY; }

                  GeoRectangle.RoundRect(drawingContext, rect1, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  GeoRectangle.RoundRect(drawingContext, rect2, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  drawCanvas.AddVisual(visual);
               }
               imgBrush = null;
            }
            #endregion

            #region Horizontal Tiles
            // 8. Horizontal tiles, two diagonal offsets
            for (int i = 0; i < 2; i++)
            {
               // Here the diagonal runs the other way: each pass moves blockW2 + blockH2 across
               // and blockH2 down from a base of (blockH2, blockW2).
               int offsetXIsland = (blockW2 + blockH2) * i;
               int offsetYIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  // Example: blockW2 = 128, blockH2 = 64, pass 1, row 0, col 0 give y = 128 + 64 =
                  // 192 and x = 64 + 192 = 256.
                  int positionY = blockW2 + (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = blockH2 + (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        // Wide crops keep blockW2 as the x margin but use blockH2 as the y margin,
                        // matching the wide shape of rect5.
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        // rect5 sets the crop size, and the flags are false, false, unlike the
                        // squares' false, true.
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                        imgBrush.Freeze();
                     }

                     // Each visual takes rect5's fixed wide size.
                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect5.X = positionX;
                        rect5.Y = positionY;
                        if (chaosOffsetX > 1) rect5.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect5.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 9. Horizontal tiles, two diagonal offsets beside the squares
            for (int i = 0; i < 2; i++)
            {
               // Same diagonal step as group 8, starting at x = blockW2 + blockH2 on the period's
               // top row. Example: blockW2 = 128 and blockH2 = 64 start pass 1 at (384, 64).
               int offsetXIsland = (blockW2 + blockH2) * i;
               int offsetYIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  int positionY = (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = blockW2 + blockH2 + (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                        imgBrush.Freeze();
                     }

                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect5.X = positionX;
                        rect5.Y = positionY;
                        if (chaosOffsetX > 1) rect5.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect5.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 10. Horizontal tiles above the row joints
            for (int i = 0; i < 2; i++)
            {
               // Pass 1 moves 2 * blockW2 + blockH2 across and blockH2 up; because the step is
               // upward, offsetYIsland is subtracted below.
               int offsetXIsland = ((blockW2 * 2) + blockH2) * i;
               int offsetYIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  // Example: layoutPeriod 512 and blockH2 64 give y = 448 for row 0 in pass 0,
                  // blockH2 above the next period's top, and y = 384 in pass 1.
                  int positionY = layoutPeriod - blockH2 + (layoutPeriod * row) - offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     // Example: blockW2 = 128 and blockH2 = 64 start pass 1 at x = 320.
                     int positionX = (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                        imgBrush.Freeze();
                     }

                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect5.X = positionX;
                        rect5.Y = positionY;
                        if (chaosOffsetX > 1) rect5.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect5.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 11. Horizontal tiles between columns
            for (int row = 0; row < rowVal; row++)
            {
               // Columns start at 1, so each wide tile straddles a vertical period joint; group 13
               // draws the col 0 and col colVal ends at the same y. Example: blockW2 = 128 gives y
               // = 256 for row 0.
               int positionY = (blockW2 * 2) + (layoutPeriod * row);
               for (int col = 1; col < colVal; col++)
               {
                  int positionX = (layoutPeriod * col) - blockH2;
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect5.X = positionX;
                     rect5.Y = positionY;
                     if (chaosOffsetX > 1) rect5.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect5.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 12. Horizontal tiles below the squares
            for (int row = 0; row < rowVal; row++)
            {
               // One wide tile per period at (blockW2, 2 * blockW2 + blockH2), the same y as
               // groups 5 and 6. Example: blockW2 = 128 and blockH2 = 64 give (128, 320).
               int positionY = (blockW2 * 2) + blockH2 + (layoutPeriod * row);
               for (int col = 0; col < colVal; col++)
               {
                  int positionX = blockW2 + (layoutPeriod * col);
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect5.X = positionX;
                     rect5.Y = positionY;
                     if (chaosOffsetX > 1) rect5.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect5.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 13. Edge horizontal tiles, left and right
            for (int row = 0; row < rowVal; row++)
            {
               // Same y as group 11, so each pair fills the two ends that group 11's columns leave
               // open.
               int positionY = (blockW2 * 2) + (layoutPeriod * row);
               // As in the other edge groups, one chaos pair and one brush serve both tiles, so
               // the left and right copies match.
               int internalOffsetX = rngC.Next(chaosOffsetX);
               int internalOffsetY = rngC.Next(chaosOffsetY);

               if (!isPreview)
               {
                  int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                  int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                  int mapPick = rngP.Next(1, 5);
                  CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, false, false);
                  croppedBitmap.Freeze();
                  imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, false) };
                  imgBrush.Freeze();
               }

               // rect5 and rect6 have the same size, so W and H taken from rect5 fit either tile.
               PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect5.Width, H = rect5.Height };
               using (DrawingContext drawingContext = visual.RenderOpen())
               {
                  rect5.X = -blockH2;
                  rect5.Y = positionY;
                  // Example: colVal = 4, layoutPeriod 512 and blockH2 64 put the right tile at x =
                  // 1984.
                  rect6.X = (layoutPeriod * colVal) - blockH2;
                  rect6.Y = positionY;
                  // Shifting both rects by the same amounts keeps the pair exactly layoutPeriod *
                  // colVal apart.
                  if (chaosOffsetX > 1) { rect5.X += internalOffsetX; rect6.X += internalOffsetX; }
                  if (chaosOffsetY > 1) { rect5.Y += internalOffsetY; rect6.Y += internalOffsetY; }

                  GeoRectangle.RoundRect(drawingContext, rect5, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  GeoRectangle.RoundRect(drawingContext, rect6, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  drawCanvas.AddVisual(visual);
               }
               imgBrush = null;
            }
            #endregion

            #region Vertical Tiles
            // 14. Vertical tiles, two diagonal offsets
            for (int i = 0; i < 2; i++)
            {
               // Vertical tiles follow the square groups' diagonal: each pass moves blockH2 across
               // and blockW2 + blockH2 down, starting at (0, blockW2).
               int offsetYIsland = (blockW2 + blockH2) * i;
               int offsetXIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  // Example: blockW2 = 128 and blockH2 = 64 give y = 128 + 192 = 320 and x = 64
                  // for pass 1, row 0, col 0.
                  int positionY = blockW2 + (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        // The crop margins match the wide tiles, blockW2 across and blockH2 down,
                        // because the crop is sized by rect5.
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        // Vertical tiles crop with rect5 rather than rect3 and pass the flags
                        // true, false. The same true goes to TransformRandom below; these are the
                        // only groups that set it.
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, true) };
                        imgBrush.Freeze();
                     }

                     // The visual takes rect3's tall size, not the rect5 size used for the crop.
                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect3.X = positionX;
                        rect3.Y = positionY;
                        if (chaosOffsetX > 1) rect3.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect3.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect3, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 15. Vertical tiles, three diagonal offsets
            for (int i = 0; i < 3; i++)
            {
               // Three passes along the same diagonal, starting one block right at x = blockW2.
               // Example: blockW2 = 128 and blockH2 = 64 start pass 2 at (256, 384).
               int offsetYIsland = (blockW2 + blockH2) * i;
               int offsetXIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  int positionY = (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = blockW2 + (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, true) };
                        imgBrush.Freeze();
                     }

                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect3.X = positionX;
                        rect3.Y = positionY;
                        if (chaosOffsetX > 1) rect3.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect3.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect3, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 16. Vertical tiles, two diagonal offsets beside the squares
            for (int i = 0; i < 2; i++)
            {
               // Two passes starting at x = 2 * blockW2 + blockH2 and y = blockH2, with the same
               // diagonal step as groups 14 and 15. Example: blockW2 = 128 and blockH2 = 64 start
               // pass 1 at (384, 256).
               int offsetYIsland = (blockW2 + blockH2) * i;
               int offsetXIsland = blockH2 * i;

               for (int row = 0; row < rowVal; row++)
               {
                  int positionY = blockH2 + (layoutPeriod * row) + offsetYIsland;
                  for (int col = 0; col < colVal; col++)
                  {
                     int positionX = (blockW2 * 2) + blockH2 + (layoutPeriod * col) + offsetXIsland;
                     int internalOffsetX = rngC.Next(chaosOffsetX);
                     int internalOffsetY = rngC.Next(chaosOffsetY);

                     if (!isPreview)
                     {
                        int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                        int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                        int mapPick = rngP.Next(1, 5);
                        CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, true, false);
                        croppedBitmap.Freeze();
                        imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, true) };
                        imgBrush.Freeze();
                     }

                     PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                     using (DrawingContext drawingContext = visual.RenderOpen())
                     {
                        rect3.X = positionX;
                        rect3.Y = positionY;
                        if (chaosOffsetX > 1) rect3.X += internalOffsetX;
                        if (chaosOffsetY > 1) rect3.Y += internalOffsetY;
                        GeoRectangle.RoundRect(drawingContext, rect3, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                        drawCanvas.AddVisual(visual);
                     }
                     imgBrush = null;
                  }
               }
            }

            // 17. Vertical tiles between rows
            for (int row = 1; row < rowVal; row++)
            {
               // Rows start at 1, so each tile straddles a horizontal period joint at y =
               // layoutPeriod * row - blockH2; the row 0 and row rowVal copies come from the pairs
               // of group 18.
               int positionY = (layoutPeriod * row) - blockH2;
               for (int col = 0; col < colVal; col++)
               {
                  // Example: layoutPeriod 512 and blockH2 64 give x = 448 for col 0, blockH2 left
                  // of the next period's left edge.
                  int positionX = layoutPeriod - blockH2 + (layoutPeriod * col);
                  int internalOffsetX = rngC.Next(chaosOffsetX);
                  int internalOffsetY = rngC.Next(chaosOffsetY);

                  if (!isPreview)
                  {
                     int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                     int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                     int mapPick = rngP.Next(1, 5);
                     CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, true, false);
                     croppedBitmap.Freeze();
                     imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, true) };
                     imgBrush.Freeze();
                  }

                  PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                  using (DrawingContext drawingContext = visual.RenderOpen())
                  {
                     rect3.X = positionX;
                     rect3.Y = positionY;
                     if (chaosOffsetX > 1) rect3.X += internalOffsetX;
                     if (chaosOffsetY > 1) rect3.Y += internalOffsetY;
                     GeoRectangle.RoundRect(drawingContext, rect3, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                     drawCanvas.AddVisual(visual);
                  }
                  imgBrush = null;
               }
            }

            // 18. Edge vertical tiles, top and bottom
            for (int col = 0; col < colVal; col++)
            {
               // Same x as group 17. Each column draws one chaos pair and one brush and shares
               // them between the top tile at -blockH2 and its bottom twin, so the copies match
               // across the field's top and bottom.
               int positionX = layoutPeriod - blockH2 + (layoutPeriod * col);
               int internalOffsetX = rngC.Next(chaosOffsetX);
               int internalOffsetY = rngC.Next(chaosOffsetY);

               if (!isPreview)
               {
                  int cropX = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW2 + 10));
                  int cropY = rngP.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH2 + 10));
                  int mapPick = rngP.Next(1, 5);
                  CroppedBitmap croppedBitmap = _cropBitmap.CropT2005(map1, map2, rect5, cropX, cropY, mapPick, selectedSourceUseIdx, true, false);
                  croppedBitmap.Freeze();
                  imgBrush = new ImageBrush { ImageSource = croppedBitmap, TileMode = TileMode.None, RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, rngMain, rngCopy, true) };
                  imgBrush.Freeze();
               }

               PqVisual visual = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
               using (DrawingContext drawingContext = visual.RenderOpen())
               {
                  rect3.X = positionX;
                  rect3.Y = -blockH2;
                  rect4.X = positionX;
                  // Example: rowVal = 3, layoutPeriod 512 and blockH2 64 put the bottom twin at y
                  // = 1472.
                  rect4.Y = (layoutPeriod * rowVal) - blockH2;
                  // Shifting both rects by the same amounts keeps the pair exactly layoutPeriod *
                  // rowVal apart.
                  if (chaosOffsetX > 1) { rect3.X += internalOffsetX; rect4.X += internalOffsetX; }
                  if (chaosOffsetY > 1) { rect3.Y += internalOffsetY; rect4.Y += internalOffsetY; }

                  // Both tiles use the brush built from the rect5-sized crop with the vertical
                  // flag set.
                  GeoRectangle.RoundRect(drawingContext, rect3, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  GeoRectangle.RoundRect(drawingContext, rect4, UtilsBrush.ImgBrush(isPreview, fillBrush, imgBrush), strokePen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                  drawCanvas.AddVisual(visual);
               }
               imgBrush = null;
            }
            #endregion
         }

         #endregion
      }
    
}
