/*
 * Prepares and launches an external PDF viewer for seal signing. loadPopplerPdfViewer fetches seal
 * images from one of two CA sources, resizes them and sorts them into per-type fields. It then
 * builds a Base64 catalog of the project files flagged for sealing and a Base64 seal list. Both
 * are written, with the first PDF path, into an arguments file, and the viewer is started through
 * ExeToWinformNew. The public catalog list, current PDF, seal fields and LocationStep are left set
 * for other code to read. Stopexe stops that viewer, so call it only after a load has reached the
 * launch, since exeToWinform stays null until then.
 */
using EpSignature;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Sign.Core.Contracts;
using RenmeTra.Sign.Core.Help;
using RenmeTra.Sign.Core.Support;
using RenmeTra.Sign.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using RenmeTra.Bizlogic.Core.Enums;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Imaging;
using RenmeTra.FileShow.Core.Contracts;
using RenmeTra.Skin.Contracts;
using RenmeTra.Bizlogic.EntitiesPro;
using static RenmeTra.Bizlogic.EntitiesPro.PopplerPDFSignEntity;
using RenmeTra.Bizlogic.Common;
using System.Text;
using System.Threading;


namespace RenmeTra.Sign.Core.Services
{
    public class PopplerSignService : IPopplerSignService
    {
        /// <summary>
        /// Rebuilt on each load. It holds one entry per plain PDF, plus the entries SetTechJson
        /// returns for each technical-review file.
        /// </summary>
        public List<PopplerPDFSignEntity.PDFAndCatalog> ListPDFAndCatalogs;

        /// <summary>
        /// Replaced by the deserialized CA seal list on each successful fetch.
        /// </summary>
        public List<CASealInfo> listSealInfo = new List<CASealInfo>();
        public string CurrentPDF = "";
        /// <summary>
        /// Processed seal images per type. They are empty when the CA returned no seal of that
        /// type, and only non-empty ones reach the viewer.
        /// </summary>
        public string farensign = "", danweisign = "", handwritesign = "";
        /// <summary>
        /// The index values from the CA entry that filled the matching image field.
        /// </summary>
        public string farenindex = "", danweiindex = "", handwriteindex = "";
        private string CompletetSignMessage = "";
        public ExeToWinformNew exeToWinform = null;
        public bool LocationStep = false, SignStep = false;
        private Thread threadLoad;
        private Thread threadLoad2;
        public int danweiSignCount;
        public int farenSignCount;
        public int handSignCount;

        /// <summary>
        /// Returns false after showing a message if the CA mode is unknown or seal data is missing
        /// or unreadable. Returns true once the viewer start call returns. The dataView argument is
        /// overwritten with the project file list, so the caller's value has no effect.
        /// </summary>
        public bool loadPopplerPdfViewer(Bizlogic.Core.Enums.CAModeSelected CAType,TBContext context, RenmeTra.Skin.Contracts.IMsgBoxService msgBoxService,
            List<PDFFileLModel> PDFFiles = null, DataView dataView = null)
        {
            //处理目录
            ListPDFAndCatalogs = new List<PopplerPDFSignEntity.PDFAndCatalog>();
            string strSealInfo = "";
            if (CAType == Bizlogic.Core.Enums.CAModeSelected.CA_GoSoft)
            {
                //获取印章信息
                strSealInfo = H5SmartPDFSignHelper.GetSealInfoByCA(BasicDB.Instance.PdfDisplayCode, BasicDB.Instance.OrgPdfOpenType);
                if (!string.IsNullOrEmpty(strSealInfo))
                {
                    try
                    {
                        listSealInfo = JSONHelper.DeserializeObject<List<CASealInfo>>(strSealInfo);
                        // Cleared before the loop, so a seal type absent from this fetch does not
                        // keep an image from an earlier load.
                        danweisign = ""; farensign = ""; handwritesign = "";
                        foreach (CASealInfo s in listSealInfo)
                        {
                            string temp = PopplerPDFSignHelper.Vector(s.sealimg);
                            float newScale = 1;
                            float sizeTarget = 0;
                            // sizeTarget stays 0 when the setting is null or does not parse,
                            // because TryParse outputs 0 on failure.
                            if (TBContext.Instance.BasicDB.SignImgageResizeBaseWidth != null)
                            {
                                float.TryParse(TBContext.Instance.BasicDB.SignImgageResizeBaseWidth, out sizeTarget);
                            }
                            // When the helper reports that a resize is needed, the scale factor it
                            // outputs is applied.
                            if (PopplerPDFSignHelper.IsNeedResizeImage(temp, sizeTarget, out newScale))
                            {
                                temp = PopplerPDFSignHelper.ImgScaleDown(temp, newScale);
                            }

                            // In this branch, type 1 is danwei, 2 is faren and 3 is handwrite.
                            // Other codes are ignored, and when a type repeats, the last entry
                            // wins.
                            switch (s.sealtype)
                            {
                                case "1":
                                    danweisign = temp;
                                    danweiindex = s.index;
                                    break;
                                case "2":
                                    farensign = temp;
                                    farenindex = s.index;
                                    break;
                                case "3":
                                    handwritesign = temp;
                                    handwriteindex = s.index;
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        msgBoxService.ShowInfo("获取签章信息失败！");
                        return false;
                    }
                }
                else
                {
                    msgBoxService.ShowInfo("未获取签章信息！");
                    return false;
                }
            }
            else if(CAType == Bizlogic.Core.Enums.CAModeSelected.CA_BiZhiTong)
            {
                strSealInfo = H5SmartPDFSignHelper.GetSealInfoByBZT(context);
                if (!string.IsNullOrEmpty(strSealInfo))
                {
                    try
                    {
                        listSealInfo = JSONHelper.DeserializeObject<List<CASealInfo>>(strSealInfo);
                        danweisign = ""; farensign = ""; handwritesign = "";
                        foreach (CASealInfo s in listSealInfo)
                        {

                            float newScale = 1;
                            string temp = PopplerPDFSignHelper.Vector(s.sealimg);
                            // This branch uses a fixed target of 150 rather than the configured
                            // base width.
                            if (PopplerPDFSignHelper.IsNeedResizeImage(temp, 150, out newScale))
                            {
                                temp = PopplerPDFSignHelper.ImgScaleDown(temp, newScale);
                            }

                            // Codes 2 and 3 map the other way round from the GoSoft branch: 2 is
                            // handwrite and 3 is faren.
                            switch (s.sealtype)
                            {
                                case "1":
                                    danweisign = temp;
                                    danweiindex = s.index;
                                    break;
                                case "2":
                                    handwritesign = temp;
                                    handwriteindex = s.index;
                                    break;
                                case "3":
                                    farensign = temp;
                                    farenindex = s.index;
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        msgBoxService.ShowInfo("获取签章信息失败！");
                        return false;
                    }
                }
                else
                {
                    msgBoxService.ShowInfo("未获取签章信息！");
                    return false;
                }
            }
            else
            {
                msgBoxService.ShowInfo("请先选择证书认证方式！");
                return false;
            }

            // The viewer executable and its dependency folder both sit under the application
            // startup path.
            string exeUri = Environments.StartupPath + "\\EpPdfviewer-pkg\\EpPdfViewer.exe";
            string dllPath = Environments.StartupPath + "\\EpPdfviewer-pkg\\";

            //构造pdfviewer目录json
            PopplerPDFSignEntity.EpPdfViewerClass epPdfViewerClass = new PopplerPDFSignEntity.EpPdfViewerClass();
            epPdfViewerClass.name = "目录";
            List <PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild> epPdfViewerClasses = new List<PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild>();
            // This local shadows the field and is copied into it after the loop.
            string CurrentPDF = "";
            dataView = context.ProjectFileInfo.GetListData(false);
            // Keeps only rows marked for PDF with a sealing requirement other than 0.
            dataView.RowFilter = "isPDFMarked=1 and IsNeedQianZhang<>0";
            for (int i=0;i< dataView.Count; i++)
            {
                string fileName = dataView[i]["FileName"].ToString();
                string fileCatalog = dataView[i]["FileCatalog"].ToString();
                // For technical-review files, the helper builds the catalog node and returns its
                // own list of path and catalog entries.
                if (dataView[i]["DisplayType"].ToString() == "1")//技术性审查
                {
                    List<PopplerPDFSignEntity.PDFAndCatalog> pDFAndCatalogs = new List<PopplerPDFSignEntity.PDFAndCatalog>();
                    PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild epPdfViewerClassChild =
                        new PopplerPDFSignHelper().SetTechJson(fileName, fileCatalog, out pDFAndCatalogs);
                    ListPDFAndCatalogs.AddRange(pDFAndCatalogs);
                    epPdfViewerClasses.Add(epPdfViewerClassChild);
                }
                else  //普通PDF
                {
                    PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild epPdfViewerClassChild = new PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild();
                    string filePath = context.ProjectFileInfo.GetPDFFile(fileName, fileCatalog, true);
                    epPdfViewerClassChild.name = fileName;
                    epPdfViewerClassChild.url = filePath;
                    // The status is "1" only when IsQianZhang converts to "1"; DBNull converts to
                    // an empty string and so gives "0".
                    epPdfViewerClassChild.signstatus = Convert.ToString(dataView[i]["IsQianZhang"]) == "1" ? "1" : "0";

                    epPdfViewerClasses.Add(epPdfViewerClassChild);


                    PopplerPDFSignEntity.PDFAndCatalog pDFAndCatalog = new PopplerPDFSignEntity.PDFAndCatalog();
                    pDFAndCatalog.filePath = filePath;
                    pDFAndCatalog.FileCatalog = fileCatalog;
                    pDFAndCatalog.IsTech = false;
                    pDFAndCatalog.RealName = fileName;

                    ListPDFAndCatalogs.Add(pDFAndCatalog);
                    // The start PDF is set only when row 0 is a plain PDF. If the first row is
                    // technical-review, CurrentPDF stays empty.
                    if (i == 0)
                    {
                        CurrentPDF = filePath;
                    }
                }               
            }


            // An empty url on the root is written out and then stripped below.
            epPdfViewerClass.url = "";
            this.CurrentPDF = CurrentPDF;
            epPdfViewerClass.children = epPdfViewerClasses;
            string catalogJson = JSONHelper.JsonSerializer(epPdfViewerClass);
            //去掉多余的children和url字段
            string base64catalog = Convert.ToBase64String(Encoding.UTF8.GetBytes(catalogJson.Replace(",\"children\":null", "").Replace("\"url\":\"\",", "")));

            //处理印章
            PopplerPDFSignEntity.EpPdfSealInfoList ListSealInfoList = new PopplerPDFSignEntity.EpPdfSealInfoList();
            List<PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo> ListSealInfo = new
                List<PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo>();

            // A new instance is used for each type so the list entries do not share one object.
            // The order is faren, danwei, handwrite.
            PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo sealinfo = new PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo();
            if (!string.IsNullOrEmpty(farensign))
            {
                sealinfo.sealtype = "faren";
                sealinfo.sealimg = farensign;
                ListSealInfo.Add(sealinfo);
            }
            sealinfo = new PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo();
            if (!string.IsNullOrEmpty(danweisign))
            {
                sealinfo.sealtype = "danwei";
                sealinfo.sealimg = danweisign;
                ListSealInfo.Add(sealinfo);
            }

            sealinfo = new PopplerPDFSignEntity.EpPdfSealInfoList.EpPdfSealInfo();
            if (!string.IsNullOrEmpty(handwritesign))
            {
                sealinfo.sealtype = "handwrite";
                sealinfo.sealimg = handwritesign;
                ListSealInfo.Add(sealinfo);
            }

            ListSealInfoList.sealinfo = ListSealInfo;
            string sealJson = JSONHelper.JsonSerializer(ListSealInfoList);
            string base64SealInfo = Convert.ToBase64String(Encoding.UTF8.GetBytes(sealJson));

            //保存文件列表json
            string jsonpath = Environments.StartupPath + "\\EpPdfviewer-pkg\\qtArgumentsFile";

            // Creates the argument folder on first use.
            if (!Directory.Exists(jsonpath))
            {
                Directory.CreateDirectory(jsonpath);
            }
            string jsonfilepath = jsonpath + "\\qtArgumentsFile.txt";
            // Any previous arguments file is removed before writing the new one.
            if (File.Exists(jsonfilepath))
            {
                File.Delete(jsonfilepath);
            }

            // The fields are separated by ';': the start PDF, a title, two fixed flags, then the
            // catalog and seal payloads. Base64 output contains no ';', so the payloads cannot add
            // separators.
            string sours = CurrentPDF + ";智能签章;on;pt;" + base64catalog + ";" + base64SealInfo;
            File.WriteAllText(jsonfilepath, sours);

            exeToWinform = new ExeToWinformNew();
            // The log path is handed to the starter along with the executable, arguments file and
            // dependency folder.
            string logPath = Environments.StartupPath + "\\EpPdfviewer-pkg\\output.log";
            // Set before Start, so the flag is already true while the viewer launches.
            this.LocationStep = true;
            exeToWinform.Start(exeUri, jsonfilepath, dllPath,logPath);

            // True means the start call returned, not that the viewer has shown the document.
            return true;

        }

        public void Stopexe()
        {
            // Throws if no load has reached the launch, because exeToWinform is still null.
            exeToWinform.Stop();
        }

    }
}
