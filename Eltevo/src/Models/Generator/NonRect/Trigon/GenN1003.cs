/*
 * Fills a VisualsCanvas with rows of isosceles triangles and builds the whole set twice: a first
 * layer tagged VisualPosId 0 and drawn with final argument 0, then a second layer tagged 1, drawn
 * with 1 and moved left by one triangle width plus the gap. Each layer has two loops: one visual
 * per row holding a left and a right edge triangle, then one visual per inner column. Positions
 * come from block size, column and row counts, an odd-row shift and optional chaos jitter. Outside
 * preview each visual gets its own frozen ImageBrush cut from map1 or map2 through the static crop
 * helper, and UtilsBrush.ImgBrush picks between that brush and the fill brush by isPreview. Four
 * seeded Random instances drive crops, transforms and jitter, so the order of draws across the
 * four loops fixes the result for a given seed.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using LibGeometry;
using System;
using LibGeometry.Trigon;

namespace Eltevo.Models.Generator.NonRect.Trigon
{
	public static class GenN1003
	{
		/// <summary>
		/// Created anew on each non-preview call and not touched in preview, where it is never
		/// read; being static, it is shared by every call.
		/// </summary>
		private static LibBitmapUtilities.CroppedBitmapSourceUse.NonRect.ITransBitmapN1000 _cropBitmap;
		/// <summary>
		/// Clears the canvas first, so each call replaces the previous pattern; rowVal or colVal of
		/// zero draws nothing, and a negative chaosOffsetX or chaosOffsetY makes Random.Next throw.
		/// </summary>
		public static void GenerateN1003(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, 
									bool isPreview, double blockW1, double blockH1, double gapX1, double rowShift1, 
									int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
									bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw,
									bool rot90Ccw, CornType cornerTypeTopLeft, int selectedSourceUseIdx,
									int patternSeed, int transformSeed, int chaosSeed,
									bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
									SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, 
									BitmapImage map1, BitmapImage map2,  
									int boardW, int boardH)
		{
		//-----------------------------------------	
		if (drawCanvas.ContainVisuals()) {drawCanvas.RemoveAllVisuals();}
			
		//-----------------------------------------	
		int blockW = (int)blockW1;
		int blockH = (int)blockH1;
		int gapX = (int)gapX1;
		// patternRandom advances only outside preview, while chaosRandom advances twice per visual
		// in every mode.
		System.Random patternRandom = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
		System.Random transRandom = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
		// A second transform source built from the same seed inputs as transRandom; both are
		// handed to TransBitmapN1001 together.
		System.Random transRandom2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
		System.Random chaosRandom = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

		//-----------------------------------------	
		if (!isPreview) {_cropBitmap = new LibBitmapUtilities.CroppedBitmapSourceUse.NonRect.TransBitmapN1000();}
		
		//-----------------------------------------
		ImageBrush iBrush = null;
		Brush brush = UtilsBrush.FillBrush(fillCol);
		// This one brush and pen are reused by every triangle on the canvas.
		Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

		int sBW = boardW;
		// sH is boardH rounded to an even number through half of it: boardH 101 gives 50.5, which
		// Math.Round takes to 50 by rounding to even, so sBH is 50 and sH is 100; boardH 103 gives
		// 52 and 104.
		int sBH = (int)Math.Round(boardH / 2.0);
        int sH = sBH * 2;
    	int pH = TriHelper.CalcTriIsoH(sBW, sH);

		// ══ TRIANGLE ROWS ═════════════════════════════
		Rect rectL = new Rect(0, 0, sH, pH);
		// rectL stays at the origin and only sets the crop size passed to TransBitmapN1001; the
		// other rectangles are moved for each visual but keep the sH by pH size.
		Rect rectL2 = new Rect(0, 0, sH, pH);
		Rect rectR = new Rect(0, 0, sH, pH);
		Rect rectR2 = new Rect(0, 0, sH, pH);
		Rect rectTemp = new Rect(0, 0, sH, pH);

		// Step for the second layer: one triangle width plus the gap, so sH 100 and gapX 10 give
		// 110.
		int triGapX = sH + gapX;
		// rowShift1 is a percentage of half the width plus the gap: 50 with sBH 50 and gapX 10
		// gives 0.5 * 60 = 30 pixels, truncated to int.
		int oddRowShift = (int)((rowShift1 / 100) * (sBH + gapX));	
		// Half the triangle width; since sH is 2 * sBH this equals sBH, which the even-row right
		// edge uses instead.
		int centerX = sH / 2;	

		//=============================================
		// MAP 1	1001 RNG
		//=============================================
		for (int rV = 0; rV < rowVal; rV++)
		{
			// gen left and right edges
			int offY = blockH * rV;

			// Both offsets are drawn for every row even when chaos is off, which keeps the chaos
			// sequence the same; Next(n) returns 0 to n - 1, and 0 when n is 0.
			int offX = chaosRandom.Next(chaosOffsetX);
			int offY1 = chaosRandom.Next(chaosOffsetY);
		
			PqVisual visual;

			//*****
			if (!isPreview) 
			{
				//*****
				int cropX = patternRandom.Next(10,
							UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sH + 10));
				//-----
				int cropY = patternRandom.Next(10, 
										UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (pH + 10));
				//-----
				int mapPick = patternRandom.Next(1, 5);

				// The crop origin above needs MaxMapPixelWidth to be at least sH + 20 and
				// MaxMapPixelHeight at least pH + 20, or Random.Next throws as its upper bound
				// drops below 10; mapPick is 1 to 4.
				TransformedBitmap bitmapSource = _cropBitmap.TransBitmapN1001
						(map1, map2, rectL, cropX, cropY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, 
						false, false, transRandom, transRandom2, rV, 0);
				// Freezing the bitmap and then the brush makes them unmodifiable, so WPF can
				// render them without change tracking.
				bitmapSource.Freeze();
				// UniformToFill scales the crop to cover the triangle, keeping its aspect ratio
				// and clipping what overflows.
				iBrush = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, Stretch = Stretch.UniformToFill };
				iBrush.Freeze();
			//*****
			}
			//*****

			//*****
			visual = new PqVisual{ 
				Id = System.Guid.NewGuid(),
				W = rectL2.Width,
				H = rectL2.Height,	
				VisualPosId = 0,
			};
			//*****

			using (DrawingContext ctx = visual.RenderOpen()) 
			{	
				// Even rows start at the board edge. Odd rows add oddRowShift, which makes the
				// alternating offset.
				if (rV % 2 == 0)
				{		
					// The left triangle sits half off the board: with sH 100 its X is -50.
					rectL2.X = -centerX;	
					rectL2.Y = offY;	

					// The right edge starts half a width before the full row width: blockW 120 and
					// colVal 5 give 600 - 50 = 550.
					rectR.X = (blockW * colVal) - sBH;	
					rectR.Y = offY;	
				}
				else
				{		
					rectL2.X = -centerX + oddRowShift;	
					rectL2.Y = offY;	

					rectR.X = (blockW * colVal) - centerX + oddRowShift;	
					rectR.Y = offY;
				}
				//*****
				if (chaosOffsetX > 1) {rectL2.X += offX; rectR.X += offX;}
				// A chaos offset of 1 is skipped as Next(1) gives 0 anyway; because each branch
				// above sets X and Y fresh, jitter never carries over between rows.
				if (chaosOffsetY > 1) {rectL2.Y += offY1; rectR.Y += offY1;}	
				//*****	

				//*****
				visual.VisualRectX = rectL2.X;
				// Only the left triangle's position is stored on the visual, though the visual
				// also holds the right one.
				visual.VisualRectY = rectL2.Y;
				//*****

				GeoTrigon.TrigonIsosceles(ctx, rectL2, UtilsBrush.ImgBrush(
					isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 0);	

				// Both edge triangles share one visual and one image brush, so they show the same
				// crop.
				GeoTrigon.TrigonIsosceles(ctx, rectR, UtilsBrush.ImgBrush(
					isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 0);	
				//*****
				drawCanvas.AddVisual(visual);
			}
		// Cleared so a brush from this visual is never reused by the next one.
		iBrush = null;

		}
		//=============================================





		for (int rV = 0; rV < rowVal; rV++)
		{
			// gen mid
			int offY = blockH * rV;
			
			// Inner columns run from 1 to colVal - 1, so with both edges a row holds colVal + 1
			// triangles; colVal of 1 draws none here.
			for (int cV = 1; cV < colVal; cV++)
			{
				int offX = blockW * cV;

				int offXa = chaosRandom.Next(chaosOffsetX);
				int offYa = chaosRandom.Next(chaosOffsetY);
			
				PqVisual mVisual;

				//*****
				if (!isPreview) 
				{
					//*****
					int cropX = patternRandom.Next(10,
								UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sH + 10));
					//-----
					int cropY = patternRandom.Next(10, 
											UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (pH + 10));
					//-----
					int mapPick = patternRandom.Next(1, 5);

					TransformedBitmap bitmapSource = _cropBitmap.TransBitmapN1001
						(map1, map2, rectL, cropX, cropY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, 
						false, false, transRandom, transRandom2, rV, 0);
					bitmapSource.Freeze();
					iBrush = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, Stretch = Stretch.UniformToFill };
					iBrush.Freeze();
				//*****
				}
				//*****

				//*****
				mVisual = new PqVisual{ 
					Id = System.Guid.NewGuid(),
					W = rectL2.Width,
					H = rectL2.Height,	
					VisualPosId = 0,
				};
				//*****

				using (DrawingContext ctx = mVisual.RenderOpen()) 
				{	
					if (rV % 2 == 0)
					{		
						// Centered on the column boundary: cV 1 with blockW 120 and centerX 50
						// gives X 70.
						rectL2.X = offX - centerX;
						rectL2.Y = offY;	
					}
					else
					{		
						rectL2.X = offX - centerX + oddRowShift;	
						rectL2.Y = offY;	
					}
					//*****
					if (chaosOffsetX > 1) {rectL2.X += offXa;}
					if (chaosOffsetY > 1) {rectL2.Y += offYa;}
					//*****
					
					//*****
					mVisual.VisualRectX = rectL2.X;
					mVisual.VisualRectY = rectL2.Y;
					//*****

					GeoTrigon.TrigonIsosceles(ctx, rectL2, UtilsBrush.ImgBrush(
						isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 0);	
					//*****
					drawCanvas.AddVisual(mVisual);
				}
			iBrush = null;

			}
		}




		//=============================================
		// MAP 2	1001 
		//=============================================
		for (int rV = 0; rV < rowVal; rV++)
		{
			// gen left and right edges
			int offY = blockH * rV;

			int offX = chaosRandom.Next(chaosOffsetX);
			int offY1 = chaosRandom.Next(chaosOffsetY);
		
			PqVisual visual;

			//*****
			if (!isPreview) 
			{
				//*****
				int cropX = patternRandom.Next(10,
							UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sH + 10));
				//-----
				int cropY = patternRandom.Next(10, 
										UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (pH + 10));
				//-----
				int mapPick = patternRandom.Next(1, 5);

				// Same crop call as the first layer but with final argument 1, matching this
				// layer.
				TransformedBitmap bitmapSource = _cropBitmap.TransBitmapN1001
						(map1, map2, rectL, cropX, cropY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, 
						false, false, transRandom, transRandom2, rV, 1);
				bitmapSource.Freeze();
				iBrush = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, Stretch = Stretch.UniformToFill };
				iBrush.Freeze();
			//*****
			}
			//*****

			//*****
			visual = new PqVisual{ 
				Id = System.Guid.NewGuid(),
				W = rectR2.Width,
				H = rectR2.Height,	
				VisualPosId = 1,
			};
			//*****

			using (DrawingContext ctx = visual.RenderOpen()) 
			{	
				if (rV % 2 == 0)
				{		
					// This layer is offset by a full triGapX instead of half a width: sH 100 and
					// gapX 10 put the left triangle at -110 and the right at 600 - 110 = 490.
					rectR2.X = -(triGapX);	
					rectR2.Y = offY;	

					rectTemp.X = (blockW * colVal) - triGapX;	
					rectTemp.Y = offY;	
				}
				else
				{		
					rectR2.X = -(triGapX) + oddRowShift;	
					rectR2.Y = offY;	

					rectTemp.X = (blockW * colVal) - triGapX + oddRowShift;	
					rectTemp.Y = offY;
				}
				//*****
				if (chaosOffsetX > 1) {rectR2.X += offX; rectTemp.X += offX;}
				if (chaosOffsetY > 1) {rectR2.Y += offY1; rectTemp.Y += offY1;}	
				//*****	

				//*****
				visual.VisualRectX = rectR2.X;
				visual.VisualRectY = rectR2.Y;
				//*****

				GeoTrigon.TrigonIsosceles(ctx, rectR2, UtilsBrush.ImgBrush(
					isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 1);	

				// Drawn with final argument 1, like every triangle of this layer, in the same
				// visual as rectR2.
				GeoTrigon.TrigonIsosceles(ctx, rectTemp, UtilsBrush.ImgBrush(
					isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 1);	
				//*****
				drawCanvas.AddVisual(visual);
			}
		iBrush = null;

		}
		//=============================================





		for (int rV = 0; rV < rowVal; rV++)
		{
			// gen mid
			int offY = blockH * rV;
			
			for (int cV = 1; cV < colVal; cV++)
			{
				int offX = blockW * cV;

				int offXa = chaosRandom.Next(chaosOffsetX);
				int offYa = chaosRandom.Next(chaosOffsetY);
			
				PqVisual mVisual;

				//*****
				if (!isPreview) 
				{
					//*****
					int cropX = patternRandom.Next(10,
								UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (sH + 10));
					//-----
					int cropY = patternRandom.Next(10, 
											UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (pH + 10));
					//-----
					int mapPick = patternRandom.Next(1, 5);

					TransformedBitmap bitmapSource = _cropBitmap.TransBitmapN1001
						(map1, map2, rectL, cropX, cropY, mapPick, selectedSourceUseIdx, flipHor, flipVer, rot180, 
						false, false, transRandom, transRandom2, rV, 1);
					bitmapSource.Freeze();
					iBrush = new ImageBrush { ImageSource = bitmapSource, TileMode = TileMode.None, Stretch = Stretch.UniformToFill };
					iBrush.Freeze();
				//*****
				}
				//*****

				//*****
				mVisual = new PqVisual{ 
					Id = System.Guid.NewGuid(),
					W = rectR2.Width,
					H = rectR2.Height,	
					VisualPosId = 1,
				};
				//*****

				using (DrawingContext ctx = mVisual.RenderOpen()) 
				{	
					if (rV % 2 == 0)
					{		
						// cV 1 with blockW 120 and triGapX 110 gives X 10, so this layer's inner
						// triangles sit a full width left of the first layer's.
						rectR2.X = offX - triGapX;
						rectR2.Y = offY;	
					}
					else
					{		
						rectR2.X = offX - triGapX + oddRowShift;	
						rectR2.Y = offY;	
					}
					//*****
					if (chaosOffsetX > 1) {rectR2.X += offXa;}
					if (chaosOffsetY > 1) {rectR2.Y += offYa;}
					//*****
					
					//*****
					mVisual.VisualRectX = rectR2.X;
					mVisual.VisualRectY = rectR2.Y;
					//*****

					GeoTrigon.TrigonIsosceles(ctx, rectR2, UtilsBrush.ImgBrush(
						isPreview, brush, iBrush), pen, isPreview, cornerRadius, joinCorners, cornerTypeTopLeft, sBW, sH, 1);	
					//*****
					drawCanvas.AddVisual(mVisual);
				}
			// Cleared for the same reason as in the other loops, so the next visual builds its own
			// brush.
			iBrush = null;

			}
		}

		//=============================================
		}
	}
}
