/*
 * Defines the two modes that select how detail data for a check list is turned from query results
 * into a dictionary.
 */
namespace RenmeTra.AccurateBid.Core.Enums
{
    /// <summary>
    /// Ecnet获取相对应的检查列表时的分支功能
    /// </summary>
    public enum CheckDetailDataMode
    {
        GetValue_DataTableDictionary, //根据SqlStatement，得到DataTable字典然后根据字典里key value呈现数据
        FilterByNodeTag_DataTable, //根据sqlStatement的结果，将得到的DataTable的第一列拼接成Str1变量，Str1用逗号隔开，然后用Str1筛选DataTable为DataTablePatial，然后遍历DataTablePatial将指定列或者直接所有的数据作为NodeTag的Key，以及DataRow作为Value写入字典
    }
}
