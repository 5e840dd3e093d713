/*
 * Fills a canvas with a repeating four-piece tile pattern on a square grid whose pitch is three
 * times the block height. The one method clears the canvas and then runs four row-by-column
 * passes, each drawing one rounded rectangle size per grid cell at its own offset inside the cell.
 * All passes share the random streams: chaos jitter is drawn for every cell in every pass, while
 * image crop positions and transforms are drawn only outside preview. Outside preview each piece
 * is filled with a frozen image brush cropped from the two bitmaps; in preview the fill comes from
 * the shared fill brush and pen.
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
	public static class GenT3003
	{
		/// <summary>
		/// Cropper held across calls; it is created only for a full render, so preview runs never
		/// touch it and a full render always gets a fresh instance before the loops read it.
		/// </summary>
		private static ICropBitmapT3000 _cropBitmap;

		public static void GenerateT3003(
			Visual thisVis,
			CornerRadius cornerRadius,
			VisualsCanvas drawCanvas,
			bool isPreview,
			double blockW1,
			double blockH1,
			double gapX1,
			double gapY1,
			double rowShift1,
			double rowShift2,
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
			if (drawCanvas.ContainVisuals()) { drawCanvas.RemoveAllVisuals(); }

			// Block sizes and the gap are truncated toward zero, so 60.9 becomes 60 before any
			// geometry is derived.
			int blockW = (int)blockW1;
			int blockH = (int)blockH1;
			int gapX = (int)gapX1;

			Random patternRnd = UtilsRandom.SeedRandom(patternSeed, patternSeedAuto);
			Random transformRnd = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
			// Both transform generators are seeded from the same seed and auto flag and are passed
			// together to the transform helper.
			Random transformRndTwo = UtilsRandom.SeedRandom(transformSeed, transformSeedAuto);
			Random chaosRnd = UtilsRandom.SeedRandom(chaosSeed, chaosSeedAuto);

			if (!isPreview) { _cropBitmap = new CropBitmapT3000(); }

			ImageBrush imageBrush = null;

			Brush fill = UtilsBrush.FillBrush(fillCol);
			Pen pen = UtilsPen.StrokePen(thisVis, strokeCol, strokeValue, isPreview);

			// Piece edges are the block sizes less the gap; for example blockW 60, blockH 40 and
			// gapX 10 give side1 50 and side2 30.
			var side1 = blockW - gapX;
			var side2 = blockH - gapX;

			// The four pieces combine these edges: rect1 is side2 square, rect2 is side1 square,
			// rect3 is side2 wide by side1 high, and rect4 is side1 wide by side2 high. Rect is a
			// struct, so later X and Y writes move these locals without changing their sizes.
			var rect1 = new Rect(0, 0, side2, side2);
			var rect2 = new Rect(0, 0, side1, side1);
			var rect3 = new Rect(0, 0, side2, side1);
			var rect4 = new Rect(0, 0, side1, side2);

			// Grid pitch in both directions; blockH 40 gives 120, so cell (col 2, row 1) starts at
			// x 240, y 120.
			int offsetStep = blockH * 3;

			for (int row = 0; row < rowVal; row++)
			{
				// First pass places the side1 square one block height below the cell top; with the
				// numbers above, row 1 col 2 lands at x 240, y 160.
				var rowShift = blockH + (offsetStep * row);
				for (int col = 0; col < colVal; col++)
				{
					var colShift = offsetStep * col;
					// Jitter values are drawn even when unused, so chaos values for later cells
					// stay the same when offsets are toggled. Random.Next throws for a negative
					// bound and returns 0 for a bound of 0 or 1.
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						// Random.Next(min, max) throws when max is below min, so the larger map
						// must be at least blockW + 20 pixels on each axis. idx below lies between
						// 1 and 4 because the upper bound is exclusive.
						int xImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10)));
						int yImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockW + 10)));
						int idx = patternRnd.Next(1, 5);

						CroppedBitmap croppedBitmap = _cropBitmap.CropT3003(map1, map2, rect2, xImageRangeStart, yImageRangeStart, idx, selectedSourceUseIdx, col, row, false, true);
						// Freezing makes the crop and brush read-only, which lets WPF render them
						// without change tracking.
						croppedBitmap.Freeze();
						imageBrush = new ImageBrush
						{
							ImageSource = croppedBitmap,
							TileMode = TileMode.None,
							RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd, transformRndTwo, false)
						};

						imageBrush.Freeze();
					}

					// Size is recorded from the rect before its position is set; only the position
					// changes per cell.
					var dv = new PqVisual { Id = Guid.NewGuid(), W = rect2.Width, H = rect2.Height };

					// Drawing content is committed to the visual when the context is disposed at
					// the end of this block.
					using (var dc = dv.RenderOpen())
					{
						rect2.X = colShift;
						rect2.Y = rowShift;
						if (chaosOffsetX > 1) { rect2.X += chaosX; }
						if (chaosOffsetY > 1) { rect2.Y += chaosY; }
						GeoRectangle.RoundRect(dc, rect2, UtilsBrush.ImgBrush(isPreview, fill, imageBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
						drawCanvas.AddVisual(dv);
					}
					// Clears the brush so the next cell never reuses the previous cell's image.
					imageBrush = null;
				}
			}

			for (int row = 0; row < rowVal; row++)
			{
				// Second pass puts the side2 square one block width right of the cell's left edge,
				// at the cell top.
				var rowShift = offsetStep * row;
				for (int col = 0; col < colVal; col++)
				{
					var colShift = blockW + (offsetStep * col);
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						int xImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockH + 10)));
						int yImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
						int idx = patternRnd.Next(1, 5);

						CroppedBitmap croppedBitmap = _cropBitmap.CropT3003(map1, map2, rect1, xImageRangeStart, yImageRangeStart, idx, selectedSourceUseIdx, col, row, false, false);
						croppedBitmap.Freeze();
						imageBrush = new ImageBrush
						{
							ImageSource = croppedBitmap,
							TileMode = TileMode.None,
							RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd, transformRndTwo, false)
						};

						imageBrush.Freeze();
					}

					var dv = new PqVisual { Id = Guid.NewGuid(), W = rect1.Width, H = rect1.Height };

					using (var dc = dv.RenderOpen())
					{
						rect1.X = colShift;
						rect1.Y = rowShift;
						if (chaosOffsetX > 1) { rect1.X += chaosX; }
						if (chaosOffsetY > 1) { rect1.Y += chaosY; }
						GeoRectangle.RoundRect(dc, rect1, UtilsBrush.ImgBrush(isPreview, fill, imageBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
						drawCanvas.AddVisual(dv);
					}
					imageBrush = null;
				}
			}

			for (int row = 0; row < rowVal; row++)
			{
				// Third pass fills the cell corner offset by one block width and one block height
				// with the side2-wide piece; its transform call is the one given true as the last
				// argument.
				var rowShift = blockH + (offsetStep * row);
				for (int col = 0; col < colVal; col++)
				{
					var colShift = blockW + (offsetStep * col);
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						int xImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10)));
						int yImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
						int idx = patternRnd.Next(1, 5);

						CroppedBitmap croppedBitmap = _cropBitmap.CropT3003(map1, map2, rect4, xImageRangeStart, yImageRangeStart, idx, selectedSourceUseIdx, col, row, true, false);
						croppedBitmap.Freeze();
						imageBrush = new ImageBrush
						{
							ImageSource = croppedBitmap,
							TileMode = TileMode.None,
							RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd, transformRndTwo, true)
						};

						imageBrush.Freeze();
					}

					var dv = new PqVisual { Id = Guid.NewGuid(), W = rect3.Width, H = rect3.Height };

					using (var dc = dv.RenderOpen())
					{
						rect3.X = colShift;
						rect3.Y = rowShift;
						if (chaosOffsetX > 1) { rect3.X += chaosX; }
						if (chaosOffsetY > 1) { rect3.Y += chaosY; }
						GeoRectangle.RoundRect(dc, rect3, UtilsBrush.ImgBrush(isPreview, fill, imageBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
						drawCanvas.AddVisual(dv);
					}
					imageBrush = null;
				}
			}

			for (int row = 0; row < rowVal; row++)
			{
				// Fourth pass places the side1-wide piece at the cell origin, so a zero jitter
				// puts cell (0, 0) at the canvas origin.
				var rowShift = offsetStep * row;
				for (int col = 0; col < colVal; col++)
				{
					var colShift = offsetStep * col;
					int chaosX = chaosRnd.Next(chaosOffsetX);
					int chaosY = chaosRnd.Next(chaosOffsetY);

					if (!isPreview)
					{
						int xImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelWidth(map1, map2) - (blockW + 10)));
						int yImageRangeStart = patternRnd.Next(10, (UtilsMaxMapPixel.MaxMapPixelHeight(map1, map2) - (blockH + 10)));
						int idx = patternRnd.Next(1, 5);

						CroppedBitmap croppedBitmap = _cropBitmap.CropT3003(map1, map2, rect4, xImageRangeStart, yImageRangeStart, idx, selectedSourceUseIdx, col, row, true, false);
						croppedBitmap.Freeze();
						imageBrush = new ImageBrush
						{
							ImageSource = croppedBitmap,
							TileMode = TileMode.None,
							RelativeTransform = UtilsTransforms.TransformRandom(flipHor, flipVer, rot180, rot90Cw, rot90Ccw, transformRnd, transformRndTwo, false)
						};

						imageBrush.Freeze();
					}

					var dv = new PqVisual { Id = Guid.NewGuid(), W = rect4.Width, H = rect4.Height };

					using (var dc = dv.RenderOpen())
					{
						rect4.X = colShift;
						rect4.Y = rowShift;
						if (chaosOffsetX > 1) { rect4.X += chaosX; }
						if (chaosOffsetY > 1) { rect4.Y += chaosY; }
						GeoRectangle.RoundRect(dc, rect4, UtilsBrush.ImgBrush(isPreview, fill, imageBrush), pen, isPreview, cornerRadius, lockCorners, joinCorners, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
						drawCanvas.AddVisual(dv);
					}
					imageBrush = null;
				}
			}
		}
	}
}
