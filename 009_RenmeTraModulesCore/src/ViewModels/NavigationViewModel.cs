using Prism.Regions;
using RenmeTra.Modules.Core.Models;

namespace RenmeTra.Modules.Core.ViewModels
{
    /// <summary>
    /// Base for views opened on a file node; copies the node's name and catalog from navigation
    /// parameters, then calls ShowLoad.
    /// </summary>
    public class NavigationViewModel : ExtendViewModelBase, INavigationAware
    {
        public NavigationViewModel(Prism.Ioc.IContainerProvider containerProvider) : base(containerProvider)
        {

        }
        /// <summary>
        /// Gets or sets the name of the open node.
        /// </summary>
        /// <value>The name of the open node.</value>
        public string OpenNodeName { get; set; }

        public string FileCatalog { get; set; }

        /// <summary>
        /// 显示加载动画
        /// </summary>
        public virtual void ShowLoad()
        {

        }

        #region 窗口导航
        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always reuses the existing instance instead of creating a new view per navigation.
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            // A missing "TBFileNodeModel" parameter leaves both properties null rather than
            // throwing.
            navigationContext.Parameters.TryGetValue("TBFileNodeModel", out TBFileNodeModel tBFileNodeModel);
            OpenNodeName = tBFileNodeModel?.FileName;
            FileCatalog = tBFileNodeModel?.FileCatalog;

            ShowLoad();
        }
        #endregion
    }
}
