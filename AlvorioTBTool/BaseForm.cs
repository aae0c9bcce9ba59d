using System.Windows.Forms;

namespace AlvorioTBTool
{
    /// <summary>
    /// Base of the tool's pages and dialogs. The opener calls OnPrepareOpen first and shows the form
    /// only when it returns true.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>The tool's shared context.</summary>
        public Bizlogic.TBContext TBContext => Bizlogic.TBContext.Instance;

        /// <summary>Checks made before the form opens; false cancels opening.</summary>
        public virtual bool OnPrepareOpen()
        {
            return true;
        }

        /// <summary>Redraws the page after data behind it changed.</summary>
        public virtual void RefreshPage()
        {
            Refresh();
        }
    }
}
