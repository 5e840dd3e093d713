/*
 * A DrawingVisual that carries an id, a width and height, an X and Y position and an integer
 * position index as dependency properties, defaulting to Guid.Empty and zeros. The class only
 * stores these values; what is drawn comes from whatever code renders into the visual.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Eltevo.Models.Visuals;

public class PqVisual : DrawingVisual
{
    /// <summary>
    /// Registration names must be unique for the owner type, and these are the names property paths
    /// see, so width and height are known as W and H.
    /// </summary>
    public static readonly DependencyProperty VisualIdProp =
        DependencyProperty.Register("Id", typeof(Guid), typeof(PqVisual), new FrameworkPropertyMetadata(Guid.Empty));
    public static readonly DependencyProperty VisualRectWidthProp =
        DependencyProperty.Register("W", typeof(double), typeof(PqVisual), new PropertyMetadata(0.0));
    public static readonly DependencyProperty VisualRectHeightProp =
        DependencyProperty.Register("H", typeof(double), typeof(PqVisual), new PropertyMetadata(0.0));
    public static readonly DependencyProperty VisualRectXProp =
        DependencyProperty.Register("VisualRectX", typeof(double), typeof(PqVisual), new PropertyMetadata(0.0));
    public static readonly DependencyProperty VisualRectYProp =
        DependencyProperty.Register("VisualRectY", typeof(double), typeof(PqVisual), new PropertyMetadata(0.0));
    public static readonly DependencyProperty VisualPosIdProp =
        DependencyProperty.Register("VisualPosId", typeof(int), typeof(PqVisual), new PropertyMetadata(0));

    public PqVisual()
    {
    }

    public Guid Id {
        get => (Guid)GetValue(VisualIdProp);
        set => SetValue(VisualIdProp, value);
    }

    public double W {
        get => (double)GetValue(VisualRectWidthProp);
        set => SetValue(VisualRectWidthProp, value);
    }

    public double H {
        get => (double)GetValue(VisualRectHeightProp);
        set => SetValue(VisualRectHeightProp, value);
    }

    public double VisualRectX {
        get => (double)GetValue(VisualRectXProp);
        set => SetValue(VisualRectXProp, value);
    }

    public double VisualRectY {
        get => (double)GetValue(VisualRectYProp);
        set => SetValue(VisualRectYProp, value);
    }

    public int VisualPosId {
        get => (int)GetValue(VisualPosIdProp);
        set => SetValue(VisualPosIdProp, value);
    }
}
