namespace RenmeTra.Login.Service.Contracts
{
    /// <summary>
    /// Stores and reads the selected area record in an ini file.
    /// </summary>
    public interface IIniRecordSelect
    {
        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="AreaInfos"></param>
        void WriteIniRecordSelect(string AreaInfos);
        /// <summary>
        /// 读取ini文件
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        string ReadIniRecordSelect(string Path);
    }
}
