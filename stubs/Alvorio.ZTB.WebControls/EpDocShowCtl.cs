// Stand-in for Alvorio.ZTB.WebControls.EpDocShowCtl of the vendor's viewer library: the settings of one document viewer
// control and the contracts of the concrete viewers (nested types named <DocType><ControlType>, e.g. PDF38). No concrete
// viewer (ActiveX renderer) is here.
using System.Web.UI.WebControls;

namespace Alvorio.ZTB.WebControls
{
    public class EpDocShowCtl
    {
        public enum DocType { PDF, Word, Image, RTF, Other }

        public string ID { get; set; }
        public DocType DocumentType { get; set; }
        /// <summary>Viewer code (the PdfOpenType setting, e.g. "38").</summary>
        public string ControlType { get; set; }
        public string RegisterKey { get; set; }
        public bool CanOpenCloseFile { get; set; }
        public bool CanPrintFile { get; set; }
        public bool CanVerifySign { get; set; }
        public bool CanHandSignFile { get; set; }
        public bool CanSignFile { get; set; }
        public string BZTCodeParam { get; set; }

        /// <summary>A viewer: its object markup and the script of its JS wrapper class.</summary>
        public interface IDoc
        {
            string CreateObjScript(EpDocShowCtl ctl, Unit width, Unit height);
            string CreateJSObject();
            string InitScript(EpDocShowCtl ctl);
            string OpenScript();
            string CloseScript();
            string FunctionScript(EpDocShowCtl ctl);
        }

        /// <summary>A PDF viewer: seal count of a file, seal images and seal licence end time for a licence key.</summary>
        public interface IPdf
        {
            int GetSealCnt(string filePath);
            string GetImgStr(int index, string licenseKey);
            string GetQZEndTime(string licenseKey);
        }
    }
}
