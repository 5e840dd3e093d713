/*
 * Cuts a rectangle out of one of two bitmaps and returns it as an unfrozen CroppedBitmap, through
 * three independent methods that differ only in how an integer mode picks the source. Each returns
 * null when map1 is null, builds the crop region from rectX, rectY and the truncated size of rect,
 * and assigns Source between BeginInit and EndInit. Every mode falls back to map1 when map2 is
 * null, and unlisted mode values also use map1, so Source is never null at EndInit. The selectors
 * read the caller's x/y position, cCol/cRow parity or randNum, and no state is kept between calls.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Parquet
{
    public class CropBitmapP2000 : ICropBitmapP2000
    {
        /// <summary>
        /// Modes: 0 and unlisted values take map1, 1 prefers map2, 2 and 3 split on x being 1, 4
        /// and 5 split on y being 1, and 6 uses randNum.
        /// </summary>
        public CroppedBitmap CropP2001(
            BitmapImage map1,
            BitmapImage map2,
            Rect rect,
            int rectX,
            int rectY,
            int randNum,
            int useSourceImageIdx,
            int x,
            int y
            )
        {
            // Only map1 is required; map2 may be null and is always an optional alternative.
            if (map1 == null) return null;

            // Casting drops any fraction, so a width of 64.9 becomes 64, and the origin is taken
            // from rectX and rectY rather than from rect.
            Int32Rect sourceRect = new Int32Rect(
                rectX,
                rectY,
                (int)rect.Width,
                (int)rect.Height
                );

            CroppedBitmap cb = new CroppedBitmap();
            cb.BeginInit();
            cb.SourceRect = sourceRect;

            // Every branch below assigns map1 or map2, and map1 is non-null past the guard, so
            // Source is set before EndInit in all cases.
            switch (useSourceImageIdx)
            {
                case 0:
                    cb.Source = map1;
                    break;
                case 1:
                    cb.Source = map2 ?? map1;
                    break;
                case 2:
                    // With both maps, x = 1 gives map1 and x = 0 or 2 gives map2; y plays no part
                    // in this mode.
                    cb.Source = map2 != null ? (x == 1 ? map1 : map2) : map1;
                    break;
                case 3:
                    cb.Source = map2 != null ? (x == 1 ? map2 : map1) : map1;
                    break;
                case 4:
                    // Same split as modes 2 and 3, but on the vertical position y.
                    cb.Source = map2 != null ? (y == 1 ? map1 : map2) : map1;
                    break;
                case 5:
                    cb.Source = map2 != null ? (y == 1 ? map2 : map1) : map1;
                    break;
                case 6:
                    if (map2 != null)
                    {
                        // randNum 1 or 3 selects map1; any other value, such as 0, 2 or 4, selects
                        // map2.
                        cb.Source = (randNum == 1 || randNum == 3) ? map1 : map2;
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                default:
                    cb.Source = map1;
                    break;
            }

            cb.EndInit();

            return cb;
        }

        /// <summary>
        /// Like CropP2001, but its modes take either a (cCol, cRow) pair or an (x, y) pair; when
        /// both pairs are given, the (x, y) rule runs last and wins.
        /// </summary>
        public CroppedBitmap CropP2002(
            BitmapImage map1,
            BitmapImage map2,
            Rect rect,
            int rectX,
            int rectY,
            int randNum,
            int useSourceImageIdx,
            int? x = null,
            int? y = null,
            int? cCol = null,
            int? cRow = null
            )
        {
            // A null map1 returns before any bitmap object is created.
            if (map1 == null) return null;

            Int32Rect sourceRect = new Int32Rect(
                rectX,
                rectY,
                (int)rect.Width,
                (int)rect.Height
                );

            CroppedBitmap cb = new CroppedBitmap();
            cb.BeginInit();
            cb.SourceRect = sourceRect;
            // This assignment is what modes 4 to 11 keep when map2 exists but neither the (cCol,
            // cRow) pair nor the (x, y) pair is fully supplied.
            cb.Source = map1;
            switch (useSourceImageIdx)
            {
                case 0:
                    cb.Source = map1;
                    break;
                case 1:
                    cb.Source = map2 ?? map1;
                    break;

                case 2:
                    // x is nullable here; when it is omitted, x == 1 evaluates to false, so mode 2
                    // picks map2 and mode 3 picks map1.
                    cb.Source = map2 != null ? (x == 1 ? map1 : map2) : map1;
                    break;
                case 3:
                    cb.Source = map2 != null ? (x == 1 ? map2 : map1) : map1;
                    break;
                case 4:
                    if (map2 != null)
                    {
                        // Only cCol decides here; cRow merely has to be non-null for this branch to
                        // run.
                        if (cCol != null && cRow != null)
                        {
                            // A negative odd cCol gives a remainder of -1, which is not 0, so it
                            // still selects map2.
                            cb.Source = (cCol % 2 == 0 ? map1 : map2);
                        }
                        if (x != null && y != null)
                        {
                            // Only the positions (1,1) and (1,4) get map1. If neither pair is
                            // given, the map1 source set before the switch is kept.
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 4) ? map1 : map2;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 5:
                    if (map2 != null)
                    {
                        // Mode 5 mirrors mode 4: an even cCol gives map2, and the positions (1,1)
                        // and (1,4) give map2.
                        if (cCol != null && cRow != null)
                        {
                            cb.Source = (cCol % 2 == 0 ? map2 : map1);
                        }
                        if (x != null && y != null)
                        {
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 4) ? map2 : map1;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 6:
                    if (map2 != null)
                    {
                        if (cCol != null && cRow != null)
                        {
                            cb.Source = (cCol % 2 == 0 ? map1 : map2);
                        }
                        if (x != null && y != null)
                        {
                            // This mode combines the cCol rule of mode 4 with the inverted (x, y)
                            // rule of mode 5, so the result depends on which pair the caller
                            // passes.
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 4) ? map2 : map1;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 7:
                    if (map2 != null)
                    {
                        // Mode 7 mirrors mode 6: the cCol rule of mode 5 combined with the (x, y)
                        // rule of mode 4.
                        if (cCol != null && cRow != null)
                        {
                            cb.Source = (cCol % 2 == 0 ? map2 : map1);
                        }
                        if (x != null && y != null)
                        {
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 4) ? map1 : map2;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                // Unlike modes 4 to 7, which only test cCol, modes 8 to 11 use the parity of both
                // cCol and cRow.
                case 8:
                    if (map2 != null)
                    {
                        if (cCol != null && cRow != null)
                        {
                            // Checkerboard: for cCol 0 and cRow 0, map1 is used; for cCol 0 and
                            // cRow 1, map2; for cCol 1 and cRow 0, map2.
                            if (cCol % 2 == 0)
                            {
                                cb.Source = (cRow % 2 == 0 ? map1 : map2);
                            }
                            else
                            {
                                cb.Source = (cRow % 2 == 0 ? map2 : map1);
                            }
                        }
                        if (x != null && y != null)
                        {
                            // Modes 8 and 9 match the positions (1,1) and (1,2) instead of (1,1)
                            // and (1,4).
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 2) ? map1 : map2;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 9:
                    if (map2 != null)
                    {
                        if (cCol != null && cRow != null)
                        {
                            // Mode 9 inverts the mode 8 checkerboard, so cCol 0 with cRow 0 now
                            // gets map2.
                            if (cCol % 2 == 0)
                            {
                                cb.Source = (cRow % 2 == 0 ? map2 : map1);
                            }
                            else
                            {
                                cb.Source = (cRow % 2 == 0 ? map1 : map2);
                            }
                        }
                        if (x != null && y != null)
                        {
                            cb.Source = (x == 1 && y == 1 || x == 1 && y == 2) ? map2 : map1;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 10:
                    if (map2 != null)
                    {
                        if (cCol != null && cRow != null)
                        {
                            if (cCol % 2 == 0)
                            {
                                cb.Source = (cRow % 2 == 0 ? map1 : map2);
                            }
                            else
                            {
                                cb.Source = (cRow % 2 == 0 ? map2 : map1);
                            }
                        }
                        if (x != null && y != null)
                        {
                            // Modes 10 and 11 reuse the checkerboards of modes 8 and 9, but match
                            // the positions (1,3) and (1,4).
                            cb.Source = (x == 1 && y == 3 || x == 1 && y == 4) ? map1 : map2;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 11:
                    if (map2 != null)
                    {
                        if (cCol != null && cRow != null)
                        {
                            if (cCol % 2 == 0)
                            {
                                cb.Source = (cRow % 2 == 0 ? map2 : map1);
                            }
                            else
                            {
                                cb.Source = (cRow % 2 == 0 ? map1 : map2);
                            }
                        }
                        if (x != null && y != null)
                        {
                            cb.Source = (x == 1 && y == 3 || x == 1 && y == 4) ? map2 : map1;
                        }
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                case 12:
                    if (map2 != null)
                    {
                        // Mode 12 is the randNum rule that CropP2001 uses as mode 6; x, y, cCol
                        // and cRow are not read.
                        cb.Source = (randNum == 1 || randNum == 3) ? map1 : map2;
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                default:
                    cb.Source = map1;
                    break;
            }
            cb.EndInit();

            return cb;
        }

        /// <summary>
        /// A shorter mode set: 0 and unlisted values take map1, 1 prefers map2, 2 and 3 split on x
        /// being 1, and 4 uses randNum.
        /// </summary>
        public CroppedBitmap CropP2005(
          BitmapImage map1,
          BitmapImage map2,
          Rect rect,
          int rectX,
          int rectY,
          int randNum,
          int useSourceImageIdx,
          int x,
          int y
          )
        {
            if (map1 == null) return null;

            Int32Rect sourceRect = new Int32Rect(
                rectX,
                rectY,
                (int)rect.Width,
                (int)rect.Height
                );

            CroppedBitmap cb = new CroppedBitmap();
            cb.BeginInit();
            cb.SourceRect = sourceRect;

            // Mode numbers do not match CropP2001: here 4 is the randNum rule, and 5 or 6 fall
            // through to map1.
            switch (useSourceImageIdx)
            {
                case 1:
                    cb.Source = map2 ?? map1;
                    break;
                case 2:
                    cb.Source = map2 != null ? (x == 1 ? map1 : map2) : map1;
                    break;
                case 3:
                    cb.Source = map2 != null ? (x == 1 ? map2 : map1) : map1;
                    break;
                case 4:
                    if (map2 != null)
                    {
                        // randNum 1 or 3 gives map1; any other value gives map2.
                        cb.Source = (randNum == 1 || randNum == 3) ? map1 : map2;
                    }
                    else
                    {
                        cb.Source = map1;
                    }
                    break;
                default:
                    cb.Source = map1;
                    break;
            }

            cb.EndInit();

            return cb;
        }
    }
}
