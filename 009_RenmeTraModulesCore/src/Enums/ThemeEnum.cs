/*
 * Lists the selectable themes with explicit values from 0 to 8. Default is an alias of None, so
 * the two compare equal.
 */
using System;

namespace RenmeTra.Modules.Core.Enums
{
    [Flags]
    public enum ThemeEnum
    {
        None = 0,
        /// <summary>未选择主题（同 None）</summary>
        Default = None,
        Classic = 1,
        White = 2,
        LightGreen = 3,
        LightBlue = 4,
        Blue = 5,
        Black = 6,
        Pink = 7,
        BSMYGreen = 8
    }
}
