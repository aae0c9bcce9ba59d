namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// 行业资料一系列业务处理函数.
    /// </summary>
    public interface IHyZhiLiaoManage
    {
        /// <summary>
        /// 获取行业资料表中的行业编码
        /// </summary>
        /// <param name="TableName">行业资料表名称</param>
        /// <returns>行业资料类型</returns>
        string GetCLBMByTableName(string TableName);

        /// <summary>
        /// 获取表中的项目id字段
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <returns>项目id</returns>
        string GetMainInfoField(string tableName);

        /// <summary>
        /// 获取行业资料表名称
        /// </summary>
        /// <param name="CLBM">行业编码</param>
        /// <returns></returns>
        string GetTableNameByCLBM(string CLBM);
    }
}
