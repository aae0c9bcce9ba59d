using RenmeTra.Modules.Core.Enums;
using RenmeTra.Modules.Core.Events;
using RenmeTra.Modules.Core.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Input;

namespace RenmeTra.Modules.Core.ViewModels
{
    /// <summary>
    /// Settings page for the colour theme and the window effect switch.
    /// </summary>
    public class ThemeViewModel : BindableBase
    {
        public ThemeViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            ThemeChangedCommand = new DelegateCommand<object>(ThemeChanged);
            ChangeWindowEffectCommand = new DelegateCommand<object>(ChangeWindowEffect);

            // ThemeEnum.None leaves SelectedTheme null so no theme option shows as selected.
            if (ThemeSwitcher.CurrentTheme != ThemeEnum.None)
            {
                SelectedTheme = ThemeSwitcher.CurrentTheme.ToString();
            }

            // Starts from the stored setting so the switch reflects the last saved choice.
            IsWindowEffectEnabled = Properties.Settings.Default.WindowEffect;
        }

        private string selectedTheme;
        private readonly IEventAggregator _eventAggregator;

        public string SelectedTheme
        {
            get { return selectedTheme; }
            set { SetProperty(ref selectedTheme, value); }
        }

        /// <summary>
        /// true开启 false关闭
        /// </summary>
        private bool isWindowEffectEnabled;

        public bool IsWindowEffectEnabled
        {
            get { return isWindowEffectEnabled; }
            set { SetProperty(ref isWindowEffectEnabled, value); }
        }
        /// <summary>
        /// 选择主题
        /// </summary>
        public ICommand ThemeChangedCommand { get; }
        /// <summary>
        /// 窗口效果
        /// </summary>
        public ICommand ChangeWindowEffectCommand { get; }
        /// <summary>
        /// 选择主题
        /// </summary>
        /// <param name="themeName"></param>
        private void ThemeChanged(object themeName)
        {
            // The displayed selection changes even when the name does not parse to a ThemeEnum;
            // only a parsable, case-insensitive name switches the theme.
            SelectedTheme = themeName.ToString();
            //切换主题
            if (Enum.TryParse(themeName.ToString(), true, out ThemeEnum theme))
            {
                var app = Application.Current;
                ThemeSwitcher.SwitchTheme(theme, app);
            }
        }
        /// <summary>
        /// 窗口效果
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeWindowEffect(object obj)
        {
            // Writes the setting in memory only; nothing here calls Save, and subscribers of
            // ChangeWindowEffectEvent apply the effect.
            Properties.Settings.Default.WindowEffect = Convert.ToBoolean(obj);
            //发布设置窗口效果
            _eventAggregator.GetEvent<ChangeWindowEffectEvent>().Publish(Convert.ToBoolean(obj));
        }
    }
}
