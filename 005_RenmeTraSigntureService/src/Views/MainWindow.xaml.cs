/*
 * Window shell that loads its XAML and is placed at -1000, -1000, so it normally sits outside the
 * visible screen.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.SigntureService.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.Left = -1000; this.Top = -1000;
        }
    }
}
