// Stand-in for the Syncfusion WPF controls (Syncfusion.Windows.Shared): a plain
// ChromelessWindow, a percent text box and a colour picker, written in own simple code.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]

namespace Syncfusion.Windows.Shared
{
    /// <summary>A plain window; stands in for the Syncfusion chromeless window.</summary>
    public class ChromelessWindow : Window
    {
    }

    /// <summary>A text box that shows and edits a percentage held between MinValue and MaxValue.</summary>
    public class PercentTextBox : TextBox
    {
        /// <summary>Lowest allowed value.</summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            nameof(MinValue), typeof(double), typeof(PercentTextBox),
            new PropertyMetadata(0.0, OnLimitChanged));

        /// <summary>Highest allowed value.</summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            nameof(MaxValue), typeof(double), typeof(PercentTextBox),
            new PropertyMetadata(100.0, OnLimitChanged));

        /// <summary>The shown percentage; null shows an empty box.</summary>
        public static readonly DependencyProperty PercentValueProperty = DependencyProperty.Register(
            nameof(PercentValue), typeof(double?), typeof(PercentTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnPercentValueChanged, CoercePercentValue));

        /// <summary>Creates the box and shows the current value.</summary>
        public PercentTextBox()
        {
            ShowValue();
        }

        /// <summary>Lowest allowed value.</summary>
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        /// <summary>Highest allowed value.</summary>
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        /// <summary>The percentage, held between MinValue and MaxValue.</summary>
        public double? PercentValue
        {
            get => (double?)GetValue(PercentValueProperty);
            set => SetValue(PercentValueProperty, value);
        }

        /// <inheritdoc/>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ReadText();
        }

        /// <inheritdoc/>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                ReadText();
                e.Handled = true;
            }
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(PercentValueProperty);
        }

        private static void OnPercentValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PercentTextBox)d).ShowValue();
        }

        private static object CoercePercentValue(DependencyObject d, object baseValue)
        {
            var box = (PercentTextBox)d;
            if (baseValue is not double value)
            {
                return baseValue;
            }
            if (value < box.MinValue)
            {
                return box.MinValue;
            }
            if (value > box.MaxValue && box.MaxValue >= box.MinValue)
            {
                return box.MaxValue;
            }
            return value;
        }

        /// <summary>Parses the typed text (with or without "%") back into PercentValue.</summary>
        private void ReadText()
        {
            string text = (Text ?? string.Empty).Replace("%", string.Empty).Trim();
            if (text.Length == 0)
            {
                PercentValue = null;
            }
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                PercentValue = value;
            }
            ShowValue();
        }

        private void ShowValue()
        {
            double? value = PercentValue;
            Text = value.HasValue ? value.Value.ToString("0.##", CultureInfo.CurrentCulture) + " %" : string.Empty;
        }
    }

    /// <summary>A button showing a colour; clicking it lets the user type a colour (#AARRGGBB or a name).</summary>
    public class ColorPicker : ContentControl
    {
        /// <summary>The chosen colour.</summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            nameof(Color), typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnColorPropertyChanged));

        private readonly Button _Button = new Button { MinWidth = 24, MinHeight = 18 };
        private readonly TextBox _Input = new TextBox { MinWidth = 100, ToolTip = "Type #AARRGGBB or a colour name, then Enter" };
        private readonly System.Windows.Controls.Primitives.Popup _Popup = new System.Windows.Controls.Primitives.Popup
        {
            StaysOpen = false,
        };

        /// <summary>Builds the button and its popup text box.</summary>
        public ColorPicker()
        {
            _Popup.Child = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(4),
                Child = _Input,
            };
            _Popup.PlacementTarget = _Button;
            _Button.Click += (s, e) =>
            {
                _Input.Text = Color.ToString(CultureInfo.InvariantCulture);
                _Popup.IsOpen = true;
                _Input.Focus();
                _Input.SelectAll();
            };
            _Input.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    ApplyInput();
                    _Popup.IsOpen = false;
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    _Popup.IsOpen = false;
                    e.Handled = true;
                }
            };
            var panel = new Grid();
            panel.Children.Add(_Button);
            panel.Children.Add(_Popup);
            Content = panel;
            ShowColor();
        }

        /// <summary>Raised whenever Color changes.</summary>
        public event PropertyChangedCallback ColorChanged;

        /// <summary>The chosen colour.</summary>
        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            picker.ShowColor();
            picker.ColorChanged?.Invoke(picker, e);
        }

        /// <summary>Reads the typed text with ColorConverter; ignores text that is not a colour.</summary>
        private void ApplyInput()
        {
            try
            {
                if (ColorConverter.ConvertFromString(_Input.Text.Trim()) is Color color)
                {
                    Color = color;
                }
            }
            catch (FormatException)
            {
            }
        }

        private void ShowColor()
        {
            _Button.Background = new SolidColorBrush(Color);
            _Button.ToolTip = Color.ToString(CultureInfo.InvariantCulture);
        }
    }
}
