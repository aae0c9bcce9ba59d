/*
 * Root of a configuration tree holding a version string and a list of CheckMenu1 catalogs, each
 * leading on to CheckMenu2 and CheckPoint lists. The list is null until assigned.
 */
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 优化排版配置类
    /// </summary>
    public class OptimizeFormatIni
    {
        private string versionText;
        private List<CheckMenu1> checkList;

        public string version
        {
            get { return versionText; }
            set { versionText = value; }
        }

        public List<CheckMenu1> lstCheck
        {
            get { return checkList; }
            set { checkList = value; }
        }
    }
}
