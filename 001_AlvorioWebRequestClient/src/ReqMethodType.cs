namespace Alvorio.WebRequestClient
{
	/// <summary>
	/// HTTP请求类型
	/// </summary>
	public enum ReqMethodType
	{
		/// <summary>
		/// Post方式
		/// </summary>
		Post,
		/// <summary>
		/// Get方式
		/// </summary>
		Get
	}
}
