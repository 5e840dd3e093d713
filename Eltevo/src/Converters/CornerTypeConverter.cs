/*
 * Two WPF converters. One turns "bound value equals the converter parameter" into a checked state
 * for menu items and writes the parameter back when checked. The other negates a bool.
 */
using System;
using System.Windows.Data;

namespace Eltevo.Converters
{
    /// <summary>
    /// 面取りの段数を右クリックメニューで切り替える場合に利用する。
    /// v1.11.0以前の場合、ラジオボタンで表示させていた。
    /// 現状では右クリックからメニューを表示させて設定する。
    /// </summary>
    public class CornerTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: value 2 with parameter 2 gives true, value 3 gives false; a null value
            // stays null.
            return value == null ? null : new Nullable<bool>(value.Equals(parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a checked state pushes the parameter to the source; an unchecked or null state
            // returns Binding.DoNothing, leaving the source untouched.
            return value == null || !value.Equals(true) ? Binding.DoNothing : parameter;
        }
    }

    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value gives false, not true; any non-null value is unboxed as bool.
            return value != null && !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
