/*
 * Declares a private static flag and an Initialize method whose body is empty.
 */
namespace RenmeTra.AccurateBid.Core.Common
{
	internal class CommonHelper
	{
		private static bool initialized;

		internal static void Initialize()
		{
		}
	}
}
