/*
 * User control whose constructor only loads its XAML via InitializeComponent.
 */
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    public partial class TextButtonItem : UserControl
    {
        public TextButtonItem()
        {
            InitializeComponent();
        }
    }
}
