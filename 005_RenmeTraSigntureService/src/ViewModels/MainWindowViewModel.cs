/*
 * Runs a named-pipe server that reads one line per connection. That line is the path of a JSON
 * file, which is deserialized into a PDF path, seal positions and CA data. Signing is then done by
 * publishing Prism events: one to open the PDF, one for each matched position, and a final one to
 * close the file. The constructor starts the pipe loop, which then runs for the life of the view
 * model. After a sign run returns true, "signover" is written back to the client.
 */
using Newtonsoft.Json;
using RenmeTra.Bizlogic.@global;
using Golobal = RenmeTra.Bizlogic.Golobal;
using RenmeTra.FileShow.Ctl.Event;
using RenmeTra.Skin.Contracts;
using RenmeTra.SigntureService.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using System.Windows;

namespace RenmeTra.SigntureService.ViewModels
{
    //主页模型
    public class MainWindowViewModel : BindableBase
    {
        private IEventAggregator _eventAggregator;

        //租户上下文：专门存放从从网站获取下来的租户信息
        private TBContext _tbcontext;

        private string _title = "SigntureService";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public DelegateCommand LoadedCommand { get; set; }


        /// <summary>
        /// These public fields hold the progress counters and the signing data from the most recent
        /// request, which the signing methods read.
        /// </summary>
        public int CurrentStepNum = 0;
        public int AlreadySignCount = 0;
        public string CAPwd = "";
        public string NowPDFPath = "";
        public int NowPDFPage = 0;
        public int TotalSignNum = 0;
        public string farensign = "";
        public string danweisign = "";
        public string handwritesign = "";
        public string danweiindex = "";
        public string farenindex = "";
        public string handwriteindex = "";

        NamedPipeClientStream pipeServer;
        StreamWriter writer;
        private readonly IMsgBoxService _msgBoxService;
        public MainWindowViewModel(IEventAggregator eventAggregator,
            TBContext tbcontext, IRegionManager regionManager, IRegionViewRegistry regionViewRegistry, IMsgBoxService msgBoxService)
        {
            _msgBoxService = msgBoxService;
            _tbcontext = tbcontext;
            _eventAggregator = eventAggregator;
            OnLoaded();
        }

        /// <summary>
        /// Pipeing is not awaited: it runs synchronously up to its first await, then the loop goes
        /// on on thread-pool threads because of ConfigureAwait(false).
        /// </summary>
        private void OnLoaded()
        {
            //1.初始管道
            Pipeing();
        }

        /// <summary>
        /// 读取本地配置文件进行自动盖章
        /// </summary>
        /// <returns></returns>
        public bool StartSignByCA(string JsonPath)
        {
            Golobal.Log.Info($"startSign");
            // JsonPath is the line read from the pipe. If the file is missing or the JSON is bad,
            // this throws into Pipeing's catch, which logs it and sends no reply.
            string result = File.ReadAllText(JsonPath);

            string pdfPath = ""; //PDF文件地址
            List<Position> positions; //印章数据
            var json = JsonConvert.DeserializeObject<SigntureData>(result);
            pdfPath = json.pdfPath;
            positions = json.positions;
            CAPwd = json.CAPwd;
            farensign = json.farensign;
            danweisign = json.danweisign;
            handwritesign = json.handwritesign;
            danweiindex = json.danweiindex;
            farenindex = json.farenindex;
            handwriteindex = json.handwriteindex;
            // The count arrives as text. Null becomes 0, which makes the first progress division
            // throw, and the outer catch then returns false. Non-numeric text throws here.
            TotalSignNum = Convert.ToInt32(json.TotalSignNum);
            //执行CA自动盖章
            if (NoH5SignRealByCAType(pdfPath, positions))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测到是CA端的印章信息后自动去盖章
        /// </summary>
        /// <returns></returns>
        public virtual bool NoH5SignRealByCAType(string pdfPath, List<Position> positions)
        {
            // The dispatcher is captured because this method runs on a pipe thread. Events are
            // published through Invoke, which blocks until the UI thread has run them.
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            try
            {
                // NowPDFPath is stored first because the open event and every sign event read it.
                NowPDFPath = pdfPath;

                dispatcher.Invoke(() =>
                {
                    PublishFileData(NowPDFPath);
                });
                // Progress uses integer arithmetic, multiplying before dividing. With
                // AlreadySignCount 2 and TotalSignNum 4 it gives 51 + 80 / 4 = 71, and the value
                // stays between 51 and 91 while the count is at most the total.
                foreach (var item in positions)
                {
                    //更新进度，40%的宽度
                    CurrentStepNum = 51 + 40 * AlreadySignCount / TotalSignNum;
                    string signatureIndex = "";
                    string img = item.signimg; //印章地址

                    // The seal image is compared in the order handwritten, danwei, faren, and the
                    // first equal value wins. A position that matches none keeps an empty index
                    // and is skipped without being counted.
                    if (item.signimg == handwritesign)
                    {
                        signatureIndex = handwriteindex;
                    }
                    else if (item.signimg == danweisign)
                    {
                        signatureIndex = danweiindex;
                    }
                    else if (item.signimg == farensign)
                    {
                        signatureIndex = farenindex;
                    }
                    if (signatureIndex != "")
                    {
                        try
                        {
                            // Page numbers in the JSON start at 1 and the event takes a 0-based
                            // page, so page 3 becomes 2.
                            NowPDFPage = item.page - 1;
                            PublishSignByPosWithPWDData(NowPDFPage, item.x, item.y, NowPDFPath, signatureIndex, CAPwd, item.FunctionName, item.StartPageNo, item.EndPageNo);
                        }
                        catch (Exception ex)
                        {
                            //签章失败
                            string error = $"智能签章SmartSignCompleteLoading-NoH5SignRealByCAType：Error={ex.ToString()}";
                            Golobal.Log.Error(error);
                            // Continue skips the increment below, so a failed position does not
                            // advance progress.
                            continue;
                        }
                        AlreadySignCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-position try, such as null positions or a zero
                // total, ends the run with false. The finally block still sends the close event.
                return false;
            }
            finally
            {
                dispatcher.Invoke(() =>
                {
                    // The close event is sent with CloseFilePath "1" and an empty OpenFilePath,
                    // whether signing succeeded or not.
                    PublishFileData(CloseFilePath: "1");
                });
            }

            return true;
        }

        /// <summary>
        /// This builds the coordinates, file, seal index and password into one event and publishes
        /// it on the UI thread. Copypath is always sent as "1".
        /// </summary>
        void PublishSignByPosWithPWDData(int page, float x, float y, string filepath, string nSignatureIndex, string pwd, string FunctionName = "", int StartPageNo = 0, int EndPageNo = 0)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                SignByPosWithPWDEventArgs signArgs = new SignByPosWithPWDEventArgs()
                {
                    NowPDFPage = page,
                    realX = x,
                    realY = y,
                    NowPDFPath = filepath,
                    signatureIndex = nSignatureIndex,
                    CAPwd = pwd,
                    Copypath = "1",
                    FunctionName = FunctionName,
                    StartPageNo = StartPageNo,
                    EndPageNo = EndPageNo
                };
                //发布签章事件
                _eventAggregator.GetEvent<SignByPosWithPWDEvent>().Publish(signArgs);
            });
        }

        /// <summary>
        /// Callers fill either the open path or the close path and leave the other empty. They call
        /// this inside dispatcher.Invoke, so publishing happens on the UI thread.
        /// </summary>
        void PublishFileData(string FilePath = "", string CloseFilePath = "")
        {
            OpenFileInfoEventArgs fileargs = new OpenFileInfoEventArgs()
            {
                OpenFilePath = FilePath,
                CloseFilePath = CloseFilePath
            };
            _eventAggregator.GetEvent<OpenFileInfoEvent>().Publish(fileargs);
        }


        /// <summary>
        /// 服务端等待客户端连接并处理签章请求
        /// </summary>
        /// <returns></returns>
        private async Task Pipeing()
        {
            // Each pass creates a new server instance with the same name, serves one client,
            // disposes it and waits again. Clients are therefore handled one at a time.
            while (true)
            {
                using (NamedPipeServerStream pipe = new NamedPipeServerStream("SigntureServicePipe"))
                {
                    await pipe.WaitForConnectionAsync().ConfigureAwait(false);
                    //获取数据
                    using (StreamReader reader = new StreamReader(pipe))
                    {
                        // The reader and writer both wrap the same pipe, and leaving these using
                        // blocks disposes it.
                        using (StreamWriter pipeWriter = new StreamWriter(pipe))
                        {
                            // Only one line is read per connection. If the client closes without
                            // sending, this is null, File.ReadAllText then throws, and the error
                            // is logged.
                            string msg = await reader.ReadLineAsync().ConfigureAwait(false);

                            try
                            {
                                // When the result is false or an exception is thrown, nothing is
                                // written back and the pipe is closed.
                                if (StartSignByCA(msg))
                                {
                                    pipeWriter.WriteLine("signover");
                                    pipeWriter.Flush();
                                }
                            }
                            catch (Exception ex)
                            {
                                Golobal.Log.Error($"Pipeing：Error={ex.ToString()}");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the JSON shape read by StartSignByCA. TotalSignNum is kept as text and converted
        /// afterwards.
        /// </summary>
        public class SigntureData
        {
            public string pdfPath { get; set; }
            public List<Position> positions { get; set; }

            public string CAPwd { get; set; }
            public string TotalSignNum { get; set; }
            public string farensign { get; set; }
            public string farenindex { get; set; }
            public string danweisign { get; set; }
            public string danweiindex { get; set; }
            public string handwritesign { get; set; }
            public string handwriteindex { get; set; }
        }


    }
}
