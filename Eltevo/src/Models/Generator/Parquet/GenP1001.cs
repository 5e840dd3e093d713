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
  /// <summary>
  /// Generatore tessere PARQUET a mattoncino (brick course offset)
  /// =======================
  /// REGOLAMENTO IMMAGINI:
  /// Lo schema è un MURO di tessere con offset a mattoncino:
  ///   - Righe pari: tessere da x=0, tessera extra su x=colVal*blockW
  ///   - Righe dispari: tessere spostate a sinistra di offsetShiftMod, tessera extra su x=-offsetShiftMod
  ///   - Riga r: y=r*blockH
  /// Totale rettangoli: rowVal*(colVal+1)
  /// Ogni tessera ha un crop dalla mappa (dimensioni identiche, offset random);
  /// la prima tessera e la tessera extra di ogni riga condividono lo stesso crop.
  /// </summary>
  internal static class GenP1001
  {
    // Implementazione concreta del crop.
    private static ICropBitmapP1000 _cropBitmap;

    /// <summary>
    /// Generate the tiling pattern P1001 tiles.
    /// </summary>
    public static void GenerateP1001(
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
      int blockH = (int)blockH1;
      int gapX = (int)gapX1;
      // Unlike T1002, this pattern uses the vertical gap, so the tile height is blockH - gapY.
      int gapY = (int)gapY1;

      // Inizializza il seed random per UtilsRandom
      Random patternRand = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);   //seme casuale per la decisione del crop/pattern degli img
      Random transformRand = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);   //seme casuale per la decisione delle trasformazioni degli img
      Random transRand2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);   //seme casuale per la decisione delle trasformazioni degli img
      // Chaos draws come from their own generator, so changing the chaos seed moves tiles without
      // changing which crops or transforms they get.
      Random chaosRand = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);      //seme casuale per la decisione del chaos

      // Calcola lo valore che gestisce il doppio offeset della riga di mezzo
      int offsetShiftMod = (int)((rowShift1 / 100.0) * blockW);

      // Istanza del crop solo quando si genera (no preview)
      if (!isPreview)
      {
        // The cropper is created only outside preview, and every crop call below also sits behind
        // the same check, so preview never touches it.
        _cropBitmap = new CropBitmapP1000();
      }

      // Inizializza variabili
      ImageBrush imageBrush = null;
      Brush brush = UtilsBrush.FillBrush(fillCol);
      Pen stroke = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

      // ImmVisual size: moduli normalizzati.
      double rectW = blockW - gapX;
      double rectH = blockH - gapY;

      // Regioni crop separate per ogni tipologia (senza limitazioni)
      Rect rowRegion = new Rect(0, 0, rectW, rectH);   // area calcolata sui big moduli verticali
      // Both regions have the same size; they are kept apart because each row draws two rectangles
      // at different positions.
      Rect rowHalfRegion = new Rect(0, 0, rectW, rectH);   // area calcolata sui moduli dimini orizzontali

      // ── 1) Righe afferenti ai pieni [ogni valore di i rappresenta al contempo la riga pari e dispari nella generazione del muro] ──
      for (int i = 0; i < rowVal; i++)
      {
        //questo variabile rappresenta semplicemente un un blocco modulo di altezza ( blockH), e serverà x spaziare le righe
        int blockModH = blockH * i; 

        //Questo variabile rappresenta la larghezza totale della riga (colVal tessere)
        int blockTotW = blockW * colVal;
        
        //Due variabili per gestire la randomizzazione degli offset chaos per ogni riga
        int chaosXRow = chaosRand.Next(chaosOffsetX); 
        // One chaos draw per row is shared by both rectangles of that row.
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
          // Random.Next(min, max) throws when max is less than min, so each map must be at least
          // blockW + 20 pixels wide and blockH + 20 pixels high.
          int top = patternRand.Next(10, maxHeight - (blockH + 10));

          // Immagine ruandom da scegliere all attinerno della mappa
          int imgRndSourceOvest = patternRand.Next(1, 5);

          // EST: riga VERDE piena + riga di mezzo GIALLA piena
          CroppedBitmap croppedMinis = _cropBitmap.CropP1001(map1, map2, rowRegion, left, top, imgRndSourceOvest, selectedSourceUseIdx);

          // Process to optimize memory consumption
          croppedMinis.Freeze();

          // ImageBrush con TileMode.None: non ripete l'immagine, copre esattamente
          // i bounds della tessera (cropped ha le stesse dim del rectangle).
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
          W = rowRegion.Width,
          H = rowRegion.Height,
        };
        using (DrawingContext dc = visualsMod.RenderOpen())
        {
          // Even rows use column 0 plus one extra tile at the row's end; odd rows shift left by
          // the row shift and put the extra tile at x -offsetShiftMod.
          if (i % 2 == 0)
          {
            rowRegion.X = 0; //x iniziale
            rowRegion.Y = blockModH; //y variabile

            // Example: colVal 6 and blockW 120 put the extra tile at x 720, right after the last
            // regular column.
            rowHalfRegion.X = blockTotW; //x traslata per raggiungere la fine dello schermo (mi raccomando blockTotW)
            rowHalfRegion.Y = blockModH; //y variabile
          }
          else
          {
            // In odd rows the regular tile goes at the row end minus the shift, and the extra tile
            // fills the gap on the left.
            rowRegion.X = blockTotW - offsetShiftMod;
            rowRegion.Y = blockModH;

            rowHalfRegion.X = -offsetShiftMod;
            rowHalfRegion.Y = blockModH;
          }

          if (chaosOffsetX > 1)
          {
            rowRegion.X += chaosXRow;
            rowHalfRegion.X += chaosXRow;
          }
          if (chaosOffsetY > 1)
          {
            rowRegion.Y += chaosYRow;
            rowHalfRegion.Y += chaosYRow;
          }

          GeoRectangle.RoundRect(dc, rowRegion, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                     cornerRadius, lockCorners, joinCorners,
                                     cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

          // Both rectangles use the same brush and go into one visual, so they share a crop and a
          // transform.
          GeoRectangle.RoundRect(dc, rowHalfRegion, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
                                     cornerRadius, lockCorners, joinCorners,
                                     cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

          // Aggiungi al canvas
          drawCanvas.AddVisual(visualsMod);
        }

        // Release per la prossima iterazione
        imageBrush = null;
      }

      // ── 2) Righe afferenti agli estremi [ogni valore di i  rappresenta al contempo la riga pari e dispari nella generazione del muro] ──
      //Volutamente la colonna 0 [testa] viene saltata: è già disegnata al punto 1!
      for (int i = 0; i < rowVal; i++)
      {
        //questo variabile rappresenta semplicemente un un blocco modulo di altezza ( blockH), e serverà x spaziare le righe
        int blockModH = blockH * i; 

        // Starting at j 1 skips column 0, which the first loop already drew.
        for (int j = 1; j < colVal; j++)//[colonna 0] saltata
        {
          //questo variabile rappresenta semplicemente un un blocco modulo di larghezza (blockW), e serverà x spaziare le colonne
          int blockModW = blockW * j;


          //Due variabili per gestire la randomizzazione degli offset chaos per ogni riga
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

            // OVEST: riga ROSSA offset
            CroppedBitmap cropped = _cropBitmap.CropP1001(map1, map2, rowRegion, left, top, imgRndSourceOvest, selectedSourceUseIdx);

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
            imageBrush.Freeze();
          }

          // ── Crea la geometria e la disegna nel DrawingContext ──
          PqVisual visualsMod = new PqVisual
          {
            Id = Guid.NewGuid(),
            W = rowRegion.Width,
            H = rowRegion.Height,
          };
          using (DrawingContext dc = visualsMod.RenderOpen())
          {
            if (i % 2 == 0)
            {
              rowRegion.X = blockModW;
              rowRegion.Y = blockModH;
            }
            else
            {
              // Odd rows shift every column left by the same amount, so joints fall between those
              // of even rows.
              rowRegion.X = blockModW - offsetShiftMod;
              rowRegion.Y = blockModH;
            }

            if (chaosOffsetX > 1)
            {
              rowRegion.X += chaosXRow;
            }
            if (chaosOffsetY > 1)
            {
              rowRegion.Y += chaosYRow;
            }

            // Each tile draws into its own visual; only rowRegion is repositioned here, and
            // rowHalfRegion keeps its last value from the first loop.
            GeoRectangle.RoundRect(dc, rowRegion, UtilsBrush.ImgBrush(isPreview, brush, imageBrush), stroke, isPreview,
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
