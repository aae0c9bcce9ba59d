/*
 * Makes a PasswordBox's Password usable in bindings through two attached properties: BindPassword
 * switches syncing on or off, and PasswordValue carries the text. When syncing is on, typing
 * raises PasswordChanged, which copies Password into PasswordValue. A binding that writes
 * PasswordValue reaches Password through OnPasswordValueChanged. Equality checks in both
 * directions stop each update from being echoed back forever.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.CommonView.Helper
{
    /// <summary>
    /// 提供PasswordBox的扩展属性
    /// </summary>
    public static class PasswordBoxHelper
    {
        /// <summary>
        /// 绑定使能属性
        /// </summary>
        public static readonly DependencyProperty BindPasswordProperty =
            DependencyProperty.RegisterAttached(
                "BindPassword",
                typeof(bool),
                typeof(PasswordBoxHelper),
                new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// 密码值绑定属性
        /// </summary>
        public static readonly DependencyProperty PasswordValueProperty =
            DependencyProperty.RegisterAttached(
                "PasswordValue",
                typeof(string),
                typeof(PasswordBoxHelper),
                new PropertyMetadata(string.Empty, OnPasswordValueChanged));

        /// <summary>
        /// 获取绑定使能属性
        /// </summary>
        public static bool GetBindPassword(DependencyObject obj)
        {
            return (bool)obj.GetValue(BindPasswordProperty);
        }

        /// <summary>
        /// 设置绑定使能属性
        /// </summary>
        public static void SetBindPassword(DependencyObject obj, bool value)
        {
            obj.SetValue(BindPasswordProperty, value);
        }

        /// <summary>
        /// 获取密码值
        /// </summary>
        public static string GetPasswordValue(DependencyObject obj)
        {
            return (string)obj.GetValue(PasswordValueProperty);
        }

        /// <summary>
        /// 设置密码值
        /// </summary>
        public static void SetPasswordValue(DependencyObject obj, string value)
        {
            obj.SetValue(PasswordValueProperty, value);
        }

        /// <summary>
        /// 绑定使能属性变更事件
        /// </summary>
        private static void OnBindPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PasswordBox passwordBox)
            {
                // Detaching first means setting true several times never stacks handlers, and
                // setting false leaves the box detached.
                passwordBox.PasswordChanged -= PasswordChanged;

                if ((bool)e.NewValue)
                {
                    passwordBox.PasswordChanged += PasswordChanged;
                    // 绑定启用时立即同步初始密码
                    SyncPassword(passwordBox);
                }
            }
        }

        /// <summary>
        /// 密码值属性变更事件
        /// </summary>
        private static void OnPasswordValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The string is compared with the boxed new value. When the change came from
            // PasswordChanged the values are equal and nothing is written back. A null new value
            // never equals a string, so the box is cleared to an empty string.
            if (d is PasswordBox passwordBox && !passwordBox.Password.Equals(e.NewValue))
            {
                passwordBox.Password = e.NewValue?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// 密码变更时更新绑定属性
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                // Writing PasswordValue fires OnPasswordValueChanged, which finds Password already
                // equal and stops.
                SetPasswordValue(passwordBox, passwordBox.Password);
            }
        }

        /// <summary>
        /// 同步密码值
        /// </summary>
        private static void SyncPassword(PasswordBox passwordBox)
        {
            // This only writes when the two differ, so a bound source sees text typed before
            // syncing was enabled.
            if (!passwordBox.Password.Equals(GetPasswordValue(passwordBox)))
            {
                SetPasswordValue(passwordBox, passwordBox.Password);
            }
        }
    }
}
