/*
 * Brush helpers for previews and the editor canvas: freezing a solid fill, choosing between a
 * preview brush and an image brush, and building an image brush from one of two bitmaps.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Utilities {
    public static class UtilsBrush {
        public static Brush FillBrush(this SolidColorBrush previewFillColor) {

            // Freezes the caller's brush itself and returns that same instance; a frozen brush can
            // no longer be changed and can be used across threads.
            Brush brush = previewFillColor;
            if(brush.CanFreeze) brush.Freeze();
            return brush;

        }
        public static Brush ImgBrush(bool isPrev, Brush brush, ImageBrush imgBrush) {
            
            // Preview mode always returns brush; otherwise the image brush is returned, which is
            // null when none was given.
            if(imgBrush != null) {
                if(!isPrev) {
                    return imgBrush;
                } else { 
                    return brush; 
                }
            } else {
                if(!isPrev) {
                    return null;
                } else { 
                    return brush; 
                }
            } 
            
        }
        public static ImageBrush ImgBrushEditorCanvas(int selIdx, BitmapImage map1, BitmapImage map2) {

            ImageBrush previewImageBrush = new() { };

            // Index 0 selects map1 and 1 selects map2; any other index or a null map leaves an
            // empty, unfrozen ImageBrush with no source.
            switch(selIdx) {
                case 0:
                    if(map1 != null) {
                        previewImageBrush.ImageSource = map1;
                        // TileMode.None draws the image once instead of repeating it.
                        previewImageBrush.TileMode = TileMode.None;
                        previewImageBrush.Freeze();
                    }
                    break;
                case 1:
                    if(map2 != null) {
                        previewImageBrush.ImageSource = map2;
                        previewImageBrush.TileMode = TileMode.None;
                        previewImageBrush.Freeze();
                    }
                    break;
            }

            return previewImageBrush;
            
        }
    }
}
