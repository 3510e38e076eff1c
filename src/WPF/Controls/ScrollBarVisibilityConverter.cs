/*
 * Maps a bool binding to scroll bar visibility: true gives Auto, while false or null gives Hidden.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    [ValueConversion(typeof(bool), typeof(ScrollBarVisibility))]
    class ScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return ScrollBarVisibility.Hidden;
            else return (bool)value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Auto converts back to true; Visible, Disabled and Hidden all give false.
            if (value == null) return false;
            else return (ScrollBarVisibility)value == ScrollBarVisibility.Auto;
        }
    }
}
