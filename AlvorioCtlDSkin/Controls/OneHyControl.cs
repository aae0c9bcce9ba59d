using System.Drawing;
using System.Windows.Forms;

namespace AlvorioCtlDSkin.Controls
{
    /// <summary>
    /// A selectable tile for one member identity (unit type): shows the description, keeps the type
    /// key in Tag, and is drawn highlighted while IsSelected.
    /// </summary>
    public class OneHyControl : UserControl
    {
        public Label lblName;
        private bool isSelected;

        public OneHyControl(string desc, string type)
        {
            hyName = desc;
            Tag = type;
            Size = new Size(200, 60);
            BorderStyle = BorderStyle.FixedSingle;
            lblName = new Label { Name = "lblName", Text = desc, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(lblName);
            IsSelected = false;
        }

        /// <summary>The identity's description as shown on the tile.</summary>
        public string hyName { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                BackColor = value ? Color.FromArgb(46, 108, 249) : Color.White;
                lblName.ForeColor = value ? Color.White : Color.FromArgb(51, 51, 51);
            }
        }
    }
}
