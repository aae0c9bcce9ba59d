namespace RenmeTra.AccurateBid.Core.Enums
{
	/// <summary>
	/// 投标文件类型
	/// </summary>
	public enum TBFileType
	{
		/// <summary>
		/// Values are ordinal from 0. Appending is safe, but reordering changes any value stored as
		/// a number.
		/// </summary>
		Origin,//普通投标文件
		Encrpt,
		Origin_Econ,
		Origin_Tech,
		Encrpt_Econ,
		Encrpt_Tech
	}
}
