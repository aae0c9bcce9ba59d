/*
 * Provides an empty abstract base for check point list items and a subclass that adds only the
 * PropertyChanged plumbing. CheckPointShowModel declares no properties, so derived types call
 * OnPropertyChanged from their own setters.
 */
namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 检测点子菜单基类
    /// </summary>
    public abstract class CheckPointListItemBase
    {
    }

    // 检测点展示模型，用于通知属性变化
    public class CheckPointShowModel : CheckPointListItemBase, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
