/*
 * Maps a bool binding value to one of two values of type T, and back. The derived converter gives
 * Collapsed for true and Visible for false, the reverse of the usual mapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Eltevo.Converters
{
    public class BooleanConverter<T> : IValueConverter
    {
        public BooleanConverter(T trueValue, T falseValue)
        {
            this.True = trueValue;
            this.False = falseValue;
        }

        public T True { get; set; }
        public T False { get; set; }

        public virtual object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boxed true, including null, yields False.
            return (value is bool && (bool)value) ? this.True : this.False;
        }

        public virtual object ConvertBack(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            // Only a value equal to True converts back to true; any other value, null included,
            // gives false.
            return value is T && EqualityComparer<T>.Default.Equals((T)value, this.True);
        }
    }

    public class BooleanToVisibilityInvConverter : BooleanConverter<Visibility>
    {
        public BooleanToVisibilityInvConverter() :
            base(Visibility.Collapsed, Visibility.Visible)
        { }
    }
}
