/*
 * Describes a two-level catalog tree: CheckMenu1 holds a name, a site name and a list of
 * CheckMenu2, and each CheckMenu2 holds a name and a list of CheckPoint.
 */
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckMenu1
    {
        private string catalogName;
        /// <summary>
        /// The class never creates this list, so 二级目录 is null until assigned, unlike the list in
        /// CheckMenuUI1.
        /// </summary>
        private List<CheckMenu2> secondCatalogs;
        private string siteName;


        public string 目录名
        {
            get { return catalogName; }
            set { catalogName = value; }
        }

        public List<CheckMenu2> 二级目录
        {
            get { return secondCatalogs; }
            set { secondCatalogs = value; }
        }

        public string sitename
        {
            get { return siteName; }
            set { siteName = value; }
        }
    }

    public class CheckMenu2
    {
        private string catalogName;
        /// <summary>
        /// Also null until assigned, so 检测点 must be set before anything is added to it.
        /// </summary>
        private List<CheckPoint> checkPoint;

        public string 目录名
        {
            get { return catalogName; }
            set { catalogName = value; }
        }

        public List<CheckPoint> 检测点
        {
            get { return checkPoint; }
            set { checkPoint = value; }
        }
    }
}
