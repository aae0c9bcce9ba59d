namespace RenmeTra.AccurateBid.Core.Enums
{
	/// <summary>
	/// 审查单项状态,BaseViewModel.GetCheckState() 实现对应的逻辑处理
	/// </summary>
	public enum BSCheckItemState
	{
		/// <summary>
		/// Declared first, so it is the default value of an uninitialised field.
		/// </summary>
		None,//什么都不做
		Process,//检查中
		End,//已经结束检查，根据具体的检查内容还要具体的操作

		/// <summary>
		/// Correct also covers items skipped because the project type does not apply. A skipped
		/// item is shown as passed.
		/// </summary>
		Correct,//检查通过:因为项目类型不适应暂未检查也成功
		Wrong,//检查不通过,找到不符合要求的问题
		Error//检查异常，如xml文件解析错误等
	}
}
