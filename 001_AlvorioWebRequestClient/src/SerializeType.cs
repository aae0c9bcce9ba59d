namespace Alvorio.WebRequestClient
{
	/// <summary>
	/// 序列化方式
	/// </summary>
	public enum SerializeType
	{
		/// <summary>
		/// Json方式
		/// </summary>
		Json,
		/// <summary>
		/// Xml方式
		/// </summary>
		Xml,
		/// <summary>
		/// 二进制方式
		/// </summary>
		Binary
	}
}
