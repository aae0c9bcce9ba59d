/*
 * Holds one node of a file tree for display. Each node stores a file name, a display name, a brush
 * and a selection command, and holds child nodes of the same type, so nodes nest into a tree. None
 * of the properties raises change notification. Only adding to or removing from Children is
 * reported to a bound view.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class TreeNodeViewModel
    {
        private string fileName;
        private string showName;
        private SolidColorBrush foregroundColor;
        private ICommand fileTreeChoosedCommand;
        /// <summary>
        /// The setter raises nothing, so a bound view does not see a replacement collection;
        /// changing the existing one is seen.
        /// </summary>
        private ObservableCollection<TreeNodeViewModel> children;
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                fileName = value;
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

        public ICommand FileTreeChoosedCommand
        {
            get
            {
                return this.fileTreeChoosedCommand;
            }
            set
            {
                fileTreeChoosedCommand = value;
            }
        }

        public ObservableCollection<TreeNodeViewModel> Children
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
        /// Starting with an empty collection lets callers add children at once. Leaf nodes simply
        /// keep it empty, so code walking the tree needs no null check.
        /// </summary>
        public TreeNodeViewModel()
        {
            this.Children = new ObservableCollection<TreeNodeViewModel>();
        }
    }
}
