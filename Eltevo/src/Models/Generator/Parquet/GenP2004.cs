/*
 * Builds one parquet pattern on a canvas and replaces whatever the canvas held. The layout is a
 * grid of square cells, each framed by four arms two pieces thick. The square left in the middle
 * of each cell is filled with a stack of strips, and directionEl decides whether each stack stands
 * or lies. Every piece is a new PqVisual: GeoRectangle.RoundRect draws it through the visual's own
 * drawing context, and the visual is then added to the canvas. Outside preview, each piece also
 * gets a frozen ImageBrush over a bitmap cut from map1 and map2 by the shared static crop helper,
 * with a random relative transform. Four seeded Random streams keep the choices apart: one for
 * crop position and source pick, two for transforms, and one for the chaotic shifts.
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

namespace Eltevo.Models.Generator.Parquet;

/// <summary>
/// Holds no state except the crop helper field. Its one method draws the whole pattern in a single
/// call.
/// </summary>
internal static class GenP2004
{
    /// <summary>
    /// Shared by every call because it is static. A new CropBitmapP2000 is stored here on each full
    /// render. Preview calls neither replace it nor read it, since every crop call sits inside a
    /// !isPreview block.
    /// </summary>
    private static ICropBitmapP2000 _cropBitmap;

    /// <summary>
    /// Draws border arms for rowVal by colVal cells, then interiorEl strips in each middle square.
    /// blockW1 is the long side of an arm piece and blockH1 its short side. gapX1 is subtracted
    /// from every piece size. The corner, stroke and fill settings are applied alike to every
    /// piece. In preview no bitmap is read and the pieces get the plain fill.
    /// </summary>
    public static void GenerateP2004(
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
        BitmapImage map2,
        int interiorEl,
        int directionEl
    )
    {
        // Each call rebuilds the pattern from nothing, so visuals from an earlier call are removed
        // first. The check only avoids the removal call when the canvas is already empty.
        if (drawCanvas.ContainVisuals())
        {
            drawCanvas.RemoveAllVisuals();
        }
        // The block sizes are truncated toward zero, so 100.7 becomes 100. Every grid position
        // below is built from integer multiples of these two values.
        int iBlockW = (int)blockW1;
        int iBlockH = (int)blockH1;
        // This one gap is subtracted from both width and height. Neighbours one block apart are
        // therefore separated by a seam as wide as the gap.
        int iGapW = (int)gapX1;

        // se inicializan los generadores de número aleatorios
        Random seededRndPattern = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
        // The transform stream is read only by TransformRandom, which runs only outside preview.
        Random seededRndTransform = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // The second transform generator is built from the same seed and auto flag as the first.
        // Both are handed to every TransformRandom call.
        Random seededRndTransform2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
        // Offsets get their own generator, and two values are drawn from it for every piece in
        // both modes. The pattern and transform streams are read only outside preview. So the
        // offset sequence does not depend on isPreview, and preview pieces drift the same way as
        // in a full render from the same chaos generator.
        Random seededRndChaos = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

        // si es zona de diseño la intancia que se crea es diferente
        if (!isPreview)
        {
            // A fresh crop helper replaces the static one on each full render, before any piece
            // asks it for a bitmap.
            _cropBitmap = new CropBitmapP2000();
        }

        // Holds the brush of the piece being built. It stays null in preview and is set back to
        // null after every piece.
        ImageBrush? iBrushByRef = null;
        // The plain fill and the pen are built once and shared by every piece. drawPen is nullable
        // and is passed as it is to each RoundRect call.
        Brush drawFill = UtilsBrush.FillBrush(fillCol);
        Pen? drawPen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

        // blockH dimension del sillar
        int iRow;
        // Each piece is one block minus the gap along each axis. Example: blockW1 100, blockH1 20
        // and gapX1 2 give a lying piece of 98 by 18.
        double heightRect = iBlockH - iGapW;
        double widthRect = iBlockW - iGapW;
        // rect1 is the lying piece and rect2 the same piece standing, with width and height
        // swapped (18 by 98 in the example). Rect is a struct, and both are reused for every
        // piece: only X and Y are rewritten, so their sizes stay fixed. If the gap exceeds either
        // block size, a side is negative and the Rect constructor throws ArgumentException.
        Rect rect1 = new Rect(0, 0, widthRect, heightRect);
        Rect rect2 = new Rect(0, 0, heightRect, widthRect);

        // Two passes make every arm two pieces thick. iTop moves the second pass one block height
        // across the arm: down for lying pieces, right for standing ones.
        for (iRow = 0; iRow < 2; iRow++)
        {
            int iTop = iBlockH * iRow;
            // rowVal and colVal count cells. Zero or negative values skip these loops, and that
            // group then adds nothing.
            for (int i1 = 0; i1 < rowVal; i1++)
            {
                // Cells repeat every blockW + 2·blockH on both axes, 140 in the example. This
                // group is the top arm: lying pieces in rows starting at y 0 and 20 of cell row
                // i1.
                int pieceY = (iBlockW + iBlockH * 2) * i1 + iTop;

                for (int i2 = 0; i2 < colVal; i2++)
                {
                    // The top arm starts 2·blockH into the cell (x 40 in the example), leaving the
                    // corner above the left arm free.
                    int pieceX = (iBlockW + iBlockH * 2) * i2 + iBlockH * 2;
                    // Both offsets are drawn for every piece, even when they are not applied, so
                    // the chaos stream always advances by two per piece. Random.Next(n) returns 0
                    // to n-1, returns 0 when n is 0 or 1, and throws ArgumentOutOfRangeException
                    // when n is negative.
                    int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                    int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                    // copiar bitmap izquierda
                    if (!isPreview)
                    {
                        // puntos pseudo-aleatorios de inicio del croped bitmap
                        int iMax1 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        // The pattern stream gives three values per piece, in order: crop x, crop
                        // y, then the source pick. Reordering these draws, or adding one, changes
                        // every later piece for the same seed.
                        int iMax2 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        // The crop origin falls in [10, max − block − 10), since Random.Next(min,
                        // max) excludes max. Next throws ArgumentOutOfRangeException when max is
                        // below min, so the width value must be at least blockW + 20 and the
                        // height value at least blockH + 20. Example: a width value of 600 with
                        // blockW 100 gives x from 10 to 489.
                        int x = seededRndPattern.Next(10, (iMax1 - (iBlockW + 10)));
                        int y = seededRndPattern.Next(10, (iMax2 - (iBlockH + 10)));
                        // elección de cuatro posibles formatos del bitmap de trabajo
                        int mapPick = seededRndPattern.Next(1, 5);
                        // crea el bitmap de trabajo
                        CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect1, x, y, mapPick, selectedSourceUseIdx, null, null, i2, i1);
                        // mapPick is 1 to 4, because the upper bound 5 is excluded. The arm crops
                        // pass the column and row indices i2 and i1 last, with null in the two
                        // slots before them. Freeze makes the bitmap read-only; Freezable.Freeze
                        // throws InvalidOperationException when an object cannot be frozen.
                        cropedBitmap.Freeze();
                        // TileMode None paints the crop once inside the piece instead of repeating
                        // it. TransformRandom gets the five flip and rotation flags and both
                        // transform streams. Its last argument is false here and true wherever a
                        // piece is drawn with rect2 or rect4; every group in this method keeps
                        // that pairing. Changing a group's rectangle therefore needs this flag
                        // changed too.
                        iBrushByRef = new ImageBrush
                        {
                            ImageSource = cropedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    seededRndTransform,
                                    seededRndTransform2, false)
                        };
                        // Frozen, the brush can no longer change. A new one is built for each
                        // piece, so no two pieces share one.
                        iBrushByRef.Freeze();
                    }

                    // Each piece gets its own visual with a new Guid. W and H record only the
                    // size, which does not change when X and Y are set below.
                    PqVisual pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                    using DrawingContext dc = pqVisual.RenderOpen();

                    // The exact grid point is written first, and the optional chaos shift is added
                    // to it, so a shift never accumulates from one piece to the next.
                    rect1.X = pieceX;
                    rect1.Y = pieceY;

                    // desplazamiento caótico
                    if (chaosOffsetX > 1)
                    {
                        // Applied only for limits above 1; a limit of 1 would add 0 anyway.
                        // Offsets are never negative, so pieces drift only right and down.
                        // Example: chaosOffsetX 5 moves a piece 0 to 4 units right.
                        rect1.X += iOffsetX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect1.Y += iOffsetY;
                    }

                    // In preview iBrushByRef is null, so ImgBrush receives the plain fill and
                    // null. Outside preview it receives the frozen image brush. The corner radius,
                    // corner types and lock and join flags are the same for every piece.
                    GeoRectangle.RoundRect(dc, rect1, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview,
                        cornerRadius,
                        lockCorners,
                        joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    // The visual joins the canvas while its context is still open. The using
                    // declaration closes the context only at the end of this loop body, after the
                    // brush reference is cleared.
                    drawCanvas.AddVisual(pqVisual);
                    // Cleared so no brush carries over; the next piece either builds its own or
                    // stays on the plain fill in preview.
                    iBrushByRef = null;
                }
            }

            // Bottom arm of each cell: lying pieces under the left arm.
            for (int i1 = 0; i1 < rowVal; i1++)
            {
                // The bottom arm starts at y = blockW inside the cell (100 in the example), with
                // the second pass at 120, so it reaches the cell's lower edge at 140.
                int pieceY = (iBlockW + iBlockH * 2) * i1 + iBlockW + iTop;

                for (int i2 = 0; i2 < colVal; i2++)
                {
                    // No iTop on X, since lying pieces stack through pieceY. The bottom arm starts
                    // at the cell's left edge and ends at x = blockW.
                    int pieceX = (iBlockW + iBlockH * 2) * i2;
                    int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                    int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                    // copiar bitmap izquierda
                    if (!isPreview)
                    {
                        // puntos pseudo-aleatorios de inicio del croped bitmap
                        int iMax1 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        int iMax2 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        // Same three draws from the pattern stream as the top arm. The stream
                        // continues across groups in drawing order, so the top arm's count changes
                        // which values this group gets.
                        int x = seededRndPattern.Next(10, (iMax1 - (iBlockW + 10)));
                        int y = seededRndPattern.Next(10, (iMax2 - (iBlockH + 10)));
                        // elección de cuatro posibles formatos del bitmap de trabajo
                        int mapPick = seededRndPattern.Next(1, 5);
                        // crea el bitmap de trabajo
                        CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect1, x, y, mapPick, selectedSourceUseIdx, null, null, i2, i1);
                        // Same crop and freeze as the top arm, with the column and row indices
                        // passed last.
                        cropedBitmap.Freeze();
                        iBrushByRef = new ImageBrush
                        {
                            ImageSource = cropedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    seededRndTransform,
                                    seededRndTransform2, false)
                        };
                        iBrushByRef.Freeze();
                    }

                    PqVisual pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };
                    // This group uses a using block instead of a using declaration. The context is
                    // closed right after AddVisual, before the brush reference is cleared; in both
                    // forms it closes after the visual has been added.
                    using (DrawingContext dc = pqVisual.RenderOpen())
                    {
                        // Position is set inside the block, before RoundRect draws through the
                        // open context.
                        rect1.X = pieceX;
                        rect1.Y = pieceY;

                        // desplazamiento caótico
                        if (chaosOffsetX > 1)
                        {
                            rect1.X += iOffsetX;
                        }
                        if (chaosOffsetY > 1)
                        {
                            rect1.Y += iOffsetY;
                        }

                        GeoRectangle.RoundRect(dc, rect1, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview,
                        cornerRadius,
                        lockCorners,
                        joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                        drawCanvas.AddVisual(pqVisual);
                    }
                    // The brush is reset here, after the using block has already closed the
                    // context.
                    iBrushByRef = null;
                }
            }

            // Left arm of each cell: standing rect2 pieces.
            for (int i1 = 0; i1 < rowVal; i1++)
            {
                // The left arm runs from the top of the cell down to y = blockW (0 to 100 in the
                // example).
                int pieceY = (iBlockW + iBlockH * 2) * i1;

                for (int i2 = 0; i2 < colVal; i2++)
                {
                    // iTop is added to X here, because standing pieces stack side by side. The two
                    // passes sit at x 0 and 20 of the cell.
                    int pieceX = (iBlockW + iBlockH * 2) * i2 + iTop;
                    int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                    int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                    // copiar bitmap izquierda
                    if (!isPreview)
                    {
                        // puntos pseudo-aleatorios de inicio del croped bitmap
                        int iMax1 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        int iMax2 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        int x = seededRndPattern.Next(10, (iMax1 - (iBlockW + 10)));
                        int y = seededRndPattern.Next(10, (iMax2 - (iBlockH + 10)));
                        // elección de cuatro posibles formatos del bitmap de trabajo
                        int mapPick = seededRndPattern.Next(1, 5);
                        // crea el bitmap de trabajo
                        CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect1, x, y, mapPick, selectedSourceUseIdx, null, null, i2, i1);
                        cropedBitmap.Freeze();
                        // true because this group draws the standing rect2.
                        iBrushByRef = new ImageBrush
                        {
                            ImageSource = cropedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    seededRndTransform,
                                    seededRndTransform2, true)
                        };
                        iBrushByRef.Freeze();
                    }

                    // W and H come from rect2, so a standing visual records 18 by 98 in the
                    // example.
                    PqVisual pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rect2.Width, H = rect2.Height };
                    using DrawingContext dc = pqVisual.RenderOpen();

                    // Positions go into rect2, which keeps its standing size; rect1 is left as the
                    // last lying piece placed it.
                    rect2.X = pieceX;
                    rect2.Y = pieceY;

                    // desplazamiento caótico
                    if (chaosOffsetX > 1)
                    {
                        rect2.X += iOffsetX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect2.Y += iOffsetY;
                    }

                    GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview,
                        cornerRadius,
                        lockCorners,
                        joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    drawCanvas.AddVisual(pqVisual);
                    iBrushByRef = null;
                }
            }

            // Right arm of each cell: standing pieces in the columns starting at x = blockW and
            // blockW + blockH (100 and 120 in the example).
            for (int i1 = 0; i1 < rowVal; i1++)
            {
                // The right arm starts 2·blockH down (y 40) and reaches the cell's lower edge at
                // 140. The four arms enclose a middle square from 40 to 100 on both axes, of side
                // blockW − 2·blockH, which the interior strips fill.
                int pieceY = iBlockH * 2 + (iBlockW + iBlockH * 2) * i1;

                for (int i2 = 0; i2 < colVal; i2++)
                {
                    // Both passes shift X, so the arm is two pieces wide.
                    int pieceX = iBlockW + (iBlockW + iBlockH * 2) * i2 + iTop;
                    int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                    int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                    // copiar bitmap izquierda
                    if (!isPreview)
                    {
                        // puntos pseudo-aleatorios de inicio del croped bitmap
                        int iMax1 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                        int iMax2 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                        int x = seededRndPattern.Next(10, (iMax1 - (iBlockW + 10)));
                        int y = seededRndPattern.Next(10, (iMax2 - (iBlockH + 10)));
                        // elección de cuatro posibles formatos del bitmap de trabajo
                        int mapPick = seededRndPattern.Next(1, 5);
                        // crea el bitmap de trabajo
                        CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect1, x, y, mapPick, selectedSourceUseIdx, null, null, i2, i1);
                        cropedBitmap.Freeze();
                        // true again, matching the standing rect2 drawn below.
                        iBrushByRef = new ImageBrush
                        {
                            ImageSource = cropedBitmap,
                            TileMode = TileMode.None,
                            RelativeTransform = UtilsTransforms.TransformRandom(
                                    flipHor,
                                    flipVer,
                                    rot180,
                                    rot90Cw,
                                    rot90Ccw,
                                    seededRndTransform,
                                    seededRndTransform2, true)
                        };
                        iBrushByRef.Freeze();
                    }

                    // The visual size comes from rect2, like the left arm.
                    PqVisual pqVisual = new PqVisual { Id = Guid.NewGuid(), W = rect2.Width, H = rect2.Height };
                    using DrawingContext dc = pqVisual.RenderOpen();

                    rect2.X = pieceX;
                    rect2.Y = pieceY;

                    // desplazamiento caótico
                    if (chaosOffsetX > 1)
                    {
                        rect2.X += iOffsetX;
                    }
                    if (chaosOffsetY > 1)
                    {
                        rect2.Y += iOffsetY;
                    }

                    GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview,
                        cornerRadius,
                        lockCorners,
                        joinCorners,
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight);

                    // After the second pass of this group, every cell has all four arms, each two
                    // pieces thick.
                    drawCanvas.AddVisual(pqVisual);
                    iBrushByRef = null;
                }
            }
        }



        // ahora las filas interiores
        double dxa = iBlockH * interiorEl - iGapW;
        // Interior strips are one block thick and interiorEl blocks long, less the gap. Example:
        // blockH 20, interiorEl 3, gap 2 give rect3 58 by 18 and rect4 18 by 58. Three strips
        // stacked one block apart span 60, the middle square's side 100 − 2·20 when blockW is 100.
        double dxb = iBlockH - iGapW;
        // If iBlockH·interiorEl is below the gap, dxa is negative and this constructor throws
        // ArgumentException. With interiorEl 0 and a positive gap this happens before any interior
        // loop runs.
        Rect rect3 = new Rect(0, 0, dxa, dxb);
        // rect4 is rect3 with width and height swapped, used for standing strips.
        Rect rect4 = new Rect(0, 0, dxb, dxa);
        // The cell counts are copied so the halving below leaves rowVal and colVal as they were.
        int iGapCols = colVal;
        int iGapRows = rowVal;

        // Each interior group covers one parity of column and row and steps two cells at a time,
        // so it needs about half the counts: count / 2 + 1 with integer division. Example: rowVal
        // 5 gives 3, placing strips in cell rows 0, 2 and 4 for even groups and in 1, 3 and 5 for
        // odd ones.
        iGapRows /= 2;
        iGapCols /= 2;
        iGapRows++;
        iGapCols++;

        // iDx is two cell pitches (280 in the example), so each group skips every other cell.
        int iDx = iBlockW * 2 + iBlockH * 4;
        // iDy is one pitch plus the middle square's offset (180): the middle square of an odd
        // cell.
        int iDy = iBlockW + iBlockH * 4;
        // iDz is the middle square's offset inside an even cell, 2·blockH (40).
        int iDz = iBlockH * 2;

        // directionEl chooses how the middle squares are striped. 1 makes even cell columns
        // standing and odd ones lying. 2 makes cells whose column and row parities match standing,
        // and the others lying. Any other value makes every middle square standing.
        switch (directionEl)
        {
            case 1:
                // interiorEl passes, each one block further along. iTop is added to X for standing
                // strips and to Y for lying ones, so strips stack across their short side and fill
                // the square.
                for (iRow = 0; iRow < interiorEl; iRow++)
                {
                    int iTop = iBlockH * iRow;

                    // Group A of case 1: even columns and even rows.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Even rows start at the middle square of cell row 0, y = iDz.
                        int pieceY = iDz + iDx * i1;
                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Standing strips, so iTop shifts X: x 40, 60 and 80 in the example.
                            int pieceX = iDz + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            // The chaos stream keeps advancing by two per strip, as it did for the
                            // arm pieces.
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                // Same range and ArgumentOutOfRangeException precondition as the
                                // arm crops: both bounds still use blockW and blockH.
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 1, null, null);
                                // Interior crops pass rect3 in every group. They pass 1 and a
                                // group number (here 1) where the arms pass null, and null where
                                // the arms pass column and row.
                                cropedBitmap.Freeze();
                                // true because group A draws standing rect4.
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // W and H from rect4 match the standing strip drawn below.
                            PqVisual pqVisualA = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualA.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                // Interior strips use the same pen, corner radius and corner types
                                // as the arm pieces.
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualA);
                            }
                            // Reset after the using block, as in the arms.
                            iBrushByRef = null;
                        }
                    }

                    // Group B of case 1: odd columns and odd rows.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Lying strips, so iTop goes on Y. Both axes start at iDy, the middle
                        // square of cell (1, 1).
                        int pieceY = iDy + iDx * i1 + iTop;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // No iTop on X here; lying strips in one square share the same left
                            // edge.
                            int pieceX = iDy + iDx * i2;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 2, null, null);
                                // Group number 2 is passed to the crop above.
                                cropedBitmap.Freeze();
                                // false because this group draws lying rect3.
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, false)
                                };
                                iBrushByRef.Freeze();
                            }

                            // W and H come from rect3 for the lying strip.
                            PqVisual pqVisualB = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                            using (DrawingContext dc = pqVisualB.RenderOpen())
                            {
                                rect3.X = pieceX;
                                rect3.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect3.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect3.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualB);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group C of case 1: odd columns and even rows, with lying strips.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Y starts at iDz for even rows, and iTop stacks the lying strips down the
                        // square.
                        int pieceY = iDz + iDx * i1 + iTop;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // X starts at iDy for odd columns.
                            int pieceX = iDy + iDx * i2;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 3, null, null);
                                // Group number 3 is passed to the crop above, and the transform
                                // below is false for lying rect3.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, false)
                                };
                                iBrushByRef.Freeze();
                            }

                            // The lying strip records rect3's size.
                            PqVisual pqVisualC = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };

                            using (DrawingContext dc = pqVisualC.RenderOpen())
                            {
                                rect3.X = pieceX;
                                rect3.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect3.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect3.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualC);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group D of case 1: even columns and odd rows, with standing strips,
                    // completing the rule that even columns stand.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Y starts at iDy for odd rows.
                        int pieceY = iDy + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // X starts at iDz for even columns, and iTop stacks the standing
                            // strips sideways.
                            int pieceX = iDz + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 4, null, null);
                                // Group number 4 is passed to the crop above, and the transform
                                // below is true for standing rect4.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // The standing strip records rect4's size.
                            PqVisual pqVisualD = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualD.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualD);
                            }
                            iBrushByRef = null;
                        }
                    }
                }
                // Case 1 adds 4 · interiorEl · iGapRows · iGapCols visuals. Example: interiorEl 3
                // with rowVal and colVal 5 gives 4·3·3·3 = 108.
                break;
            // Same four lattice positions as case 1, but groups B and D swap shape: same-parity
            // cells stand and mixed-parity cells lie.
            case 2:
                // The passes work as in case 1: iTop goes on X for standing strips and on Y for
                // lying ones.
                for (iRow = 0; iRow < interiorEl; iRow++)
                {
                    int iTop = iBlockH * iRow;

                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Group A as in case 1: even row and column, at the middle square iDz.
                        int pieceY = iDz + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Standing, so iTop shifts X.
                            int pieceX = iDz + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 1, null, null);
                                // Crop group 1, with the transform below true for standing rect4.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // Sized from rect4 like the strip it draws.
                            PqVisual pqVisualA = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualA.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualA);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group B of case 2: odd columns and odd rows, now standing.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Without iTop on Y, all strips in one square start at the same top edge.
                        int pieceY = iDy + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // iTop moves to X here, unlike case 1, because the strip is now rect4.
                            int pieceX = iDy + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 2, null, null);
                                // Group 2 crop; the transform below turns true to match the
                                // standing rect4.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // The visual records rect4's size for the standing strip.
                            PqVisual pqVisualB = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualB.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualB);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group C of case 2: odd columns and even rows, lying as in case 1.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Lying strips stack down the square through iTop on Y.
                        int pieceY = iDz + iDx * i1 + iTop;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // X starts at iDy for odd columns, with no iTop.
                            int pieceX = iDy + iDx * i2;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 3, null, null);
                                // Group 3 crop, with a false transform flag for lying rect3.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, false)
                                };
                                iBrushByRef.Freeze();
                            }

                            // Sized from rect3 for the lying strip.
                            PqVisual pqVisualC = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                            using (DrawingContext dc = pqVisualC.RenderOpen())
                            {
                                rect3.X = pieceX;
                                rect3.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect3.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect3.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualC);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group D of case 2: even columns and odd rows, now lying, so mixed-parity
                    // squares all lie.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // iTop moves to Y because the strip is now rect3.
                        int pieceY = iDy + iDx * i1 + iTop;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // X starts at iDz for even columns, with no iTop.
                            int pieceX = iDz + iDx * i2;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 4, null, null);
                                // Group 4 crop; the transform below turns false to match the lying
                                // rect3.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, false)
                                };
                                iBrushByRef.Freeze();
                            }

                            // W and H from rect3 match the lying strip.
                            PqVisual pqVisualD = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };
                            using (DrawingContext dc = pqVisualD.RenderOpen())
                            {
                                rect3.X = pieceX;
                                rect3.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect3.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect3.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualD);
                            }
                            iBrushByRef = null;
                        }
                    }
                }
                // Case 2 adds the same number of visuals as case 1; only shapes and stacking axes
                // differ.
                break;
            // Any directionEl other than 1 or 2 comes here, including 0 and negative values. All
            // four groups draw standing rect4 strips with iTop on X, so every middle square is
            // striped the same way.
            default:
                // Same interiorEl passes; every group stacks sideways.
                for (iRow = 0; iRow < interiorEl; iRow++)
                {
                    int iTop = iBlockH * iRow;

                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Group A: even rows from iDz.
                        int pieceY = iDz + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Even columns from iDz, with iTop added to X.
                            int pieceX = iDz + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 1, null, null);
                                // Crop group 1, with a true flag, as in every group of this case.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // rect4 size, as in every group of this case.
                            PqVisual pqVisualA = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualA.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualA);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group B: odd rows and odd columns.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Y has no iTop in this case, since all strips stand.
                        int pieceY = iDy + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Odd columns from iDy, with iTop on X.
                            int pieceX = iDy + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 2, null, null);
                                // Crop group 2, transform flag true.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // Standing strip sized from rect4.
                            PqVisual pqVisualB = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualB.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualB);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group C: odd columns and even rows. Unlike cases 1 and 2, iTop goes on X,
                    // because the strip stands.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Even rows from iDz, with no iTop.
                        int pieceY = iDz + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Odd columns from iDy, plus iTop.
                            int pieceX = iDy + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 3, null, null);
                                // Crop group 3, with a true transform flag for the standing strip.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // W and H come from rect4 in all four groups of this case.
                            PqVisual pqVisualC = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualC.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualC);
                            }
                            iBrushByRef = null;
                        }
                    }

                    // Group D: even columns and odd rows, standing like the rest.
                    for (int i1 = 0; i1 < iGapRows; i1++)
                    {
                        // Odd rows from iDy, with no iTop.
                        int pieceY = iDy + iDx * i1;

                        for (int i2 = 0; i2 < iGapCols; i2++)
                        {
                            // Even columns from iDz, plus iTop, so the strips fill the square from
                            // left to right.
                            int pieceX = iDz + iDx * i2 + iTop;
                            int iOffsetX = seededRndChaos.Next(chaosOffsetX);
                            int iOffsetY = seededRndChaos.Next(chaosOffsetY);

                            // copiar bitmap izquierda
                            if (!isPreview)
                            {
                                // puntos pseudo-aleatorios de inicio del croped bitmap
                                int iMax3 = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
                                int iMax4 = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);
                                int xa = seededRndPattern.Next(10, (iMax3 - (iBlockW + 10)));
                                int ya = seededRndPattern.Next(10, (iMax4 - (iBlockH + 10)));
                                // elección de cuatro posibles formatos del bitmap de trabajo
                                int mapPick = seededRndPattern.Next(1, 5);
                                // crea el bitmap de trabajo
                                CroppedBitmap cropedBitmap = _cropBitmap.CropP2002(map1, map2, 
                                    rect3, xa, ya, mapPick, selectedSourceUseIdx, 1, 4, null, null);
                                // Crop group 4, transform flag true.
                                cropedBitmap.Freeze();
                                iBrushByRef = new ImageBrush
                                {
                                    ImageSource = cropedBitmap,
                                    TileMode = TileMode.None,
                                    RelativeTransform = UtilsTransforms.TransformRandom(
                                                flipHor,
                                                flipVer,
                                                rot180,
                                                rot90Cw,
                                                rot90Ccw,
                                                seededRndTransform,
                                                seededRndTransform2, true)
                                };
                                iBrushByRef.Freeze();
                            }

                            // The last group still sizes its visual from rect4.
                            PqVisual pqVisualD = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };
                            using (DrawingContext dc = pqVisualD.RenderOpen())
                            {
                                rect4.X = pieceX;
                                rect4.Y = pieceY;
                                // desplazamiento caótico
                                if (chaosOffsetX > 1)
                                {
                                    rect4.X += iOffsetX;
                                }
                                if (chaosOffsetY > 1)
                                {
                                    rect4.Y += iOffsetY;
                                }
                                GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, drawFill, iBrushByRef), drawPen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                                drawCanvas.AddVisual(pqVisualD);
                            }
                            iBrushByRef = null;
                        }
                    }
                }
                // The default case adds 4 · interiorEl · iGapRows · iGapCols visuals, the same
                // count as cases 1 and 2.
                break;
        }
    }
}
