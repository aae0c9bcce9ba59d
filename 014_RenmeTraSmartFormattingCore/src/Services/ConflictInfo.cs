/*
 * Holds one fired rule from CheckConflicts: the raw rule, its left code, all right codes, those
 * present in the document, and a readable message.
 */
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Services
{
    public class ConflictInfo
    {
        public string ConflictItem { get; set; }
        public string LeftCode { get; set; }
        public List<string> RightCodes { get; set; }
        public List<string> ExistingRightCodes { get; set; }
        public string Message { get; set; }
    }
}
