namespace RenmeTra.AccurateBid.Core.Enums
{
	/// <summary>
	/// 项目类型名称
	/// </summary>
	public enum XMTypeName
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a named project type.
		/// </summary>
		房建市政 = 1,
		交通 = 2,
		水利 = 3
	}
}
