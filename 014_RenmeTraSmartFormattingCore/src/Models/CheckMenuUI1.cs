/*
 * Groups a catalog name with its CheckMenuUI2 entries for display.
 */
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckMenuUI1
    {
        private string catalogName;
        private List<CheckMenuUI2> secondCatalogs;

        public string 目录名
        {
            get { return catalogName; }
            set { catalogName = value; }
        }

        public List<CheckMenuUI2> 二级目录
        {
            get { return secondCatalogs; }
            set { secondCatalogs = value; }
        }
        public CheckMenuUI1()
        {
            // Starts with an empty list so callers can add entries without a null check; a later
            // assignment can still replace it with null.
            this.二级目录 = new List<CheckMenuUI2>();
        }
    }
}
