/*
 * Abstract base for a check routine: subclasses implement the four abstract methods over a
 * CheckParamModel, while the base only stores the manager, the TBContext and three public callback
 * delegates, which it never invokes itself.
 */
using System.Collections.Generic;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.global;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    public abstract class CheckBSBase : ICheckBSBase
    {
        public delegate void ProcessHandle(string Title, string Message, int CurrentVal);
        /// <summary>
        /// Val defaults to 0, so this callback can be invoked with just three arguments.
        /// </summary>
        public delegate void QBProcessHandle(string Title, string Message, int CurrentVal, int Val = 0);
        public delegate int GetSignCountHandle(string filePath);

        public readonly ICheckBSManage _checkBSManage;

        public abstract Dictionary<string, string> GetCheckList(CheckParamModel checkParams);

        public abstract bool DoCheck(CheckParamModel checkParams);

        public abstract Dictionary<string, int> GetResult(CheckParamModel checkParams);

        public abstract Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams);

        /// <summary>
        /// These callback fields start null, and nothing in this class assigns them.
        /// </summary>
        public ProcessHandle ItemDoProcess;
        public QBProcessHandle CheckDoProcess;
        public GetSignCountHandle DoGetSignCount;

        private TBContext _tbContext;
        public TBContext TBContext { get => _tbContext; set => _tbContext = value; }

        public CheckBSBase(ICheckBSManage checkBSManage,TBContext context)
        {
            _checkBSManage = checkBSManage;
            TBContext = context;
        }
    }
}
