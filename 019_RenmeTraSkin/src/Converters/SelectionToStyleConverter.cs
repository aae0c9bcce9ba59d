/*
 * Turns a bool selection flag into a brush. The converter parameter picks which part is being
 * coloured: "Border" or "Text". The selected border colour is the same hex value as the unselected
 * text colour, so the two parts swap shades when selection changes. A new brush is built on each
 * call.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RenmeTra.Skin.Converters
{
    public class SelectionToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isSelected)
            {
                var styleType = parameter as string;

                if (isSelected)
                {
                    // 选中状态
                    if (styleType == "Border")
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1f63d1"));
                    if (styleType == "Text")
                        return new SolidColorBrush(Colors.White);
                }
                else
                {
                    // 未选中
                    if (styleType == "Border")
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f4f8ff"));
                    if (styleType == "Text")
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1f63d1"));
                }
            }

            // Reached for a non-bool value, or a parameter that is neither "Border" nor "Text",
            // including null. UnsetValue makes the binding use its FallbackValue or the target
            // property's default instead of assigning null.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
