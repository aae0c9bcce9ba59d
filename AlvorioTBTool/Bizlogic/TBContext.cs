using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Proxy;
using CoreContext = RenmeTra.Bizlogic.global.TBContext;

namespace AlvorioTBTool.Bizlogic
{
    /// <summary>
    /// The tool's context as its pages know it: the state lives in RenmeTra.Bizlogic's TBContext;
    /// this adds what only the WinForms tool has (the current page, the progress delegate).
    /// </summary>
    public class TBContext
    {
        public delegate void ProcessHandler(ProcessEventArgs e);

        public static TBContext Instance { get; } = new TBContext();

        public CAModeSelected IsSelectedEntity => CoreContext.Instance.IsSelectedEntity;

        public IProjectFileInfo ProjectFileInfo => CoreContext.Instance.ProjectFileInfo;

        public IBasicDB BasicDB => CoreContext.Instance.BasicDB;

        public ITBCABase CAContext => CoreContext.Instance.CAContext;

        public bool IsScanCode => CoreContext.Instance.IsScanCode;

        /// <summary>Reads certificate data through the CA context.</summary>
        public ZtbCaExternalProxy2 ZtbCaExternalProxy => CoreContext.Instance.ZtbCaExternalProxy;

        /// <summary>Folder of the downloaded member data.</summary>
        public string TemplateHyDataPath => RenmeTra.Bizlogic.global.Environments.TemplateHyDataPath;

        /// <summary>The page shown in the tool's main window; set by the host.</summary>
        public BaseForm CurrentBaseForm { get; set; }
    }
}
