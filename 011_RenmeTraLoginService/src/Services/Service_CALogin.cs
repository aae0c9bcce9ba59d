/*
 * Authenticates a user by CA lock serial number against a REST service, checks their rights for a
 * bid section, and stores the user's profile in AdvanceTBGlobalInfo.gUser. Each public method
 * builds a token with ComFunction.CreateToken from AppKey and AppSecret and puts the serial and
 * other fields into a string dictionary. It sends that dictionary through DoHttpPost, which posts
 * it as JSON and returns the reply as a dictionary, or an empty one on any failure. CALogin treats
 * a "code" of "1" as success and then decodes the "basic" and "asset" parts, while CheckByBiaoDuan
 * treats "200" as granted. The instance field _exceptionInfo is shared by all calls and changes
 * how later empty replies are logged, and the static 3DES helpers wrap
 * TripleDESCryptoServiceProvider in CBC or ECB mode with PKCS7 padding.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.global;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace RenmeTra.Login.Service.Services
{
    public class Service_CALogin
    {
        #region 参数
        /// <summary>
        /// Read once from BasicDB when the instance is created; GetUserArea appends
        /// "interface/method" straight onto it, so the value needs a trailing slash.
        /// </summary>
        public string _restUrl = BasicDB.Instance.CA_RestUrl;
        /// <summary>
        /// AppKey and the UTF-8 bytes of AppSecret are the inputs to ComFunction.CreateToken in
        /// every login and rights check.
        /// </summary>
        protected string AppKey = "YOUR_APP_KEY"; 
        protected string AppSecret = "YOUR_APP_SECRET";
        /// <summary>
        /// Empty until the first empty reply, when a login or check sets it to "返回数据为空"; after
        /// that, empty replies log the user-facing ErrorMsg instead. Nothing in this class clears
        /// it.
        /// </summary>
        protected string _exceptionInfo;
        private string _validateData = "TBFW";

        #endregion
        #region 单点登录
        /// <summary>
        /// 单点登录，自动获取辖区编码
        /// </summary>
        /// <param name="CertSN">CA锁序列号</param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool CALogin(string CertSN, ref string ErrorMsg)
        {
			// An empty or null serial fails before any token is made or request sent, so no
			// network call happens.
			if (string.IsNullOrEmpty(CertSN))
			{
				ErrorMsg = "未读取到CA锁信息";
				Golobal.Log.Error("CALogin异常:" + ErrorMsg);
				return false;
			}
			try
			{
				var encode = System.Text.Encoding.UTF8;
				var token = ComFunction.CreateToken(AppKey, System.Text.Encoding.UTF8.GetBytes(AppSecret));  //根据UTC时间和appKey生成token值

				//Des3加密
				string key = "cGxhY2Vob2xkZXIta2V5LWZvci0zZGVz";
				byte[] decodeKey = Convert.FromBase64String(key);
				var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };    //初始向量常量，取8位
				var sInfo = encode.GetBytes(CertSN);   //明文CA锁串码
				string enCertSN = Convert.ToBase64String(Des3EncodeECB(decodeKey, iv, sInfo));//Base64编码后的加密串CA锁串码

				// Both dognum and devicenum carry the plain serial; this overload sends biaoduanno
				// and xiaqucode as empty strings.
				Dictionary<string, string> paras = new Dictionary<string, string>
				{
					{ "token",token},
					{ "dognum",CertSN},
					{ "devicenum",CertSN},
					{ "biaoduanno","" },
					{ "xiaqucode","" }
				};
				// Posts to _restUrl + "usercommon/userlogin" through GetUserArea.
				Dictionary<string, object> obj = GetUserArea("usercommon", "userlogin", paras);

				// An empty dictionary means DoHttpPost failed (network error, HTTP error status,
				// or a reply that is not a JSON object) and has already logged the cause.
				if (obj.Count > 0)
				{
					#region 结果处理
					// Code "0" is a rejection whose "msg" goes to the caller unchanged; any code
					// other than "0" or "1" gets a generic retry message; only "1" continues. A
					// missing "code" key throws and ends in the catch below.
					if (obj["code"].ToString() == "0")
					{
						ErrorMsg = obj["msg"].ToString();
						Golobal.Log.Error($"CALogin异常:{CertSN}:{ErrorMsg}");
						return false;
					}
					else if (obj["code"].ToString() != "1")
					{
						ErrorMsg = "信息获取失败，请稍后重试！";
						Golobal.Log.Error($"CALogin异常:{CertSN}:{ErrorMsg}");
						return false;
					}
					else
					{
						TBTool_User tbtool_User = AdvanceTBGlobalInfo.gUser;
						#region 处理基本信息
						// Values from DoHttpPost are Newtonsoft tokens turned into text with
						// ToString; a missing "basic" key throws into the catch, while an empty
						// one fails with "接口数据异常".
						if (!string.IsNullOrEmpty(obj["basic"].ToString()))
						{
							string basicData = obj["basic"].ToString();
							// basic holds Base64 text of a JSON object; userguid, username, phone
							// and danweiname must each be present or the lookup throws. danweiname
							// fills both CompanyName and CertDanweiName.
							basicData = ComFunction.DecodeBase64(basicData);
							var basicInfo = JsonConvert.DeserializeObject<Dictionary<string, object>>(basicData);
							tbtool_User.UserGuid = basicInfo["userguid"].ToString();
							tbtool_User.UserName = basicInfo["username"].ToString();
							tbtool_User.Phone = basicInfo["phone"].ToString();
							tbtool_User.CompanyName = basicInfo["danweiname"].ToString();
							tbtool_User.CertDanweiName = basicInfo["danweiname"].ToString();
							tbtool_User.IsLogin = true;
						}
						else
						{
							ErrorMsg = "接口数据异常";
							Golobal.Log.Error($"CALogin异常:{CertSN}:{ErrorMsg}");
							return false;
						}
						#endregion

						#region 获取投标管理工具VIP信息
						// asset is deserialized as a JSON array of objects, each expected to have
						// assettype, isuse and expiredate keys.
						string assetData = obj["asset"].ToString();
						ComFunction.DecodeBase64(assetData);
						List<Dictionary<string, object>> userVipList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(assetData);
						// Items of type oneyear or temporary with isuse "1" set the VIP flag and
						// expiry, and a later match overwrites an earlier one. For example, a used
						// oneyear item followed by a used temporary item leaves the temporary
						// item's expiry. IsVip is only ever set to true here, so with no match it
						// keeps whatever gUser already held.
						foreach (var item in userVipList)
						{
							if (item["assettype"].ToString().Equals("oneyear") && item["isuse"].ToString().Equals("1"))
							{
								tbtool_User.IsVip = true;
								// Convert.ToDateTime parses with the current culture; an
								// unparseable date throws and the whole login returns false
								// through the catch.
								tbtool_User.ExpireDate = Convert.ToDateTime(item["expiredate"].ToString());
							}
							else if (item["assettype"].ToString().Equals("temporary") && item["isuse"].ToString().Equals("1"))
							{
								tbtool_User.IsVip = true;
								tbtool_User.ExpireDate = Convert.ToDateTime(item["expiredate"].ToString());
							}
						}
						#endregion
						// The updated user is written back as the global current user before
						// returning true.
						AdvanceTBGlobalInfo.gUser = tbtool_User;
					}
					#endregion
					return true;

				}
				else
				{
					// Only the first empty reply on this instance logs "返回数据为空"; the ErrorMsg
					// returned is the same either way.
					if (string.IsNullOrEmpty(_exceptionInfo))
					{
						ErrorMsg = "接口数据异常";
						_exceptionInfo = "返回数据为空";
						Golobal.Log.Error($"CALogin异常:{CertSN}:{_exceptionInfo}");
						return false;
					}
					else
					{
						ErrorMsg = "接口数据异常";
						Golobal.Log.Error($"CALogin异常:{CertSN}:{ErrorMsg}");
						return false;
					}

				}

			}
			catch (Exception ex)
			{
				// Catches lookup, Base64, JSON and date errors alike; the caller sees only "接口异常"
				// while the log keeps the exception message.
				Golobal.Log.Error($"CALogin异常:{CertSN}:{ex.Message.ToString()}");
				ErrorMsg = "接口异常";
				return false;
			}
        }

        /// <summary>
        /// 单点登录，指定辖区编码
        /// </summary>
        /// <param name="CertSN">CA锁序列号</param>
        /// <param name="XiaQuCode">辖区编码</param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool CALogin(string CertSN, string XiaQuCode, ref string ErrorMsg)
        {
			if (string.IsNullOrEmpty(CertSN))
			{
				ErrorMsg = "未读取到CA锁信息";
				Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ErrorMsg}");
				return false;
			}
			try
			{
				var encode = System.Text.Encoding.UTF8;
				var token = ComFunction.CreateToken(AppKey, System.Text.Encoding.UTF8.GetBytes(AppSecret));  //根据UTC时间和appKey生成token值

				//Des3加密
				string key = "cGxhY2Vob2xkZXIta2V5LWZvci0zZGVz";
				byte[] decodeKey = Convert.FromBase64String(key);
				var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };    //初始向量常量，取8位
				var sInfo = encode.GetBytes(CertSN);   //明文CA锁串码
				string enCertSN = Convert.ToBase64String(Des3EncodeECB(decodeKey, iv, sInfo));//Base64编码后的加密串CA锁串码

				// Same request as the other overload, except xiaqucode carries the given district
				// code.
				Dictionary<string, string> paras = new Dictionary<string, string>
				{
					{ "token",token},
					{ "dognum",CertSN},
					{ "devicenum",CertSN},
					{ "biaoduanno","" },
					{ "xiaqucode",XiaQuCode}
				};
				Dictionary<string, object> obj = GetUserArea("usercommon", "userlogin", paras);

				if (obj.Count > 0)
				{
					#region 结果处理
					if (obj["code"].ToString() == "0")
					{
						ErrorMsg = obj["msg"].ToString();
						// When the server answers "参数为空" and no district code was given, the
						// message is replaced to say the district is missing. With XiaQuCode ""
						// and msg "参数为空" the caller gets "未读取到辖区相关信息", while a non-empty code
						// keeps the server text.
						if (ErrorMsg == "参数为空" && string.IsNullOrEmpty(XiaQuCode))
						{
							ErrorMsg = "未读取到辖区相关信息";
						}
						Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ErrorMsg}");
						return false;
					}
					else if (obj["code"].ToString() != "1")
					{
						ErrorMsg = "信息获取失败，请稍后重试！";
						Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ErrorMsg}");
						return false;
					}
					else
					{
						// From here on the flow matches the single-argument overload: decode
						// basic, read asset, store gUser.
						TBTool_User tbtool_User = AdvanceTBGlobalInfo.gUser;
						#region 处理基本信息
						if (!string.IsNullOrEmpty(obj["basic"].ToString()))
						{
							string basicData = obj["basic"].ToString();
							basicData = ComFunction.DecodeBase64(basicData);
							var basicInfo = JsonConvert.DeserializeObject<Dictionary<string, object>>(basicData);
							tbtool_User.UserGuid = basicInfo["userguid"].ToString();
							tbtool_User.UserName = basicInfo["username"].ToString();
							tbtool_User.Phone = basicInfo["phone"].ToString();
							tbtool_User.CompanyName = basicInfo["danweiname"].ToString();
							tbtool_User.CertDanweiName = basicInfo["danweiname"].ToString();
							tbtool_User.IsLogin = true;
						}
						else
						{
							ErrorMsg = "接口数据异常";
							Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ErrorMsg}");
							return false;
						}
						#endregion

						#region 获取投标管理工具VIP信息
						string assetData = obj["asset"].ToString();
						ComFunction.DecodeBase64(assetData);
						List<Dictionary<string, object>> userVipList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(assetData);
						foreach (var item in userVipList)
						{
							if (item["assettype"].ToString().Equals("oneyear") && item["isuse"].ToString().Equals("1"))
							{
								tbtool_User.IsVip = true;
								tbtool_User.ExpireDate = Convert.ToDateTime(item["expiredate"].ToString());
							}
							else if (item["assettype"].ToString().Equals("temporary") && item["isuse"].ToString().Equals("1"))
							{
								tbtool_User.IsVip = true;
								tbtool_User.ExpireDate = Convert.ToDateTime(item["expiredate"].ToString());
							}
						}
						#endregion
						AdvanceTBGlobalInfo.gUser = tbtool_User;
					}
					#endregion
					return true;

				}
				else
				{
					if (string.IsNullOrEmpty(_exceptionInfo))
					{
						ErrorMsg = "接口数据异常";
						_exceptionInfo = "返回数据为空";
						Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{_exceptionInfo}");
						return false;
					}
					else
					{
						ErrorMsg = "接口数据异常";
						Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ErrorMsg}");
						return false;
					}

				}

			}
			catch (Exception ex)
			{
				Golobal.Log.Error($"CALogin异常:{CertSN}/{XiaQuCode}:{ex.Message.ToString()}");
				ErrorMsg = "接口异常";
				return false;
			}
        }

        /// <summary>
        /// Builds the URL by plain concatenation and posts paras there. For example, "usercommon"
        /// and "userlogin" give _restUrl + "usercommon/userlogin".
        /// </summary>
        protected Dictionary<string, object> GetUserArea(string interfaceName, string methodName, Dictionary<string, string> paras)
        {
            string restUrl = _restUrl;
            string url = restUrl + interfaceName + "/" + methodName;

            return DoHttpPost(url, methodName, paras);
        }
        #endregion
        #region 权限判断
        /// <summary>
        /// 单点登录使用，根据CA锁序列号和标段编号判断
        /// </summary>
        /// <param name="CertSN">CA锁序列号</param>
        /// <param name="BiaoDuanBH">标段编号</param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool CheckByBiaoDuan(string CertSN, string BiaoDuanBH, ref string ErrorMsg)
        {
			// Same serial check as CALogin, but this method has no try block, so exceptions from
			// key lookups or the encryption step reach the caller.
			if (string.IsNullOrEmpty(CertSN))
			{
				ErrorMsg = "未读取到CA锁信息";
				Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{BiaoDuanBH}:{ErrorMsg}");
				return false;
			}
			var encode = System.Text.Encoding.UTF8;
			var token = ComFunction.CreateToken(AppKey, System.Text.Encoding.UTF8.GetBytes(AppSecret));  //根据UTC时间和appKey生成token值

			//Des3加密
			string key = "cGxhY2Vob2xkZXIta2V5LWZvci0zZGVz";
			byte[] decodeKey = Convert.FromBase64String(key);
			var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };    //初始向量常量，取8位
			var sInfo = encode.GetBytes(CertSN);   //明文CA锁串码
			string enCertSN = Convert.ToBase64String(Des3EncodeECB(decodeKey, iv, sInfo));//Base64编码后的加密串CA锁串码

			// This overload sends no xiaqucode; biaoduanno carries the section number.
			Dictionary<string, string> paras = new Dictionary<string, string>
			{
				{ "token",token},
				{ "dognum",CertSN},
				{ "devicenum",CertSN},
				{ "biaoduanno",BiaoDuanBH }
			};

			// Posts to the full CA_VipResultUrl as it stands, with no interface/method path
			// appended.
			var restUrl = BasicDB.Instance.CA_VipResultUrl;
			Dictionary<string, object> obj = DoHttpPost(restUrl, "", paras);

			if (obj.Count > 0)
			{
				// This endpoint uses different codes from CALogin. "200" grants the right. "400"
				// denies it with an empty ErrorMsg and no log line, so an empty message tells the
				// caller it was a plain denial. Any other code passes on "msg".
				if (obj["code"].ToString() == "200")
				{
					return true;
				}
				else if (obj["code"].ToString() == "400")
				{
					ErrorMsg = "";
					return false;
				}
				else
				{
					ErrorMsg = obj["msg"].ToString();
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{BiaoDuanBH}:{ErrorMsg}");
					return false;
				}
			}
			else
			{
				// Empty-reply handling mirrors CALogin, but with "权限判断接口异常" as the user message.
				if (string.IsNullOrEmpty(_exceptionInfo))
				{
					ErrorMsg = "权限判断接口异常";
					_exceptionInfo = "返回数据为空";
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{BiaoDuanBH}:{_exceptionInfo}");
					return false;
				}
				else
				{
					ErrorMsg = "权限判断接口异常";
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{BiaoDuanBH}:{ErrorMsg}");
					return false;
				}

			}
        }

        /// <summary>
        /// 单点登录使用，根据CA锁序列号和标段编号判断
        /// </summary>
        /// <param name="CertSN">CA锁序列号</param>
        /// <param name="XiaQuCode">辖区编码</param>
        /// <param name="BiaoDuanBH">标段编号</param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public bool CheckByBiaoDuan(string CertSN, string XiaQuCode, string BiaoDuanBH, ref string ErrorMsg)
        {
			if (string.IsNullOrEmpty(CertSN))
			{
				ErrorMsg = "未读取到CA锁信息";
				Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{XiaQuCode}/{BiaoDuanBH}:{ErrorMsg}");
				return false;
			}
			var encode = System.Text.Encoding.UTF8;
			var token = ComFunction.CreateToken(AppKey, System.Text.Encoding.UTF8.GetBytes(AppSecret));  //根据UTC时间和appKey生成token值

			//Des3加密
			string key = "cGxhY2Vob2xkZXIta2V5LWZvci0zZGVz";
			byte[] decodeKey = Convert.FromBase64String(key);
			var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };    //初始向量常量，取8位
			var sInfo = encode.GetBytes(CertSN);   //明文CA锁串码
			string enCertSN = Convert.ToBase64String(Des3EncodeECB(decodeKey, iv, sInfo));//Base64编码后的加密串CA锁串码

			// Adds xiaqucode to the request body; otherwise this follows the same flow as the
			// three-argument overload.
			Dictionary<string, string> paras = new Dictionary<string, string>
			{
				{ "token",token},
				{ "dognum",CertSN},
				{ "devicenum",CertSN},
				{ "biaoduanno",BiaoDuanBH },
				{ "xiaqucode",XiaQuCode}
			};

			var restUrl = BasicDB.Instance.CA_VipResultUrl;
			Dictionary<string, object> obj = DoHttpPost(restUrl, "", paras);

			if (obj.Count > 0)
			{
				if (obj["code"].ToString() == "200")
				{
					return true;
				}
				else if (obj["code"].ToString() == "400")
				{
					ErrorMsg = "";
					return false;
				}
				else
				{
					ErrorMsg = obj["msg"].ToString();
					// Same "参数为空" translation as in CALogin when no district code was passed.
					if (ErrorMsg == "参数为空" && string.IsNullOrEmpty(XiaQuCode)) {
						ErrorMsg = "未读取到辖区相关信息";
					}
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{XiaQuCode}/{BiaoDuanBH}:{ErrorMsg}");
					return false;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(_exceptionInfo))
				{
					ErrorMsg = "权限判断接口异常";
					_exceptionInfo = "返回数据为空";
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{XiaQuCode}/{BiaoDuanBH}:{_exceptionInfo}");
					return false;
				}
				else
				{
					ErrorMsg = "权限判断接口异常";
					Golobal.Log.Error($"CheckByBiaoDuan异常:{CertSN}/{XiaQuCode}/{BiaoDuanBH}:{ErrorMsg}");
					return false;
				}

			}
        }
        #endregion
        #region 辅助方法
        /// <summary>
        /// Serializes paras to a JSON object, POSTs it as UTF-8 with a JSON content type, and
        /// parses the reply into a dictionary. Nested objects and arrays come back as Newtonsoft
        /// token values, which callers read through ToString.
        /// </summary>
        protected Dictionary<string, object> DoHttpPost(string url, string methodName, Dictionary<string, string> paras)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers["Content-Type"] = "application/json";
                client.Encoding = Encoding.UTF8;

                string sPara = JsonConvert.SerializeObject(paras);
                // UploadString throws WebException on connection failures and non-success HTTP
                // status, which lands in the catch.
                string result = client.UploadString(url, "POST", sPara);
                client.Dispose();
                // The reply is parsed once into a dynamic token, and that token's text is parsed
                // again into Dictionary<string, object>; a reply that is a JSON array or scalar
                // fails the second parse.
                object messagebody = JsonConvert.DeserializeObject<dynamic>(result);
                Dictionary<string, object> arguments = (Dictionary<string, object>)(JsonConvert.DeserializeObject<Dictionary<string, object>>(messagebody.ToString()));
                
                return arguments;
            }
            catch (Exception e)
            {
                // Every failure is logged with the URL and stack trace and becomes an empty
                // dictionary, which callers treat as no data.
                Golobal.Log.Error("调用服务" + url + "：" + e.Message + Environment.NewLine + e.StackTrace);
                return new Dictionary<string, object>();
            }
            
        }


		/// <summary>
		/// CBC加密模式
		/// </summary> 
		/// <param name="key">密钥</param> 
		/// <param name="iv">初始化向量</param> 
		/// <param name="data">原文字节数组</param> 
		/// <returns>密文字节数组</returns> 
		public static byte[] Des3EncodeCBC(byte[] key, byte[] iv, byte[] data)
		{
			// Encrypts with 3DES in CBC mode with PKCS7 padding. Output length is data.Length
			// rounded up to the next multiple of 8, plus a full extra block when already aligned:
			// 10 bytes give 16, and 8 bytes also give 16.
			try
			{
				MemoryStream mStream = new MemoryStream();
				TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
				tdsp.Mode = CipherMode.CBC;
				tdsp.Padding = PaddingMode.PKCS7;

				CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateEncryptor(key, iv), CryptoStreamMode.Write);
				cStream.Write(data, 0, data.Length);
				// FlushFinalBlock writes the padded last block into mStream; reading mStream
				// before it would miss that block.
				cStream.FlushFinalBlock();

				byte[] ret = mStream.ToArray();
				cStream.Close();
				mStream.Close();

				return ret;
			}
			catch (CryptographicException e)
			{
				Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
				return null;
			}
		}


		/// <summary> 
		/// CBC解密模式
		/// </summary> 
		/// <param name="key">密钥</param> 
		/// <param name="iv">初始化向量</param> 
		/// <param name="data">密文字节数组</param> 
		/// <returns>原文字节数组</returns> 
		public static byte[] Des3DecodeCBC(byte[] key, byte[] iv, byte[] data)
		{
			// Decrypts by reading through a CryptoStream over the ciphertext into a buffer the
			// size of the ciphertext. Because PKCS7 padding is removed, the plaintext is shorter
			// than the buffer, and bytes it does not reach stay zero.
			try
			{
				MemoryStream msDecrypt = new MemoryStream(data);
				TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
				tdsp.Mode = CipherMode.CBC;
				tdsp.Padding = PaddingMode.PKCS7;
				CryptoStream csDecrypt = new CryptoStream(msDecrypt, tdsp.CreateDecryptor(key, iv), CryptoStreamMode.Read);
				byte[] fromEncrypt = new byte[data.Length];

				csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
				return fromEncrypt;
			}
			catch (CryptographicException e)
			{
				{
					Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
					return null;
				}
			}
		}

		/// <summary> 
		/// ECB加密模式
		/// </summary> 
		/// <param name="key">密钥</param> 
		/// <param name="iv">初始化向量</param> 
		/// <param name="data">原文字节数组</param> 
		/// <returns>密文字节数组</returns> 
		public static byte[] Des3EncodeECB(byte[] key, byte[] iv, byte[] data)
		{
			// Same as Des3EncodeCBC but in ECB mode, where each 8-byte block is encrypted on its
			// own and the iv argument has no effect on the output.
			try
			{
				MemoryStream mStream = new MemoryStream();
				TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
				tdsp.Mode = CipherMode.ECB;
				tdsp.Padding = PaddingMode.PKCS7;

				CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateEncryptor(key, iv), CryptoStreamMode.Write);
				cStream.Write(data, 0, data.Length);
				cStream.FlushFinalBlock();

				byte[] ret = mStream.ToArray();
				cStream.Close();
				mStream.Close();

				return ret;
			}
			catch (CryptographicException e)
			{
				Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
				return null;
			}
		}


		/// <summary> 
		///  ECB解密模式
		/// </summary> 
		/// <param name="key">密钥</param> 
		/// <param name="iv">初始化向量</param> 
		/// <param name="data">密文字节数组</param> 
		/// <returns>原文字节数组</returns> 
		public static byte[] Des3DecodeECB(byte[] key, byte[] iv, byte[] data)
		{
			// ECB counterpart of Des3DecodeCBC, with the same buffer sizing; iv again has no
			// effect.
			try
			{
				MemoryStream msDecrypt = new MemoryStream(data);
				TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
				tdsp.Mode = CipherMode.ECB;
				tdsp.Padding = PaddingMode.PKCS7;
				CryptoStream csDecrypt = new CryptoStream(msDecrypt, tdsp.CreateDecryptor(key, iv), CryptoStreamMode.Read);
				byte[] fromEncrypt = new byte[data.Length];

				csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
				return fromEncrypt;
			}
			catch (CryptographicException e)
			{
				{
					Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
					return null;
				}
			}
		}
		#endregion
	}
}
