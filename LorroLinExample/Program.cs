// Example program for 002 LorroLin: opens the member-info dialog (GetHuiYuanInfo) on a project database.
//   LorroLinExample <project .db3>
// The member web service address and the identity mode come from the base database's settings
// (BasicDB/ZJOpenGC.db3, Frame_Config: WebServiceIP, IsNeedCADogNum …), as in the tool itself.
using System;
using System.Windows.Forms;
using Alvorio.Data;
using LorroLin;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.global;

namespace LorroLinExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: LorroLinExample <project .db3>");
                return 2;
            }
            Application.EnableVisualStyles();
            GetHuiYuanInfo form = Open(args[0]);
            if (form == null)
            {
                return 1;
            }
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// Opens the project in the tool's context (project file, its ProjectInfor row, CA mode chosen)
        /// and returns the dialog once its pre-open checks pass; null when they cancel opening.
        /// </summary>
        public static GetHuiYuanInfo Open(string projectFile)
        {
            TBContext context = TBContext.Instance;
            var projectRow = new ProjectDB2<ProjectInfor>(projectFile).GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
            projectRow.Init();
            var projectFileInfo = new ProjectFileInfo { ProjectFile = projectFile, CurrentProject = projectRow.POCO_Entity };
            projectFileInfo.Init(context);
            context.ProjectFileInfo = projectFileInfo;
            context.IsSelectedEntity = CAModeSelected.CA;

            var form = new GetHuiYuanInfo();
            if (!form.OnPrepareOpen())
            {
                form.Dispose();
                return null;
            }
            return form;
        }
    }
}
