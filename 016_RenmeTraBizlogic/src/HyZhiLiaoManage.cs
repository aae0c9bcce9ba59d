/*
 * Translates between three keys used for the enterprise document lists: a code such as A5, a table
 * name such as QyYeJiList, and the column that holds each table's main display value. The three
 * methods are pure lookups with no shared state, so they can be called in any order. Each falls
 * back to an empty string for anything it does not recognise. Round trips hold for table names,
 * but several codes land on the same table.
 */
using System;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Util;
using RenmeTra.Bizlogic.global;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Exceptions;

namespace RenmeTra.Bizlogic
{
    public class HyZhiLiaoManage : IHyZhiLiaoManage
    {

        /// <summary>
        /// 根据表名获取主名称列字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetMainInfoField(string tableName)
        {
            // Matching is exact and case-sensitive. A null or unknown table name falls to default
            // and yields an empty column name, which callers must treat as not found.
            switch (tableName)
            {
                case "QyAQSCList":
                    return "RYName";
                case "QyCaiWuList":
                    return "Year";
                case "QyPMList":
                    return "PMName";
                case "QyQiTaList":
                    return "ZhengName";
                case "QyQtTBCLZMList":
                    return "MC";
                case "QySuSongList":
                    return "Remark";
                case "QyXinYongList":
                    return "MC";
                case "QyXinYuList":
                    return "MC";
                case "QyXMManageList":
                    return "Name";
                case "QyYeJiList":
                    return "XmName";
                case "QyZaiJianXMList":
                    return "XMMC";
                case "QyZCZJSList":
                    return "Name";
                case "QyZJLGCSList":
                    return "Name";
                case "QyZiZhiList":
                    return "MC";
                case "QyRenYuanZiZhiList":
                    return "MC";
                default:
                    return "";
            }

        }

        /// <summary>
        /// Codes are compared exactly, so "a5" or " A5" returns an empty string. A13 and A14 have
        /// no entry and also return empty.
        /// </summary>
        public string GetTableNameByCLBM(string CLBM)
        {
            // A1, A15 and A16 all resolve to QyPMList, so this lookup is many-to-one. Converting
            // A15 to a table and back through GetCLBMByTableName gives A1.
            if (CLBM == "A0") return "QyXinYongList";
            else if (CLBM == "A1") return "QyPMList";
            else if (CLBM == "A2") return "QyAQSCList";
            else if (CLBM == "A3") return "QyXMManageList";
            else if (CLBM == "A4") return "QyZCZJSList";
            else if (CLBM == "A5") return "QyYeJiList";
            else if (CLBM == "A6") return "QyCaiWuList";
            else if (CLBM == "A7") return "QyXinYuList";
            else if (CLBM == "A8") return "QySuSongList";
            else if (CLBM == "A9") return "QyZaiJianXMList";
            else if (CLBM == "A10") return "QyQiTaList";
            else if (CLBM == "A11") return "QyZJLGCSList";
            else if (CLBM == "A12") return "QyQtTBCLZMList";
            else if (CLBM == "A16") return "QyPMList";
            else if (CLBM == "A15") return "QyPMList";
            else if (CLBM == "A17") return "QyZiZhiList";
            else if (CLBM == "A18") return "QyRenYuanZiZhiList";
            else return "";
        }

        public string GetCLBMByTableName(string TableName)
        {
            // Only this first test ignores case, so "qyxinyonglist" gives A0 while "qypmlist"
            // gives an empty string. TableName must not be null, because ToLower is called on it
            // before any comparison.
            if (TableName.ToLower() == "QyXinYongList".ToLower()) return "A0";
            else if (TableName == "QyPMList") return "A1";
            else if (TableName == "QyAQSCList") return "A2";
            else if (TableName == "QyXMManageList") return "A3";
            else if (TableName == "QyZCZJSList") return "A4";
            else if (TableName == "QyYeJiList") return "A5";
            else if (TableName == "QyCaiWuList") return "A6";
            else if (TableName == "QyXinYuList") return "A7";
            else if (TableName == "QySuSongList") return "A8";
            else if (TableName == "QyZaiJianXMList") return "A9";
            else if (TableName == "QyQiTaList") return "A10";
            else if (TableName == "QyZJLGCSList") return "A11";
            else if (TableName == "QyQtTBCLZMList") return "A12";
            else if (TableName == "QyPMList") return "A16";
            else if (TableName == "QyPMList") return "A15";
            else if (TableName == "QyZiZhiList") return "A17";
            else if (TableName == "QyRenYuanZiZhiList") return "A18";
            else return "";
        }

    }
}
