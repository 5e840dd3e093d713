/*
 * Crops one rectangle out of one of two BitmapImages and returns it as a CroppedBitmap, and every
 * method follows the same steps. It returns null when map1 is null, builds an Int32Rect from
 * rectX, rectY and rect's truncated size, then sets the source between BeginInit and EndInit. The
 * methods differ only in what their useSourceImageIdx cases test: column or row parity, size or
 * shape flags, or randNum. In every method a null map2 or an unlisted index leads to map1, and
 * three interface members forward to public static methods of the same name.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles
{
    /// <summary>
    /// Every method returns a new, fully initialized CroppedBitmap, or null, and keeps no state
    /// between calls.
    /// </summary>
    public class CropBitmapT3000 : ICropBitmapT3000
    {
        /// <summary>
        /// Index 0 is always map1 and 1 prefers map2; 2–3 alternate on col parity, 4–5 on isLarge,
        /// 6–7 on isVertical, and 8 on randNum. Each odd/even pair gives opposite picks for the
        /// same input.
        /// </summary>
        public CroppedBitmap CropT3001(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical, bool isLarge)
        {
            // Every later branch falls back to map1, so checking it here guarantees that Source is
            // never null when EndInit runs.
            if (map1 is null) return null;

            // rect supplies only the size, truncated toward zero (a height of 50.6 becomes 50),
            // while the top-left corner is given separately by rectX and rectY.
            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();
            // SourceRect and Source must both be set between BeginInit and EndInit; the crop takes
            // effect only when EndInit runs.
            result.BeginInit();
            result.SourceRect = sourceRect;

            // Every case yields map1 or map2 and never null, because map2 is chosen only after it
            // has been checked for null.
            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    // Uses map2 whenever it exists, else map1.
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    // An even col takes map1 and an odd col takes map2. For example, col 4 gives
                    // map1 and col 5 gives map2. Because C# keeps the sign of %, col -1 gives -1,
                    // which is not 0, so it also takes map2.
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map2 : map1
                        : map1;
                    break;
                case 4:
                    // A large tile takes map1 and any other takes map2; case 5 swaps the two.
                    result.Source = map2 != null
                        ? isLarge ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isLarge ? map2 : map1
                        : map1;
                    break;
                case 6:
                    result.Source = map2 != null
                        ? isVertical ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? isVertical ? map2 : map1
                        : map1;
                    break;
                case 8:
                    // A randNum of 1 or 3 takes map1, and every other value, such as 0, 2 or 4,
                    // takes map2.
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                // Any index outside 0–8, including negative ones, quietly uses map1.
                default:
                    result.Source = map1;
                    break;
            }

            // Applies the crop; after this the returned object holds the chosen source and
            // rectangle.
            result.EndInit();

            return result;
        }
        /// <summary>
        /// Same steps as CropT3001, with isSquare in place of isLarge at indexes 4–5. It adds 8–9,
        /// which test whether the tile is neither vertical nor square, and moves the randNum choice
        /// to index 10.
        /// </summary>
        public CroppedBitmap CropT3002(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical, bool isSquare)
        {
            if (map1 is null) return null;

            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();
            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map2 : map1
                        : map1;
                    break;
                case 4:
                    result.Source = map2 != null
                        ? isSquare ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isSquare ? map2 : map1
                        : map1;
                    break;
                case 6:
                    result.Source = map2 != null
                        ? isVertical ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? isVertical ? map2 : map1
                        : map1;
                    break;
                case 8:
                    // map1 is taken only when isVertical and isSquare are both false. If either
                    // one is true, map2 is used; case 9 is the inverse.
                    result.Source = map2 != null
                        ? !isVertical && !isSquare ? map1 : map2
                        : map1;
                    break;
                case 9:
                    result.Source = map2 != null
                        ? !isVertical && !isSquare ? map2 : map1
                        : map1;
                    break;
                case 10:
                    // randNum 1 or 3 gives map1; anything else gives map2.
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
        /// <summary>
        /// Extends the parity cases with a col-and-rows checkerboard at 4–5, then tests isLarge at
        /// 6–7, isRect at 8–9, both flags false at 10–11, and randNum at 12.
        /// </summary>
        public CroppedBitmap CropT3003(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, int rows, bool isRect, bool isLarge)
        {
            if (map1 is null) return null;

            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();
            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? map2 : map1
                        : map1;
                    break;
                case 4:
                    // Checkerboard: map1 when col and rows have the same parity, map2 when they
                    // differ. For example, (col 0, rows 0) and (1, 1) give map1, while (0, 1) and
                    // (1, 0) give map2. Case 5 gives the opposite pattern.
                    result.Source = map2 != null
                        ? col % 2 == 0 ? (rows % 2 == 0 ? map1 : map2)
                        : (rows % 2 == 0 ? map2 : map1)
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? col % 2 == 0 ? (rows % 2 == 0 ? map2 : map1)
                        : (rows % 2 == 0 ? map1 : map2)
                        : map1;
                    break;
                case 6:
                    result.Source = map2 != null
                        ? isLarge ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? isLarge ? map2 : map1
                        : map1;
                    break;
                case 8:
                    result.Source = map2 != null
                        ? isRect ? map1 : map2
                        : map1;
                    break;
                case 9:
                    result.Source = map2 != null
                        ? isRect ? map2 : map1
                        : map1;
                    break;
                case 10:
                    // map1 only when the tile is neither isRect nor isLarge; any true flag sends
                    // it to map2. Case 11 swaps the outcomes.
                    result.Source = map2 != null
                        ? !isRect && !isLarge ? map1 : map2
                        : map1;
                    break;
                case 11:
                    result.Source = map2 != null
                        ? !isRect && !isLarge ? map2 : map1
                        : map1;
                    break;
                case 12:
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
        /// <summary>
        /// Has no column or row input and selects only on isLarge (2–3), isRect (4–5), both flags
        /// false (6–7), and randNum (8).
        /// </summary>
        public CroppedBitmap CropT3004(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isRect, bool isLarge)
        {
            if (map1 is null) return null;

            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();
            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? isLarge ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? isLarge ? map2 : map1
                        : map1;
                    break;
                case 4:
                    result.Source = map2 != null
                        ? isRect ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isRect ? map2 : map1
                        : map1;
                    break;
                case 6:
                    result.Source = map2 != null
                        ? !isRect && !isLarge ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? !isRect && !isLarge ? map2 : map1
                        : map1;
                    break;
                case 8:
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
        /// <summary>
        /// These explicit interface members forward to the public static methods below, so callers
        /// can use either the interface or the class name without an instance. The simple-name call
        /// resolves to the static method, because an explicit interface member cannot be called by
        /// its bare name.
        /// </summary>
        CroppedBitmap ICropBitmapT3000.CropT3006(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isMedium, bool isLarge)
        {
            return CropT3006(map1, map2, rect, rectX, rectY, randNum, useSourceImageIdx, isMedium, isLarge);
        }
        CroppedBitmap ICropBitmapT3000.CropT3007(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isRect, bool isSquare)
        {
            return CropT3007(map1, map2, rect, rectX, rectY, randNum, useSourceImageIdx, isRect, isSquare);
        }
        CroppedBitmap ICropBitmapT3000.CropT3010(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isMedium, bool isLarge)
        {
            return CropT3010(map1, map2, rect, rectX, rectY, randNum, useSourceImageIdx, isMedium, isLarge);
        }
        /// <summary>
        /// Selects on isLarge (2–3), isMedium (4–5), both flags false (6–7), and randNum (8).
        /// </summary>
        public static CroppedBitmap CropT3006(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isMedium, bool isLarge)
        {
            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();

            // Returning here skips BeginInit, so the CroppedBitmap built just above is dropped
            // without being initialized.
            if (map1 is null) return null;

            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? isLarge ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? isLarge ? map2 : map1
                        : map1;
                    break;
                case 4:
                    result.Source = map2 != null
                        ? isMedium ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isMedium ? map2 : map1
                        : map1;
                    break;
                case 6:
                    // map1 only when both isMedium and isLarge are false; otherwise map2. Case 7
                    // inverts this.
                    result.Source = map2 != null
                        ? !isMedium && !isLarge ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? !isMedium && !isLarge ? map2 : map1
                        : map1;
                    break;
                case 8:
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
        /// <summary>
        /// Selects on isSquare (2–3), isRect (4–5), both flags false (6–7), and randNum (8).
        /// </summary>
        public static CroppedBitmap CropT3007(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isRect, bool isSquare)
        {
            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();

            if (map1 is null) return null;

            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? isSquare ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? isSquare ? map2 : map1
                        : map1;
                    break;
                case 4:
                    result.Source = map2 != null
                        ? isRect ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isRect ? map2 : map1
                        : map1;
                    break;
                case 6:
                    // map1 only when the tile is neither square nor rect; for example, isSquare
                    // true gives map2. Case 7 gives the reverse.
                    result.Source = map2 != null
                        ? !isSquare && !isRect ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? !isSquare && !isRect ? map2 : map1
                        : map1;
                    break;
                case 8:
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            result.EndInit();

            return result;
        }
        /// <summary>
        /// Gives the same selection as CropT3006 for every index. Its both-false cases only list
        /// the &amp;&amp; operands in the other order, which does not change the result.
        /// </summary>
        public static CroppedBitmap CropT3010(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isMedium, bool isLarge)
        {
            Int32Rect sourceRect = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);
            var result = new CroppedBitmap();

            if (map1 is null) return null;

            result.BeginInit();
            result.SourceRect = sourceRect;

            switch (useSourceImageIdx)
            {
                case 0:
                    result.Source = map1;
                    break;
                case 1:
                    result.Source = map2 ?? map1;
                    break;
                case 2:
                    result.Source = map2 != null
                        ? isLarge ? map1 : map2
                        : map1;
                    break;
                case 3:
                    result.Source = map2 != null
                        ? isLarge ? map2 : map1
                        : map1;
                    break;
                case 4:
                    result.Source = map2 != null
                        ? isMedium ? map1 : map2
                        : map1;
                    break;
                case 5:
                    result.Source = map2 != null
                        ? isMedium ? map2 : map1
                        : map1;
                    break;
                case 6:
                    // With both flags false this picks map1; if isLarge or isMedium is true it
                    // picks map2.
                    result.Source = map2 != null
                        ? !isLarge && !isMedium ? map1 : map2
                        : map1;
                    break;
                case 7:
                    result.Source = map2 != null
                        ? !isLarge && !isMedium ? map2 : map1
                        : map1;
                    break;
                case 8:
                    // randNum 1 or 3 picks map1; other values pick map2.
                    result.Source = map2 != null
                        ? randNum == 1 || randNum == 3 ? map1 : map2
                        : map1;
                    break;
                default:
                    result.Source = map1;
                    break;
            }

            // Finishes initialization, so the returned bitmap is ready to use.
            result.EndInit();

            return result;
        }
    }
}
