using System.Configuration;

namespace RenmeTra.Modules.Core.Properties
{
    /// <summary>
    /// 用户设置（user.config）：窗口状态、尺寸、主题与窗口效果
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so reads and writes from several threads are serialized,
        /// and all callers share this one wrapper.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Maximized
        {
            get => (bool)this[nameof(Maximized)];
            // Assigning a setting changes only the in-memory value; it reaches user.config once
            // Save() is called.
            set => this[nameof(Maximized)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowWidth
        {
            // The default 0 marks a width that was never saved, and it stays 0 until a value is
            // written and saved.
            get => (double)this[nameof(WindowWidth)];
            set => this[nameof(WindowWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowHeight
        {
            get => (double)this[nameof(WindowHeight)];
            set => this[nameof(WindowHeight)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Theme
        {
            get => (string)this[nameof(Theme)];
            set => this[nameof(Theme)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool WindowEffect
        {
            get => (bool)this[nameof(WindowEffect)];
            set => this[nameof(WindowEffect)] = value;
        }
    }
}
