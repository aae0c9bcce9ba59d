namespace Alvorio.WebRequestClient
{
	/// <summary>
	/// HTTP请求参数类型
	/// </summary>
	public enum ReqParamType
	{
		/// <summary>
		/// json格式
		/// </summary>
		Json,
		/// <summary>
		/// 表单格式
		/// </summary>
		Form,
		/// <summary>
		/// 表单文件格式
		/// </summary>
		FormData,
		/// <summary>
		/// 原文格式
		/// </summary>
		Raw
	}
}
