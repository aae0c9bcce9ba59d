/*
 * A user control whose constructor only runs InitializeComponent, which constructs the element
 * tree declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// DocumentOptimizeWordTextButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class DocumentOptimizeWordTextButtonControl : UserControl
    {
        public DocumentOptimizeWordTextButtonControl()
        {
            InitializeComponent();
        }
    }
}
