using RenmeTra.Modules.Core.Enums;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// 切换皮肤主题：把主题色写入程序资源 "ThemeBrush"（界面以 DynamicResource 引用）
    /// </summary>
    public static class ThemeSwitcher
    {
        private static readonly Dictionary<ThemeEnum, string> ThemeColors = new Dictionary<ThemeEnum, string>
        {
            { ThemeEnum.Classic, "#2D64B3" },
            { ThemeEnum.White, "#F5F5F5" },
            { ThemeEnum.LightGreen, "#5CB85C" },
            { ThemeEnum.LightBlue, "#5BC0DE" },
            { ThemeEnum.Blue, "#1E6FD9" },
            { ThemeEnum.Black, "#333333" },
            { ThemeEnum.Pink, "#E88AA8" },
            { ThemeEnum.BSMYGreen, "#1AAD7A" },
        };

        /// <summary>
        /// 当前主题（未切换过为 Default）
        /// </summary>
        public static ThemeEnum CurrentTheme { get; private set; } = ThemeEnum.Default;

        /// <summary>
        /// 切换主题；没有颜色的主题（Default）不改变界面
        /// </summary>
        public static void SwitchTheme(ThemeEnum theme, Application app)
        {
            // Default has no colour entry, so it returns here and CurrentTheme keeps its previous
            // value.
            if (app == null || !ThemeColors.TryGetValue(theme, out var color))
            {
                return;
            }
            // The resource is replaced with a new brush rather than changed in place, so elements
            // that use DynamicResource pick up the new brush.
            app.Resources["ThemeBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            // Set only after the brush is applied, so CurrentTheme always names a theme that was
            // actually applied.
            CurrentTheme = theme;
        }
    }
}
