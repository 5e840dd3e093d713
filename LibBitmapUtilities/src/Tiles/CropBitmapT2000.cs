/*
 * Builds one CroppedBitmap per tile by cutting a rectangle out of one of two source sheets, map1
 * or map2. Every public method serves one pattern number and takes the same path: it returns null
 * when map1 is null, builds the source rectangle from rectX, rectY and the truncated size of rect,
 * and opens initialization. It then sets SourceRect, picks the sheet by switching on
 * useSourceImageIdx, closes initialization and returns the new instance. The methods differ only
 * in the rules inside that switch, which read column or row parity, shape flags such as
 * isVertical, isSmall or isLarge, or randNum. No state is shared between calls. Whenever map2 is
 * null, or the index matches no case, the crop comes from map1.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles
{
    /// <summary>
    /// Crop images using the Realtime Cropping a BitmapImage. to avoid unnecessary memory usage
    /// Only the necessary cropped image is created by view or preview generation
    /// references
    /// https://learn.microsoft.com/ja-jp/dotnet/desktop/wpf/graphics-multimedia/real-time-cropping-of-a-bitmapimage?view=netframeworkdesktop-4.8
    /// </summary>
    public class CropBitmapT2000 : ICropBitmapT2000
    {
        /// <summary>
        /// パターンNo.[T2001]
        /// BitmapSheet01 , BitmapSheet02
        /// </summary>
        public CroppedBitmap CropT2001(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical)
        {
            // map1 is the sheet every rule falls back to, so without it the method returns null
            // and builds no bitmap, even if map2 is present. Callers must handle a null result
            // from every Crop method in this class.
            if (map1 == null)
            {
                // Returning here, before any CroppedBitmap exists, means no half-initialized
                // instance is created or handed out.
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            // This type accepts property values only between BeginInit and EndInit, and changes
            // made after EndInit are ignored. SourceRect and Source must therefore both be
            // assigned before the EndInit call below.
            cropped.BeginInit();
            // The crop position comes from rectX and rectY, not from rect.X and rect.Y, and rect
            // supplies only its size, cut toward zero to whole pixels. A 120.8 by 80.4 rect with
            // rectX 240 and rectY 0 crops a 120 by 80 region starting at pixel 240, 0. Nothing
            // here checks that region against the chosen sheet's size.
            cropped.SourceRect = rectSource;
            // useSourceImageIdx selects one rule, and each rule yields either map1 or map2. When
            // map2 is null, every case assigns map1, which was already checked, so Source is never
            // left null when EndInit runs.
            switch (useSourceImageIdx)
            {
                // Rule 1 prefers the second sheet for every tile and uses map1 only when map2 is
                // missing.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Rule 2 alternates sheets by column: even columns, including 0, take map1 and odd
                // columns take map2. A negative odd column such as -3 gives -3 % 2 == -1, which is
                // not 0, so it is treated as odd as well.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Rule 3 mirrors rule 2. For example, col 4 takes map2 and col 5 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Rule 4 splits by orientation: vertical tiles come from map2 and all other tiles
                // from map1. col and randNum play no part.
                case 4:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Rule 5 inverts rule 4, so vertical tiles use map1 and the rest use map2.
                case 5:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Rule 6 reads randNum: the values 1 and 3 select map1, and any other value, such
                // as 0, 2 or 4, selects map2. randNum is read by no other rule in this method.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Index 0, negative values and anything above 6 land here and use map1 whether or
                // not map2 is set.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Closing initialization fixes the rectangle and the sheet chosen above; later
            // assignments to this instance would have no effect.
            cropped.EndInit();
            // Each call returns a new CroppedBitmap and nothing is cached, so two calls with
            // identical arguments give two distinct objects.
            return cropped;
        }


        #region T 2002
        /// <summary>
        /// パターンNo.[T2002]
        /// BitmapSheet03
        /// </summary>
        public CroppedBitmap CropT2002(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical)
        {
            // The null contract matches CropT2001: a missing map1 yields null whatever map2 holds.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            // Both properties below have to be set while this instance is between BeginInit and
            // EndInit.
            cropped.BeginInit();
            // Width and height are truncated, not rounded. A rect 63.99 wide gives a crop 63
            // pixels wide.
            cropped.SourceRect = rectSource;
            // Rules 1, 2, 3 and 6 match CropT2001. Only rules 4 and 5 differ, in which sheet goes
            // with vertical tiles.
            switch (useSourceImageIdx)
            {
                // map2 when present, otherwise map1.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Column parity: col 0 and col 2 take map1, col 1 takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Reverse column parity: col 0 takes map2 and col 1 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Here vertical tiles take map1 and the others take map2, the opposite of rule 4
                // in CropT2001. The same index does not mean the same sheet across patterns.
                case 4:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Vertical tiles take map2 and non-vertical tiles take map1, matching rule 4 of
                // CropT2001.
                case 5:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; randNum 2 gives map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices from 7 upward, 0 and negatives fall back to map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // EndInit applies SourceRect and Source as chosen above.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2003
        /// <summary>
        /// パターンNo.[T2003]
        /// BitmapSheet03
        /// </summary>
        public CroppedBitmap CropT2003(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isVertical, bool isSmall)
        {
            // Accepts both isVertical and isSmall, and its switch has ten rules, as does
            // CropT2012's. A null map1 still produces a null result.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            // Initialization is opened before the rectangle and source are assigned, as in every
            // method of this class.
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Rules 4 to 9 test the two shape flags alone or together. col is read only by rules 2
            // and 3, and randNum only by rule 10.
            switch (useSourceImageIdx)
            {
                // Second sheet whenever it exists.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Even columns take map1 and odd columns take map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Even columns take map2 and odd columns take map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Small tiles take map1 and all others take map2; isVertical is not consulted
                // here.
                case 4:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 4: small tiles take map2.
                case 5:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Orientation only: vertical tiles take map1 and others take map2, with isSmall
                // ignored.
                case 6:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Vertical tiles take map2 and the others take map1.
                case 7:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Either flag is enough to pick map2. A tile that is vertical and small, vertical
                // only, or small only goes to map2, and only a tile that is neither takes map1.
                case 8:
                    if (map2 != null)
                    {
                        if (isVertical || isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 8: map2 only when the tile is neither vertical nor small, map1
                // otherwise.
                case 9:
                    if (map2 != null)
                    {
                        if (isVertical || isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Random split: randNum 1 or 3 gives map1, and any other value gives map2.
                case 10:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 10 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Completes initialization with the sheet selected by the matching rule.
            cropped.EndInit();
            // The caller receives an independent instance on every call.
            return cropped;
        }
        #endregion

        #region T 2004
        /// <summary>
        /// パターンNo.[T2004]
        /// BitmapSheet05
        /// </summary>
        public CroppedBitmap CropT2004(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isSmall)
        {
            // Takes no column or row, so its rules depend only on isSmall and randNum. A null map1
            // still returns null.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            // Opened before the properties are assigned, since this type ignores changes made
            // after initialization.
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Only four rules exist here; an index of 5 or more falls to the default.
            switch (useSourceImageIdx)
            {
                // Prefers map2, falling back to map1.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Small tiles come from map2 and larger ones from map1. This is the reverse of
                // rule 2 in CropT2015, which takes the same arguments.
                case 2:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Small tiles take map1 and all others take map2.
                case 3:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 3 gives map1; randNum 0 gives map2.
                case 4:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Any other index, including 0 and negatives, uses map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Seals the crop; SourceRect and Source can no longer be changed on this instance.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2005
        /// <summary>
        /// パターンNo.[T2005]
        /// BitmapSheet06
        /// </summary>
        public CroppedBitmap CropT2005(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isVertical, bool isLarge)
        {
            // Combines isVertical and isLarge. Rules 2 and 3 use an OR of the two flags, and rules
            // 4 and 5 use vertical-and-not-large.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Eight rules; col is not a parameter here, so no rule alternates by column.
            switch (useSourceImageIdx)
            {
                // map2 if present, otherwise map1.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // map2 if the tile is vertical, large or both; only a tile that is neither takes
                // map1.
                case 2:
                    if (map2 != null)
                    {
                        if (isVertical || isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 2: map1 for vertical or large tiles, map2 for the rest.
                case 3:
                    if (map2 != null)
                    {
                        if (isVertical || isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Only a vertical tile that is not large takes map1. For example, isVertical true
                // with isLarge true goes to map2, as does every non-vertical tile.
                case 4:
                    if (map2 != null)
                    {
                        if (isVertical && !isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 4: map2 only for vertical tiles that are not large.
                case 5:
                    if (map2 != null)
                    {
                        if (isVertical && !isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Size alone decides: large tiles take map1 and others take map2, whatever the
                // orientation.
                case 6:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and others take map1.
                case 7:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 selects map1; anything else selects map2.
                case 8:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 8 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Initialization ends only after a non-null Source has been assigned on every path.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2006
        /// <summary>
        /// パターンNo.[T2006]
        /// BitmapSheet07
        /// </summary>
        public CroppedBitmap CropT2006(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isHorizontal)
        {
            // Uses isHorizontal in place of an isVertical flag. Rules 2 and 3 alternate by column,
            // and rules 4 and 5 by that flag.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Six rules, laid out like CropT2001 but keyed on isHorizontal in rules 4 and 5.
            switch (useSourceImageIdx)
            {
                // Second sheet when available.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // col 0 takes map1 and col 1 takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // col 0 takes map2 and col 1 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Horizontal tiles take map1 and all others take map2.
                case 4:
                    if (map2 != null)
                    {
                        if (isHorizontal)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Horizontal tiles take map2 and all others take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isHorizontal)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Unmatched indices use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Applies the chosen crop before the instance is returned.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2007
        /// <summary>
        /// パターンNo.[T2007]
        /// BitmapSheet08
        /// </summary>
        public CroppedBitmap CropT2007(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isLarge)
        {
            // Shares its parameter list and switch layout with CropT2010 and CropT2017: column
            // parity in rules 2 and 3, isLarge in rules 4 and 5, randNum in rule 6.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Each rule below ends with Source set to either map1 or map2.
            switch (useSourceImageIdx)
            {
                // map2 when set, otherwise map1.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Even col takes map1 and odd col takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Even col takes map2 and odd col takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map1 and all others take map2.
                case 4:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and all others take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; 2 gives map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 6 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2008
        /// <summary>
        /// パターンNo.[T2008]
        /// BitmapSheet09
        /// </summary>
        public CroppedBitmap CropT2008(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isLarge)
        {
            // Needs no column. Rules 2 and 3 test isLarge, and rule 4 reads randNum.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Four rules; an index of 5 or higher reaches the default.
            switch (useSourceImageIdx)
            {
                // Prefers map2.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Large tiles take map1 and smaller ones take map2.
                case 2:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and smaller ones take map1.
                case 3:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; any other value gives map2.
                case 4:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Falls back to map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2009
        /// <summary>
        /// パターンNo.[T2009]
        /// BitmapSheet10
        /// </summary>
        public CroppedBitmap CropT2009(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isVertical, bool isSmall)
        {
            // Mixes an OR of isVertical and isSmall in rules 2 and 3 with isSmall alone in rules 4
            // and 5.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Six rules, all resolving to map1 when map2 is null.
            switch (useSourceImageIdx)
            {
                // map2 if present.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Vertical or small tiles take map2. A vertical tile that is not small still takes
                // map2; a tile that is neither takes map1.
                case 2:
                    if (map2 != null)
                    {
                        if (isVertical || isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 2: map1 for vertical or small tiles, map2 only when both flags
                // are false.
                case 3:
                    if (map2 != null)
                    {
                        if (isVertical || isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // isSmall alone: small tiles take map1 and others take map2, regardless of
                // orientation.
                case 4:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Small tiles take map2 and the rest take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 6 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Locks in the selected sheet and rectangle.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2010
        /// <summary>
        /// パターンNo.[T2010]
        /// BitmapSheet11
        /// </summary>
        public CroppedBitmap CropT2010(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isLarge)
        {
            // Same parameter list and rule layout as CropT2007; the null-map1 guard behaves
            // identically.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // col drives rules 2 and 3, isLarge drives rules 4 and 5, and randNum drives rule 6.
            switch (useSourceImageIdx)
            {
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // col 0 takes map1 and col 1 takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // col 0 takes map2 and col 1 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map1 and others take map2.
                case 4:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and others take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 6 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2011
        /// <summary>
        /// パターンNo.[T2011]
        /// BitmapSheet12
        /// </summary>
        public CroppedBitmap CropT2011(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isSquare)
        {
            // Keyed on isSquare in rules 4 and 5; otherwise laid out like CropT2007.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Six rules; any other index uses map1.
            switch (useSourceImageIdx)
            {
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // col 0 takes map1 and col 1 takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // col 0 takes map2 and col 1 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Square tiles take map1 and all others take map2.
                case 4:
                    if (map2 != null)
                    {
                        if (isSquare)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Square tiles take map2 and all others take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isSquare)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Unmatched indices fall back to map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2012
        /// <summary>
        /// パターンNo.[T2012]
        /// BitmapSheet13
        /// </summary>
        public CroppedBitmap CropT2012(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, int rows, bool isLarge)
        {
            // Adds rows to column parity, so rules 4 to 7 can lay the two sheets out as a
            // checkerboard across the grid. In rules 6 and 7, isLarge can flip that checkerboard
            // tile by tile.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            // Initialization is opened so that SourceRect and the chosen Source are taken into
            // account.
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Parity of col and rows is tested with % 2 == 0, so negative odd values such as -1
            // count as odd.
            switch (useSourceImageIdx)
            {
                // map2 if set, otherwise map1.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Column parity only: even col takes map1 and odd col takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Even col takes map2 and odd col takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Checkerboard: map1 where col and rows share parity, map2 where they differ. col
                // 0, rows 0 gives map1; col 1, rows 0 gives map2; col 1, rows 1 gives map1.
                case 4:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            // Even column: even rows take map1 and odd rows take map2.
                            cropped.Source = rows % 2 == 0 ? map1 : map2;
                        }
                        else
                        {
                            // An odd column shifts the pattern by one row, so even rows take map2
                            // here.
                            cropped.Source = rows % 2 == 0 ? map2 : map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Opposite checkerboard: col 0, rows 0 gives map2 and col 0, rows 1 gives map1.
                case 5:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = rows % 2 == 0 ? map2 : map1;
                        }
                        else
                        {
                            cropped.Source = rows % 2 == 0 ? map1 : map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Uses rule 4's checkerboard for large tiles and rule 5's for others. Same-parity
                // cells give map1 when large and map2 when not. For example, col 2, rows 3 with
                // isLarge false is a mixed-parity cell, so it gets map1.
                case 6:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            if (rows % 2 == 0)
                            {
                                cropped.Source = isLarge ? map1 : map2;
                            }
                            else
                            {
                                cropped.Source = isLarge ? map2 : map1;
                            }
                        }
                        else
                        {
                            // Odd column: each row parity gives the opposite of the even-column
                            // result for the same isLarge value.
                            if (rows % 2 == 0)
                            {
                                cropped.Source = isLarge ? map2 : map1;
                            }
                            else
                            {
                                cropped.Source = isLarge ? map1 : map2;
                            }
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Inverse of rule 6 in every cell. col 2, rows 3 with isLarge false now gives
                // map2.
                case 7:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            if (rows % 2 == 0)
                            {
                                cropped.Source = isLarge ? map2 : map1;
                            }
                            else
                            {
                                cropped.Source = isLarge ? map1 : map2;
                            }
                        }
                        else
                        {
                            // Odd column: even rows give map1 when large, odd rows give map2 when
                            // large.
                            if (rows % 2 == 0)
                            {
                                cropped.Source = isLarge ? map1 : map2;
                            }
                            else
                            {
                                cropped.Source = isLarge ? map2 : map1;
                            }
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Size only, ignoring grid position: large tiles take map1 and others take map2.
                case 8:
                    if (map2 != null)
                    {
                        cropped.Source = isLarge ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and others take map1.
                case 9:
                    if (map2 != null)
                    {
                        cropped.Source = isLarge ? map2 : map1;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 10:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 10 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Finishes initialization with the sheet that the grid and size rules picked.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2013
        /// <summary>
        /// パターンNo.[T2013]
        /// BitmapSheet14
        /// </summary>
        public CroppedBitmap CropT2013(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, int rows, bool isLarge)
        {
            // Takes the same arguments as CropT2012, but the rules never combine them. rows is
            // read only by the checkerboards of rules 4 and 5, and isLarge only by rules 6 and 7.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Eight rules; anything else uses map1.
            switch (useSourceImageIdx)
            {
                // Prefers map2.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Even col takes map1 and odd col takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Even col takes map2 and odd col takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Same checkerboard as rule 4 of CropT2012: cells where col and rows share parity
                // take map1. col 2, rows 5 gives map2.
                case 4:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = rows % 2 == 0 ? map1 : map2;
                        }
                        else
                        {
                            cropped.Source = rows % 2 == 0 ? map2 : map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Opposite checkerboard: col 2, rows 5 gives map1.
                case 5:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = rows % 2 == 0 ? map2 : map1;
                        }
                        else
                        {
                            cropped.Source = rows % 2 == 0 ? map1 : map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map1 and others take map2, regardless of position.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = isLarge ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and others take map1.
                case 7:
                    if (map2 != null)
                    {
                        cropped.Source = isLarge ? map2 : map1;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 8:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 8 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Applies the chosen crop.
            cropped.EndInit();
            return cropped;
        }
        #endregion


        #region T 2015
        /// <summary>
        /// パターンNo.[T2015]
        /// BitmapSheet15
        /// </summary>
        public CroppedBitmap CropT2015(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, bool isSmall)
        {
            // Same parameters as CropT2004, but rules 2 and 3 send small tiles to the opposite
            // sheets.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Four rules; index 5 and above reach the default.
            switch (useSourceImageIdx)
            {
                // map2 when present.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // Small tiles take map1 and all others take map2.
                case 2:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Small tiles take map2 and all others take map1.
                case 3:
                    if (map2 != null)
                    {
                        if (isSmall)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 4:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Falls back to map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Ends initialization after Source has been set on every path.
            cropped.EndInit();
            return cropped;
        }
        #endregion

        #region T 2017
        /// <summary>
        /// パターンNo.[T2017]
        /// BitmapSheet16
        /// </summary>
        public CroppedBitmap CropT2017(BitmapImage map1, BitmapImage map2, Rect rect, int rectX, int rectY, int randNum, int useSourceImageIdx, int col, bool isLarge)
        {
            // Same layout as CropT2007 and CropT2010: column parity, then isLarge, then randNum. A
            // null map1 yields null.
            if (map1 == null)
            {
                return null;
            }

            // You can specify any rectangle within the source bitmap
            // that must be cropped out.
            Int32Rect rectSource = new Int32Rect(rectX, rectY, (int)rect.Width, (int)rect.Height);

            // Create a new CroppedBitmap - to show only a portion of a
            // BitmapImage or BitmapFrame.
            // BeginInit here so that this exact instance can be data-bound
            // from the Image.Source XAML property.
            // SourceRect is defined in Int32Rect type. The members of the
            // class is X, Y, Width, and Height.
            CroppedBitmap cropped = new CroppedBitmap();
            cropped.BeginInit();
            cropped.SourceRect = rectSource;
            // Six rules; unmatched indices use map1.
            switch (useSourceImageIdx)
            {
                // map2 if available.
                case 1:
                    cropped.Source = map2 ?? map1;
                    break;
                // col 0 takes map1 and col 1 takes map2.
                case 2:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // col 0 takes map2 and col 1 takes map1.
                case 3:
                    if (map2 != null)
                    {
                        if (col % 2 == 0)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map1 and others take map2.
                case 4:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map1;
                        }
                        else
                        {
                            cropped.Source = map2;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Large tiles take map2 and others take map1.
                case 5:
                    if (map2 != null)
                    {
                        if (isLarge)
                        {
                            cropped.Source = map2;
                        }
                        else
                        {
                            cropped.Source = map1;
                        }
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // randNum 1 or 3 gives map1; other values give map2.
                case 6:
                    if (map2 != null)
                    {
                        cropped.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropped.Source = map1;
                    }
                    break;
                // Indices outside 1 to 6 use map1.
                default:
                    cropped.Source = map1;
                    break;
            }
            // Seals the instance before it is returned to the caller.
            cropped.EndInit();
            return cropped;
        }
        #endregion
    }
}
