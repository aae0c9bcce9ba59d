/*
 * A user control whose constructor only calls InitializeComponent to build its XAML-declared
 * elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// ImportFileButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class ImportFileButtonControl : UserControl
    {
        public ImportFileButtonControl()
        {
            InitializeComponent();
        }
    }
}
