/*
 * WPF one-way value converter that maps a status label string to an image resource for display;
 * ConvertBack returns null for every input.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RenmeTra.AccurateBid.Core.Converters
{
    /// <summary>
    /// 状态标识与图片转换函数
    /// </summary>
    public class StateImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value becomes null here, matches no case and falls through to
            // the default.
            var strVal = value as string;

            switch (strVal)
            {
                case "未开始":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.start;
                case "进行中":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.doing1;
                case "已完成":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.success;
                case "风险":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.warning;
                case "淘汰":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.cancel;

                // A second set of result labels, whose pass, fail and skip images are reused by
                // the prefixed groups below; this set's problem label shares the warning image
                // with the risk label above.
                case "合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.hege;
                case "不合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.bhege;
                case "存在问题":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.warning;
                case "跳过":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.tiaoguo;

                // Each prefixed group repeats the same three outcomes and returns the same images
                // as the unprefixed labels, so a new category would mean three more cases that
                // reuse those images.
                case "文本合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.hege;
                case "文本不合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.bhege;
                case "文本跳过":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.tiaoguo;

                case "电子标书合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.hege;
                case "电子标书不合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.bhege;
                case "电子标书跳过":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.tiaoguo;

                case "材料一致性合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.hege;
                case "材料一致性不合格":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.bhege;
                case "材料一致性跳过":
                    return global::RenmeTra.AccurateBid.Core.Properties.Resources.tiaoguo;
                // Unknown labels yield an empty string instead of an image resource.
                default:
                    return "";
            }

        }

        /// <summary>
        /// Always null: a two-way binding cannot turn an image back into a label.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
