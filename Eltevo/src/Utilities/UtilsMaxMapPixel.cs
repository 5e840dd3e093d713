using System.Windows.Media.Imaging;

namespace Eltevo.Utilities {
    /// <summary>
    /// Despite the names, these return the smaller dimension when both maps exist. If only one
    /// exists they return that one, and if neither exists they return 0.
    /// </summary>
    public static class UtilsMaxMapPixel {
        public static int MaxMapPixelWidth(this BitmapImage map1, BitmapImage map2) {
            // Any null forces the map1 branch, which falls back to map2 when map1 is null.
            return map1 == null || map2 == null || map1.PixelWidth < map2.PixelWidth ? map1?.PixelWidth ?? map2?.PixelWidth ?? 0 : map2.PixelWidth;
        }
        public static int MaxMapPixelHeight(this BitmapImage map1, BitmapImage map2) {
            return map1 == null || map2 == null || map1.PixelHeight < map2.PixelHeight ? map1?.PixelHeight ?? map2?.PixelHeight ?? 0 : map2.PixelHeight;
        }
    }
}
