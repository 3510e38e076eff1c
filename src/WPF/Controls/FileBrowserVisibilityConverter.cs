/*
 *  - This helper class provides the ability to Visibility for UI elements based on
 *    the FileBrowser's mode. If mode is set to Folder, the Visibility is set to
 *    Collapsed; otherwise, it's set to Visible.
 */

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// One-way only: Folder mode gives Collapsed and every other mode gives Visible. ConvertBack
    /// always throws NotSupportedException.
    /// </summary>
    [ValueConversion(typeof(FileBrowserMode), typeof(Visibility))]
    internal class FileBrowserVisibilityConverter : IValueConverter
    {
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
        {
            if (value == null)
                return false;

            return ((FileBrowserMode)value == FileBrowserMode.Folder) ?
                Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
