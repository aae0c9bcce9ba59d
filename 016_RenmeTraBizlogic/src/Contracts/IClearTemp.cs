namespace RenmeTra.Bizlogic.Contracts
{
    /// <summary>
    /// xp需要做下释放
    /// </summary>
    public interface IClearTemp
    {
        /// <summary>
        /// 释放
        /// </summary>
        void ClearTempPath();
    }
}
