/*
 * Draws one editable tile into its PqVisual. It builds a frozen ImageBrush from a crop of one or
 * two source bitmaps, then draws the tile's shape with that brush. Every public method follows the
 * same path: it returns early if the canvas or the first bitmap is missing, then works out a
 * drawing rectangle and a crop rectangle and builds the brush. It then checks whether the tile's
 * origin lies left of or above the canvas and draws the shape once, or twice when it does, with
 * the second copy shifted by the canvas width or height so the tile wraps to the opposite edge.
 * The rectangle method crops through a CropBitmapP1000 held in a static field, while the triangle,
 * pentagon and hexagon methods crop through Transforms.TransBitmapNonRectSquare.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibBitmapUtilities.CroppedBitmapSourceUse.NonRect;
using LibBitmapUtilities.CroppedBitmapSourceUse.Parquet;
using LibGeometry;
using LibGeometry.Hexagon;
using LibGeometry.Pentagon;
using LibGeometry.Rectangles;
using LibGeometry.Trigon;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

namespace Eltevo.Models.Editor;

/// <summary>
///     Prepares the image brushes and calculates the transforms
/// </summary>
public class EditVisual : IEditVisual
{
    /// <summary>
    ///     The pattern P1000 crop visual interface
    /// </summary>
    private static ICropBitmapP1000 _cropBitmapP1000;

    /// <summary>
    ///     Initializes a new instance of the <see cref="Eltevo.Models.Editor.EditVisual" /> class.
    /// </summary>
    public EditVisual()
    {
        // The field is static but assigned here, so each new EditVisual replaces the cropper that
        // every instance shares.
        _cropBitmapP1000 = new CropBitmapP1000();
    }

    /// <summary>
    ///     Adds Pattern P1000's rectangle to the visual
    /// </summary>
    public void EditP1000(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        bool lockCorners, CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft,
        CornType cornerTypeBottomRight, int editorSelectedTransformIdx, string patternTag, double gapX)
    {
        // Both early returns happen before RenderOpen, so the visual keeps whatever it showed
        // before.
        if (drawCanvas == null)
        {
            return;
        }

        // Only map1 is checked here; map2 is passed on to the cropper as it is.
        if (map1 == null)
        {
            return;
        }

        // fullWidthVisual turns false only when the origin is negative; hv records that the tile
        // is taller than it is wide.
        var fullWidthVisual = true;
        var hv = false;

        var drawingWidth = vis.W;
        var drawingHeight = vis.H;

        // The origin comes from the visual's DescendantBounds, while the other methods read
        // VisualRectX and VisualRectY.
        var visPoint = new Point(vis.DescendantBounds.Location.X, vis.DescendantBounds.Location.Y);
        var visPointLt = new Point(0, 0);

        var rect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingHeight);
        var cropRect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingHeight);
        // The crop is always taken landscape. For W=40 and H=100 the crop becomes 100x40 and hv is
        // set, and hv is then handed to EditorTransformH together with the selected transform
        // index.
        if (drawingWidth >= drawingHeight)
        {
            cropRect.Width = drawingWidth;
            cropRect.Height = drawingHeight;
        }
        else
        {
            hv = true;
            cropRect.Width = drawingHeight;
            cropRect.Height = drawingWidth;
        }

        // Source buffer to ImageBrush
        var imgPBrush = new ImageBrush
        {
            ImageSource = _cropBitmapP1000.CropP1001(map1, map2, cropRect,
                editorSourceRectX,
                editorSourceRectY,
                1, editorSelectedSourceUseIdx),
            TileMode = TileMode.None,
            RelativeTransform = UtilsTransforms.EditorTransformH(editorSelectedTransformIdx, hv)
        };
        // Freezing makes the brush read-only, so WPF does not track changes to it while it is
        // reused for both copies.
        imgPBrush.Freeze();

        // Visual on Left or Top
        if (visPoint.X < 0 || visPoint.Y < 0)
        {
            // For a canvas 800 wide and X=-30, the wrapped copy lands at X=770; the int cast
            // truncates, so -30.6 gives 769.
            if (visPoint.X < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = (int) (visPoint.X + drawCanvas.Width);
                visPointLt.Y = visPoint.Y;
            }

            // When X and Y are both negative, this block runs last and sets X back to the original
            // negative value, so the second copy is shifted only vertically.
            if (visPoint.Y < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = visPoint.X;
                visPointLt.Y = (int) (visPoint.Y + drawCanvas.Height);
            }
        }

        // rectLt keeps the tile's size and is used only when fullWidthVisual is false.
        var rectLt = new Rect(visPointLt.X, visPointLt.Y, drawingWidth, drawingHeight);

        // Everything below draws into this one context, and the finally block makes Close run even
        // if a shape call throws.
        var dc = vis.RenderOpen();

        // patternTag must be non-null, because Equals is called on it in both branches.
        try
        {
            // Rectangle

            if (fullWidthVisual)
            {
                // Command calls
                if (patternTag.Equals("P3003"))
                {
                    // The half gap rounds away from zero, so gapX=5 gives gap 3. A landscape tile
                    // then moves 6 left and 3 up, and a portrait tile moves 3 left and 6 up.
                    // ChevronRect still receives the full gapX, and !hv as its orientation flag.
                    var gap = System.Math.Round(gapX / 2, MidpointRounding.AwayFromZero);
                    rect = !hv
                        ? new Rect(visPoint.X - (gap * 2), visPoint.Y - gap, drawingWidth, drawingHeight)
                        : new Rect(visPoint.X - gap, visPoint.Y - (gap * 2), drawingWidth, drawingHeight);
                    ChevRectangle.ChevronRect(dc, rect, imgPBrush, null, false, true, !hv, gapX);
                }
                else
                {
                    // Every tag other than P3003 draws a rounded rectangle, using the four corner
                    // types and lockCorners.
                    GeoRectangle.RoundRect(dc, rect, imgPBrush, null, false, cornerRadius,
                        lockCorners, true, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);
                }
            }
            else
            {
                // Command calls
                if (patternTag.Equals("P3003"))
                {
                    // The same chevron offset is applied to both the original and the wrapped
                    // rectangle, so the two copies stay aligned.
                    var gap = System.Math.Round(gapX / 2, MidpointRounding.AwayFromZero);
                    if (!hv)
                    {
                        rect = new Rect(visPoint.X - (gap * 2), visPoint.Y - gap, drawingWidth, drawingHeight);
                        rectLt = new Rect(visPointLt.X - (gap * 2), visPointLt.Y - gap, drawingWidth, drawingHeight);
                    }
                    else
                    {
                        rect = new Rect(visPoint.X - gap, visPoint.Y - (gap * 2), drawingWidth, drawingHeight);
                        rectLt = new Rect(visPointLt.X - gap, visPointLt.Y - (gap * 2), drawingWidth, drawingHeight);
                    }

                    // Both chevrons use the same brush and flags; only their positions differ.
                    ChevRectangle.ChevronRect(dc, rect, imgPBrush, null, false, true, !hv, gapX);
                    ChevRectangle.ChevronRect(dc, rectLt, imgPBrush, null, false, true, !hv, gapX);
                }
                else
                {
                    GeoRectangle.RoundRect(dc, rect, imgPBrush, null, false, cornerRadius,
                        lockCorners, true, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight);

                    // The wrapped copy repeats the first call exactly, except for its rectangle.
                    GeoRectangle.RoundRect(dc, rectLt, imgPBrush, null, false, cornerRadius,
                        lockCorners, true, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft,
                        cornerTypeBottomRight);
                }
            }
        }
        finally
        {
            // Close is what ends drawing into the context; skipping it would leave the context
            // open.
            dc.Close();
        }
    }

    /// <summary>
    ///     Adds Pattern N1001's equilateral triangle to the visual
    /// </summary>
    public void EditN1001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW)
    {
        // The triangle methods and the hexagon method dispose the context with a using block
        // instead of an explicit Close.
        if (drawCanvas == null)
        {
            return;
        }

        if (map1 == null)
        {
            return;
        }

        var fullWidthVisual = true;

        // visualPosId is passed unchanged to every TrigonEquilateral call.
        var visualPosId = vis.VisualPosId;

        // The width is forced even. Math.Round uses banker's rounding, so boardW=101 gives 50.5,
        // then 50, then 100, while boardW=103 gives 51.5, then 52, then 104.
        var drawingWidth = (int) System.Math.Round(boardW / 2.0) * 2;
        // This is the equilateral triangle's height. A width of 100 gives 86.60, which rounds to
        // 87.
        var drawingHeight = (int) System.Math.Round(System.Math.Sqrt(3) / 2 * drawingWidth);

        var visPoint = new Point(vis.VisualRectX, vis.VisualRectY);
        var visPointLt = new Point(0, 0);

        var rect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingHeight);
        // The crop is a square of the drawing width, here 100x100, while the shape is 100x87.
        // UniformToFill scales the square image to cover the triangle's bounds.
        var cropRect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingWidth);

        var imgPBrush = new ImageBrush
        {
            ImageSource = Transforms.TransBitmapNonRectSquare(map1, map2, cropRect,
                editorSourceRectX, editorSourceRectY, editorSelectedSourceUseIdx,
                editorSelectedTransformIdx),
            TileMode = TileMode.None,
            Stretch = Stretch.UniformToFill
        };
        imgPBrush.Freeze();

        // Only horizontal wrapping is handled here; a negative Y is drawn as is.
        if (visPoint.X < 0)
        {
            fullWidthVisual = false;
            visPointLt.X = (int) (visPoint.X + drawCanvas.Width);
            visPointLt.Y = visPoint.Y;
        }

        var rectLt = new Rect(visPointLt.X, visPointLt.Y, drawingWidth, drawingHeight);

        // Disposing the context at the end of the using block closes it, so the drawing ends even
        // on an exception.
        using (var dc = vis.RenderOpen())
        {
            if (fullWidthVisual)
            {
                // Command calls
                GeoTrigon.TrigonEquilateral(dc, rect, imgPBrush, null, false, cornerRadius, true, cornerTypeTopLeft,
                    boardW, visualPosId);
            }
            else
            {
                // Command calls
                GeoTrigon.TrigonEquilateral(dc, rect, imgPBrush, null, false, cornerRadius, true, cornerTypeTopLeft,
                    boardW, visualPosId);
                // The wrapped copy uses the same boardW and visualPosId; only its rectangle
                // differs.
                GeoTrigon.TrigonEquilateral(dc, rectLt, imgPBrush, null, false, cornerRadius, true, cornerTypeTopLeft,
                    boardW, visualPosId);
            }
        }
    }

    /// <summary>
    ///     Adds Patterns N1002 and N1004's right triangle to the visual
    /// </summary>
    public void EditN1002(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW, int boardH)
    {
        if (drawCanvas == null)
        {
            return;
        }

        if (map1 == null)
        {
            return;
        }

        var fullWidthVisual = true;
        // visualPosId is passed unchanged to every TrigonRight call.
        var visualPosId = vis.VisualPosId;

        var visPoint = new Point(vis.VisualRectX, vis.VisualRectY);
        var visPointLt = new Point(0, 0);

        // For this shape the drawing rectangle and the crop rectangle are both the board size, so
        // no rounding or derivation takes place.
        var rect = new Rect(visPoint.X, visPoint.Y, boardW, boardH);
        var cropRect = new Rect(visPoint.X, visPoint.Y, boardW, boardH);

        var imgPBrush = new ImageBrush
        {
            ImageSource = Transforms.TransBitmapNonRectSquare(map1, map2, cropRect,
                editorSourceRectX, editorSourceRectY, editorSelectedSourceUseIdx,
                editorSelectedTransformIdx),
            TileMode = TileMode.None,
            Stretch = Stretch.UniformToFill
        };
        imgPBrush.Freeze();

        if (visPoint.X < 0)
        {
            fullWidthVisual = false;
            // The wrapped copy moves right by the canvas width, with the result truncated to an
            // int as in the other methods.
            visPointLt.X = (int) (visPoint.X + drawCanvas.Width);
            visPointLt.Y = visPoint.Y;
        }

        var rectLt = new Rect(visPointLt.X, visPointLt.Y, boardW, boardH);

        using (var dc = vis.RenderOpen())
        {
            // TrigonRight receives boardH before boardW, the reverse of the Rect constructors
            // above.
            if (fullWidthVisual)
            {
                // Command calls
                GeoTrigon.TrigonRight(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardH, boardW, visualPosId);
            }
            else
            {
                // Command calls
                GeoTrigon.TrigonRight(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardH, boardW, visualPosId);
                // Both copies share the same brush and sizes.
                GeoTrigon.TrigonRight(dc, rectLt, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardH, boardW, visualPosId);
            }
        }
    }
    
    /// <summary>
    ///     Adds Patterns N1003 isosceles right triangle to the visual
    /// </summary>
    public void EditN1003(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW, int boardH)
    {
        if (drawCanvas == null)
        {
            return;
        }

        if (map1 == null)
        {
            return;
        }

        var fullWidthVisual = true;

        var visualPosId = vis.VisualPosId;

        // The width is taken as given, and only the height is forced even.
        var drawingWidth = boardW;
        // With banker's rounding, boardH=75 gives 37.5, then 38, then 76, and boardH=73 gives
        // 36.5, then 36, then 72.
        var drawingHeight = (int)System.Math.Round(boardH / 2.0) * 2;

        // sideC is computed once and becomes the height of both the shape rectangle and the crop
        // rectangle.
        var sideC = TriHelper.CalcTriIsoH(drawingWidth, drawingHeight);

        var visPoint = new Point(vis.VisualRectX, vis.VisualRectY);
        var visPointLt = new Point(0, 0);

        // The rectangle's width is drawingHeight and its height is sideC. TrigonIsosceles still
        // receives drawingWidth and drawingHeight separately.
        var rect = new Rect(visPoint.X, visPoint.Y, drawingHeight, sideC);
        var cropRect = new Rect(visPoint.X, visPoint.Y, drawingHeight, sideC);

        var imgPBrush = new ImageBrush
        {
            ImageSource = Transforms.TransBitmapNonRectSquare(map1, map2, cropRect,
                editorSourceRectX, editorSourceRectY, editorSelectedSourceUseIdx,
                editorSelectedTransformIdx),
            TileMode = TileMode.None,
            Stretch = Stretch.UniformToFill
        };
        imgPBrush.Freeze();

        if (visPoint.X < 0)
        {
            fullWidthVisual = false;
            // The wrap works the same way as in the other triangle methods: X moves right by the
            // canvas width, and Y is unchanged.
            visPointLt.X = (int)(visPoint.X + drawCanvas.Width);
            visPointLt.Y = visPoint.Y;
        }

        var rectLt = new Rect(visPointLt.X, visPointLt.Y, drawingHeight, sideC);

        using (var dc = vis.RenderOpen())
        {
            // Each call passes cornerTypeTopLeft only; this shape has no per-corner types.
            if (fullWidthVisual)
            {
                // Command calls
                GeoTrigon.TrigonIsosceles(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, drawingWidth, drawingHeight, visualPosId);
            }
            else
            {
                // Command calls
                GeoTrigon.TrigonIsosceles(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, drawingWidth, drawingHeight, visualPosId);
                GeoTrigon.TrigonIsosceles(dc, rectLt, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, drawingWidth, drawingHeight, visualPosId);
            }
        }
    }
    
    /// <summary>
    ///     Adds Patterns N2001 and N2001X regular pentagon to the visual
    /// </summary>
    public void EditN2001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1, BitmapImage map2, int editorSourceRectX, int editorSourceRectY,
        int editorSelectedSourceUseIdx, CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW)
    {
        if (drawCanvas == null)
        {
            return;
        }

        if (map1 == null)
        {
            return;
        }

        // halfSquare doubles the rounded coordinate to give the side of the square crop.
        const int halfSquare = 2;
        var fullWidthVisual = true;
        // The shape rectangle uses the visual's own W and H, while the crop uses drawingDimension.
        var drawingWidth = vis.W;
        var drawingHeight = vis.H;

        var visualPosId = vis.VisualPosId;

        // The second argument evaluates to 330. If CornerPoint returned X=43.3, the crop side
        // would be 43 times 2, which is 86.
        var drawingDimension =
            (int) System.Math.Round(LibGeometry.MathHelper.CornerPoint(boardW, 690 - 360, 0, 0).X) * halfSquare;


        var visPoint = new Point(vis.VisualRectX, vis.VisualRectY);
        var visPointLt = new Point(0, 0);

        // rect and cropRect differ here: the brush image is a drawingDimension square that
        // UniformToFill stretches over the visual's W x H bounds.
        var rect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingHeight);
        var cropRect = new Rect(visPoint.X, visPoint.Y, drawingDimension, drawingDimension);

        var imgPBrush = new ImageBrush
        {
            ImageSource = Transforms.TransBitmapNonRectSquare(map1, map2, cropRect,
                editorSourceRectX, editorSourceRectY, editorSelectedSourceUseIdx,
                editorSelectedTransformIdx),
            TileMode = TileMode.None,
            Stretch = Stretch.UniformToFill
        };
        imgPBrush.Freeze();

        // Both axes can wrap. As in EditP1000, when both are negative only the vertical shift
        // survives, because the Y block runs last.
        if (visPoint.X < 0 || visPoint.Y < 0)
        {
            if (visPoint.X < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = (int)(visPoint.X + drawCanvas.Width);
                visPointLt.Y = visPoint.Y;
            }

            if (visPoint.Y < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = visPoint.X;
                visPointLt.Y = (int)(visPoint.Y + drawCanvas.Height);
            }
        }

        var rectLt = new Rect(visPointLt.X, visPointLt.Y, drawingWidth, drawingHeight);

        // An explicit try/finally here does the same job as the using blocks in the triangle
        // methods.
        var dc = vis.RenderOpen();

        try
        {
            // PentagonCairoRound receives boardW and visualPosId for both copies.
            if (fullWidthVisual)
            {
                // Command calls
                GeoPentagonCairo.PentagonCairoRound(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW, visualPosId);
            }
            else
            {
                // Command calls
                GeoPentagonCairo.PentagonCairoRound(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW, visualPosId);
                GeoPentagonCairo.PentagonCairoRound(dc, rectLt, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW, visualPosId);
            }
        }
        finally
        {
            // The context is closed whether or not drawing succeeds.
            dc.Close();
        }
    }

    /// <summary>
    ///     Adds Pattern N3001 hexagon to the visual
    /// </summary>
    public void EditN3001(CornerRadius cornerRadius, VisualsCanvas drawCanvas, PqVisual vis, BitmapImage map1,
        BitmapImage map2, int editorSourceRectX, int editorSourceRectY, int editorSelectedSourceUseIdx,
        CornType cornerTypeTopLeft, int editorSelectedTransformIdx, int boardW)
    {
        if (drawCanvas == null)
        {
            return;
        }

        if (map1 == null)
        {
            return;
        }

        var fullWidthVisual = true;
        // The size comes from the visual, as in EditP1000, but the origin comes from VisualRectX
        // and VisualRectY.
        var drawingWidth = vis.W;
        var drawingHeight = vis.H;

        var visPoint = new Point(vis.VisualRectX, vis.VisualRectY);
        var visPointLt = new Point(0, 0);

        var rect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingHeight);
        // The crop is a square of the visual's width, so a visual 120x104 is drawn from a 120x120
        // image scaled by UniformToFill.
        var cropRect = new Rect(visPoint.X, visPoint.Y, drawingWidth, drawingWidth);

        var imgPBrush = new ImageBrush
        {
            ImageSource = Transforms.TransBitmapNonRectSquare(map1, map2, cropRect,
                editorSourceRectX, editorSourceRectY, editorSelectedSourceUseIdx,
                editorSelectedTransformIdx),
            TileMode = TileMode.None,
            Stretch = Stretch.UniformToFill
        };
        imgPBrush.Freeze();

        // The wrap logic matches EditN2001, including the vertical shift overriding the horizontal
        // one when both coordinates are negative.
        if (visPoint.X < 0 || visPoint.Y < 0)
        {
            if (visPoint.X < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = (int) (visPoint.X + drawCanvas.Width);
                visPointLt.Y = visPoint.Y;
            }

            if (visPoint.Y < 0)
            {
                fullWidthVisual = false;
                visPointLt.X = visPoint.X;
                visPointLt.Y = (int) (visPoint.Y + drawCanvas.Height);
            }
        }

        var rectLt = new Rect(visPointLt.X, visPointLt.Y, drawingWidth, drawingHeight);

        using (var dc = vis.RenderOpen())
        {
            // HexagonFlatRound takes boardW but, unlike the triangle and pentagon calls, no
            // visualPosId.
            if (fullWidthVisual)
            {
                // Command calls
                GeoHexagon.HexagonFlatRound(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW);
            }
            else
            {
                // Command calls
                GeoHexagon.HexagonFlatRound(dc, rect, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW);
                // The wrapped hexagon reuses the same frozen brush at the shifted rectangle.
                GeoHexagon.HexagonFlatRound(dc, rectLt, imgPBrush, null, false, cornerRadius, true,
                    cornerTypeTopLeft, boardW);
            }
        }
    }
}
