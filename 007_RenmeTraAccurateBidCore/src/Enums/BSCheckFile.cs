namespace RenmeTra.AccurateBid.Core.Enums
{
    #region 这里是检查文件最基础的记忆内容

    /// <summary>
    /// 投标文件项目的类型 
    /// </summary>
    public enum BSCheckFile
    {
        /// <summary>
        /// Error is 0, so a default BSCheckFile reads as unknown.
        /// </summary>
        Error, //未知
        TBFile, //投标文件确认==规范7.1.0+的时候，需要投标文件确认
        Econ, //详细评审===投标文件确认后进行详细评审
        Tech, //方案部分检查:技术评审
        Qualification, //在机场项目中的初步评审==商务评审
        Modality, //在机场项目中的初步评审==程序型评审
        Responsiveness, //在机场项目中的初步评审==响应型评审
        /// <summary>
        /// Added last so the numbers of the earlier members stay the same.
        /// </summary>
        KZJCheck //控制价检查
    }
    #endregion
}
