// Stand-in for Alvorio.QB.ZLGLAdvBizlogic.ProcessHelper, the progress reporter handed to PDFOperate; no caller uses
// any member of it, so it has none.
namespace Alvorio.QB.ZLGLAdvBizlogic
{
    public class ProcessHelper
    {
    }
}
