/*
 * Declares the service contracts for checking, optimizing, conflict checking, encryption, export,
 * history, downloading and analysis, plus a small node-code contract in the Models namespace. The
 * contracts hold no shared fields; collaborators arrive as arguments instead. IProcessService's
 * methods receive the export, check, message-box, login and event-aggregator services on every
 * call. TBContext and SharedImplementationInfo are passed through several contracts as the common
 * context.
 */
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Service;
using RenmeTra.Skin.Contracts;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace RenmeTra.SmartFormatting.Core.Contracts
{
	public interface ICheckTechBS
	{
		/// <summary>
		/// The last three strings default to empty, so callers may pass only the files, context and
		/// format path; the outcome is returned as a string.
		/// </summary>
		Task<string> DoCheck(ObservableCollection<FileInfoEntity> FileDataItems, TBContext tbcontext, string FormatPath, string TBRName = "", string XMRYName = "", string Version = "");
		Task<Anbiaoformat> DoCheckResult(string Versionstr);
		/// <summary>
		/// Errors come from two separate lists, GetErrorInfo and GetExErrorInfo, so a caller
		/// wanting every finding must read both.
		/// </summary>
		List<FormatResultModel> GetErrorInfo();
		List<FormatResultModel> GetExErrorInfo();
	}
	public interface IConflictCheckService
	{
		string GetConflicts(string NodeCode);
		/// <summary>
		/// Returns only a bool for the given path; GetConflictMessageByAnBiaoFormatPath returns the
		/// matching message text.
		/// </summary>
		bool CheckAndReWriteConflict(string AnBiaoFomatPath);
		string GetConflictMessageByAnBiaoFormatPath(string anBiaoFomatPath);
	}
	public interface IDownloadTemplate
	{
		Task DownloadFileAsync(string url, string savePath);
	}
	public interface IEncryptService
	{
		string ABEncrypt(string EncryptInfo);
		/// <summary>
		/// Unlike ABDecryptStr, which takes the text itself, this overload takes a file path
		/// together with an apiKey.
		/// </summary>
		string ABDecrypt(string FilePath, string apiKey);
		string ABDecryptStr(string DecryptInfo);
		bool IsJson(string FilePath);
		void EncryptIniDefault();
	}
	public interface IExportService
	{
		void ExportExcel(string FilePath, string ResultType);
	}
	public interface IHistoryService
	{
		void WriteIniRecordSelect(string AreaInfos);
		string ReadIniRecordSelect(string Path);
		/// <summary>
		/// Write and read are both keyed by UserGuid, so each user's history is stored and fetched
		/// separately.
		/// </summary>
		void WriteIniViewHistoryRecord(List<ResultHistoryModel> listResultHistory, string UserGuid);
		List<ResultHistoryModel> ReadIniViewHistoryRecord(string Path, string UserGuid);
	}
	public interface IJsonToCheckInfo
	{
		List<FirstLevelModel> LoadAnBiaoContentXMLNew(string anbiaopath, SharedImplementationInfo sharedService, TBContext tbcontext);
		/// <summary>
		/// Every parameter after sharedService is optional: IsNeedCheckNew defaults to false and
		/// the paths to empty strings.
		/// </summary>
		void GetStandardsJson(SharedImplementationInfo sharedService, bool IsNeedCheckNew = false, string inipath = "", string bakformatpath = "");
		void CheckIsNewFormat(TBContext tbcontext, SharedImplementationInfo sharedService);
		void ZBJsontoZDY(TBContext tbcontext, SharedImplementationInfo sharedService, string IniPath = "");
	}
	public interface IOptimizeTech
	{
		/// <summary>
		/// Unlike ICheckTechBS.DoCheck, TBRName and XMRYName are required here; only Version has a
		/// default.
		/// </summary>
		Task<string> DoOptimize(ObservableCollection<FileInfoEntity> FileDataItems, TBContext tbcontext, string anbiaoformatpath, string TBRName, string XMRYName, string Version = "");
		Task<Anbiaoformat> FormatAndExport(string anbiaoformatpath, string Versionstr);
		List<FormatResultModel> GetOptimizeInfo();
		AnBiaoFormatModel OptimizeJsonToAnBiaoFormat(List<CheckMenu1> AnBiaoMenuList);
		void SaveStandardsJson(List<CheckMenu1> AnBiaoMenuList, IMsgBoxService _msgBoxService);
		void GetStandardsJson();
	}
	public interface IProcessService
	{
		Task<bool> DoResult(IExportService exportservice, ICheckTechBS checkTechBS, TBContext tbcontext, SharedImplementationInfo sharedService, IMsgBoxService msgBoxService, ICtrLoginBase ctrloginbase, ICheckBSManage checkBSManage, IEventAggregator eventAggregator, string isorno = "", string filehash = "");
		/// <summary>
		/// Takes the same arguments as DoResult, plus hasAccess (default false) and clientGuid.
		/// </summary>
		Task<bool> DoCheck(IExportService exportservice, ICheckTechBS checkTechBS, TBContext tbcontext, SharedImplementationInfo sharedService, IMsgBoxService msgBoxService, ICtrLoginBase ctrloginbase, ICheckBSManage checkBSManage, IEventAggregator eventAggregator, string isorno = "", string filehash = "", bool hasAccess = false, string clientGuid = "");
		void GetDWInfoListInfoNew(SharedImplementationInfo sharedService, IEncryptService encryptService);
		List<FirstLevelModel> LoadAnBiaoContentXML(TBContext tbcontext, SharedImplementationInfo sharedService, IEncryptService encryptService);
	}
	public interface ITBanalysis
	{
		List<TBTechModel> GetTBTech(string xmlFilePath);
		string DetectWordType(string filePath);
	}
}
namespace RenmeTra.SmartFormatting.Core.Models
{
	public interface INodeCodeItem
	{
		/// <summary>
		/// Read-only, so implementers only have to expose a getter.
		/// </summary>
		string NodeCode { get; }
	}
}
