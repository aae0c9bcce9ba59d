/*
 * Main window code-behind that restores the maximized state, size and theme from saved user
 * settings when loaded and writes them back when closing. It also forwards function list selection
 * changes to the view model's command.
 */
using RenmeTra.Modules.Core.Models;
using RenmeTra.Modules.Core.Properties;
using RenmeTra.Modules.Core.Services;
using Panuon.WPF.UI;
using System;
using System.ComponentModel;
using System.Windows;
using MessageBox = System.Windows.MessageBox;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : WindowX
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowState = Settings.Default.Maximized ? WindowState.Maximized : WindowState.Normal;
            // The stored size is applied only in the normal state and only when both dimensions
            // are positive, so zero values keep the XAML size.
            if (WindowState == WindowState.Normal &&
                Settings.Default.WindowWidth > 0 &&
                Settings.Default.WindowHeight > 0)
            {
                Width = Settings.Default.WindowWidth;
                Height = Settings.Default.WindowHeight;
            }

            // The theme name is parsed ignoring case; an unknown or empty name leaves the current
            // theme.
            if (Enum.TryParse(Settings.Default.Theme, true, out Enums.ThemeEnum theme))
            {
                ThemeSwitcher.SwitchTheme(theme, Application.Current);
            }

            var screen = SystemParameters.WorkArea;
            // Centering uses the width and height set above. For example, a 1920-wide work area at
            // 0 with a 1200-wide window gives Left 360.
            Left = screen.Left + (screen.Width - Width) / 2;
            Top = screen.Top + (screen.Height - Height) / 2;
        }

        private void FunctionList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) =>
            (DataContext as ViewModels.MainWindowViewModel)?.SelectionChangedCommand.Execute(e);

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Settings.Default.Maximized = WindowState == WindowState.Maximized;
            // The size is saved only in the normal state, so a maximized size does not replace the
            // restore size.
            if (WindowState == WindowState.Normal)
            {
                Settings.Default.WindowWidth = Width;
                Settings.Default.WindowHeight = Height;
            }

            // The Default theme is never written, so the setting keeps whatever was stored before.
            if (ThemeSwitcher.CurrentTheme != Enums.ThemeEnum.Default)
            {
                Settings.Default.Theme = ThemeSwitcher.CurrentTheme.ToString();
            }

            Settings.Default.Save();
        }
    }
}
