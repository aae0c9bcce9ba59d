/*
 * Attached properties that mirror a PasswordBox's Password, which is a plain CLR property and
 * cannot be bound, into a bindable PasswordValue string. Setting BindPassword to true hooks
 * PasswordChanged, so each edit is copied into PasswordValue. Setting PasswordValue writes the
 * text back into the box. Both directions compare before writing, so a change made by one side
 * does not bounce back through the other.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Helper
{
 public static class PasswordBoxHelper
 {
 public static readonly DependencyProperty BindPasswordProperty =
 DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false, OnBindPasswordChanged));

 public static readonly DependencyProperty PasswordValueProperty =
 DependencyProperty.RegisterAttached("PasswordValue", typeof(string), typeof(PasswordBoxHelper), new PropertyMetadata(string.Empty, OnPasswordValueChanged));

 public static bool GetBindPassword(DependencyObject obj)
 {
 return (bool)obj.GetValue(BindPasswordProperty);
 }

 public static void SetBindPassword(DependencyObject obj, bool value)
 {
 obj.SetValue(BindPasswordProperty, value);
 }

 public static string GetPasswordValue(DependencyObject obj)
 {
 return (string)obj.GetValue(PasswordValueProperty);
 }

 public static void SetPasswordValue(DependencyObject obj, string value)
 {
 obj.SetValue(PasswordValueProperty, value);
 }

 private static void OnBindPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
 {
 if (!(d is PasswordBox passwordBox))
 return;

 // Unhooking first means setting BindPassword to true again never attaches the handler twice, and
 // setting it to false leaves it detached.
 passwordBox.PasswordChanged -= PasswordChanged;

 if ((bool)e.NewValue)
 {
 passwordBox.PasswordChanged += PasswordChanged;
 // Copies the box's current Password into PasswordValue, making the box the source at the moment
 // binding is turned on.
 SyncPassword(passwordBox);
 }
 }

 private static void OnPasswordValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
 {
 if (!(d is PasswordBox passwordBox))
 return;

 // Update PasswordBox only if value changed
 if (!passwordBox.Password.Equals(e.NewValue))
 {
 // A null PasswordValue clears the box. This write-back runs whether or not BindPassword is on; it
 // needs only a PasswordBox.
 passwordBox.Password = e.NewValue?.ToString() ?? string.Empty;
 }
 }

 private static void PasswordChanged(object sender, RoutedEventArgs e)
 {
 if (sender is PasswordBox passwordBox)
 {
 SetPasswordValue(passwordBox, passwordBox.Password);
 }
 }

 private static void SyncPassword(PasswordBox passwordBox)
 {
 // Sync initial value
 if (!passwordBox.Password.Equals(GetPasswordValue(passwordBox)))
 {
 SetPasswordValue(passwordBox, passwordBox.Password);
 }
 }
 }
}
