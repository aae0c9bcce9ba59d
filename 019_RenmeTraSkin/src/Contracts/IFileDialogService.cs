using RenmeTra.Skin.Services;

namespace RenmeTra.Skin.Contracts
{
    /// <summary>
    /// 文件选择对话框服务接口
    /// </summary>
    public interface IFileDialogService
    {
        /// <summary>
        /// 打开文件选择对话框
        /// </summary>
        /// <param name="filter">
        /// "文件类型(*.*)|*.*"<br></br>
        /// "文本文件(*.txt)|*.txt"<br></br>
        /// "文本文件+压缩文件|*.txt;*.zip"
        /// </param>
        /// <param name="settings">文件对话框配置</param>
        string OpenFileDialog(string filter, DialogSettings settings = null);

        /// <summary>
        /// 打开文件夹选择对话框
        /// </summary>
        /// <param name="settings">文件对话框配置</param>
        string OpenDirectoryDialog(DialogSettings settings = null);

        /// <summary>
        /// 打开文件选择对话框，返回多选结果
        /// </summary>
        /// <param name="filter">
        /// "文件类型(*.*)|*.*"<br></br>
        /// "文本文件(*.txt)|*.txt"<br></br>
        /// "文本文件+压缩文件|*.txt;*.zip"
        /// </param>
        /// <param name="settings">文件对话框配置</param>
        string[] OpenFileDialogMultiple(string filter, DialogSettings settings = null);

        /// <summary>
        /// 打开文件夹选择对话框，返回多选结果
        /// </summary>
        /// <param name="settings">文件对话框配置</param>
        string[] OpenDirectoryDialogMultiple(DialogSettings settings = null);
    }
}
