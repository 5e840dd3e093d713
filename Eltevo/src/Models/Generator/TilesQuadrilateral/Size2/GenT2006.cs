/*
 * Clears the canvas and tiles it with rounded rectangles in five passes, each tile drawn into its
 * own new visual. The passes draw, in order: wide tiles on unshifted rows, wide tiles on rows
 * shifted left, the paired edge tiles of each shifted row, then square tiles beside the wide ones
 * on both kinds of row. In a full render every tile is filled with a frozen brush over a crop of
 * map1 or map2, chosen by the pattern stream and turned by the two transform streams; in preview
 * the crop step is skipped. Every tile also takes jitter from the chaos stream, so reordering
 * tiles or draws changes which crop, transform and offset each tile receives.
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
	/// Holds no state besides the shared crop helper; all layout values live in locals of the one
	/// method.
	/// </summary>
	public static class GenT2006
	{
		/// <summary>
		/// Shared by every call; it is replaced with a new instance at the start of each full
		/// render and left as is in preview, where no branch dereferences it.
		/// </summary>
		static ICropBitmapT2000 _cropBitmap;

		public static void GenerateT2006(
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
			// Earlier tiles are removed so each call leaves only this pattern on the canvas.
			if (drawCanvas.ContainVisuals())
			{
				drawCanvas.RemoveAllVisuals();
			}

			// Sizes are truncated toward zero, so 99.9 becomes 99 and every position computed
			// below is a whole number.
			int blockW = (int)blockW1;
			int blockH = (int)blockH1;
			int gapX = (int)gapX1;

			Random patternRnd = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);

			// Both lotteries are built from the same seed inputs, and both are handed to each
			// TransformRandom call.
			Random transformLottery1 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
			Random transformLottery2 = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);

			// The chaos stream is drawn from for every tile in preview and full render alike. The
			// pattern stream is only drawn from in full render.
			Random chaosRnd = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

			if (!isPreview)
			{
				_cropBitmap = new CropBitmapT2000();
			}

			ImageBrush imgBrush = null;

			Brush brsh = UtilsBrush.FillBrush(fillCol);
			Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

			// The gap comes only from gapX and is subtracted from both width and height, so a
			// 100×50 block with gap 10 gives a 90×40 wide tile.
			double rw = blockW - gapX;
			double rh = blockH - gapX;

			Rect rect = new Rect(0, 0, rw, rh);
			Rect rect2 = new Rect(0, 0, rw, rh);
			// rect3 is a square whose side is the tile height, 40×40 for the block above.
			Rect rect3 = new Rect(0, 0, rh, rh);

			// Columns are three block heights apart, while rows below step by blockW, not blockH;
			// with blockW 100 and blockH 50, columns sit 150 apart and rows 100 apart.
			int ofRow = blockH * 3;
			// rowShift1 is a percentage of blockW, truncated to whole pixels: 20 of a 100 block
			// gives a left shift of 20.
			int shiftOffsetValueW = (int)((rowShift1 / 100) * blockW);

			// ------------------------------------ T2006 -----------
			for (int i = 0; i < rowVal; i++)
			{
				// With the numbers above and two columns, this pass puts wide tiles at (0,0) and
				// (150,0).
				int posY = blockW * i;

				for (int j = 0; j < colVal; j++)
				{
					int posX = ofRow * j;
					// Jitter is drawn even when it will not be applied, so every tile uses the
					// same number of chaos draws; Next yields 0 for an offset of 0 or 1 and throws
					// for a negative one.
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						// The upper bound leaves room for the block plus a 10 pixel margin;
						// Random.Next throws if MaxMapPixelWidth returns less than blockW + 20.
						// The three pattern draws must keep this order to give the same crops for
						// a seed.
						int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
						int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
						// mapPick is in the range 1 to 4.
						int mapPick = patternRnd.Next(1, 5);

						// ICropBitmapT2000
						CroppedBitmap cropBmp = _cropBitmap.CropT2006(map1, map2, rect, xN1, yN2, mapPick, selectedSourceUseIdx,
							j, true);
						// Freezing makes the crop, and below the brush, unmodifiable, so WPF can
						// render them without change tracking.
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
						// rect is a struct reused for every tile; X and Y are overwritten before
						// jitter is added, so offsets never build up from one tile to the next.
						rect.X = posX;
						rect.Y = posY;

						// Offsets of 0 or 1 are ignored; any jitter only moves a tile right or
						// down, by up to one less than the offset.
						if (chaosOffsetX > 1)
							rect.X += chaosX;

						if (chaosOffsetY > 1)
							rect.Y += chaosY;

						GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

						drawCanvas.AddVisual(visual);
					}

					// Cleared so a brush from this tile never reaches the next; in preview it
					// stays null throughout.
					imgBrush = null;
				}
			}

			// col change  ------------------------------------ 
			for (int i = 0; i < rowVal; i++)
			{
				// Shifted rows sit blockH lower than the unshifted ones; column 0 is left to the
				// paired pass below, so j starts at 1.
				int posY = blockH + blockW * i;

				for (int j = 1; j < colVal; j++)
				{
					int posX = ofRow * j;
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
						int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
						int mapPick = patternRnd.Next(1, 5);

						// ICropBitmapT2000
						CroppedBitmap cropBmp = _cropBitmap.CropT2006(map1, map2, rect, xN1, yN2, mapPick, selectedSourceUseIdx,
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
						// With the example numbers, the tile for column 1 lands at (150 - 20, 50)
						// = (130,50).
						rect.X = posX - shiftOffsetValueW;
						rect.Y = posY;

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

			// end
			for (int i = 0; i < rowVal; i++)
			{
				// One visual per shifted row holds both the left-edge tile and the tile one column
				// past the last, drawn with the same crop, transform and jitter.
				int posY = blockW * i + blockH;
				int chaosX = chaosRnd.Next(chaosOffsetX);
				int chaosY = chaosRnd.Next(chaosOffsetY);

				if (!isPreview)
				{
					// These draws happen once per row, not per column, and the crop below is
					// requested with colVal as its column index.
					int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10));
					int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
					int mapPick = patternRnd.Next(1, 5);

					// ICropBitmapT2000
					CroppedBitmap cropBmp = _cropBitmap.CropT2006(map1, map2, rect, xN1, yN2, mapPick, selectedSourceUseIdx,
						colVal, true);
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
					// With the example, the pair sits at x = -20 and x = -20 + 150*2 = 280, both
					// at y = 50, so the left tile starts left of the canvas origin.
					rect.X = -shiftOffsetValueW;
					rect.Y = posY;

					rect2.X = -shiftOffsetValueW + ofRow * colVal; // colVal
					rect2.Y = posY;

					if (chaosOffsetX > 1)
					{
						rect.X += chaosX;
						rect2.X += chaosX;
					}

					if (chaosOffsetY > 1)
					{
						rect.Y += chaosY;
						rect2.Y += chaosY;
					}

					GeoRectangle.RoundRect(dc, rect, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
					GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

					drawCanvas.AddVisual(visual);
				}

				imgBrush = null;
			}

			// ------------------------------------ T2006 -------------------------------------
			for (int i = 0; i < rowVal; i++)
			{
				// Squares start one blockW right of each wide tile; with the example they sit at
				// (100,0) and (250,0).
				int posY = blockW * i;

				for (int j = 0; j < colVal; j++)
				{
					int posX = blockW + ofRow * j;
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						// The margin uses blockH here because the square's side derives from
						// blockH.
						int xN1 = patternRnd.Next(10,
							UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)); // 10 margin from image border
						// The crop below takes rect3 and false as its last argument, where the
						// wide-tile passes pass true.
						int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
						int mapPick = patternRnd.Next(1, 5);

						// ICropBitmapT2000
						CroppedBitmap cropBmp = _cropBitmap.CropT2006(map1, map2, rect3, xN1, yN2, mapPick, selectedSourceUseIdx,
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
						W = rect3.Width,
						H = rect3.Height
					};

					using (DrawingContext dc = visual.RenderOpen())
					{
						rect3.X = posX;
						rect3.Y = posY;

						if (chaosOffsetX > 1)
							rect3.X += chaosX;

						if (chaosOffsetY > 1)
							rect3.Y += chaosY;

						GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

						drawCanvas.AddVisual(visual);
					}

					imgBrush = null;
				}
			}

			for (int i = 0; i < rowVal; i++)
			{
				// Squares on shifted rows take the same left shift and, unlike the wide shifted
				// pass, include column 0; with the example they land at (80,50) and (230,50).
				int posY = blockH + blockW * i;

				for (int j = 0; j < colVal; j++)
				{
					int posX = blockW + ofRow * j;
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						int xN1 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10));
						int yN2 = patternRnd.Next(10, UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10));
						int mapPick = patternRnd.Next(1, 5);

						// ICropBitmapT2000
						CroppedBitmap cropBmp = _cropBitmap.CropT2006(map1, map2, rect3, xN1, yN2, mapPick, selectedSourceUseIdx,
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
						W = rect3.Width,
						H = rect3.Height
					};

					using (DrawingContext dc = visual.RenderOpen())
					{
						rect3.X = posX - shiftOffsetValueW;
						rect3.Y = posY;

						if (chaosOffsetX > 1)
							rect3.X += chaosX;

						if (chaosOffsetY > 1)
							rect3.Y += chaosY;

						GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, brsh, imgBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

						drawCanvas.AddVisual(visual);
					}

					imgBrush = null;
				}
			}
		}
	}
}
