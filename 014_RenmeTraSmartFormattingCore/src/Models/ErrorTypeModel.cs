/*
 * Holds one error category for display: an internal name, a shown name, an image path, a
 * foreground brush, a command run when the entry is chosen, and a list of menu entries. The class
 * raises no change notifications, so a bound view only sees values that are set before it reads
 * them.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class ErrorTypeModel
    {
        private string errorName;

        public string ErrorName
        {
            get { return errorName; }
            set { errorName = value; }
        }
        private string showName;

        public string ShowName
        {
            get { return showName; }
            set { showName = value; }
        }

        private string _imagepath;

        public string imagepath
        {
            get { return _imagepath; }
            set { _imagepath = value; }
        }

        private SolidColorBrush foregroundColor;

        public SolidColorBrush ForegroundColor
        {
            get { return foregroundColor; }
            set { foregroundColor = value; }
        }
        private ICommand errorTreeChoosedCommand;

        public ICommand ErrorTreeChoosedCommand
        {
            get { return errorTreeChoosedCommand; }
            set { errorTreeChoosedCommand = value; }
        }

        /// <summary>
        /// The list is not created here and stays null until a caller assigns one, so readers must
        /// check for null before iterating it.
        /// </summary>
        private List<AnBiaoMenuListModel> _aniBiaoMenuList;

        public List<AnBiaoMenuListModel> aniBiaoMenuList
        {
            get { return _aniBiaoMenuList; }
            set { _aniBiaoMenuList = value; }
        }
    }
}
