/*
 * Draws a horizontal ruler: a base line, a tick every SmallStep units, a longer tick with a number
 * every Step units, and a vertical marker line at Chip. Every setting is a dependency property
 * registered with AffectsRender, so changing any of them redraws the ruler through OnRender. Ruler
 * units are multiplied by Zoom to get pixels, and Marks chooses whether ticks hang from the top
 * edge or rise from the bottom.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Eltevo.Models.Visuals;

public class PixelRuler : FrameworkElement
{
    // Statics
    private static readonly Brush GrayBrush = new SolidColorBrush(Color.FromArgb(255, 63, 63, 70));
    private static readonly Brush ChipBrush = new SolidColorBrush(Color.FromArgb(255, 0, 122, 204));
    /// <summary>
    /// Assigned only in the static constructor, and only when the main window already exists; every
    /// label takes its PixelsPerDip from this single reading.
    /// </summary>
    private static DpiScale DpiInfo {
        get;
    }

    /// <summary>
    /// Half of the Height the instance has at construction, 8.5 with the default of 17; it fixes
    /// tick lengths and label offsets, and later Height changes do not update it.
    /// </summary>
    private readonly double _SegmentHeight;
    private readonly Pen _ThinPen = new(GrayBrush, 1.0);
    private readonly Pen _RedPen = new(ChipBrush, 1.0);

    // Dependency Properties
    public static readonly DependencyProperty LengthProperty;
    public static readonly DependencyProperty AutoSizeProperty;
    public static readonly DependencyProperty ZoomProperty;
    public static readonly DependencyProperty SmallStepProperty;
    public static readonly DependencyProperty StepProperty;
    public static readonly DependencyProperty ChipProperty;
    public static readonly DependencyProperty CountShiftProperty;
    public static readonly DependencyProperty MarksProperty;

    // Constructor
    static PixelRuler()
    {
        LengthProperty = DependencyProperty.Register(
                "Length",
                typeof(double),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(20.0, FrameworkPropertyMetadataOptions.AffectsRender));

        AutoSizeProperty = DependencyProperty.Register(
                "AutoSize",
                typeof(bool),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        ZoomProperty = DependencyProperty.Register(
                "Zoom",
                typeof(double),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        SmallStepProperty = DependencyProperty.Register(
                "SmallStep",
                typeof(double),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(25.0, FrameworkPropertyMetadataOptions.AffectsRender));

        StepProperty = DependencyProperty.Register(
                "Step",
                typeof(double),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsRender));

        ChipProperty = DependencyProperty.Register(
                "Chip",
                typeof(double),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(-1000.0, FrameworkPropertyMetadataOptions.AffectsRender));

        CountShiftProperty = DependencyProperty.Register(
                "CountShift",
                typeof(int),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        MarksProperty = DependencyProperty.Register(
                "Marks",
                typeof(MarksLocation),
                typeof(PixelRuler),
                new FrameworkPropertyMetadata(MarksLocation.Up, FrameworkPropertyMetadataOptions.AffectsRender));

        // The constructor reads this default, because values from markup are applied only after
        // the object has been constructed.
        HeightProperty.OverrideMetadata(typeof(PixelRuler), new FrameworkPropertyMetadata(17.0));
        if (Views.MainWindow.AppWindow is not null) {
            DpiInfo = VisualTreeHelper.GetDpi(Views.MainWindow.AppWindow);
        }
    }

    public PixelRuler()
    {
        _SegmentHeight = Height / 2.0;
        FreezeResources();
    }

    #region Properties

    public double Length {
        // With AutoSize on, the stored value is ignored and the ruler spans its laid-out width:
        // ActualWidth 400 at Zoom 2 gives Length 200, which OnRender multiplies back to a
        // 400-pixel line.
        get => AutoSize ? ActualWidth / Zoom : (double)GetValue(LengthProperty);
        set => SetValue(LengthProperty, value);
    }

    public bool AutoSize {
        get => (bool)GetValue(AutoSizeProperty);
        set {
            SetValue(AutoSizeProperty, value);
            InvalidateVisual();
        }
    }

    public double Zoom {
        get => (double)GetValue(ZoomProperty);
        set {
            SetValue(ZoomProperty, value);
            InvalidateVisual();
        }
    }

    public double SmallStep {
        get => (double)GetValue(SmallStepProperty);
        set {
            SetValue(SmallStepProperty, value);
            InvalidateVisual();
        }
    }

    public double Step {
        get => (double)GetValue(StepProperty);
        set {
            SetValue(StepProperty, value);
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Marker position in pixels, not multiplied by Zoom; the default of -1000 puts the line far
    /// left of the ruler's start.
    /// </summary>
    public double Chip {
        get => (double)GetValue(ChipProperty);
        set => SetValue(ChipProperty, value);
    }

    /// <summary>
    /// Added to each label's value, so CountShift -50 makes the tick at unit 100 read 50.
    /// </summary>
    public int CountShift {
        get => (int)GetValue(CountShiftProperty);
        set => SetValue(CountShiftProperty, value);
    }

    public MarksLocation Marks {
        get => (MarksLocation)GetValue(MarksProperty);
        set => SetValue(MarksProperty, value);
    }

    #endregion

    private void FreezeResources()
    {
        if (GrayBrush.CanFreeze) {
            GrayBrush.Freeze();
        }
        if (ChipBrush.CanFreeze) {
            ChipBrush.Freeze();
        }
        if (_ThinPen.CanFreeze) {
            _ThinPen.Freeze();
        }
        if (_RedPen.CanFreeze) {
            _RedPen.Freeze();
        }
    }
    protected override void OnRender(DrawingContext dc)
    {
        base.OnRender(dc);
        double positionX;
        double scaleHeightEnd;
        double actualRulerLength = Length * Zoom;
        if (Marks == MarksLocation.Up) {
            dc.DrawLine(_ThinPen, new(0, 0), new(actualRulerLength, 0));
        }
        else {
            dc.DrawLine(_ThinPen, new(0, Height), new(actualRulerLength, Height));
        }
        // Ticks start at 0 and stop before Length, so a tick exactly at Length is not drawn:
        // Length 200 with SmallStep 25 gives ticks at 0 through 175.
        for (double i = 0; i < Length; i += SmallStep) {
            positionX = i * Zoom;
            if (Marks == MarksLocation.Up) {
                // The % test picks multiples of Step: with SmallStep 25 and Step 100, ticks at 0,
                // 100 and 200 run down to _SegmentHeight (8.5), and the rest run down to half that
                // (4.25).
                scaleHeightEnd = i % Step == 0 ? _SegmentHeight : _SegmentHeight / 2.0;
                dc.DrawLine(_ThinPen, new(positionX, 0), new(positionX, scaleHeightEnd));
            }
            else {
                // For any other Marks value, ticks rise from the bottom edge: a major tick runs
                // from 17 up to 8.5, a minor one from 17 up to 12.75.
                scaleHeightEnd = i % Step == 0 ? _SegmentHeight : _SegmentHeight * 1.5;
                dc.DrawLine(_ThinPen, new(positionX, Height), new(positionX, scaleHeightEnd));
            }
            if (i != 0 && i % Step == 0 && i < Length) {
                FormattedText ft = new(
                    (i + CountShift).ToString(CultureInfo.CurrentCulture),
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"),
                    11,
                    GrayBrush,
                    DpiInfo.PixelsPerDip) {
                    TextAlignment = TextAlignment.Left
                };
                ft.SetFontWeight(FontWeights.Regular);
                // Text starts 2 pixels right of its tick; on top marks its bottom sits 1 pixel
                // above the ruler's bottom edge, otherwise 4 pixels below the half-height line.
                dc.DrawText(ft, Marks == MarksLocation.Up
                    ? new(positionX + 2, Height - (ft.Height + 1))
                    : new Point(positionX + 2, Height - _SegmentHeight - (ft.Height - 4)));
            }
        }
        dc.DrawLine(_RedPen, new Point(Chip, 0), new(Chip, Height));
    }
}
