/*
 * Crops one rectangular tile out of one of two WPF bitmaps and picks which bitmap to crop from
 * using a mode index, an orientation flag and a random number. CropT1001 and CropT1002 follow the
 * same steps. Each returns null when map1 is missing and truncates the rect size to whole pixels.
 * Each then places the crop at rectX and rectY and sets the source between BeginInit and EndInit.
 * The two differ only in modes 2 and 3, where the mapping from orientation to bitmap is swapped,
 * and in every mode a null map2 falls back to map1.
 */
using System.Windows.Media.Imaging;
using System.Windows;



namespace LibBitmapUtilities.CroppedBitmapSourceUse.Tiles
{
    /// <summary>
    /// Has no fields, so the two methods share no state and can be called in any order.
    /// </summary>
    public class CropBitmapT1000 : ICropBitmapT1000
    {
        /// <summary>
        /// 切り抜いたタイル画像1個を得る。
        /// タイル画像の矩形エリアからCroppedBitmapをつくる。
        /// map1やmap2は、System.Windows.Media.Imaging.BitmapImage 。
        /// 切り抜く幅と高さは、
        ///   rect の Width, Height を使う。double値なので整数に切り捨てる。
        /// </summary>
        /// <param name="map1"></param>
        /// <param name="map2"></param>
        /// <param name="rect"></param>
        /// <param name="rectX"></param>
        /// <param name="rectY"></param>
        /// <param name="randNum"></param>
        /// <param name="useSourceImageIdx"></param>
        /// <returns>切り抜いたタイル画像1個</returns>
        public CroppedBitmap CropT1001(
            BitmapImage map1,
            BitmapImage map2,
            Rect rect,
            int rectX,
            int rectY,
            int randNum,
            int useSourceImageIdx,
            bool isVertical)   // true:タイルが縦が長い。
        {
            // map1 is the fallback source in every branch below, so without it there is nothing to
            // crop and callers must handle a null result.
            if ( map1 == null )
            {
                return null;
            }


            // 幅と高さは rect.Width, rect.Height を使う。
            // double値なので整数に切り捨てる

            int rW = (int)rect.Width;
            // Casting to int truncates toward zero, so a width of 63.9 becomes 63. The rect's own
            // X and Y are ignored, because the position comes from rectX and rectY.
            int rH = (int)rect.Height;
            Int32Rect int32Rect = new Int32Rect(rectX, rectY, rW, rH);

            CroppedBitmap cropBitmap = new CroppedBitmap();

            // CroppedBitmapを生成
            cropBitmap.BeginInit();
            // SourceRect and Source are both set inside the BeginInit/EndInit pair, so the crop is
            // built only once both are known.
            cropBitmap.SourceRect = int32Rect;
            switch (useSourceImageIdx )
            {
                case 1:
                    // Mode 1 prefers map2 whatever the orientation.
                    cropBitmap.Source = map2 == null ? map1 : map2;
                    break;
                case 2:
                    if (map2 != null)
                    {
                        // In this method, mode 2 sends vertical tiles to map2 and horizontal tiles
                        // to map1.
                        if (isVertical)
                        {   // heightが長い場合
                            cropBitmap.Source = map2;
                        } else
                        {   // widthが長い場合
                            cropBitmap.Source = map1;
                        }
                    } else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;
                case 3:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {   // heightが長い場合
                            // Mode 3 is the mirror of mode 2 here: vertical tiles use map1 and
                            // horizontal tiles use map2.
                            cropBitmap.Source = map1;
                        } else
                        {
                            cropBitmap.Source = map2;
                        }
                    } else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;

                case 4:
                    if (map2 != null)
                    {
                        // Only randNum values 1 and 3 select map1, and every other value selects
                        // map2. For example, randNum 2 crops from map2, while 3 crops from map1.
                        cropBitmap.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;

                default:
                    // Any index other than 1 to 4, including 0 and negative numbers, crops from
                    // map1.
                    cropBitmap.Source = map1;
                    break;
            }

            // After EndInit the crop is fixed, so SourceRect and Source can no longer be changed.
            cropBitmap.EndInit();

            return cropBitmap;
        }

        /// <summary>
        /// Identical to CropT1001 except that modes 2 and 3 swap their orientation mapping. As a
        /// result, mode 2 here behaves like mode 3 there, and mode 3 here behaves like mode 2
        /// there.
        /// </summary>
        public CroppedBitmap CropT1002(
            BitmapImage map1,
            BitmapImage map2,
            Rect rect,
            int rectX,
            int rectY,
            int randNum,
            int useSourceImageIdx,
            bool isVertical)    // true:タイルが縦が長い。
        {
            if (map1 == null)
            {
                return null;
            }

            // 幅と高さは rect.Width, rect.Height を使う。
            // double値なので整数に切り捨てる

            int rW = (int)rect.Width;
            int rH = (int)rect.Height;            
            Int32Rect int32Rect = new Int32Rect(rectX, rectY, rW, rH);

            CroppedBitmap cropBitmap = new CroppedBitmap();

            // CroppedBitmapを生成
            cropBitmap.BeginInit();
            cropBitmap.SourceRect = int32Rect;
            switch (useSourceImageIdx)
            {
                case 1:
                    cropBitmap.Source = map2 == null ? map1 : map2;
                    break;
                case 2:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {   // heightが長い場合
                            // Vertical tiles use map1 in mode 2 here, which is the opposite of
                            // CropT1001.
                            cropBitmap.Source = map1;
                        }
                        else
                        {   // widthが長い場合
                            cropBitmap.Source = map2;
                        }
                    }
                    else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;
                case 3:
                    if (map2 != null)
                    {
                        if (isVertical)
                        {   // heightが長い場合
                            // Vertical tiles use map2 in mode 3 here, which is also the opposite
                            // of CropT1001.
                            cropBitmap.Source = map2;
                        }
                        else
                        {
                            cropBitmap.Source = map1;
                        }
                    }
                    else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;

                case 4:
                    if (map2 != null)
                    {
                        // The random choice matches CropT1001: randNum 1 or 3 gives map1, and
                        // anything else gives map2.
                        cropBitmap.Source = randNum == 1 || randNum == 3 ? map1 : map2;
                    }
                    else
                    {
                        cropBitmap.Source = map1;
                    }
                    break;

                default:
                    cropBitmap.Source = map1;
                    break;
            }

            // EndInit completes the crop before the tile is returned to the caller.
            cropBitmap.EndInit();

            return cropBitmap;
        }

    }
}
