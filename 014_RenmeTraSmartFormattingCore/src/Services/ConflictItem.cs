/*
 * One rule-list entry; Conflict holds the raw "left,right1;right2" rule text.
 */
namespace RenmeTra.SmartFormatting.Core.Services
{
    public class ConflictItem
    {
        public string Conflict {  get; set; }
    }
}
