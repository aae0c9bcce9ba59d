using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>A loopback port that nothing listens on, for the servers the tests start.</summary>
    static class FreePort
    {
        public static int Next()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
