using System;
using System.Reflection;

namespace RenmeTra.Bizlogic.Common
{
    /// <summary>
    /// Windows firewall: opens a local port through the HNetCfg COM objects (INetFwMgr, globally open ports).
    /// Where the firewall objects are missing (not Windows) or the change is refused (no admin rights), nothing changes.
    /// </summary>
    public static class INetFwManger
    {
        const int NET_FW_IP_PROTOCOL_TCP = 6;
        const int NET_FW_IP_PROTOCOL_UDP = 17;

        /// <summary>Opens <paramref name="port"/> under <paramref name="name"/>; protocol "TCP", anything else UDP.</summary>
        public static void NetFwAddPorts(string name, int port, string protocol)
        {
            try
            {
                Type mgrType = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);
                Type portType = Type.GetTypeFromProgID("HNetCfg.FWOpenPort", false);
                if (mgrType == null || portType == null)
                    return;
                object mgr = Activator.CreateInstance(mgrType);
                object policy = Get(mgr, "LocalPolicy");
                object profile = Get(policy, "CurrentProfile");
                object openPorts = Get(profile, "GloballyOpenPorts");
                object openPort = Activator.CreateInstance(portType);
                Set(openPort, "Name", name);
                Set(openPort, "Port", port);
                Set(openPort, "Protocol", string.Equals(protocol, "TCP", StringComparison.OrdinalIgnoreCase) ? NET_FW_IP_PROTOCOL_TCP : NET_FW_IP_PROTOCOL_UDP);
                Set(openPort, "Enabled", true);
                openPorts.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, openPorts, new[] { openPort });
            }
            catch (Exception)
            {
            }
        }

        static object Get(object target, string property)
        {
            return target.GetType().InvokeMember(property, BindingFlags.GetProperty, null, target, null);
        }

        static void Set(object target, string property, object value)
        {
            target.GetType().InvokeMember(property, BindingFlags.SetProperty, null, target, new[] { value });
        }
    }
}
