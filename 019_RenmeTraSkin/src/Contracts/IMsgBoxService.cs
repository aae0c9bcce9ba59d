namespace RenmeTra.Skin.Contracts
{
    /// <summary>
    /// 消息弹窗框服务接口
    /// </summary>
    public interface IMsgBoxService
    {
        /// <summary>
        /// 弹出情报框
        /// </summary>
        void ShowInfo(string msg);

        /// <summary>
        /// 弹出错误框
        /// </summary>
        void ShowError(string msg);

        /// <summary>
        /// 弹出成功框
        /// </summary>
        void ShowSuccess(string msg);

        /// <summary>
        /// 弹出疑问框
        /// </summary>
        bool ShowQuestion(string msg);

        /// <summary>
        /// 弹出警告框
        /// </summary>
        void ShowWarning(string msg);

        /// <summary>
        /// 弹出信息框
        /// </summary>
        void ShowInfoDialog(string msg);

        /// <summary>
        /// 弹出轻通知框
        /// </summary>
        /// <param name="msg">通知信息</param>
        /// <param name="durationMs">消息停留时间，单位 ms</param>
        void ShowToast(string msg, int durationMs = 3000);

        /// <summary>
        /// 弹出通知框
        /// </summary>
        /// <param name="msg">通知信息</param>
        void ShowNotice(string msg);
    }
}
