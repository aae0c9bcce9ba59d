// Stand-in for AlvorioCaDotNet.TBFile.RtnMsg of the CA library: the result of a CA-side file job.
namespace AlvorioCaDotNet.TBFile
{
    public class RtnMsg
    {
        public string RtnCode { get; set; }
        public string RtnContent { get; set; }
        public bool IsGood => RtnCode == "1";

        public RtnMsg(string code, string content)
        {
            RtnCode = code;
            RtnContent = content;
        }

        public static RtnMsg Error(string code, string msg) => new RtnMsg(string.IsNullOrEmpty(code) ? "0" : code, msg);
    }
}
