/*
 * Sets the control's width from the length of an AreaName property. The property is read by
 * reflection from whatever object is the DataContext, and the width is recomputed on every
 * DataContext change.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// AreaButton.xaml 的交互逻辑
    /// </summary>
    public partial class AreaButton : UserControl
    {
        public AreaButton()
        {
            InitializeComponent();
            
            // 监听DataContext变化,动态调整Width
            this.DataContextChanged += OnDataContextChanged;
        }
        
        /// <summary>
        /// A five-character name gives 5 * 10 + 32 = 82. A name of 0 to 2 characters, a missing
        /// property or a non-string value gives 52. A null DataContext leaves Width as it was.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // 获取DataContext中的AreaName属性
                var areaName = this.DataContext.GetType().GetProperty("AreaName")?.GetValue(this.DataContext) as string;
                
                // 根据AreaName长度动态设置Width
                this.Width = 52d; // 默认宽度
                
                // 如果名称长度大于2,按长度增加宽度
                if (!string.IsNullOrEmpty(areaName) && areaName.Length > 2)
                {
                    // 每个字符10px，另加32px
                    this.Width = areaName.Length * 10 + 32;
                }
            }
        }
    }
}
