/*
 * Provides an empty Initialize method whose NoInlining attribute keeps each call a real method
 * call.
 */
using System.Security.Principal;
using System.Runtime.CompilerServices;
namespace StaticInitialization
{
    class StaticInitializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
    }
}
