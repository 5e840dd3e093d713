using LibBitmapUtilities.CroppedBitmapSourceUse.Tiles;
using LibGeometry;
using LibGeometry.Rectangles;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.TilesQuadrilateral.Size1
{
  /// <summary>
  /// REGOLAMENTO IMMAGINI
  /// Pattern a MURO con moduli grandi (rectW x rectH) e moduli piccoli ruotati (rectH x rectW).
  /// Passo verticale delle righe: blockW + blockH; passo orizzontale delle colonne: 2 * blockW.
  /// Oltre alle righe interne vengono aggiunte le tessere sul tetto e sul fondo del muro.
  /// Ogni tessera ha il suo crop INDIPENDENTE (offset casuale dentro la mappa).
  /// </summary>
  internal static class GenT1002
  {
    // Implementazione concreta del crop.
    private static ICropBitmapT1000 _cropBitmap;

    /// <summary>
    /// Generate the tiling pattern T1002 tiles.
    /// </summary>
    public static void GenerateT1002(
        Visual thisVis,
        CornerRadius cornerRadius,
        VisualsCanvas drawCanvas,
        bool isPreview,
        // sliders del pannello Generator
        double blockW1, double blockH1,
        double gapX1, double gapY1,
        double rowShift1,
        // sliders del pannello Tiles
        int colVal, int rowVal,
        // sliders del pannello Randomization
        int chaosOffsetX, int chaosOffsetY,
        bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer,
        bool rot180, bool rot90Cw, bool rot90Ccw,
        // sliders del Radius in Options
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight,
        CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        // indice della source (dal dropdown selezionata)
        int selectedSourceUseIdx,
        // seed separati per White Board
        int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        // pennello colore del fill stroke in Options
        SolidColorBrush fillCol,
        SolidColorBrush strokeCol,
        int strokeValue,
        // BitmapImage map (Ovest e Est) assegnate nelle shared settings tramite i Toggle
        BitmapImage map1,
        BitmapImage map2)
    {
      // Existing visuals are cleared first so each call redraws the whole wall from scratch
      // instead of stacking on the previous pattern.
      if (drawCanvas.ContainVisuals())
      {
        drawCanvas.RemoveAllVisuals();
      }

      // I slider del Generator panel sono double. Memorizzali come int per
      // non ripetere conversioni in tutto il codice.
      int blockW = (int)blockW1;
      // The casts truncate toward zero, so a slider value of 40.9 becomes 40 before any layout
      // arithmetic.
      int blockH = (int)blockH1;
      // The same gapX is subtracted from both width and height below, so gapY1 never affects this
      // pattern.
      int gapX = (int)gapX1;

      // Inizializza il seed random per UtilsRandom
      Random patternRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);   //seme per la decisione del crop/pattern degli img
      // transformRand and transRand2 share transformSeed, so with a fixed seed both start from the
      // same sequence.
      Random transformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);   //seme diff per la decisione delle trasformazioni degli img
      Random transRand2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);   //seme diff per la decisione delle trasformazioni degli img
      // Chaos draws come from their own generator, so changing the chaos seed moves tiles without
      // changing which crops or transforms they get.
      Random chaosRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);      //seme diff per la decisione del chaos

      // Istanza del crop solo quando si genera (no preview)
      if (!isPreview)
      {
        // The cropper is created only outside preview, and every crop call below also sits behind
        // the same check, so preview never touches it.
        _cropBitmap = new CropBitmapT1000();
      }

      // Inizializza variabili
      ImageBrush imageBrush = null;
      // In preview this plain fill is used instead of an image brush; the choice happens inside
      // UtilsBrush.ImgBrush.
      Brush brush = UtilsBrush.FillBrush(fillCol);
      Pen stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

      // ImmVisual size: moduli normalizzati.
      double rectW = blockW - gapX;
      // Example: blockW 120, blockH 40, gapX 4 gives a 116 x 36 big tile and a 36 x 116 small
      // tile.
      double rectH = blockH - gapX;
      // One row step is a big tile's width plus its height; with blockW 120 and blockH 40 rows are
      // 160 apart.
      int diminiMod = blockW + blockH;
      // Columns repeat every two block widths, which leaves room for the big tile in the odd slot
      // of the next pass.
      int bigModLen = blockW * 2;
      // rowShift1 is a percentage of the row step; 25% of 160 gives a shift of 40 pixels, and the
      // int cast truncates.
      int offsetShiftMod = (int)(rowShift1 / 100.0 * diminiMod);

      // Regioni crop separate per ogni tipologia.
      Rect bigRegionV = new Rect(0, 0, rectW, rectH);   // area calcolata sui big moduli verticali
      // bigRegionV, bigRegionH and the small regions are reused and repositioned for every tile,
      // so each must get fresh X and Y before drawing.
      Rect bigRegionH = new Rect(0, 0, rectW, rectH);   // area calcolata sui big moduli orizzontali
      Rect smallRegionV = new Rect(0, 0, rectH, rectW);   // area calcolata sui moduli dimini verticali
      // smallRegionH is the only small region drawn outside the roof pass; smallRegionV is drawn
      // only in the final pass.
      Rect smallRegionH = new Rect(0, 0, rectH, rectW);   // area calcolata sui moduli dimini orizzontali

      // Tessellazione:
      // 1) grandi per ogni riga (y=blockW+row*diminiMod)
      // 2) grandi spostati di blockW per ogni riga (y=row*diminiMod-rowShift)
      // 3) grandi INCHIODATI sul tetto e sul fondo del muro
      // 4) dimini per ogni riga, 5) dimini dalla seconda riga, 6) dimini sul tetto e sul fondo

      for (int r = 0; r < rowVal; r++)
      {
        // Im rettangolo big verticali
        int diminiModAndR = blockW + (diminiMod * r);

        // ── GRANDI MOD VERTICALI (m per ogni nR-esima grande mod verticale) ──
        for (int c = 0; c < colVal; c++)
        {
          // Big tiles of this pass start blockW below the row origin and are never shifted by
          // offsetShiftMod.
          int ori2OverCorY = diminiModAndR;
          int ori2OverCorX = bigModLen * c;

          // Rinnovo casuale dell'offset di chaos PER riga/colonna
          int chaosXRow = chaosRand.Next(chaosOffsetX);
          // Random.Next(n) returns a value from 0 to n-1, and it throws if n is negative; a value
          // of 0 or 1 always yields 0.
          int chaosYRow = chaosRand.Next(chaosOffsetY);

          //Genera le img-crop solo quando non è preview
          if (!isPreview)
          {
            // Calcola larghezza/altezza in cui posizionare il nuovo rect
            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
            // Both values are read again for every tile, so the maps are queried once per tile.
            int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

            // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
            // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
            // in modo tale da generare rect con contenuti sempre diveresi
            int left = patternRand.Next(10, maxWidth - (blockW + 10));
            // Random.Next(min, max) throws when max is less than min, so each map must be at least
            // blockW + 20 pixels wide and blockH + 20 pixels high.
            int top = patternRand.Next(10, maxHeight - (blockH + 10));

            // Immagine ruandom da scegliere all attinerno della mappa
            int imgRndSourceOvest = patternRand.Next(1, 5);

            // Crop DEDICATO al TIPO GRANNE VERTICALE VERDE (Per scegliere la foto da tesera verde)
            CroppedBitmap cropped = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceOvest, selectedSourceUseIdx, false);

            // Process to optimize memory consumption
            cropped.Freeze();

            // ImageBrush con TileMode.None: non ripete l'immagine, copre esattamente
            // i bounds della tessera (cropped ha le stesse dim del rectangle).
            imageBrush = new ImageBrush
            {
              ImageSource = cropped,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, false)
            };
            // Freezing makes the brush read-only, which lets WPF reuse it without change
            // notifications.
            imageBrush.Freeze();
          }

          // ── Crea la geometria e la disegna nel DrawingContext ──
          PqVisual visualsMod = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = bigRegionV.Width,
            H = bigRegionV.Height,
          };
          // Each tile becomes its own visual with a new Guid, so tiles can be handled one at a
          // time on the canvas.
          using (DrawingContext dc = visualsMod.RenderOpen())
          {
            bigRegionV.X = ori2OverCorX;
            bigRegionV.Y = ori2OverCorY;

            // Jitter is applied only for offsets above 1; the random draws above still run, so the
            // chaos sequence stays the same whatever these sliders are set to.
            if (chaosOffsetX > 1)
            {
              bigRegionV.X += chaosXRow;
            }
            if (chaosOffsetY > 1)
            {
              bigRegionV.Y += chaosYRow;
            }

            // In preview imageBrush is still null, and the fill brush is chosen instead.
            GeoRectangle.RoundRect(dc, bigRegionV, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                       cornerRadius, lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
            // Aggiungi al canvas
            drawCanvas.AddVisual(visualsMod);
          }

          // Release per la prossima iterazione
          imageBrush = null;
        }
      }


      // This pass draws big tiles again with the same bigRegionV size, in the odd column slot and
      // lifted by the row shift.
      for (int r = 0; r < rowVal; r++)
      {
        // Im rettangolo big verticali SETTIMANE
        int diminiModAndR = (diminiMod * r);

        for (int c = 0; c < colVal; c++)
        {

          // ── DIMINI VERTICALI MOD (m per ogni nR-esima riga) ──
          // Stessa colonna del granne ma x shiftato a destra, ancora della metà.
          // Visualizzati dopo le grandi così sovrappongono il lato sinistro
          int ori2VerticalCorY = diminiModAndR;
          // x is blockW into each two-block column pitch, the slot left free by the first pass.
          int ori2VerticalCorX = blockW + bigModLen * c;

          // Rinnovo casuale dell'offset di chaos PER riga/colonna
          int chaosXRow = chaosRand.Next(chaosOffsetX);   //vvedovo x muro
          int chaosYRow = chaosRand.Next(chaosOffsetY);

          //Genera le img-crop solo quando non è preview
          if (!isPreview)
          {
            // Calcola larghezza/altezza in cui posizionare il nuovo rect
            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
            // Drawn after the first pass, so where tiles overlap these cover the earlier ones.
            int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

            // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
            // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
            // in modo tale da generare rect con contenuti sempre diveresi
            int left = patternRand.Next(10, maxWidth - (blockW + 10));
            int top = patternRand.Next(10, maxHeight - (blockH + 10));

            // Immagine ruandom da scegliere all attinerno della mappa
            int imgRndSourceEst = patternRand.Next(1, 5);

            // Crop DEDICATO! MODU TIPO GRANNE VERTICALE GIALLO
            CroppedBitmap croppedMinis = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceEst, selectedSourceUseIdx, false);

            // Process to optimize memory consumption
            croppedMinis.Freeze();

            imageBrush = new ImageBrush
            {
              ImageSource = croppedMinis,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, false)
            };
            imageBrush.Freeze();
          }

          // ── Crea la geometria e la disegna nel DrawingContext ──
          PqVisual visualsMod = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = bigRegionV.Width,
            H = bigRegionV.Height,
          };
          using (DrawingContext dc = visualsMod.RenderOpen())
          {
            bigRegionV.X = ori2VerticalCorX;
            // Only this pass and the later ones subtract offsetShiftMod, which produces the
            // staggered courses.
            bigRegionV.Y = ori2VerticalCorY - offsetShiftMod;

            if (chaosOffsetX > 1)
            {
              bigRegionV.X += chaosXRow;
            }
            if (chaosOffsetY > 1)
            {
              bigRegionV.Y += chaosYRow;
            }

            GeoRectangle.RoundRect(dc, bigRegionV, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                       cornerRadius, lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
            // Aggiungi al canvas
            drawCanvas.AddVisual(visualsMod);
          }

          // Release per la prossima iterazione
          imageBrush = null;
        }
      }

      // One iteration per column adds a roof tile at y 0 and a bottom tile below the last row.
      for (int c = 0; c < colVal; c++)
      {
        // ── INCHIODAMENTO SUL TETTO DEI GRANDI ORIZZONTALI (mL per ogni colonna) ──
        // Crop CASUALE SOLO ORIZZONTALI per i moduli granne inchiodati sul tetto
        int ori2CornerOverX = blockW + bigModLen * c;
        // The roof tile starts from y 0 and is then raised by the row shift.
        int ori2OverCorYOnClone = 0;

        // Rinnovo casuale dell'offset di chaos PER riga/colonna
        int chaosXRow = chaosRand.Next(chaosOffsetX);   //vvedovo x muro
        int chaosYRow = chaosRand.Next(chaosOffsetY);

        //Genera le img-crop solo quando non è preview
        if (!isPreview)
        {
          // Calcola larghezza/altezza in cui posizionare il nuovo rect
          int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
          int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

          // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
          // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
          // in modo tale da generare rect con contenuti sempre diveresi
          int left = patternRand.Next(10, maxWidth - (blockW + 10));
          int top = patternRand.Next(10, maxHeight - (blockH + 10));

          // Immagine ruandom da scegliere all attinerno della mappa
          int imgRndSourceOvest = patternRand.Next(1, 5);

          // Crop DEDICATO al TIPO GRANNE ORIZONTALE VERDE
          CroppedBitmap cropped = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceOvest, selectedSourceUseIdx, false);

          // Process to optimize memory consumption
          cropped.Freeze();

          // ImageBrush con TileMode.None: non ripete l'immagine, copre esattamente
          // i bounds della tessera (cropped ha le stesse dim del rectangle).
          imageBrush = new ImageBrush
          {
            ImageSource = cropped,
            TileMode = TileMode.None,
            RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, false)
          };
          // The roof and bottom tiles share this single brush, so both get the same crop and
          // transform.
          imageBrush.Freeze();
        }

        // ── Crea la geometria e la disegna nel DrawingContext ──
        PqVisual visualsMod = new PqVisual
        {
          Id = Guid.NewGuid(),
          W = bigRegionV.Width,
          H = bigRegionV.Height,
        };
        using (DrawingContext dc = visualsMod.RenderOpen())
        {
          bigRegionV.X = ori2CornerOverX;
          // bigRegionV and bigRegionH both keep the big tile size, so these caps are as large as
          // the wall tiles.
          bigRegionV.Y = ori2OverCorYOnClone - offsetShiftMod;

          bigRegionH.X = ori2CornerOverX;
          // The bottom cap sits one full row step past the last row; with rowVal 5 and a step of
          // 160 that is y 800, minus the shift.
          bigRegionH.Y = diminiMod * rowVal - offsetShiftMod;

          if (chaosOffsetX > 1)
          {
            bigRegionV.X += chaosXRow;
            // Both caps get the same jitter, so they move together.
            bigRegionH.X += chaosXRow;
          }
          if (chaosOffsetY > 1)
          {
            bigRegionV.Y += chaosYRow;
            bigRegionH.Y += chaosYRow;
          }

          GeoRectangle.RoundRect(dc, bigRegionV, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                     cornerRadius, lockCorners, joinCorners,
                                     cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
          // Both rectangles are drawn into one visual, so the roof and bottom tiles of a column
          // are added and removed as a pair.
          GeoRectangle.RoundRect(dc, bigRegionH, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                     cornerRadius, lockCorners, joinCorners,
                                     cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
          // Aggiungi al canvas
          drawCanvas.AddVisual(visualsMod);
        }

        // Release per la prossima iterazione
        imageBrush = null;
      }


      // Two passes place two small tiles side by side, the second one blockH further right, to
      // fill a 2 * blockH strip.
      for (int dimR = 0; dimR < 2; dimR++)
      {
        // Im rettangolo piciol orizones C O N T I N U I
        // Tessera small orizzonti lungo x per i 2 righe
        int nudgeByOffset = blockH * dimR;

        for (int r = 0; r < rowVal; r++)
        {
          // Im rettangolo piciol orizones C O N T I N U I
          // Tessera small orizzonti lungo x per i righe*colonne
          int or2SmallCornmerY = (diminiMod * r);

          for (int c = 0; c < colVal; c++)
          {
            // Im rettangolo piciol orizones C O N T I N U I
            // Tessera small orizzonti lungo x per i righe*colonne
            int or2SmallCornmerX = (bigModLen * c) + nudgeByOffset;

            // Rinnovo casuale dell'offset di chaos PER riga/colonna
            int chaosXRow = chaosRand.Next(chaosOffsetX);   //vvedovo x muro
            int chaosYRow = chaosRand.Next(chaosOffsetY);

            //Genera le img-crop solo quando non è preview
            if (!isPreview)
            {
              // Calcola larghezza/altezza in cui posizionare il nuovo rect
              int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
              int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

              // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
              // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
              // in modo tale da generare rect con contenuti sempre diveresi
              int left = patternRand.Next(10, maxWidth - (blockW + 10));
              int top = patternRand.Next(10, maxHeight - (blockH + 10));

              // Immagine ruandom da scegliere all attinerno della mappa
              int imgRndSourceOvest = patternRand.Next(1, 5);

              // Crop DEDICATO al TIPO DIMINI BIANCO, OVVERO ORIZONTALE lungo x!
              CroppedBitmap croppedMinis = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceOvest, selectedSourceUseIdx, true);

              // Process to optimize memory consumption
              croppedMinis.Freeze();

              imageBrush = new ImageBrush
              {
                ImageSource = croppedMinis,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, true)
              };
              imageBrush.Freeze();
            }

            // ── Crea la geometria e la disegna nel DrawingContext ──
            PqVisual visualsMod = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = smallRegionH.Width,
              H = smallRegionH.Height,
            };
            using (DrawingContext dc = visualsMod.RenderOpen())
            {
              smallRegionH.X = or2SmallCornmerX;
              // This pass uses no row shift, unlike the other small tile passes.
              smallRegionH.Y = or2SmallCornmerY;

              if (chaosOffsetX > 1)
              {
                smallRegionH.X += chaosXRow;
              }
              if (chaosOffsetY > 1)
              {
                smallRegionH.Y += chaosYRow;
              }

              GeoRectangle.RoundRect(dc, smallRegionH, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                         cornerRadius, lockCorners, joinCorners,
                                         cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
              // Aggiungi al canvas
              drawCanvas.AddVisual(visualsMod);
            }

            // Release per la prossima iterazione
            imageBrush = null;
          }
        }
      }


      for (int dimR = 0; dimR < 2; dimR++)
      {
        // Im rettangolo piciol orizones NON CONTINUI sopra muro
        // Tessera small orizzonti lungo x per i righe*colonne
        int nudgByDimR = blockH * dimR;

        // Starting from row 1 leaves out the top course, which the roof pass fills instead.
        for (int r = 1; r < rowVal; r++)
        {
          // Im rettangolo piciol orizones NON CONTINUI sopra muro
          // Tessera small orizzonti lungo x per i righe*colonne
          int or2SmallCorY = (diminiMod * r);

          for (int c = 0; c < colVal; c++)
          {
            // Im rettangolo piciol orizones NON CONTINUI sopra muro
            // Tessera small orizzonti lungo x per i righe*colonne
            int or2SmallCorX = blockW + (bigModLen * c) + nudgByDimR;

            // Rinnovo casuale dell'offset di chaos PER riga/colonna
            int chaosXRow = chaosRand.Next(chaosOffsetX);   //vvedovo x muro
            int chaosYRow = chaosRand.Next(chaosOffsetY);

            //Genera le img-crop solo quando non è preview
            if (!isPreview)
            {
              // Calcola larghezza/altezza in cui posizionare il nuovo rect
              int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
              int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

              // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
              // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
              // in modo tale da generare rect con contenuti sempre diveresi
              int left = patternRand.Next(10, maxWidth - (blockW + 10));
              int top = patternRand.Next(10, maxHeight - (blockH + 10));

              // Immagine ruandom da scegliere all attinerno della mappa
              int imgRndSourceEst = patternRand.Next(1, 5);

              // Crop DEDICATO!!!!!!!!!!!!!!!!!!!
              CroppedBitmap croppedMinis = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceEst, selectedSourceUseIdx, true);

              // Process to optimize memory consumption
              croppedMinis.Freeze();

              imageBrush = new ImageBrush
              {
                ImageSource = croppedMinis,
                TileMode = TileMode.None,
                RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, true)
              };
              imageBrush.Freeze();
            }

            // ── Crea la geometria e la disegna nel DrawingContext ──
            PqVisual visualsMod = new PqVisual
            {
              Id = Guid.NewGuid(),
              W = smallRegionH.Width,
              H = smallRegionH.Height,
            };
            using (DrawingContext dc = visualsMod.RenderOpen())
            {
              smallRegionH.X = or2SmallCorX;
              // Adding blockH puts the tile one small height below the row origin, before the row
              // shift is subtracted.
              smallRegionH.Y = or2SmallCorY + blockH - offsetShiftMod; //questo per depslazare le righe [1 2 3 ecc non cominciare da 0]

              if (chaosOffsetX > 1)
              {
                smallRegionH.X += chaosXRow;
              }
              if (chaosOffsetY > 1)
              {
                smallRegionH.Y += chaosYRow;
              }

              GeoRectangle.RoundRect(dc, smallRegionH, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                         cornerRadius, lockCorners, joinCorners,
                                         cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
              // Aggiungi al canvas
              drawCanvas.AddVisual(visualsMod);
            }

            // Release per la prossima iterazione
            imageBrush = null;
          }
        }
      }



      for (int dimR = 0; dimR < 2; dimR++)
      {
        // Im rettangolo piciol orizones sul tetto
        // Tessera small orizzonti lungo x per i righe*colonne
        int nudgeByTetto = blockH * dimR;

        for (int c = 0; c < colVal; c++)
        {
          // Im rettangolo piciol orizones sul tetto
          // Tessera small orizzonti lungo x per i righe*colonne
          int or2SmallCorXOnRoof = blockW + bigModLen * c + nudgeByTetto;

          // Rinnovo casuale dell'offset di chaos PER riga/colonna
          int chaosXRow = chaosRand.Next(chaosOffsetX);   //vvedovo x muro
          int chaosYRow = chaosRand.Next(chaosOffsetY);

          //Genera le img-crop solo quando non è preview
          if (!isPreview)
          {
            // Calcola larghezza/altezza in cui posizionare il nuovo rect
            int maxWidth = UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2);
            int maxHeight = UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2);

            // Valori di left e top random calcolati sulla MaxWidth/Height calcolata al punto precedente
            // random della casualità applicata al x y serve a rendere un po random la posizione della tessera all'interno del rettangolo,
            // in modo tale da generare rect con contenuti sempre diveresi
            int left = patternRand.Next(10, maxWidth - (blockW + 10));
            int top = patternRand.Next(10, maxHeight - (blockH + 10));

            // Immagine ruandom da scegliere all attinerno della mappa
            int imgRndSourceEst = patternRand.Next(1, 5);

            // Crop DEDICATO!!!!!!!!!!!!!!!!!!!
            CroppedBitmap croppedMinis = _cropBitmap.CropT1001(map1, map2, bigRegionV, left, top, imgRndSourceEst, selectedSourceUseIdx, true);

            // Process to optimize memory consumption
            croppedMinis.Freeze();

            imageBrush = new ImageBrush
            {
              ImageSource = croppedMinis,
              TileMode = TileMode.None,
              RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRand, transRand2, true)
            };
            imageBrush.Freeze();
          }

          // ── Crea la geometria e la disegna nel DrawingContext ──
          PqVisual visualsMod = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = smallRegionH.Width,
            H = smallRegionH.Height,
          };
          using (DrawingContext dc = visualsMod.RenderOpen())
          {
            smallRegionH.X = or2SmallCorXOnRoof;
            // The roof course sits at blockH, lifted by the row shift, matching row 0 of the
            // previous pass.
            smallRegionH.Y = -offsetShiftMod + blockH;

            smallRegionV.X = or2SmallCorXOnRoof;
            // The bottom course is one full row step past the last row; with rowVal 5, step 160
            // and blockH 40 that is y 840 before the shift.
            smallRegionV.Y = blockH + diminiMod * rowVal - offsetShiftMod;


            if (chaosOffsetX > 1)
            {
              smallRegionH.X += chaosXRow;
              smallRegionV.X += chaosXRow;
            }
            if (chaosOffsetY > 1)
            {
              smallRegionH.Y += chaosYRow;
              smallRegionV.Y += chaosYRow;
            }

            GeoRectangle.RoundRect(dc, smallRegionH, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                       cornerRadius, lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
            // Both small caps share one brush and one visual, like the big caps.
            GeoRectangle.RoundRect(dc, smallRegionV, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                       cornerRadius, lockCorners, joinCorners,
                                       cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
            // Aggiungi al canvas
            drawCanvas.AddVisual(visualsMod);
          }

          // Release per la prossima iterazione
          imageBrush = null;
        }
      }
      
    }
  }
}
