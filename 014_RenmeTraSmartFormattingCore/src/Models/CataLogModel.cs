/*
 * Pairs a catalog name with the command run when it is chosen. Neither property raises change
 * notification, so values changed after binding are not pushed to views.
 */
using System.Windows.Input;
namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 目录集合的model
    /// </summary>
    public class CataLogModel
    {
        private string cataLogName;
        private ICommand cataLogChoosedCommand;

        public string CataLogName
        {
            get { return cataLogName; }
            set { cataLogName = value; }
        }
        public ICommand CataLogChoosedCommand
        {
            get { return cataLogChoosedCommand; }
            set { cataLogChoosedCommand = value; }
        }
    }
}
