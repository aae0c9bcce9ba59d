/*
 * Pairs a LogName with a list of CheckInfoModel entries; the list is not created here and stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckPointModel
    {
        private string logName;
        private List<CheckInfoModel> checkInfoList;
        public string LogName
        {
            get { return logName; }
            set { logName = value; }
        }

        public List<CheckInfoModel> CheckInfoList
        {
            get { return checkInfoList; }
            set { checkInfoList = value; }
        }
    }
}
