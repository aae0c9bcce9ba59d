namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// 压缩操作接口
    /// </summary>
    public interface IZipFile
    {
        /// <summary>
        /// 压缩文件到某指定目录夹并生 压缩包 的MD5码
        /// </summary>
        /// <param name="routePath">存放路径</param>
        /// <param name="filenameToZip">要压缩的文件路径</param>
        /// <param name="Zipedfiledname">带有扩展名的文件名</param>
        /// <param name="CompressionLevel">压缩级别（分别1-9级，1最低，9最高）</param>
        /// <param name="password">文件密码</param>
        /// <param name="comment">备注</param>
        /// <param name="IsNeedRar">是否需要加密</param>
        /// <param name="IsUnicodeText">备注编码保存方式</param>
        /// <returns>压缩包 的MD5码</returns>
        string MakeZipFile(string routePath, string[] filenameToZip, string Zipedfiledname, int CompressionLevel, string password = "", string comment = "", bool IsNeedRar = true, bool IsUnicodeText = false);

        /// <summary>
        /// Packs the files in filenameToZip into Zipedfiledname under routePath, protected by
        /// password.
        /// </summary>
        void Rar(string routePath, string[] filenameToZip, string Zipedfiledname, string password);

        /// <summary>
        /// 对某一指定的文件目录进行文件解压操作
        /// </summary>
        /// <param name="patch">解压路径</param>
        /// <param name="rarName">需要解压的文件名</param>
        /// <param name="password">解压密码</param>
        void UnRar(string patch, string rarName, string password);

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFile">解压路径</param>
        /// <param name="unzipPath">解压缩路径</param>
        /// <param name="password">压缩密码</param>
        void UnZipFile(string zipFile, string unzipPath, string password = "");

        /// <summary>
        /// 带过滤的解压
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="unzipPath"></param>
        /// <param name="allowFiles">允许解压的文件，在此之外的文件不允许解压</param>
        void UnZipFile(string zipFile, string unzipPath, string[] allowFiles, string password);
    }
}
