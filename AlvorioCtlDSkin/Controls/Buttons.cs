using System.Drawing;
using System.Windows.Forms;

namespace AlvorioCtlDSkin.Controls
{
    /// <summary>Primary (blue) dialog button.</summary>
    public class BlueButton : Button
    {
        public BlueButton()
        {
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.FromArgb(46, 108, 249);
            ForeColor = Color.White;
        }
    }

    /// <summary>Secondary (white/gray) dialog button.</summary>
    public class WhiteGrayButton : Button
    {
        public WhiteGrayButton()
        {
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.White;
            ForeColor = Color.FromArgb(102, 102, 102);
        }
    }
}
