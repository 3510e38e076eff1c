/*
 * Turns a System.Drawing Icon into a WPF ImageSource for one-way bindings by rendering it to a PNG
 * in memory and decoding the first frame.
 */
namespace AutoMate.Triggers.UI.WPF.Converters {

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class IconToImageSourceConverter : IValueConverter {

        /// <summary>
        /// The stream is rewound so the decoder reads the PNG from its start. It is not disposed
        /// here, since the returned frame may still read from it under BitmapCacheOption.Default;
        /// the bitmap is disposed once its bytes are written.
        /// </summary>
        private static ImageSource GetImageSource(Icon icon) {
            Bitmap bitmap = icon.ToBitmap();
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Png);
            bitmap.Dispose();
            ms.Seek(0, SeekOrigin.Begin);
            var decoder = new PngBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
            return decoder.Frames.Count > 0 ? decoder.Frames[0] : null;
        }

        #region Convert(value, targetType, parameter, culture)...
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            Icon icon = value as Icon;
            // A value that is not an Icon, including null, converts to null.
            if (icon == null) return null;
            else return IconToImageSourceConverter.GetImageSource(icon);
        }
        #endregion
        #region ConvertBack(value, targetType, parameter, culture)...
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
        #endregion
    }
}
