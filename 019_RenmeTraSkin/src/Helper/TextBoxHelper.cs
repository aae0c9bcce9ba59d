/*
 * Attached Placeholder text for TextBox and PasswordBox. For a TextBox, the placeholder is written
 * into Text with the PlaceholderForeground brush while the box is empty and unfocused, and is
 * removed again on focus. A PasswordBox cannot display plain text, so a sibling TextBox is created
 * in the same Panel and swapped in while the password is empty and unfocused; focusing that
 * sibling swaps back. The Loaded, change and focus events each rerun the same state check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenmeTra.Skin.Helper
{
    public static class TextBoxHelper
    {
        /// <summary>
        /// Only a change of this value attaches the event handlers. A box that never has
        /// Placeholder set keeps the empty default and gets no placeholder behaviour.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(TextBoxHelper),
                new PropertyMetadata(string.Empty, OnPlaceholderChanged));

        /// <summary>
        /// Brush for placeholder text, gray unless set. It has no change callback, so changing it
        /// does not recolour a placeholder that is already showing.
        /// </summary>
        public static readonly DependencyProperty PlaceholderForegroundProperty =
            DependencyProperty.RegisterAttached("PlaceholderForeground", typeof(Brush), typeof(TextBoxHelper),
                new PropertyMetadata(Brushes.Gray));

        public static string GetPlaceholder(DependencyObject obj)
        {
            return (string)obj.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(DependencyObject obj, string value)
        {
            obj.SetValue(PlaceholderProperty, value);
        }

        public static Brush GetPlaceholderForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(PlaceholderForegroundProperty);
        }

        public static void SetPlaceholderForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(PlaceholderForegroundProperty, value);
        }

        /// <summary>
        /// The immediate update covers a box that is already in the tree. The Loaded handler covers
        /// a box whose Placeholder is set before it has a parent; a PasswordBox needs a parent
        /// Panel to place its placeholder.
        /// </summary>
        private static void OnPlaceholderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox textBox)
            {
                textBox.Loaded += TextBox_Loaded;
                textBox.TextChanged += TextBox_TextChanged;
                textBox.GotFocus += TextBox_GotFocus;
                textBox.LostFocus += TextBox_LostFocus;

                UpdatePlaceholderVisibility(textBox);
            }
            else if (d is PasswordBox passwordBox)
            {
                passwordBox.Loaded += PasswordBox_Loaded;
                passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
                passwordBox.GotFocus += PasswordBox_GotFocus;
                passwordBox.LostFocus += PasswordBox_LostFocus;

                UpdatePlaceholderVisibility(passwordBox);
            }
        }

        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        private static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        private static void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((TextBox)sender);
        }

        private static void PasswordBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        private static void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        private static void PasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceholderVisibility((PasswordBox)sender);
        }

        /// <summary>
        /// The placeholder lives in Text itself, so anything bound to Text sees the placeholder
        /// string while it shows. With Placeholder "Search", an empty unfocused box gets Text
        /// "Search" in the placeholder brush. On focus, Text equals "Search", so it is cleared and
        /// the brush removed.
        /// </summary>
        private static void UpdatePlaceholderVisibility(TextBox textBox)
        {
            var placeholder = GetPlaceholder(textBox);

            // If TextBox is empty and not focused, show placeholder
            if (string.IsNullOrEmpty(textBox.Text) && !textBox.IsFocused && !string.IsNullOrEmpty(placeholder))
            {
                textBox.Foreground = GetPlaceholderForeground(textBox);
                // Setting Text raises TextChanged, which re-enters this method. With non-empty
                // text and no focus neither branch applies, so the re-entry stops there.
                textBox.Text = placeholder;
            }
            // If text is placeholder and TextBox is focused, clear it
            else if (textBox.Text == placeholder && textBox.IsFocused)
            {
                // ClearValue drops the local brush so the Foreground from style or inheritance
                // applies again, instead of pinning a colour.
                textBox.ClearValue(Control.ForegroundProperty);
                textBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Works only when the box's direct visual parent is a Panel; otherwise nothing is shown.
        /// The placeholder is found by the name "_" + box name + "Placeholder", so PasswordBoxes in
        /// the same Panel need distinct names to get separate placeholders.
        /// </summary>
        private static void UpdatePlaceholderVisibility(PasswordBox passwordBox)
        {
            var placeholder = GetPlaceholder(passwordBox);

            // If PasswordBox is empty and not focused, create a TextBox to show placeholder
            if (string.IsNullOrEmpty(passwordBox.Password) && !passwordBox.IsFocused && !string.IsNullOrEmpty(placeholder))
            {
                if (VisualTreeHelper.GetParent(passwordBox) is Panel parent)
                {
                    // First, try to find an existing placeholder TextBox
                    TextBox placeholderTextBox = FindPlaceholderTextBox(parent, passwordBox.Name);

                    // If not found, create a new one
                    if (placeholderTextBox == null)
                    {
                        // The placeholder takes the box's Style, size, margin, border and
                        // alignment so it sits in the same spot. It starts collapsed and is made
                        // visible below, after Grid.Column is copied, which also happens each time
                        // an existing placeholder is reused.
                        placeholderTextBox = new TextBox
                        {
                            Name = "_" + passwordBox.Name + "Placeholder",
                            Text = placeholder,
                            Foreground = GetPlaceholderForeground(passwordBox),
                            Style = passwordBox.Style,
                            Width = passwordBox.Width,
                            Height = passwordBox.Height,
                            Margin = passwordBox.Margin,
                            BorderThickness = passwordBox.BorderThickness,
                            VerticalAlignment = passwordBox.VerticalAlignment,
                            HorizontalAlignment = passwordBox.HorizontalAlignment,
                            Visibility = Visibility.Collapsed
                        };

                        // When placeholder TextBox gets focus, switch to PasswordBox
                        placeholderTextBox.GotFocus += (s, e) =>
                        {
                            // Focusing the PasswordBox raises its GotFocus, which reruns the
                            // update. It then finds the box visible and focused and changes
                            // nothing.
                            placeholderTextBox.Visibility = Visibility.Collapsed;
                            passwordBox.Visibility = Visibility.Visible;
                            passwordBox.Focus();
                        };

                        // Insert placeholder TextBox after PasswordBox
                        int index = parent.Children.IndexOf(passwordBox);
                        // Inserting directly after the box keeps the placeholder next to it in the
                        // Panel's child order, which stack-like panels use for layout.
                        parent.Children.Insert(index + 1, placeholderTextBox);
                    }

                    // Copy Grid.Column from PasswordBox
                    Grid.SetColumn(placeholderTextBox, Grid.GetColumn(passwordBox));

                    // Show placeholder TextBox, hide PasswordBox
                    placeholderTextBox.Visibility = Visibility.Visible;
                    // The collapsed PasswordBox stays in the tree, so its Password and event
                    // handlers remain and it can be brought back.
                    passwordBox.Visibility = Visibility.Collapsed;
                }
            }
            else if (passwordBox.Visibility == Visibility.Collapsed)
            {
                // If PasswordBox has content or is focused, restore it and hide placeholder TextBox
                if (VisualTreeHelper.GetParent(passwordBox) is Panel parent)
                {
                    // Reached when the box is collapsed and now has content, focus or an empty
                    // Placeholder. It is restored only if its placeholder sibling is found; with
                    // no Panel parent or no match the box stays collapsed.
                    var placeholderTextBox = FindPlaceholderTextBox(parent, passwordBox.Name);
                    if (placeholderTextBox != null)
                    {
                        placeholderTextBox.Visibility = Visibility.Collapsed;
                        passwordBox.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over the Panel's direct children by the generated name; returns null when
        /// none matches.
        /// </summary>
        private static TextBox FindPlaceholderTextBox(Panel parent, string passwordBoxName)
        {
            string placeholderName = "_" + passwordBoxName + "Placeholder";
            foreach (var child in parent.Children)
            {
                if (child is TextBox textBox && textBox.Name == placeholderName)
                {
                    return textBox;
                }
            }
            return null;
        }
    }
}
