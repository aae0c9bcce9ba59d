using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// Sends one line over the local "EpUpdatePipe" pipe and returns the single reply line.
    /// </summary>
    public class PipeClientService
    {
        private const string PipeName = "EpUpdatePipe";
        NamedPipeClientStream client;
        public async Task<string> ConnectAsync(string param)
        {
            client = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut);

            // Waits without a timeout until a server opens the pipe.
            await client.ConnectAsync();
            string ReceiveString = "";
            using (var reader = new StreamReader(client))
            {
                using (var writer = new StreamWriter(client))
                {
                    await writer.WriteLineAsync(param);
                    // Flush is required before reading, or the server never sees the line and both
                    // sides wait.
                    writer.Flush();
                    ReceiveString = await reader.ReadLineAsync();
                }
            }

            client?.Close();
            return ReceiveString;
        }
    }
}
