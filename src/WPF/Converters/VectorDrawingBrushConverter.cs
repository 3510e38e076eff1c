/*
 * Parses a XAML string into a Brush for bindings, falling back to a transparent brush.
 */
namespace AutoMate.Triggers.UI.WPF.Converters {

    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Windows.Media;

    [ValueConversion(typeof(string), typeof(Brush))]
    public class VectorDrawingBrushConverter : IValueConverter {

        /// <summary>
        /// Blank input, XAML that parses to something other than a Brush, and any parse exception
        /// all give Brushes.Transparent, so the binding never receives null.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Brush brush = Brushes.Transparent;
            try {
                string source = value as string;
                if (!string.IsNullOrWhiteSpace(source)) {
                    brush = XamlReader.Parse(source) as Brush ?? Brushes.Transparent;
                }
            }
            catch { }
            return brush;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException("No conversion for DrawingBrush to ConstructId");
        }
    }
}
