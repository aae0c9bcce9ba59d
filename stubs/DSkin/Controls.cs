// Stand-in for the DSkin WinForms skin library (DSkin.Controls): the skinned panels and progress bar
// are the plain framework controls, with the scroll-bar look settings that callers set.
using System.Drawing;
using System.Windows.Forms;

namespace DSkin.Controls
{
    /// <summary>Scroll-bar look of a DSkinNewPanel. The panel scrolls with the system scroll bar; these settings are kept.</summary>
    public class DSkinScrollBarStyle
    {
        public bool Fillet { get; set; }
        public bool ShowArrow { get; set; } = true;
        public Color BackColor { get; set; } = SystemColors.Control;
        public int Width { get; set; } = SystemInformation.VerticalScrollBarWidth;
        public Color ScrollBarNormalColor { get; set; }
        public Color ScrollBarHoverColor { get; set; }
        public Color ScrollBarPressColor { get; set; }
    }

    /// <summary>A scrolling panel.</summary>
    public class DSkinNewPanel : Panel
    {
        public DSkinNewPanel()
        {
            AutoScroll = true;
        }

        public DSkinScrollBarStyle DSkinVScrollBar { get; } = new DSkinScrollBarStyle();
    }

    public class DSkinPanel : Panel
    {
    }

    public class DSkinProgressBar : ProgressBar
    {
    }
}
