namespace RenmeTra.AccurateBid.Core.Enums
{
	/// <summary>
	/// Process is 0 here, unlike BSCheckItemState where None is 0. Do not convert values between
	/// the two enums by number.
	/// </summary>
	public enum BSCheckState
	{
		Process,//检查中
		Success,//检查成功
		Fail,//检查失败
		Wrong//检查错误，如xml解析无法读取
	}
}
