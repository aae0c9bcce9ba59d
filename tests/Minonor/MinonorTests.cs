using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using PlatformServer;
using Xunit;

namespace Tests.Minonor
{
    public class MinonorTests
    {
        /// <summary>Runs 006's console program (its Main) with its settings pointed at the stand-in; returns what it printed.</summary>
        static string RunMain(string serverUrl, string appSecret)
        {
            string dir = Path.Combine(Path.GetTempPath(), "minonor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The program runs from its own directory, so the .exe.config written next to it
                // is the one it reads.
                foreach (var file in new[] { "Alvorio.Minonor.Api.exe", "Alvorio.Minonor.Api.MinonorSaas.dll", "Newtonsoft.Json.dll" })
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
                File.WriteAllText(Path.Combine(dir, "Alvorio.Minonor.Api.exe.config"),
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                    "<add key=\"MinonorCloudUrl\" value=\"" + serverUrl + "AlvorioDCWebService/\" />" +
                    "<add key=\"MinonorAppId\" value=\"bidsuite-test\" />" +
                    "<add key=\"MinonorAppSecret\" value=\"" + appSecret + "\" />" +
                    "<add key=\"MinonorPlatformCode\" value=\"TPPingBiao\" /></appSettings></configuration>");
                string exe = Path.Combine(dir, "Alvorio.Minonor.Api.exe");
                // Mono.Runtime exists only under Mono; there the exe has to be started through the
                // mono command.
                bool mono = Type.GetType("Mono.Runtime") != null;
                var psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    WorkingDirectory = dir,
                };
                // LANG makes the child write UTF-8, which the Chinese output and
                // StandardOutputEncoding rely on.
                psi.EnvironmentVariables["LANG"] = "C.UTF-8";
                using (var process = Process.Start(psi))
                {
                    // Output is read before waiting, so a full pipe cannot stall the child.
                    var output = process.StandardOutput.ReadToEndAsync();
                    if (!output.Wait(60000))
                    {
                        // "timeout" becomes the output, so the first-line assertion fails and
                        // shows why.
                        process.Kill();
                        return "timeout";
                    }
                    // The end of output means stdout closed; exit may still lag briefly.
                    process.WaitForExit(10000);
                    return output.Result;
                }
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch { }
            }
        }

        [Fact]
        public void MainSendsSignedExtractionWithFetchedToken_AndPrintsTheParsedReply()
        {
            int port = FreePort.Next();
            using (var server = new Server(port, new ServerOptions { AppSecret = "test-secret", LifetimeSeconds = 120 }).Start())
            {
                // Removing \r makes Windows and Mono line endings split alike. The first line is
                // the status, the second the message.
                string[] lines = RunMain(server.BaseUrl, "test-secret").Replace("\r", "").Split('\n');
                Assert.Equal("200", lines[0]);
                Assert.Equal("提取成功", lines[1]);
                string printed = string.Join("\n", lines);
                Assert.Contains("\"name\": \"版面要求\"", printed);
                Assert.Contains("\"requirement\": \"A4纸张大小。\"", printed);
                Assert.Contains("\"name\": \"其它\"", printed);

                // a wrong app secret: the token request is refused and that refusal is what Main prints
                lines = RunMain(server.BaseUrl, "wrong-secret").Replace("\r", "").Split('\n');
                Assert.Equal("401", lines[0]);
                Assert.Equal("invalid_client", lines[1]);
                Assert.DoesNotContain("版面要求", string.Join("\n", lines));
            }
        }
    }
}
