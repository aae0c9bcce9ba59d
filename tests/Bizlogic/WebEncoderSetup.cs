using System.Runtime.CompilerServices;
using System.Web.Util;

namespace Tests.Bizlogic
{
    /// <summary>Under Mono, the first HttpUtility call (001's HTTP client, 011's login) looks up a configured HttpEncoder, and that
    /// swaps the whole configuration system for System.Web's, which in the test domain (no entry assembly) reads no Tests.dll.config:
    /// AppSettings empty. Set the encoder .NET uses when none is configured before any test runs, so the lookup never happens.</summary>
    static class WebEncoderSetup
    {
        [ModuleInitializer]
        internal static void Init() => HttpEncoder.Current = HttpEncoder.Default;
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Not in net48's reference set; the C# compiler only needs the name.</summary>
    sealed class ModuleInitializerAttribute : Attribute { }
}
