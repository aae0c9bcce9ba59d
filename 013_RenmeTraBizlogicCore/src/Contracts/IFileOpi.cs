/*
 * Declares a Copy operation that returns bool, with an overwrite flag that defaults to false.
 */
namespace RenmeTra.Bizlogic.Core.Contracts
{/// <summary>
 /// 统一处理文件操作.
 /// </summary>
    public interface IFileOpi
    {
        bool Copy(string sourceFileName, string destFileName, bool overwrite = false);
    }
}
