/*
 * Adds placeholder hints to TextBox and PasswordBox through the attached Placeholder and
 * PlaceholderForeground properties. For a TextBox, the hint is written into Text itself, in the
 * placeholder brush, while the box is empty and unfocused, and removed when it gains focus. A
 * PasswordBox cannot show plain text, so a sibling TextBox holding the hint is created in the same
 * Panel and found again by a name built from the PasswordBox's Name. The two controls then swap
 * visibility. Setting Placeholder hooks load, change and focus events, and every one of them leads
 * to the matching UpdatePlaceholderVisibility overload.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenmeTra.CommonView.Helper
{
    /// <summary>
    /// 提供TextBox和PasswordBox的扩展属性
    /// </summary>
    public static class TextBoxHelper
    {
        /// <summary>
        /// 占位符附加属性
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached(
                "Placeholder",
                typeof(string),
                typeof(TextBoxHelper),
                new PropertyMetadata(string.Empty, OnPlaceholderChanged));

        /// <summary>
        /// 占位符颜色附加属性
        /// </summary>
        public static readonly DependencyProperty PlaceholderForegroundProperty =
            DependencyProperty.RegisterAttached(
                "PlaceholderForeground",
                typeof(Brush),
                typeof(TextBoxHelper),
                new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// 获取占位符属性值
        /// </summary>
        public static string GetPlaceholder(DependencyObject obj)
        {
            return (string)obj.GetValue(PlaceholderProperty);
        }

        /// <summary>
        /// 设置占位符属性值
        /// </summary>
        public static void SetPlaceholder(DependencyObject obj, string value)
        {
            obj.SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// 获取占位符颜色属性值
        /// </summary>
        public static Brush GetPlaceholderForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(PlaceholderForegroundProperty);
        }

        /// <summary>
        /// 设置占位符颜色属性值
        /// </summary>
        public static void SetPlaceholderForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(PlaceholderForegroundProperty, value);
        }

        /// <summary>
        /// 占位符属性变更处理
        /// </summary>
        private static void OnPlaceholderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // 处理TextBox
            if (d is TextBox textBox)
            {
                // Loaded runs the check again once the box is in the tree and its focus state is
                // settled.
                textBox.Loaded += TextBox_Loaded;
                textBox.TextChanged += TextBox_TextChanged;
                textBox.GotFocus += TextBox_GotFocus;
                textBox.LostFocus += TextBox_LostFocus;
                UpdatePlaceholderVisibility(textBox);
            }
            // 处理PasswordBox
            else if (d is PasswordBox passwordBox)
            {
                // Loaded matters most here: until the box has a visual parent, the PasswordBox
                // overload finds no Panel and does nothing.
                passwordBox.Loaded += PasswordBox_Loaded;
                passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
                passwordBox.GotFocus += PasswordBox_GotFocus;
                passwordBox.LostFocus += PasswordBox_LostFocus;
                UpdatePlaceholderVisibility(passwordBox);
            }
        }

        /// <summary>
        /// TextBox加载完成事件
        /// </summary>
        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        /// <summary>
        /// TextBox文本变更事件
        /// </summary>
        private static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        /// <summary>
        /// TextBox获得焦点事件
        /// </summary>
        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        /// <summary>
        /// TextBox失去焦点事件
        /// </summary>
        private static void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        /// <summary>
        /// PasswordBox加载完成事件
        /// </summary>
        private static void PasswordBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        /// <summary>
        /// PasswordBox密码变更事件
        /// </summary>
        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        /// <summary>
        /// PasswordBox获得焦点事件
        /// </summary>
        private static void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        /// <summary>
        /// PasswordBox失去焦点事件
        /// </summary>
        private static void PasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        /// <summary>
        /// 更新TextBox的占位符显示状态
        /// </summary>
        private static void UpdatePlaceholderVisibility(TextBox textBox)
        {
            string placeholder = GetPlaceholder(textBox);

            // 当文本为空且未获得焦点时显示占位符
            if (string.IsNullOrEmpty(textBox.Text) && !textBox.IsFocused && !string.IsNullOrEmpty(placeholder))
            {
                textBox.Foreground = GetPlaceholderForeground(textBox);
                textBox.Text = placeholder;
            }
            // 当显示占位符且获得焦点时清空文本
            else if (textBox.Text == placeholder && textBox.IsFocused)
            {
                // ClearValue, rather than assigning a brush, brings back whatever foreground the
                // style or inheritance supplies.
                textBox.ClearValue(System.Windows.Controls.Control.ForegroundProperty);
                textBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// 更新PasswordBox的占位符显示状态
        /// </summary>
        private static void UpdatePlaceholderVisibility(PasswordBox passwordBox)
        {
            string placeholder = GetPlaceholder(passwordBox);

            // 当密码为空且未获得焦点时显示占位符
            if (string.IsNullOrEmpty(passwordBox.Password) && !passwordBox.IsFocused && !string.IsNullOrEmpty(placeholder))
            {
                // Only Panel parents are handled. Inside a Border or content control the cast
                // gives null and no hint appears.
                var parent = VisualTreeHelper.GetParent(passwordBox) as Panel;
                if (parent != null)
                {
                    // 查找是否已存在占位符TextBox
                    var placeholderTextBox =
                        FindPlaceholderTextBox(parent, passwordBox.Name);

                    // 如果不存在则创建新的占位符TextBox
                    if (placeholderTextBox == null)
                    {
                        placeholderTextBox = new TextBox
                        {
                            // 使用基于PasswordBox名称的唯一名称
                            Name = $"_{passwordBox.Name}Placeholder",
                            Text = placeholder,
                            // 将占位符文本颜色改为灰色
                            Foreground = GetPlaceholderForeground(passwordBox),
                            // 与PasswordBox保持相同的样式
                            Style = passwordBox.Style,
                            Width = passwordBox.Width,
                            Height = passwordBox.Height,
                            // 与PasswordBox保持相同的边距
                            Margin = passwordBox.Margin,
                            // 与PasswordBox保持相同的边框
                            BorderThickness = passwordBox.BorderThickness,
                            // 与PasswordBox保持相同的垂直对齐
                            VerticalAlignment = passwordBox.VerticalAlignment,
                            // 与PasswordBox保持相同的水平对齐
                            HorizontalAlignment = passwordBox.HorizontalAlignment
                        };

                        // Focus landing on the hint hands it to the PasswordBox. The box is made
                        // visible before Focus, so the PasswordBox's own GotFocus check does not
                        // take the collapsed branch.
                        placeholderTextBox.GotFocus += (s, e) =>
                        {
                            placeholderTextBox.Visibility = Visibility.Collapsed;
                            passwordBox.Visibility = Visibility.Visible;
                            passwordBox.Focus();
                        };

                        placeholderTextBox.Visibility = Visibility.Collapsed;

                        var index = parent.Children.IndexOf(passwordBox);
                        // It is inserted straight after the PasswordBox, so it comes later in
                        // z-order and draws over the same cell.
                        parent.Children.Insert(index + 1, placeholderTextBox);
                    }

                    // Row and column are copied on every call so the hint follows the box. Panels
                    // other than Grid ignore these values.
                    Grid.SetColumn(placeholderTextBox, Grid.GetColumn(passwordBox));
                    Grid.SetRow(placeholderTextBox, Grid.GetRow(passwordBox));

                    placeholderTextBox.Visibility = Visibility.Visible;
                    passwordBox.Visibility = Visibility.Collapsed;
                }
            }
            // 当显示占位符且获得焦点时显示密码框
            else if (passwordBox.Visibility == Visibility.Collapsed)
            {
                var parent = VisualTreeHelper.GetParent(passwordBox) as Panel;
                if (parent != null)
                {
                    var placeholderTextBox =
                        FindPlaceholderTextBox(parent, passwordBox.Name);

                    if (placeholderTextBox != null)
                    {
                        placeholderTextBox.Visibility = Visibility.Collapsed;
                        passwordBox.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// 在父容器中查找关联的占位符TextBox
        /// </summary>
        private static TextBox FindPlaceholderTextBox(
            Panel parent,
            string passwordBoxName)
        {
            // This must produce the same name assigned when the hint box was created.
            string placeholderName = $"_{passwordBoxName}Placeholder";

            foreach (var child in parent.Children)
            {
                if (child is TextBox tb && tb.Name == placeholderName)
                {
                    return tb;
                }
            }
            return null;
        }
    }
}
