/*
 * Every member has an empty body, so calling Initialize or constructing an instance changes no
 * state.
 */
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace Startup
{
	internal class StartupHelper
	{
		internal static void Initialize()
		{
		}
		public StartupHelper()
		{
		}
		static StartupHelper()
		{
		}
	}
}
