/*
 * Runs a check over the files named in a CheckParamModel and turns its findings into pass/fail
 * flags and detail tables. DoCheck picks one of two pipelines based on whether
 * Environments.QDHandAreaPath is set. CallQDCheckNew hands the file paths to ZtbQingBiaoProxy,
 * while CallQDCheck loads plug-in assemblies by reflection and imports every file into one SQLite
 * database. Both end in InitQBResult, which reads that database into the shared
 * GlobalQingBiao.gDate state. GetResult and GetDetailData read gDate, so their output only
 * reflects a run after DoCheck has completed.
 */
using System;
using System.Linq;
using System.Data;
using Prism.Events;
using RenmeTra.Modules.Core.Events;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Models;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Data.Common;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.Bizlogic.Util.Extensions;
using Alvorio.QB.QingBiaoModel;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// The results this check produces are held in the static GlobalQingBiao state rather than in
    /// fields of this class, so separate instances share and overwrite the same data.
    /// </summary>
    [RenmeTra.AccurateBid.Core.Entities.CheckBS("EconCheck")]
    public class EconCheckClass : RenmeTra.AccurateBid.Core.Contracts.CheckBSBase
    {
        #region 属性
        /// <summary>
        /// Every progress update and user message in this class is published through this
        /// aggregator. DoProcessLine, ShowMsg and both progress-bar helpers dereference it
        /// directly, so it must be non-null.
        /// </summary>
        private readonly IEventAggregator _aggregator;

        #endregion

        /// <summary>
        /// The check manager and context go to the base class; only the aggregator is kept here.
        /// </summary>
        public EconCheckClass(ICheckBSManage checkBSManage, TBContext context, IEventAggregator aggregator) : base(checkBSManage, context)
        {
            _aggregator = aggregator;
        }

        /// <summary>
        /// Returns the success flag of whichever pipeline runs. XMType and BiaoDuanType are
        /// overwritten from the current project only when a project is open and HomePageQB is
        /// false; otherwise the caller's values pass through unchanged.
        /// </summary>
        public override bool DoCheck(CheckParamModel checkParams)
        {
            if (TBContext.IsOpened && !_checkBSManage.HomePageQB)
            {
                checkParams.XMType = TBContext.ProjectFileInfo.CurrentProject.XMType;
                checkParams.BiaoDuanType = TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType;
            }
            // GlobalQingBiao.gPro.IsNewQb records the pipeline choice because GetDetailData reads
            // that flag later, whereas GetResult re-tests QDHandAreaPath itself. The two must
            // agree, so the path should not change between DoCheck and those calls.
            if (!string.IsNullOrEmpty(Environments.QDHandAreaPath))
            {
                GlobalQingBiao.gPro.IsNewQb = true;
                return CallQDCheckNew(checkParams);
            }
            else
            {
                GlobalQingBiao.gPro.IsNewQb = false;
                return CallQDCheck(checkParams);
            }
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so callers have to handle a null check
        /// list.
        /// </summary>
        public override Dictionary<string, string> GetCheckList(CheckParamModel checkParams)
        {
            return null;
        }

        /// <summary>
        /// Builds one entry per check name, set to 1 when that check's error collection is empty
        /// and 0 otherwise. For example, three entries in the arithmetic-error collection give 0,
        /// while an empty one gives 1. The values reflect whatever gDate currently holds, so this
        /// must follow a DoCheck run.
        /// </summary>
        public override Dictionary<string, int> GetResult(CheckParamModel checkParams)
        {
            Dictionary<string, int> dicResult = new Dictionary<string, int>();
            //如果文件清单为新版（新清标插件）
            if (!string.IsNullOrEmpty(Environments.QDHandAreaPath))
            {
                // Each DicQDDataErrors key read here must exist, or the indexer throws
                // KeyNotFoundException. These are the same codes GetNewQBListColumn uses.
                dicResult.Add("清单项负责人比对", GlobalQingBiao.gDate.DicQDDataErrors["qingdan_itemperson"].Count == 0 ? 1 : 0);
                dicResult.Add("清单与项目层级关系对比", GlobalQingBiao.gDate.listQDTBQingDan.Count == 0 ? 1 : 0);
                dicResult.Add("分部工程与清单编码对比", GlobalQingBiao.gDate.DicQDDataErrors["fbgc"].Count == 0 ? 1 : 0);
                dicResult.Add("措施项目与清单比对", GlobalQingBiao.gDate.listQDCsXmQingDan.Count == 0 ? 1 : 0);
                dicResult.Add("关联工作内容与其他清单比对", GlobalQingBiao.gDate.DicQDDataErrors["other_itemperson"].Count == 0 ? 1 : 0);
                dicResult.Add("清单违规工作内容校验", GlobalQingBiao.gDate.DicQDDataErrors["gcqfc"].Count == 0 ? 1 : 0);
                dicResult.Add("算术性错误", GlobalQingBiao.gDate.DicQDDataErrors["sxjcc"].Count == 0 ? 1 : 0);
            }
            else
            {
                // The old pipeline keeps each check in its own typed list. The keys match the new
                // branch, so the dictionary has the same seven entries either way.
                dicResult.Add("清单项负责人比对", GlobalQingBiao.gDate.listQingDanAccordCheck.Count == 0 ? 1 : 0);
                dicResult.Add("清单与项目层级关系对比", GlobalQingBiao.gDate.listQingDanItem.Count == 0 ? 1 : 0);
                dicResult.Add("分部工程与清单编码对比", GlobalQingBiao.gDate.listMeasureAccordCheck.Count == 0 ? 1 : 0);
                dicResult.Add("措施项目与清单比对", GlobalQingBiao.gDate.listMeasuresXMCheck.Count == 0 ? 1 : 0);
                dicResult.Add("关联工作内容与其他清单比对", GlobalQingBiao.gDate.listOtherAccordCheck.Count == 0 ? 1 : 0);
                dicResult.Add("清单违规工作内容校验", GlobalQingBiao.gDate.listQuFeiCheck.Count == 0 ? 1 : 0);
                dicResult.Add("算术性错误", GlobalQingBiao.gDate.listMathErrors.Count == 0 ? 1 : 0);
            }

            #region 说明文件
            // A non-empty BDQDPath adds an eighth entry that is always 1, since no error
            // collection is consulted for it.
            if (!string.IsNullOrEmpty(checkParams.BDQDPath))
            {
                dicResult.Add("5.说明文件符合性检查", 1);
            }
            #endregion
            return dicResult;
        }

        /// <summary>
        /// Copies a template database, imports the input files into it through two plug-in
        /// assemblies, resolves qdLock and qdMackey, then loads results via InitQBResult. Returns
        /// false when a plug-in assembly is absent, when any call in the main try throws, or when
        /// the database file does not exist afterward. All plug-in calls share one Database and one
        /// open connection, so their imports accumulate in the same file.
        /// </summary>
        public virtual bool CallQDCheck(CheckParamModel checkParams)
        {
            #region 复制clearDB.db文件到设标段生成的文件路径下
            // TemplateTmpPath is used when that directory exists; otherwise the caller's
            // TBTempPath becomes the target folder.
            string tempPath = Environments.TemplateTmpPath;
            if (!Directory.Exists(tempPath))
            {
                tempPath = checkParams.TBTempPath;
            }
            // DBFile is assigned before each copy, so if the empty catch swallows a copy failure,
            // later steps still point at that path. The File.Exists test after the import is the
            // final gate.
            try
            {
                if (BasicDB.Instance.IsSpliteQB)
                {
                    checkParams.DBFile = Path.Combine(tempPath, "new.dat");
                    Alvorio.ZTB.Core.ImportCommon.CopyDB2(checkParams.DBFile);
                }
                else
                {
                    checkParams.DBFile = Path.Combine(tempPath, "clearProductDB.db");
                    Alvorio.ZTB.Core.ImportCommon.CopyDB(checkParams.DBFile);
                }
            }
            catch { }

            #endregion
            #region 清单插件
            // Without this assembly the method logs the problem, publishes a message and returns
            // false before any connection is created.
            string QDDllPath = TBContext.ProjectFileInfo.GetQDdllPath("ShowStationCommon.dll");
            if (!System.IO.File.Exists(QDDllPath))
            {
                Golobal.Log.Error("未找到ShowStationCommon.dll文件");
                ShowMsg("未找到ShowStationCommon.dll文件");
                return false;
            }
            Database db;
            // The provider name follows the file extension. The file names assigned above do not
            // end in sqlite3, so whenever that assignment succeeded, the System.Data.SQLite branch
            // with Version=3 is taken.
            if (checkParams.DBFile.ToLower().EndsWith("sqlite3"))
            {
                db = DatabaseFactory.CreateDatabase($"Data Source={checkParams.DBFile};", "SQLite");
            }
            else
            {
                db = DatabaseFactory.CreateDatabase($"Data Source={checkParams.DBFile};Version=3;", "System.Data.SQLite");
            }
            // One connection serves the whole import. The finally block below closes and disposes
            // it on every exit, including the early return when the second assembly is not found.
            DbConnection conn = db.CreateConnection();
            try
            {
                conn.Open();
                Assembly assemblyQD = Assembly.LoadFile(QDDllPath);
                Type typeQD = assemblyQD.GetType("Commom.AssemblyInteract");
                object instanceQD = Activator.CreateInstance(typeQD);
                EventInfo eventInfoMsg = typeQD.GetEvent("pushMessageEvent");
                // DoProcessLine is found by name on the runtime type and bound to the plug-in's
                // pushMessageEvent. Its name and parameters must stay compatible with that event's
                // handler type, or CreateDelegate throws and the whole import fails.
                MethodInfo methodInfo = this.GetType().GetMethod("DoProcessLine", BindingFlags.NonPublic | BindingFlags.Instance);
                Delegate deDlg = Delegate.CreateDelegate(eventInfoMsg.EventHandlerType, this, methodInfo);
                eventInfoMsg.AddEventHandler(instanceQD, deDlg);
                // Progress values are percentages of the overall bar: 30 here, then 40, 45 and 50
                // as the later stages start.
                DoProcessLine("整体进度", "导入清单xml", 30, 0);
                // IsQDFile is set from DQInfo before every ImportQDFile call on a plug-in
                // instance.
                typeQD.GetProperty("IsQDFile").SetValue(instanceQD, checkParams.DQInfo, null);
                MethodInfo methodimportQD = typeQD.GetMethod("ImportQDFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection)
                });
                methodimportQD.Invoke(instanceQD, new object[] { "", "", db, conn });
                // The byte-array overload of ImportQingDanFile is tried first. If that overload is
                // absent, GetMethod returns null and Invoke throws; if the plug-in itself fails,
                // Invoke wraps the exception. Either way, the catch retries with the Stream
                // overload, reading TBQDPath through a FileStream that the using block closes.
                try
                {
                    methodimportQD = typeQD.GetMethod("ImportQingDanFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(byte[]),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                    methodimportQD.Invoke(instanceQD, new object[] { "", "", "", File.ReadAllBytes(checkParams.TBQDPath), db, conn, checkParams.XMType, checkParams.BiaoDuanType });
                }
                catch
                {
                    methodimportQD = typeQD.GetMethod("ImportQingDanFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(Stream),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                    using (FileStream fileStream = new FileStream(checkParams.TBQDPath, FileMode.Open))
                    {
                        methodimportQD.Invoke(instanceQD, new object[] { "", "", "", fileStream, db, conn, checkParams.XMType, checkParams.BiaoDuanType });
                    }
                }
                try
                {
                    // TBXMLPath is imported only when that file exists, and any failure is ignored
                    // so the remaining imports still run.
                    if (File.Exists(checkParams.TBXMLPath))
                    {
                        methodimportQD = typeQD.GetMethod("importTJHXML", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection)
                });
                        methodimportQD.Invoke(instanceQD, new object[] { "", "", "", checkParams.TBXMLPath, db, conn });
                    }
                }
                catch { }
                #region 获取电子签章加密文件密钥
                // qdLock and qdMackey are resolved in layers. First come the EmQDBusiness methods.
                // Next, hash-table entries point to attributes in the original XML. Last, a
                // database query runs when either value is not a non-empty run of letters, digits,
                // +, / or =.
                Type emtypeQD_QDB = assemblyQD.GetType("Alvorio.QD.DAL.EmQDBusiness");
                // When the type is not found, emQDB is null and the dynamic calls below throw.
                // Both try blocks catch that, leaving both values empty.
                dynamic emQDB = emtypeQD_QDB != null ? Activator.CreateInstance(emtypeQD_QDB) : null;
                string qdLock = "";
                string qdMackey = "";
                try
                {
                    // The overload taking XMType is tried first. Any exception falls through to
                    // the single-argument overload, and a second failure keeps whatever values
                    // were already assigned.
                    qdLock = string.IsNullOrEmpty(emQDB.GetDesCodeByFixedLength(checkParams.TBQDPath, checkParams.XMType))
                        ? "" : emQDB.GetDesCodeByFixedLength(checkParams.TBQDPath, checkParams.XMType);
                    qdMackey = string.IsNullOrEmpty(emQDB.ConfigMacAddresses(checkParams.TBQDPath, checkParams.XMType))
                        ? "" : emQDB.ConfigMacAddresses(checkParams.TBQDPath, checkParams.XMType);
                }
                catch
                {
                    try
                    {
                        qdLock = string.IsNullOrEmpty(emQDB.GetDesCodeByFixedLength(checkParams.TBQDPath))
                            ? "" : emQDB.GetDesCodeByFixedLength(checkParams.TBQDPath);
                        qdMackey = string.IsNullOrEmpty(emQDB.ConfigMacAddresses(checkParams.TBQDPath))
                            ? "" : emQDB.ConfigMacAddresses(checkParams.TBQDPath);
                    }
                    catch { }
                }

                Dictionary<string, string[]> DB_bow_qdHash = TBContext.QDContext.GetQDHashTable("");
                string orgEconXml = TBContext.QDContext.GetOrgEconXml(checkParams.TBQDPath);
                // A qdlock or qdmackey entry in the hash table replaces the EmQDBusiness value.
                // The replacement is the attribute read from the original XML of TBQDPath at the
                // path that entry holds.
                if (DB_bow_qdHash.ContainsKey("qdlock"))
                {
                    qdLock = TBContext.ProjectFileInfo.GetQDAttributeValueByPath(orgEconXml, DB_bow_qdHash["qdlock"]);
                }
                if (DB_bow_qdHash.ContainsKey("qdmackey"))
                {
                    qdMackey = TBContext.ProjectFileInfo.GetQDAttributeValueByPath(orgEconXml, DB_bow_qdHash["qdmackey"]);
                }
                // For example, a value containing a space or a hyphen fails the pattern. Both
                // values are then taken from the first row of the QD_BOW query: value_ for qdLock
                // and value2_ for qdMackey.
                if (!System.Text.RegularExpressions.Regex.IsMatch(qdLock, @"^[0-9a-zA-Z+/=]{1,}$")
                    || !System.Text.RegularExpressions.Regex.IsMatch(qdMackey, @"^[0-9a-zA-Z+/=]{1,}$"))
                {
                    DbCommand dbCommand = db.GetSqlStringCommand($"select b.value_,b.value2_ from qd_xmxx a " +
                        $"left join QD_BOW b on a.qdid_ = b.qdid_ where b.type_='qdlock' or b.type_='qdmackey'");
                    DataView dvQD = db.ExecuteDataView(dbCommand);
                    qdLock = dvQD[0]["value_"].ToString();
                    qdMackey = dvQD[0]["value2_"].ToString();
                }
                #endregion
                // The resolved pair is stored globally in gDate.gTbtz_Qdxx and outlives this call.
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdLock = qdLock;
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdMackey = qdMackey;
                #region 调用说明文件插件
                // BDQDPath is imported only when set. It reuses the same instance and the
                // byte-array overload with no Stream fallback, so a failure here reaches the outer
                // catch and fails the check.
                if (!string.IsNullOrEmpty(checkParams.BDQDPath))
                {
                    DoProcessLine("整体进度", "导入清单xml(开始导入说明文件xml)", 40, 0);
                    typeQD.GetProperty("IsQDFile").SetValue(instanceQD, checkParams.DQInfo, null);
                    methodimportQD = typeQD.GetMethod("ImportQDFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection)
                });
                    methodimportQD.Invoke(instanceQD, new object[] { "", "", db, conn });

                    methodimportQD = typeQD.GetMethod("ImportQingDanFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(byte[]),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                    methodimportQD.Invoke(instanceQD, new object[] { "", "", "", File.ReadAllBytes(checkParams.BDQDPath), db, conn, checkParams.XMType, checkParams.BiaoDuanType });
                }
                DoProcessLine("整体进度", "导入清单xml(开始导入招标文件xml)", 45, 0);
                #endregion
                #region 调用招标文件插件
                // A second type from the same assembly imports ZBQDPath, with its own event
                // subscription and shorter overloads. ZBQDPath is read with File.ReadAllBytes, so
                // an absent file throws into the outer catch and the method returns false.
                typeQD = assemblyQD.GetType("Alvorio.QD.DAL.EmZBBusiness");
                instanceQD = Activator.CreateInstance(typeQD);
                eventInfoMsg = typeQD.GetEvent("pushMessageEvent");
                methodInfo = this.GetType().GetMethod("DoProcessLine", BindingFlags.NonPublic | BindingFlags.Instance);
                deDlg = Delegate.CreateDelegate(eventInfoMsg.EventHandlerType, this, methodInfo);
                eventInfoMsg.AddEventHandler(instanceQD, deDlg);

                typeQD.GetProperty("IsQDFile").SetValue(instanceQD, checkParams.DQInfo, null);
                methodimportQD = typeQD.GetMethod("ImportQDFile", new Type[] {
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection)
                });
                methodimportQD.Invoke(instanceQD, new object[] { "", db, conn });

                methodimportQD = typeQD.GetMethod("ImportQingDanFile", new Type[] {
                    typeof(string),
                    typeof(byte[]),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                methodimportQD.Invoke(instanceQD, new object[] { "", File.ReadAllBytes(checkParams.ZBQDPath), db, conn, checkParams.XMType, checkParams.BiaoDuanType });

                DoProcessLine("整体进度", "导入清单xml(开始导入投标文件xml)", 50, 0);
                #endregion
                #region 调用投标文件插件
                // The TBQDPath import uses a second assembly. Its type is constructed with the
                // ShowStationCommon.dll path as its argument. Its callback event binds to
                // GetCallBackMessageMethod, looked up as a non-public instance method on the
                // runtime type.
                QDDllPath = TBContext.ProjectFileInfo.GetQDdllPath("TallaVan_QDQD.dll");
                if (!System.IO.File.Exists(QDDllPath))
                {
                    Golobal.Log.Error("未找到TallaVan_QDQD.dll文件");
                    ShowMsg("未找到TallaVan_QDQD.dll文件");
                    return false;
                }
                Assembly assembly = Assembly.LoadFile(QDDllPath);
                Type type = assembly.GetType("TallaVan_QDQD.AssemblyInteract");
                object instance = Activator.CreateInstance(type, new object[] { TBContext.ProjectFileInfo.GetQDdllPath("ShowStationCommon.dll") });

                EventInfo eventInfo = type.GetEvent("GetCallBackMessageEvent");
                methodInfo = this.GetType().GetMethod("GetCallBackMessageMethod", BindingFlags.NonPublic | BindingFlags.Instance);
                deDlg = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, methodInfo);
                eventInfo.AddEventHandler(instance, deDlg);

                // OpenFile_QDQD runs before ImportTBQDFile on the same instance, and both receive
                // DQInfo and XMType as their trailing strings.
                methodimportQD = type.GetMethod("OpenFile_QDQD", new Type[] {
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                methodimportQD.Invoke(instance, new object[] { "", db, conn, checkParams.DQInfo, checkParams.XMType });

                methodimportQD = type.GetMethod("ImportTBQDFile", new Type[] {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(Database),
                    typeof(DbConnection),
                    typeof(string),
                    typeof(string)
                });
                methodimportQD.Invoke(instance, new object[] { "", "", "", db, conn, checkParams.DQInfo, checkParams.XMType });
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the reflected calls, including wrapped plug-in failures, is
                // logged, shown to the user and turned into a false result. The finally block
                // still runs.
                Golobal.Log.Error("调用QD.dll失败", ex);
                ShowMsg("调用QD.dll失败：" + ex.Message);
                return false;
            }
            finally
            {
                // Closing, disposing and GC.Collect happen on every exit from the try, successful
                // or not.
                conn.Close();
                conn.Dispose();
                GC.Collect();
            }
            #endregion
            // Even after a successful import, a database file that does not exist ends the check
            // with false before any results are read.
            if (!System.IO.File.Exists(checkParams.DBFile))
            {
                return false;
            }
            // Passing false selects OldQingBiaoHelper when results are read.
            return InitQBResult(checkParams, false);
        }

        /// <summary>
        /// The proxy receives QDHandAreaPath, ZBQDPath, TBQDPath, BDQDPath and a new.dat target
        /// chosen with the same folder rule as the old pipeline. A non-empty ErrorInfo is logged
        /// and returns false without publishing a message; otherwise results are loaded with IsNew
        /// set to true.
        /// </summary>
        public virtual bool CallQDCheckNew(CheckParamModel checkParams)
        {
            string tempPath = Environments.TemplateTmpPath;
            if (!Directory.Exists(tempPath))
            {
                tempPath = checkParams.TBTempPath;
            }
            checkParams.DBFile = Path.Combine(tempPath, "new.dat");
            ZtbQingBiaoProxy ztbQingBiaoProxy = new ZtbQingBiaoProxy();
            QingBiaoInfo info = ztbQingBiaoProxy.DoQingBiao(Environments.QDHandAreaPath, checkParams.ZBQDPath, checkParams.TBQDPath, checkParams.DBFile, checkParams.BDQDPath);
            if (!string.IsNullOrEmpty(info.ErrorInfo))
            {
                Golobal.Log.Error(info.ErrorInfo);
                return false;
            }
            return InitQBResult(checkParams, true);
        }

        /// <summary>
        /// Loads results from DBFile into GlobalQingBiao. It first asks QingBiaoHelper for the
        /// check points of DQInfo; if showDQCheckInfo is then null or empty, it returns false
        /// without opening the database. The flag passed to both helpers is true exactly when
        /// BDQDPath is non-empty.
        /// </summary>
        protected virtual bool InitQBResult(CheckParamModel checkParams, bool IsNew = false)
        {
            Helpers.QingBiaoHelper.GetShowQBCheckPoint(checkParams.DQInfo);
            if (GlobalQingBiao.gSet.showDQCheckInfo == null || GlobalQingBiao.gSet.showDQCheckInfo.Count < 1)
            {
                return false;
            }
            Database db = DatabaseFactory.CreateDatabase($"Data Source={checkParams.DBFile}", "System.Data.SQLite");
            DbConnection conn = db.CreateConnection();
            try
            {
                conn.Open();
                // The new helper also receives DBFile and IsUseQdModule, and BiddingFeature then
                // runs on the same database. The old helper receives only the database, DQInfo and
                // the flag.
                if (IsNew)
                {
                    Helpers.NewQingBiaoHelper.GetQingBiaoDate(db, checkParams.DQInfo, !string.IsNullOrEmpty(checkParams.BDQDPath), checkParams.DBFile, TBContext.BasicDB.IsUseQdModule);
                    Helpers.NewQingBiaoHelper.BiddingFeature(db);
                }
                else
                {
                    Helpers.OldQingBiaoHelper.GetQingBiaoDate(db, checkParams.DQInfo, !string.IsNullOrEmpty(checkParams.BDQDPath));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from opening or reading are logged and return false. The connection
                // is closed in finally either way.
                Golobal.Log.Error("获取清标结果错误", ex);
                return false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
                GC.Collect();
            }
            return true;
        }

        /// <summary>
        /// Builds the detail table for one old-pipeline check code. Each case pairs source field
        /// names with display headers and passes them to ConvertToDataTable along with that check's
        /// list in gDate. A code not listed returns a new DataTable with no columns.
        /// </summary>
        public virtual DataTable GetOldQBListColumn(string value)
        {
            DataTable dt = new DataTable();
            Dictionary<string, string> dic_Col_ChName = new Dictionary<string, string>();
            switch (value)
            {
                case "qingdan_itemperson":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("checkstandpoint_", "验证依据");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listQingDanAccordCheck.ConvertToDataTable<QingBiao_Date_QingDanAccordCheck>(dic_Col_ChName);
                    break;
                case "xmqd":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("checkstandpoint_", "验证依据");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listQingDanItem.ConvertToDataTable<QingBiao_Date_QingDanItem>(dic_Col_ChName);
                    break;
                case "fbgc":
                    // The fbgc and other_itemperson cases read erroritemqd_, while msqd reads
                    // erroritem_, all under the same header.
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("remark_", "编制情况");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listMeasureAccordCheck.ConvertToDataTable<QingBiao_Date_MeasureAccordCheck>(dic_Col_ChName);
                    break;
                case "msqd":
                    dic_Col_ChName.Add("erroritem_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listMeasuresXMCheck.ConvertToDataTable<QingBiao_Date_MeasuresXMCheck>(dic_Col_ChName);
                    break;
                case "other_itemperson":
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("checkstandpoint_", "验证依据");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listOtherAccordCheck.ConvertToDataTable<QingBiao_Date_OtherAccordCheck>(dic_Col_ChName);
                    break;
                case "gcqfc":
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("centerkey_", "类型码");
                    dic_Col_ChName.Add("contentitem_", "码表工作内容");
                    dic_Col_ChName.Add("targetvalue_", "标准违规列");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dt = GlobalQingBiao.gDate.listQuFeiCheck.ConvertToDataTable<QingBiao_Date_QuFeiCheck>(dic_Col_ChName);
                    break;
                case "sxjcc":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("errordescriptionqd_", "问题描述");
                    dic_Col_ChName.Add("checkstandpoint_", "验证依据");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("sdh_", "顺延号");
                    dt = GlobalQingBiao.gDate.listMathErrors.ConvertToDataTable<QingBiao_Date_MathErrors>(dic_Col_ChName);
                    break;
            }
            return dt;
        }

        /// <summary>
        /// The new-pipeline counterpart of GetOldQBListColumn, using the same codes. Five cases
        /// read QD_Data_Errors lists from DicQDDataErrors, whose key must exist; xmqd and msqd read
        /// their own typed lists. checkbasis_ appears under three different headers depending on
        /// the case.
        /// </summary>
        public virtual DataTable GetNewQBListColumn(string value)
        {
            DataTable dt = new DataTable();
            Dictionary<string, string> dic_Col_ChName = new Dictionary<string, string>();
            switch (value)
            {
                case "qingdan_itemperson":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("checkbasis_", "验证依据");
                    dic_Col_ChName.Add("operatingmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dt = GlobalQingBiao.gDate.DicQDDataErrors["qingdan_itemperson"].ConvertToDataTable<QD_Data_Errors>(dic_Col_ChName);
                    break;
                case "xmqd":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("checkbasis_", "验证依据");
                    dic_Col_ChName.Add("operatingmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dt = GlobalQingBiao.gDate.listQDTBQingDan.ConvertToDataTable<QD_TB_QingDan>(dic_Col_ChName);
                    break;
                case "fbgc":
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("checkbasis_", "编制情况");
                    dic_Col_ChName.Add("operatingmethod_", "操作方法");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dt = GlobalQingBiao.gDate.DicQDDataErrors["fbgc"].ConvertToDataTable<QD_Data_Errors>(dic_Col_ChName);
                    break;
                case "msqd":
                    // Unlike the other cases in this method, msqd keeps the operationmethod_ and
                    // risksdescription_ field names.
                    dic_Col_ChName.Add("erroritem_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("original_", "原文截图");
                    dic_Col_ChName.Add("operationmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risksdescription_", "风险点");
                    dt = GlobalQingBiao.gDate.listQDCsXmQingDan.ConvertToDataTable<QD_CsXm_QingDan>(dic_Col_ChName);
                    break;
                case "other_itemperson":
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("checkbasis_", "验证依据");
                    dic_Col_ChName.Add("operatingmethod_", "操作方法");
                    dic_Col_ChName.Add("errordescription_", "问题描述");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dt = GlobalQingBiao.gDate.DicQDDataErrors["other_itemperson"].ConvertToDataTable<QD_Data_Errors>(dic_Col_ChName);
                    break;
                case "gcqfc":
                    dic_Col_ChName.Add("erroritemqd_", "工作内容");
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("checkbasis_", "类型码");
                    dic_Col_ChName.Add("contentitem_", "码表工作内容");
                    dic_Col_ChName.Add("targetvalue_", "标准违规列");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dic_Col_ChName.Add("operatingmethod_", "操作方法");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dt = GlobalQingBiao.gDate.DicQDDataErrors["gcqfc"].ConvertToDataTable<QD_Data_Errors>(dic_Col_ChName);
                    break;
                case "sxjcc":
                    dic_Col_ChName.Add("recitemcode_", "清单项目编码");
                    dic_Col_ChName.Add("recitemname_", "清单项目名称");
                    dic_Col_ChName.Add("original_", "原文截图");
                    // Here erroritemqd_ fills the 问题描述 column, and checkstandpoint_ keeps its name
                    // from the old set.
                    dic_Col_ChName.Add("erroritemqd_", "问题描述");
                    dic_Col_ChName.Add("checkstandpoint_", "验证依据");
                    dic_Col_ChName.Add("risks_", "风险点");
                    dic_Col_ChName.Add("unifiedstandard_", "统一标准");
                    dic_Col_ChName.Add("sdh_", "顺延号");
                    dt = GlobalQingBiao.gDate.DicQDDataErrors["sxjcc"].ConvertToDataTable<QD_Data_Errors>(dic_Col_ChName);
                    break;
            }
            return dt;
        }

        /// <summary>
        /// Besides being called directly, this method is bound by reflection as the handler of both
        /// plug-in pushMessageEvent events, so its name and signature must stay as they are.
        /// </summary>
        protected void DoProcessLine(string Title, string Message, int CurrentVal, int Val = 0)
        {
            DoProcessLineModel model = new DoProcessLineModel();
            model.Title = Title;
            model.Message = Message;
            model.CurrentVal = CurrentVal;
            _aggregator.GetEvent<DoProcessLineEvent>().Publish(model);
        }
        protected void ShowMsg(string Message)
        {
            // Messages go to MessageSentEvent subscribers; this class does not display them
            // itself.
            _aggregator.GetEvent<MessageSentEvent>().Publish(Message);
        }
        protected void ImportProgressBar(string stepName, int percent, string stepUserTime)
        {
            // Publishes under the fixed overall-progress title, with stepName as the message and
            // percent as the value.
            DoProcessLineModel model = new DoProcessLineModel();
            model.Title = "整体进度";
            model.Message = stepName;
            model.CurrentVal = percent;
            _aggregator.GetEvent<DoProcessLineEvent>().Publish(model);
        }
        protected void QingBiaoProgressBar(string StepName, string DWName, string DWGCName, int process)
        {
            string showMessage;
            // For example, DWGCName "A" and StepName "B" give "A→B", while an empty DWGCName gives
            // just "B".
            if (string.IsNullOrEmpty(DWGCName))
            {
                showMessage = StepName;
            }
            else
            {
                showMessage = DWGCName + @"→" + StepName;
            }
            DoProcessLineModel model = new DoProcessLineModel();
            model.Title = "整体进度";
            model.Message = showMessage;
            model.CurrentVal = process;
            _aggregator.GetEvent<DoProcessLineEvent>().Publish(model);
        }

        /// <summary>
        /// Builds detail tables keyed by each item's Xh, considering only visible items whose
        /// ItemFrom is 前端明细. Items whose table reports zero results from getCheckItemResultCnt are
        /// skipped. gPro.IsNewQb, set by DoCheck, picks the column builder, and two items with the
        /// same Xh make Add throw.
        /// </summary>
        public override Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams)
        {
            // With no check points loaded, an empty dictionary is returned rather than null.
            if (GlobalQingBiao.gSet.showDQCheckInfo == null || GlobalQingBiao.gSet.showDQCheckInfo.Count < 1)
            {
                return new Dictionary<string, CheckDetailDataModel>();
            }
            else
            {
                List<QingBiao_Set_DQCheckInfoMx> list = GlobalQingBiao.gSet.showDQCheckInfo.Where(f => f.IsVisibility && f.ItemFrom == "前端明细").ToList();
                Dictionary<string, CheckDetailDataModel> dic_DetailData = new Dictionary<string, CheckDetailDataModel>();
                foreach (QingBiao_Set_DQCheckInfoMx mx in list)
                {
                    if (Alvorio.QB.QingBiaoHelper.QingBiaoCommonHelper.getCheckItemResultCnt(mx.Table) == 0)
                    {
                        continue;
                    }
                    else
                    {
                        DataTable dt = GlobalQingBiao.gPro.IsNewQb ? GetNewQBListColumn(mx.Table) : GetOldQBListColumn(mx.Table);
                        CheckDetailDataModel model = new CheckDetailDataModel();
                        // Every detail uses the same common view and DataTable-dictionary mode, so
                        // what each detail shows depends only on the columns the builders set up.
                        model.ViewName = "RenmeTra.AccurateBid.Modules.Views.CommonDetailDataView";
                        model.DataMode = Enums.CheckDetailDataMode.GetValue_DataTableDictionary;
                        model.DetailDataTable = dt;
                        dic_DetailData.Add(mx.Xh, model);
                    }
                }
                return dic_DetailData;
            }
        }
    }
}
