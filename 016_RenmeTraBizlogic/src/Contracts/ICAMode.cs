namespace RenmeTra.Bizlogic.Contracts
{
    /// <summary>
    /// CA模式操作接口
    /// </summary>
    public interface ICAMode
    {
        /// <summary>
        /// 认证
        /// </summary>
        /// <returns></returns>
        bool Authenticate();
    }
}
