/*
 * Code-behind for the browser dialog view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace RenmeTra.WebShow.Ctl.Views
{
	/// <summary>
	/// CtrBrowserView.xaml 的交互逻辑
	/// </summary>
	public partial class CtrBrowserView : UserControl
	{
		public CtrBrowserView()
		{
			InitializeComponent();
		}
	}
}
