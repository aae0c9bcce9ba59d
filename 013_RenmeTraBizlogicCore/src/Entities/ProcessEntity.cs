namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 菜单节点状态
    /// </summary>
    public class ProcessEntity
    {
        /// <summary>
        /// Enabled is the zero value, so an unset ProcessType reads as Enabled.
        /// </summary>
        public enum ProcessType
        {
            /// <summary>可用</summary>
            Enabled,
            /// <summary>不可用</summary>
            Disabled,
            /// <summary>需重新处理</summary>
            Redo,
            /// <summary>隐藏</summary>
            Hidden
        }
    }
}
