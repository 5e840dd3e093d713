/*
 * Flattens two visuals into one bitmap. Background and content are each rendered into their own
 * width-by-height, 96-DPI premultiplied BGRA target, then drawn as images into one drawing group,
 * background first. That drawing is rendered into a third bitmap, which is returned.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Eltevo.RenderExport
{
    static public class ExportMethods
    {
        public static RenderTargetBitmap ExportImage(int width, int height, Visual canvasBg, Visual canvasContent)
        {
            // Create a RenderTargetBitmap with the desired size.
            var backgroundBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            var contentBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

            // ---
            backgroundBitmap.Render(canvasBg);
            contentBitmap.Render(canvasContent);
            // ---

            // Create an ImageDrawing instances.
            DrawingGroup drawingGroup = new DrawingGroup();
            // Children draw in insertion order, so the content image is painted over the
            // background and its transparent pixels let the background show through.
            var i1 = new ImageDrawing(backgroundBitmap, new Rect(0, 0, backgroundBitmap.Width, backgroundBitmap.Height));
            var i2 = new ImageDrawing(contentBitmap, new Rect(0, 0, contentBitmap.Width, contentBitmap.Height));

            drawingGroup.Children.Add(i1);
            drawingGroup.Children.Add(i2);

            // At 96 DPI a bitmap's Width and Height in device-independent units equal its pixel
            // size, so an 800 by 600 input yields an 800 by 600 result.
            var rtb = new RenderTargetBitmap((int)backgroundBitmap.Width, (int)backgroundBitmap.Height, 96, 96, PixelFormats.Pbgra32);

            var drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                dc.DrawDrawing(drawingGroup);
            }

            rtb.Render(drawingVisual);

            return rtb;
        }
    }
}
