using log4net;

using System.Net.NetworkInformation;


using Microsoft.Win32;


 

namespace RenmeTra.Bizlogic.Core.Common

{
    public class ComFunction

    {

        /// <summary>

        /// 获取登录时mac地址

        /// </summary>

        /// <returns></returns>

        public static string GetLoginMacAddress()

        {

            // The address from this call is tried first; the registry is read only when it returns
            // null or empty.
            string strMac = AlvorioCaDotNet.ComFunction.GetMRMac();

 

            if (string.IsNullOrEmpty(strMac))

            {

                // Both keys are opened read-only.
                // OpenSubKey returns null for a missing key, and Software itself is used without a
                // null check.
                RegistryKey Software = Registry.ClassesRoot.OpenSubKey("CLSID", false);

                RegistryKey Skey = Software.OpenSubKey("{BB6188B8-1C4E-4AF8-A9BA-518D4E4B10AD}", false);

                if (Skey != null)

                {

                    // GetValue returns null when the "key" value is absent, and calling ToString
                    // on that throws.
                    strMac = Skey.GetValue("key").ToString();

                }

            }

 

            // This can still be null or empty when both sources give nothing.
            return strMac;

        }

    }

}
