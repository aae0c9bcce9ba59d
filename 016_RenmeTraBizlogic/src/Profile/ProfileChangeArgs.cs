using System;

namespace RenmeTra.Bizlogic.Profile
{
    /// <summary>
    /// 配置改变后的参数
    /// </summary>
    public class ProfileChangedArgs : EventArgs
    {
        /// <summary>
        /// Value is the new value for SetValue, Name and ReadOnly changes, and null for removals.
        /// </summary>
        public ProfileChangedArgs(ProfileChangeType changeType, string section, string entry, object value)
        {
            ChangeType = changeType;
            Section = section;
            Entry = entry;
            Value = value;
        }

        public ProfileChangeType ChangeType { get; }
        public string Section { get; }
        public string Entry { get; }
        public object Value { get; }
    }

    /// <summary>
    /// 配置改变前的参数，Cancel 为 true 时不做改变
    /// </summary>
    public class ProfileChangingArgs : ProfileChangedArgs
    {
        public ProfileChangingArgs(ProfileChangeType changeType, string section, string entry, object value)
            : base(changeType, section, entry, value)
        {
        }

        /// <summary>
        /// Read once after every handler has run, so a later handler can undo an earlier handler's
        /// veto.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
