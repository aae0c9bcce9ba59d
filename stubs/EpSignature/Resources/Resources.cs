// Stand-in for the signing SDK's EpSignature.Resources namespace: the embedded viewer files (Resources/generic/**),
// read by manifest name through EpSignatureApi.getResource.
namespace EpSignature.Resources
{
    internal static class ResourceNames
    {
        public const string Prefix = "EpSignature.Resources.generic.";
    }
}
