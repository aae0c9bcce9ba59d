/*
 * Code-behind for the deduction-choice dialog view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace RenmeTra.WebShow.Ctl.Views
{
	/// <summary>
	/// ConsumeView.xaml 的交互逻辑
	/// </summary>
	public partial class ConsumeView : UserControl
	{
		public ConsumeView()
		{
			InitializeComponent();
		}
	}
}
