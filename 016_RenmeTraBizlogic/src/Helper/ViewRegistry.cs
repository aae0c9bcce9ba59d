/*
 * Maps a display-type code to a view name. Only "22" and "25" have views, and any other code gives
 * "NoSupportView".
 */
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Helper
{
    public static class ViewRegistry
    {
        private static readonly Dictionary<string, string> viewModelMap = new Dictionary<string, string>
        {
            { "22",   "HtmlShowView" },
            { "25",   "MaterialImportView" }
        };

        public static string GetViewNameByDisplayType(
       string displayType)
        {
            // Matching is exact and ordinal, and a null displayType makes TryGetValue throw.
            if (viewModelMap.TryGetValue(displayType, out string value))
            {
                return value;
            }

            return "NoSupportView";
        }
    }
}
