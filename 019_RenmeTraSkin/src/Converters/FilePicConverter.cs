/*
 * Maps a bound value's string form to an icon image path for WPF bindings. "Word" and "Pdf" pick a
 * pack-URI path into the RenmeTra.Skin assembly's Assets. Any other value, including null, falls
 * through to an empty string.
 */
using System;
using System.Windows.Data;

namespace RenmeTra.Skin.Converters
{
    public class FilePicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value?.ToString())
            {
                case "Word":
                    return "/RenmeTra.Skin;component/Assets/WordIcon3.png";
                case "Pdf":
                    return "/RenmeTra.Skin;component/Assets/PDFIcon.png";
                default:
                    break;
            };
            // Reached for null and for every string other than the two cases above. Matching is
            // exact and case-sensitive, so "word" or "PDF" end here.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
