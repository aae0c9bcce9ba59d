using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Alvorio.Minonor.Api;
using Alvorio.Minonor.Api.MinonorSaas;
using Alvorio.Minonor.Api.MinonorSaas.model;
using Alvorio.Minonor.Api.MinonorSaas.util;

namespace Alvorio.Minonor.Api
{
    /// <summary>
    /// Console samples for the service client. Main runs only extractABYQ; to try another call,
    /// point Main at that method. Each sample builds one request, sends it, and prints the header
    /// code and text.
    /// </summary>
    public class MinonorTest
    {


        static void Main(string[] args)
        {
            extractABYQ();

        }
        public static void extractABYQ()
        {
            string content = "1．版面要求：A4纸张大小。2．颜色要求：所有文字、图表均为黑色。3.字体要求：标题及正文部分所用文字均采用“宋体”四号“常规”字；图、表内的字体及字号不作要求（有要求另附）；全部使用中文标点；所有字体均不得出现加粗、加色、倾斜、下划线等标记。4.排版要求：页边距要求上边距2.5厘米，其余均为2厘米；不得设置目录；正文行间距为固定值30磅；文字内容（含正文标题、正文及表格标题）统一设为左对齐；首行缩进2字符，不得有空格；段落前后不设置空行；不得设置页眉、页脚和页码；5.其它：除满足上述各项要求外，构成投标文件的“技术暗标”的正文中均不得出现投标人的名称和其它可识别投标人身份的字符、徽标、人员名称以及其他可能被辨别出投标人身份的任何标记。";

            MinonorSaaSClient minonorSaaSClient = new MinonorSaaSClient();
            ExtractAnBiaoYaoQiuRequest param = new ExtractAnBiaoYaoQiuRequest();
            param.setContent(content);

            var result = minonorSaaSClient.ExtractAnBiaoYaoQiu(param);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            // The result code is a string, so the comparison is against "200", not the number 200.
            if ("200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getAnBiaoYaoQiuResult());

            }
        }

        public static void getIPAddress()
        {
            MinonorSaaSClient minonorSaaSClient = new MinonorSaaSClient();

            var result = minonorSaaSClient.getIPAddress();
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            if ("200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getIDPIPAddressResultObject().getIPAddress());

            }
        }

        public static void getIPAddress2()
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["MinonorCloudUrl"] + "rest/trader/common/v1/getipaddress";
            Newtonsoft.Json.Linq.JObject param = new Newtonsoft.Json.Linq.JObject();
            param.Add("platformcode", "TPPingBiao");

            Newtonsoft.Json.Linq.JObject paramObject = new Newtonsoft.Json.Linq.JObject();
            paramObject.Add("params", param);

            var body = Newtonsoft.Json.JsonConvert.SerializeObject(param);
            var body2 = "{\"platformcode\":\"TPPingBiao\"}";
            // The JSON is sent as the value of a single form field named params, to match the
            // form-urlencoded content type set in HttpPost.
            string postParam = "params=" + body2;
            var html = HttpPost(url, postParam);
            Console.WriteLine(html);
            // Blocks until a key is pressed, so the output stays visible in a console window.
            Console.ReadKey();
        }

        public static string HttpPost(string url, string postString)
        {
            // These ServicePointManager settings are static, so they apply to every later request
            // in the process, not just this one. Every call to this method sets them again.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.WebRequest webRequest = System.Net.WebRequest.Create(url);
            webRequest.Method = "POST";
            byte[] postData = Encoding.UTF8.GetBytes(postString);
            webRequest.ContentType = "application/x-www-form-urlencoded";
            // ContentLength must be the UTF-8 byte count, not the string length. Chinese
            // characters take three bytes each, so a mismatch here would cut the body short or
            // make the request wait for bytes that never come.
            webRequest.ContentLength = postData.Length;
            System.IO.Stream requestStream = webRequest.GetRequestStream();
            requestStream.Write(postData, 0, postData.Length);
            requestStream.Close();
            System.Net.WebResponse testWr = webRequest.GetResponse();
            requestStream = testWr.GetResponseStream();
            // With no encoding given, StreamReader decodes the response as UTF-8 unless it starts
            // with a byte order mark.
            System.IO.StreamReader streamReader = new System.IO.StreamReader(requestStream);
            string responseData = streamReader.ReadToEnd();
            streamReader.Close();
            requestStream.Close();
            testWr.Close();
            return responseData;
        }

        public static void tbFileCheck()
        {
            string path = "D:\\投标文件检测\\ca8644bd-69de-48a8-8719-37aa8e56ff73.zip";
            TBFileCheckApplyRequest checkApply = new TBFileCheckApplyRequest();
            Alvorio.Minonor.Api.MinonorSaas.domain.TBFileCheckApplyExtInfo extInfo = new Alvorio.Minonor.Api.MinonorSaas.domain.TBFileCheckApplyExtInfo();
            extInfo.setDanweiname("示例测试单位");
            extInfo.setUnifiedsocialcreditcode("12000000000000000X");
            checkApply.setFileguid("b954a99c-cf79-4efa-bfe4-925ec9da43d1");
            checkApply.setFilename("测试标书");
            //uploadType=1文件上传，uploadType=2文件url，目前考虑大文件，规定该类型仅支持文件url
            checkApply.setUploadtype("1");
            checkApply.setUrl(path);
            checkApply.setFiletype(".zip");
            checkApply.setExtinfo(extInfo);

            MinonorSaaSClient minonorSaaSClient = new MinonorSaaSClient();
            var result = minonorSaaSClient.tbFileCheck(checkApply);

            // The apply guid is read whether or not the code is 200. The message is printed only
            // when the code is something else.
            if (!"200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getHeader().getText());
            }
            Console.WriteLine(result.getTbFileCheckApplyInfoObject().getApplyguid());
            Console.WriteLine("申请检测完成。。。。。。。。");
        }

        public static void getTBFileCheckList()
        {

            TBFileCheckApplyRequest requestObject = new TBFileCheckApplyRequest();
            requestObject.setFileguid("bcb8ba33-e563-4792-9785-037bd6ee04e3");

            MinonorSaaSClient minonorClient = new MinonorSaaSClient();
            var result = minonorClient.getTBFileCheckList(requestObject);
            if (!"200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getHeader().getText());
            }
            List<Alvorio.Minonor.Api.MinonorSaas.model.TBFileCheckApplyInfoObject> tbFileCheckApplyInfoObjects = result.getTbFileCheckApplyInfoObjects();

            foreach (var tbFileCheckApplyInfoObject in tbFileCheckApplyInfoObjects)
            {
                Console.WriteLine(tbFileCheckApplyInfoObject.getApplyguid());
            }
        }


        public static void getTBFileCheckPointList()
        {

            TBFileCheckPointRequest requestObject = new TBFileCheckPointRequest();
            requestObject.setApplyguid("0ca64345-7785-4072-8f2e-146ca92e723c");

            MinonorSaaSClient minonorClient = new MinonorSaaSClient();
            var result = minonorClient.getTBFileCheckPointList(requestObject);
            if (!"200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getHeader().getText());
            }

            Console.WriteLine(result.getTbFileCheckPointListObject().getApplyguid());

            List<Alvorio.Minonor.Api.MinonorSaas.model.TBFileCheckPointInfoObject> tbFileCheckApplyInfoObjects = result.getTbFileCheckPointListObject().getCheckPointInfoObjects();

            foreach (var tbFileCheckApplyInfoObject in tbFileCheckApplyInfoObjects)
            {
                Console.WriteLine(tbFileCheckApplyInfoObject.getCheckpointname());
            }
        }


        public static void getTBFileCheckResult()
        {

            TBFileCheckResultRequest requestObject = new TBFileCheckResultRequest();
            requestObject.setApplyguid("ac4cdd27-dc81-4be5-8804-84159fc58041");

            MinonorSaaSClient minonorClient = new MinonorSaaSClient();
            var result = minonorClient.getTBFileCheckResult(requestObject);
            if (!"200".Equals(result.getHeader().getCode()))
            {
                Console.WriteLine(result.getHeader().getText());
            }

            Console.WriteLine(result.getTbFileCheckResultListObject().getApplyguid());

            List<Alvorio.Minonor.Api.MinonorSaas.model.TBFileCheckResultInfoObject> tbFileCheckApplyInfoObjects = result.getTbFileCheckResultListObject().getCheckResultInfoObjects();

            foreach (var tbFileCheckApplyInfoObject in tbFileCheckApplyInfoObjects)
            {
                Console.WriteLine(tbFileCheckApplyInfoObject.getAbnormalcontentlist());
            }
        }

        public static string EncodeBase64(string source)
        {
            string result = null;
            // Null or empty input returns null, not an empty string. Example: "ab" becomes bytes
            // 61 62, which encode to "YWI=".
            if (!string.IsNullOrEmpty(source))
            {
                byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(source);
                result = Convert.ToBase64String(bytes);
            }
            return result;
        }

        public static string DecodeBase64(string s)
        {
            string result = null;
            if (!string.IsNullOrEmpty(s))
            {
                // FromBase64String throws FormatException on text that is not valid Base64. This
                // method does not catch it.
                byte[] bytes = Convert.FromBase64String(s);
                result = Encoding.GetEncoding("utf-8").GetString(bytes);
            }

            return result;
        }



        /// <summary>
        /// Writes two lowercase hex digits per byte, with no separators. For example, {0x0A, 0xFF}
        /// becomes "0aff". Null or empty input gives "".
        /// </summary>
        public static string ByteToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();

            if (bytes != null && bytes.Length != 0)
            {
                foreach (byte b in bytes)
                {
                    sb.Append(b.ToString("x2"));
                }
            }

            return sb.ToString();
        }

        public static void doPDF()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            PDFCheckRequest request = new PDFCheckRequest();
            string filePath = "C:\\Users\\user\\Desktop\\芜湖\\项目负责人证书（全部内容）复印件.pdf";
            request.setTemplatetype("A101");
            request.setFilepath(filePath);
            request.setFiletype("pdf");
            request.setChecktype("002");
            var result = client.checkPDF(request);
            Console.WriteLine(result.getHeader().getText());
            var pdfCheckObject = result.getPdfCheckObject();
            Console.WriteLine(pdfCheckObject.getScanfileinfo());
        }

        //doOcr
        public static void doOCR()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            OcrCheckRequest request = new OcrCheckRequest();
            string filePath = "C:\\Users\\user\\Desktop\\芜湖\\0b5da58f-2fce-4791-ab4c-1ee921309d43.png";
            request.setTemplatetype("A002");
            request.setFilepath(filePath);
            request.setPictype("png");
            var result = client.checkOcr(request);
            Console.WriteLine(result.getHeader().getText());

            var ocrCheckObject = result.getOcrCheckObject();

            Console.WriteLine(ocrCheckObject.getScanfileinfo());
        }

        /// <summary>
        /// 示例
        /// </summary>
        public static void checkPDFAsync()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            PDFCheckRequest request = new PDFCheckRequest();

            string filePath = "C:\\Users\\user\\Desktop\\芜湖\\项目负责人证书（全部内容）复印件.pdf";
            // The datakey identifies this asynchronous job. getAsyncPDFResult fetches the result
            // with a datakey and template type, so keep the key from submit.
            request.setDatakey("test-20220809-1");

            request.setTemplatetype("A101");
            request.setFiletype("pdf");
            request.setFilepath(filePath);
            request.setChecktype("002");

            var result = client.checkPDFAsync(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }


        public static void checkPDFBatchAsync()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();

            string filePath = "C:\\Users\\user\\AppData\\Roaming\\CCwork\\0000000000000000\\FileRecv\\人员资质.pdf";

            // If reading fails, fileBase64 is "", and that empty string becomes the request's file
            // stream.
            string fileBase64 = FileToBase64String(filePath);

            List<PDFCheckRequest> lstRequest = new List<PDFCheckRequest>();
            // The loop runs once. If the bound is raised, every request shares the same datakey
            // and the same file content.
            for (int i = 0; i < 1; i++)
            {
                PDFCheckRequest request = new PDFCheckRequest();
                request.setDatakey("test-c-20220809-1");

                request.setTemplatetype("A101");
                request.setFiletype("pdf");
                request.setFilestream(fileBase64);

                request.setChecktype("002");

                lstRequest.Add(request);
            }

            var result = client.checkPDFBatchAsync(lstRequest);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }


        public static void getAsyncPDFResult()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            PDFCheckRequest request = new PDFCheckRequest();
            request.setDatakey("test_20220809-01");

            request.setTemplatetype("A101");

            var result = client.getAsyncPDFResult(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
            Console.WriteLine(result.getPdfCheckObject().getScanfileinfo());
        }

        public static void getSealByPDF()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            SealRequest request = new SealRequest();
            request.setFileurl("https://www.tender.example/TPPingBiaoTest/AlvorioMisTempFile/yqcjtemp/PBBG/5379f5fa-cf3b-4769-8d44-27cf2392e833/5379f5fa-cf3b-4769-8d44-27cf2392e833.pdf");
            request.setNeedSign(true);
            // The two corners bound the sign region. X runs from 200 to 800, a width of 600, and Y
            // runs from 800 to 1350, a height of 550. The top-left values must be smaller than the
            // bottom-right ones.
            request.setSignLeftUpX(200);
            request.setSignLeftUpY(800);
            request.setSignRightDownX(800);
            request.setSignRightDownY(1350);
            var result = client.getSealByPDF(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            Console.WriteLine(result.getSealObject().getPerson_seal());
            Console.WriteLine(result.getSealObject().getSeal());
            Console.WriteLine(result.getSealObject().getSign());
        }

        public static void sendApplyForNegative()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            NegativeRequest request = new NegativeRequest();

            string filePath = "C:\\Users\\user\\Desktop\\test2\\tech.pdf";
            request.setDatarowguid("20220810-test-1");
            request.setFilename("2021-2023.pdf");
            request.setFiletype("ZBFile");
            request.setIndustrytype("1");
            request.setFilepath(filePath);
            var result = client.checkNegative(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
         
        public static void sendApplyForNegative_YSHJ()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            NegativeRequest request = new NegativeRequest();

            string filePath = "C:\\Users\\user\\Desktop\\test2\\tech.pdf";
            // The same datarowguid used on submit is the key the list queries below use to read
            // the findings back.
            request.setDatarowguid("20220810-test-1");
            request.setFilename("2021-2023.pdf");
            request.setFiletype("ZBFile");
            request.setIndustrytype("房屋建筑工程");
            request.setFilepath(filePath);
            var result = client.checkYSHJNegative(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void getNegativeList()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            NegativeRequest request = new NegativeRequest();
            request.setDatarowguid("20220810-test-1");

            var result = client.getNegativeList(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            foreach (var item in result.getNegativelst())
            {
                Console.WriteLine(item.getNegativeno());
                Console.WriteLine(item.getDisablecontentname());
                Console.WriteLine(item.getAbnormalcontent());
                Console.WriteLine(item.getExtendinfo());
            }
        }

        public static void getNegativeList_YSHJ()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            NegativeRequest request = new NegativeRequest();
            request.setDatarowguid("20220810-test-1");

            var result = client.getYSHJNegativeList(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
             
            foreach (var item in result.getNegativeYSHJlst())
            {
                Console.WriteLine("检测点编号：" + item.getNegativeno());
                Console.WriteLine("文件名称（暂存）：" + item.getChaptertitle());
                Console.WriteLine("禁用内容：" + item.getDisablecontentname());
                Console.WriteLine("返回异常内容：" + item.getAbnormalcontent());
                Console.WriteLine("原文：" + item.getOriginals());
                Console.WriteLine("释义：" + item.getExplanation());
                Console.WriteLine("法律法规依据：" + item.getLaw_basis());
                Console.WriteLine("关注点：" + item.getFocus());
                Console.WriteLine("判断依据：" + item.getJudgment_basis());
                Console.WriteLine("文本坐标：" + item.getBlock());
                Console.WriteLine("扩展信息：" + item.getExtendinfo());

            }
        }

        public static void getNegativeInfo()
        {

            MinonorSaaSClient client = new MinonorSaaSClient();
            NegativeRequest request = new NegativeRequest();

            var result = client.getNegativeInfo(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            foreach (var item in result.getNegativeInfolst())
            {
                Console.WriteLine(item.getDisablecontent() + ":" + item.getNegativeno());
            }
        }

        public static void sendApplyForSensitive()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            SensitiveRequest request = new SensitiveRequest();

            string filePath = "D:\\opt\\黄敏反\\44592019-3ea9-4d5d-9001-7af1130c19e4.docx";
            request.setDatarowguid("demo_ceshi_20230810_01");
            // Several check types go in one string, separated by semicolons.
            request.setChecktype("1;2");
            request.setChecktitle("黄敏反错检测");
            request.setCheckcontent("功能测试1：习近平接口测试:摄像机产品参数中；视频存储服务器产品参数中；视频管理平台产品参数中；46寸超窄边拼接屏产品参数中。中国人民共和国,遭到投拆,王某，地址：示例市示例区示例路示例小区101,您现在的位置是示例区,欢迎来到中国人民共和国示例市示例区，13800000000账号：1000000000000000000或者账号：2000000000000000000000000或者：账号：300000000000身份证号：110101199001011234，联系方式：13900000000，银行卡号：6200000000000000000，跳转地址：<a href=\"https://www.baidu.com\">百度</a>手机号：13800000000");
            request.setIssync(true);
            var result = client.checkSensitive(request);
            Console.WriteLine(result);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            // The result list is read only for synchronous requests. An asynchronous submit
            // returns just the header, and the results are fetched later by datarowguid, as in
            // getCheckInfoForSensitive.
            if (request.isIssync())
            {
                foreach (var item in result.getSensitivelst())
                {
                    Console.WriteLine(item.getContent());
                }
            }
        }


        public static void getCheckInfoForSensitive()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            SensitiveRequest request = new SensitiveRequest();
            request.setDatarowguid("demo_ceshi_20230517_01");

            var result = client.getSensitiveList(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());

            foreach (var item in result.getSensitivelst())
            {
                Console.WriteLine(item.getPagenumber());
            }
        }

        public static void sendApplyForModelTemp()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ModelTempRequest request = new ModelTempRequest();

            string filePath = "C:\\Users\\user\\Desktop\\宣城公开招标-货物类电子招标范本.pdf";
            request.setDatarowguid("20220810-test-1");
            request.setFilename("123.pdf");
            request.setFiletype(".pdf");
            request.setIndustrytype("1");
            request.setFilepath(filePath);
            request.setModeltempname("GKZBHWZH");
            var result = client.CheckModelTemp(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }



        public static void getClusterNumber()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ClusterRequest clusterRequest = new ClusterRequest();
            clusterRequest.setDanweiname("test");
            clusterRequest.setUnitorgnum("11111");
            clusterRequest.setPlatcode("11");

            var result = client.getClusterNumber(clusterRequest);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void getExchangeRate()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ExchangeRateRequest exchangeRateRequest = new ExchangeRateRequest();

            var result = client.getExchangeRate(exchangeRateRequest);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void Guide()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            GuidRequest request = new GuidRequest();

            request.setTipinfo("测试测试测试测试测试");
            request.setUserguid("测试");
            var result = client.sendGuid(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void getSpaceInfo()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            EnterpriseRequest request = new EnterpriseRequest();

            var condition = new Alvorio.Minonor.Api.MinonorSaas.domain.ConditionObject();
            // Paging starts at first = 1 and returns pages of 10 rows. Sort 0 on rowguid is sent
            // through the grid map.
            condition.setFirst(1);
            condition.setPageSize(10);

            request.setConditionMap(condition);

            request.setCreditCode("111");
            request.setDanweiType("111");

            Alvorio.Minonor.Api.MinonorSaas.domain.GridObject gridObject = new Alvorio.Minonor.Api.MinonorSaas.domain.GridObject();
            List<Alvorio.Minonor.Api.MinonorSaas.domain.OrderBy> orderByList = new List<Alvorio.Minonor.Api.MinonorSaas.domain.OrderBy>();

            Alvorio.Minonor.Api.MinonorSaas.domain.OrderBy orderBy = new Alvorio.Minonor.Api.MinonorSaas.domain.OrderBy();
            orderBy.setSort(0);
            orderBy.setSortfield("rowguid");
            orderByList.Add(orderBy);
            gridObject.setOrderByList(orderByList);

            request.setGridMap(gridObject);

            var result = client.getDanWeiBasicInfo(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void setSpaceInfo()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            SetEnterpriseRequest request = new SetEnterpriseRequest();

            request.setCreditcode("91000000000000000Y");
            Newtonsoft.Json.Linq.JObject data = new Newtonsoft.Json.Linq.JObject();
            data.Add("LEGAL_NAME", "示例法人");
            request.setData(data.ToString());
            request.setRowguid("1f21c2f1-62d0-459c-b59d-f2e67ad9e49a");

            var result = client.setDanWeiBasicInfo(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getChainDanwei()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainRequest request = new ChainRequest();

            Newtonsoft.Json.Linq.JObject condition = new Newtonsoft.Json.Linq.JObject();

            // The condition and grid map go as JSON text, not objects. For example, the condition
            // here serializes to an object holding "datacount": 10.
            condition.Add("datacount", 10);

            Newtonsoft.Json.Linq.JObject gridMap = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JObject orderBy = new Newtonsoft.Json.Linq.JObject();
            orderBy.Add("sort", 0);
            orderBy.Add("sortfield", "rowguid");
            Newtonsoft.Json.Linq.JArray orderByList = new Newtonsoft.Json.Linq.JArray();
            orderByList.Add(orderBy);
            // The grid map holds one orderby object under "orderby". It is not a list.
            gridMap.Add("orderby", orderBy);

            request.setConditionMap(condition.ToString());


            request.setGridMap(gridMap.ToString());


            var result = client.GetChainDanWei(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getChainJSGCZhongBiao()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainRequest request = new ChainRequest();


            Newtonsoft.Json.Linq.JObject condition = new Newtonsoft.Json.Linq.JObject();

            condition.Add("datacount", 10);

            Newtonsoft.Json.Linq.JObject gridMap = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JObject orderBy = new Newtonsoft.Json.Linq.JObject();
            orderBy.Add("sort", 0);
            orderBy.Add("sortfield", "rowguid");
            Newtonsoft.Json.Linq.JArray orderByList = new Newtonsoft.Json.Linq.JArray();
            orderByList.Add(orderBy);
            gridMap.Add("orderby", orderBy);

            request.setConditionMap(condition.ToString());


            request.setGridMap(gridMap.ToString());


            var result = client.getChainJSGCZhongBiao(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getChainJSGCContract()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainRequest request = new ChainRequest();


            Newtonsoft.Json.Linq.JObject condition = new Newtonsoft.Json.Linq.JObject();

            condition.Add("datacount", 10);

            Newtonsoft.Json.Linq.JObject gridMap = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JObject orderBy = new Newtonsoft.Json.Linq.JObject();
            orderBy.Add("sort", 0);
            orderBy.Add("sortfield", "rowguid");
            Newtonsoft.Json.Linq.JArray orderByList = new Newtonsoft.Json.Linq.JArray();
            orderByList.Add(orderBy);
            gridMap.Add("orderby", orderBy);

            request.setConditionMap(condition.ToString());


            request.setGridMap(gridMap.ToString());


            var result = client.getChainJSGCContract(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getChainZFCGZhongBiao()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainRequest request = new ChainRequest();


            Newtonsoft.Json.Linq.JObject condition = new Newtonsoft.Json.Linq.JObject();

            condition.Add("datacount", 10);

            Newtonsoft.Json.Linq.JObject gridMap = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JObject orderBy = new Newtonsoft.Json.Linq.JObject();
            orderBy.Add("sort", 0);
            orderBy.Add("sortfield", "rowguid");
            Newtonsoft.Json.Linq.JArray orderByList = new Newtonsoft.Json.Linq.JArray();
            orderByList.Add(orderBy);
            gridMap.Add("orderby", orderBy);

            request.setConditionMap(condition.ToString());


            request.setGridMap(gridMap.ToString());


            var result = client.getChainZFCGZhongBiao(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void addSpaceAttach()
        {

            string filePath = "C:\\Users\\user\\Desktop\\宣城公开招标-货物类电子招标范本.pdf";
            MinonorSaaSClient client = new MinonorSaaSClient();
            AddSpaceAttachRequest addSpaceAttach = new AddSpaceAttachRequest();

            addSpaceAttach.setAttachcode("1");
            addSpaceAttach.setAttachname("1");
            addSpaceAttach.setFilepath(filePath);
            addSpaceAttach.setCreditcode("1");
            addSpaceAttach.setDanweitype("1");
            addSpaceAttach.setDatatype("7");

            var result = client.addAttachInfo(addSpaceAttach);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void delSpaceAttach()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            DelSpaceAttachRequest delSpaceAttachRequest = new DelSpaceAttachRequest();

            List<String> attachlstList = new System.Collections.Generic.List<string>();
            attachlstList.Add("111");
            delSpaceAttachRequest.setAttachlist(attachlstList);
            delSpaceAttachRequest.setCreditcode("111");
            delSpaceAttachRequest.setDanweitype("111");
            delSpaceAttachRequest.setDatatype("111");

            var result = client.delAttachInfo(delSpaceAttachRequest);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getTracingSource()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            TracingSourceRequest request = new TracingSourceRequest();

            request.setTargetfield("rowguid");
            request.setTargettable("chain_legal_person_base");
            var result = client.getTracingSource(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }
        public static void getAverageJiaoyiTime()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            AverageJiaoyiRequest request = new AverageJiaoyiRequest();

            request.setEndtime("2022-12-31 00:00:00");
            request.setStarttime("2022-01-01 00:00:00");
            request.setXiaqucode("100000");
            var result = client.getAverageJiaoyiTime(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void getAnnouncement()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainAnnRequest request = new ChainAnnRequest();
            request.setAreacode("100000");
            request.setGonggaotitle("国家");
            request.setPageindex(1);
            request.setPagesize(10);
            request.setPlatformcodesearch("全国");
            // new DateTime() is DateTime.MinValue (0001-01-01 00:00:00), for both the start and
            // end of the publish range.
            request.setPublicstarttime(new DateTime());
            request.setPublicendtime(new DateTime());
            var result = client.getChainTenderAnnQuaInqueryAnn(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void getAnnouncementDetail()
        {
            MinonorSaaSClient client = new MinonorSaaSClient();
            ChainAnnDetailRequest request = new ChainAnnDetailRequest();
            request.setGonggaoguid("1111");
            var result = client.getChainTenderAnnQuaInqueryAnnDetail(request);
            Console.WriteLine(result.getHeader().getCode());
            Console.WriteLine(result.getHeader().getText());
        }

        public static void dopost()
        {
            try
            {
                var json = new Newtonsoft.Json.Linq.JObject();
                json.Add("platformcode", "TPPingBiao");
                json.Add("templatetype", "A001");

                json.Add("datakey", "test-28");

                string parameters = "params=" + json.ToString();

                string strURL = System.Configuration.ConfigurationManager.AppSettings["MinonorGatewayUrl"] + "trader/jyzj/v2/getasyncpdfresult";
                string strResult = "";
                System.Net.HttpWebRequest request;
                request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(strURL);
                //设置请求的 Method  
                request.Method = "POST";
                //设置是否推断301重定向（是否重定向）  
                request.AllowAutoRedirect = true;
                // 设置连接的超时时间  
                request.Timeout = 20000;

                request.ContentType = "application/x-www-form-urlencoded";

                // Two credentials go on each request. ClientAuthToken comes from TokenUtil, and
                // Authorization comes from ssotoken, which makes its own token request first. If
                // that token call fails, this request is never sent.
                request.Headers.Add("ClientAuthToken", Alvorio.Minonor.Api.MinonorSaas.util.TokenUtil.createToken("<app-id>", "<app-secret>", null));

                request.Headers.Add("Authorization", ssotoken());
                //把参数转化为byte[]  
                byte[] payload;
                // Encoding.Default is the machine's ANSI code page, while the reply is read as
                // UTF-8 further down. The JSON here is ASCII only, so both give the same bytes.
                // Values with Chinese text would be encoded differently.
                payload = System.Text.Encoding.Default.GetBytes(parameters);
                // 设置 ContentLength  
                request.ContentLength = payload.Length;
                // 从request中获取用于提交参数的Stream  
                System.IO.Stream writer = request.GetRequestStream();
                writer.Write(payload, 0, payload.Length);
                writer.Close();

                //调用GetResponse（）方法后提交才有效！！！ 
                System.Net.HttpWebResponse response;
                // GetResponse throws WebException for non-success HTTP statuses and for timeouts.
                // The catch below prints it instead of returning a body.
                response = (System.Net.HttpWebResponse)request.GetResponse();

                //读取response数据流 
                System.IO.Stream reader = response.GetResponseStream();
                // The using block closes the reader, and with it the response stream, even if
                // ReadToEnd throws.
                using (System.IO.StreamReader s = new System.IO.StreamReader(reader, System.Text.Encoding.UTF8))
                {
                    strResult = s.ReadToEnd();
                }


                System.Console.WriteLine(strResult);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
        }

        public static string ssotoken()
        {
          

            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("client_id", "<client-id>");
            dict.Add("client_secret", "<client-secret>");
            dict.Add("grant_type", "client_credentials");

            // The credentials go as a form-encoded body. The dictionary above is not what gets
            // sent.
            string json4 = "client_id=<client-id>&client_secret=<client-secret>&grant_type=client_credentials";

            string smsg4 = HttpClientUtil.postBodyToken(System.Configuration.ConfigurationManager.AppSettings["MinonorCloudUrl"] + "rest/oauth2/token", json4);

            // The token reply must be JSON with a "custom" member whose string form parses again
            // as an object. If "custom" or "access_token" is missing, the indexer returns null and
            // the next ToString throws NullReferenceException.
            Newtonsoft.Json.Linq.JObject smsgJo4 = Newtonsoft.Json.Linq.JObject.Parse(smsg4);

            Newtonsoft.Json.Linq.JObject custom = Newtonsoft.Json.Linq.JObject.Parse(smsgJo4["custom"].ToString());

            string workToken = custom["access_token"].ToString();

            return workToken;

        }






        public static string FileToBase64String(string filepath)
        {
            try
            {
                FileStream filestream = new FileStream(filepath, FileMode.Open);
                // The whole file is loaded into memory, and the Base64 text adds a third on top. A
                // 3 MB file gives about 4 MB of text.
                byte[] arr = new byte[filestream.Length];
                filestream.Read(arr, 0, (int)arr.Length);
                filestream.Close();
                return Convert.ToBase64String(arr);
            }
            catch (Exception ex)
            {
                // On failure the error is printed, the method waits for Enter, and then returns
                // "". Callers receive the empty string instead of an exception.
                Console.Write(ex.Message);
                Console.ReadLine();
                return "";
            }
        }


        public static void Base64StringToFile(string base64, string filepath)
        {
            try
            {
                byte[] arr = Convert.FromBase64String(base64);
                // FileMode.CreateNew throws IOException if the target already exists, so an
                // existing file is never overwritten. The error is printed and the method waits
                // for Enter.
                FileStream filestream = new FileStream(filepath, FileMode.CreateNew);
                filestream.Write(arr, 0, arr.Length);
                filestream.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                Console.ReadLine();
            }
        }
    }
}
