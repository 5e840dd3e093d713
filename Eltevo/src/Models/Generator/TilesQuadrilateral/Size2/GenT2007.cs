/*
 * Clears the canvas and lays out an interlocking pattern of square and wide rounded tiles, each in
 * its own visual, in two groups of two passes. In every two-column cell, one column has a square
 * above a wide tile and the other has a wide tile above a square. The cells repeat across colVal
 * columns and down rowVal rows. Full renders fill each tile with a frozen, randomly transformed
 * crop of map1 or map2 chosen by the pattern stream; preview skips the crop, and every tile draws
 * chaos jitter either way.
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
	public static class GenT2007
	{
		/// <summary>
		/// Replaced with a new instance at the start of each full render and only dereferenced
		/// inside the full-render branches.
		/// </summary>
		static ICropBitmapT2000 _cropBitmap;

		public static void GenerateT2007(
			Visual thisVis,
			CornerRadius cornerRadius,
			VisualsCanvas drawCanvas,
			bool isPreview,
			double blockW1,
			double blockH1,
			double gapX1,
			double gapY1,
			double rowShift1,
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
			if (drawCanvas.ContainVisuals())
			{
				drawCanvas.RemoveAllVisuals();
			}

			int blockW = (int)blockW1;
			int blockH = (int)blockH1;
			int gapX = (int)gapX1;

			Random patternRnd = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);

			Random transformLottery1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
			Random transformLottery2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);

			Random chaosRnd = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

			if (!isPreview)
			{
				_cropBitmap = new CropBitmapT2000();
			}

			ImageBrush imgBrush = null;

			Brush brsh = UtilsBrush.FillBrush(fillCol);
			Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

			double rw = blockW - gapX;
			double rh = blockW - gapX;
			// Only this value of rh, blockH minus the gap, reaches the rectangles.
			rh = blockH - gapX;

			// rect is a square of side rw and rect2 is rw wide by rh tall; blockW 100, blockH 60
			// and gap 10 give 90×90 and 90×50.
			Rect rect = new Rect(0, 0, rw, rw);
			Rect rect2 = new Rect(0, 0, rw, rh);

			// Columns step by two block widths and rows by one width plus one height: 200 and 160
			// in the example.
			int shiftOffsetValue1 = blockW * 2;
			int shiftOffsetValue2 = blockW + blockH;

			// ------------------------------------ Staggered T2007 ----------------
			// Row 1
			for (int k = 0; k < 2; k++)
			{
				// k = 0 puts squares in the left column at the top of the row band; k = 1 moves
				// them one blockW right and blockH down, giving (0,0) and (100,60) in the example.
				int offsetValue = blockW * k;
				int offsetValue2 = blockH * k;

				for (int i = 0; i < rowVal; i++)
				{
					int posY = shiftOffsetValue2 * i + offsetValue2; // Moves down with vertical shift

					for (int j = 0; j < colVal; j++)
					{
						int posX = shiftOffsetValue1 * j + offsetValue; // Moves right for natural flow

						int chaosX = chaosRnd.Next(chaosOffsetX);
						int chaosY = chaosRnd.Next(chaosOffsetY);

						if (!isPreview)
						{
							// Random.Next throws if the larger map width or height returned is
							// under blockW + 20, since the lower bound 10 would pass the upper
							// one.
							int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
							// The vertical margin uses blockW because the square's height comes
							// from blockW.
							int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10));
							int mapPick = patternRnd.Next(1, 5);

							// ICropBitmapT2000
							CroppedBitmap cropBmp = _cropBitmap.CropT2007(map1, map2, rect, xN1, yN2, mapPick, selectedSourceUseIdx,
								j, true);

							cropBmp.Freeze();

							imgBrush = new ImageBrush
							{
								ImageSource = cropBmp, // ImageBrush
								TileMode = TileMode.None,
								RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformLottery1, transformLottery2)
							};

							imgBrush.Freeze();
						}

						PqVisual visual = new PqVisual
						{
							Id = Guid.NewGuid(),
							W = rect.Width,
							H = rect.Height
						};

						using (DrawingContext dc = visual.RenderOpen())
						{
							rect.X = posX;
							rect.Y = posY;

							// Jitter of 0 or 1 is ignored, but the draws above still happen, so
							// the chaos sequence follows tile order alone.
							if (chaosOffsetX > 1)
								rect.X += chaosX;

							if (chaosOffsetY > 1)
								rect.Y += chaosY;

							GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

							drawCanvas.AddVisual(visual);
						}

						imgBrush = null;
					}
				}
			}

			// Row 2
			for (int k = 0; k < 2; k++)
			{
				// Wide tiles fill the other slot: k = 0 one blockW down in the left column, k = 1
				// at the top of the right column, giving (0,100) and (100,0), so each column's two
				// tiles stack without overlap.
				int offsetValue = blockW * k;

				for (int i = 0; i < rowVal; i++)
				{
					int posY = shiftOffsetValue2 * i + blockW - offsetValue; // Moves down with vertical shift

					for (int j = 0; j < colVal; j++)
					{
						int posX = shiftOffsetValue1 * j + offsetValue; // Moves right for natural flow

						int chaosX = chaosRnd.Next(chaosOffsetX);
						int chaosY = chaosRnd.Next(chaosOffsetY);

						if (!isPreview)
						{
							int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
							// Here the vertical margin follows blockH, from which rect2's height
							// derives.
							int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
							int mapPick = patternRnd.Next(1, 5);

							// ICropBitmapT2000
							CroppedBitmap cropBmp = _cropBitmap.CropT2007(map1, map2, rect2, xN1, yN2, mapPick, selectedSourceUseIdx,
								j, false);

							cropBmp.Freeze();

							imgBrush = new ImageBrush
							{
								ImageSource = cropBmp, // ImageBrush
								TileMode = TileMode.None,
								RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformLottery1, transformLottery2)
							};

							imgBrush.Freeze();
						}

						PqVisual visual = new PqVisual
						{
							Id = Guid.NewGuid(),
							W = rect2.Width,
							H = rect2.Height
						};

						using (DrawingContext dc = visual.RenderOpen())
						{
							rect2.X = posX;
							rect2.Y = posY;

							if (chaosOffsetX > 1)
								rect2.X += chaosX;

							if (chaosOffsetY > 1)
								rect2.Y += chaosY;

							GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

							drawCanvas.AddVisual(visual);
						}

						imgBrush = null;
					}
				}
			}
		}
	}
}
