/*
 * Holds one node of an error tree for display. Each node carries its names, an image path, a
 * brush, a command, a menu list and its own child nodes, so nodes nest into a tree of any depth.
 * No property raises change notification, so a bound view only sees values that are present when
 * it reads them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class ErrorTreeNodeViewModel
    {
        private string errorName;
        private string showName;
        private string imagePath;
        private SolidColorBrush foregroundColor;
        private ICommand errorTreeChoosedCommand;
        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// </summary>
        private List<AnBiaoMenuListModel> anbiaoMenuList;
        /// <summary>
        /// Adding or removing items is reported to bound views, but the Children setter raises
        /// nothing, so a view bound to the old collection does not see a replacement collection.
        /// </summary>
        private ObservableCollection<ErrorTreeNodeViewModel> children;
        public string ErrorName
        {
            get
            {
                return this.errorName;
            }
            set
            {
                errorName = value;
            }
        }

        public string ShowName
        {
            get
            {
                return this.showName;
            }
            set
            {
                showName = value;
            }
        }
        public string imagepath
        {
            get
            {
                return this.imagePath;
            }
            set
            {
                imagePath = value;
            }
        }
        public SolidColorBrush ForegroundColor
        {
            get
            {
                return this.foregroundColor;
            }
            set
            {
                foregroundColor = value;
            }
        }

        public ICommand ErrorTreeChoosedCommand
        {
            get
            {
                return this.errorTreeChoosedCommand;
            }
            set
            {
                errorTreeChoosedCommand = value;
            }
        }

        public List<AnBiaoMenuListModel> aniBiaoMenuList
        {
            get
            {
                return this.anbiaoMenuList;
            }
            set
            {
                anbiaoMenuList = value;
            }
        }
        public ObservableCollection<ErrorTreeNodeViewModel> Children
        {
            get
            {
                return this.children;
            }
            set
            {
                children = value;
            }
        }
        /// <summary>
        /// Creating Children here means a new node starts with an empty child list rather than
        /// null, so callers can add to it right away.
        /// </summary>
        public ErrorTreeNodeViewModel()
        {
            this.Children = new ObservableCollection<ErrorTreeNodeViewModel>();
        }
    }
}
