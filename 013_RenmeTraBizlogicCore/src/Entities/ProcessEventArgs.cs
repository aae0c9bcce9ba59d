using System;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 消息框参数类
    /// </summary>
    public class ProcessEventArgs
    {
        /// <summary>
        /// 消息框类型枚举
        /// </summary>
        public enum SowType
        {
            /// <summary>
            /// 主框架下的消息框
            /// </summary>
            MainFrame,
            /// <summary>
            /// 模式对话框
            /// </summary>
            Popup,
            /// <summary>
            /// 用户框
            /// </summary>
            UserForm,
            /// <summary>
            /// 移动进度条样式
            /// </summary>
            Marquee,
            /// <summary>
            /// 动态改变正文
            /// </summary>
            MutiState,
            /// <summary>
            /// 模式对话框，窗体置顶
            /// </summary>
            PopupTop,
            /// <summary>
            /// 屏幕中间弹出
            /// </summary>
            Center,
            /// <summary>
            /// 商分大于满足商分的情况下观察若干秒执行下一步
            /// </summary>
            DelayStep,
            /// <summary>
            /// 不显示（自动保存）
            /// </summary>
            None,
            /// <summary>
            /// 保存工程
            /// </summary>
            Save,
            /// <summary>
            /// 自动处理
            /// </summary>
            Auto,
        }

        /// <summary>
        /// 批次任务提示语
        /// </summary>
        public string BatchMessage
        { set; get; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        { set; get; }

        /// <summary>
        /// 界面显示进度条值域 下限
        /// </summary>
        public int minVal
        { set; get; }

        /// <summary>
        /// 界面显示进度条值域 上限
        /// </summary>
        public int MaxVal
        { set; get; }

        /// <summary>
        /// 当前进度
        /// </summary>
        public int CurrentVal
        { set; get; }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public bool IsShowCloseBox
        { set; get; }

        /// <summary>
        /// 最终状态的窗体用于判断是否允许关闭窗体
        /// </summary>
        public Type FinshState
        { set; get; }

        /// <summary>
        /// 关闭窗体状态提示语类型
        /// </summary>
        public int CurrentStep
        { set; get; }

        /// <summary>
        /// 提交状态（是否满足约束商分）
        /// </summary>
        public bool State
        {
            // A new instance reads false here, meaning the submission constraints count as unmet
            // until this is set.
            set; get;
        }

        /// <summary>
        /// Until the property is assigned, this field holds the enum's default, MainFrame, since it
        /// is the first member with value zero.
        /// </summary>
        private SowType m_PorcessSowType;
        /// <summary>
        /// 消息窗口类型
        /// </summary>
        public SowType PorcessSowType
        {
            get { return m_PorcessSowType; }
            // Any SowType value is stored as given, with no range check, so an int cast to SowType
            // outside the declared members is kept too.
            set { m_PorcessSowType = value; }
        }
    }
}
