/*
 * Holds the viewer control's options. Defaults are view mode 6 (PDF.js), control enabled, file
 * type "1", and both hand signing and signature checking allowed.
 */
namespace RenmeTra.FileShow.Core.Models
{
    public class FileShowCtlSettings
    {
        public int PDFViewMode {
            get;
            set;
        } = 6;//6是PDF.js方式，传给C#的PdfOpenType
        public bool ControlEnabled { get; set; } = true;
        public string FileType { get; set; } = "1";
        public bool CanHandSignFile { get; set; } = true;

        public bool CanVerifySign { get; set; } = true;
        public string BZTCode { get; set; } //标植通项目编号
        public bool CopyNew { get; set; }   //是否是复制生成的
    }
}
