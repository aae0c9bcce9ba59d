// Stand-in for the Sense4 USB dongle reader. No dongle is attached here: the dongle number is
// always empty, so every dongle check stays closed.
namespace AlvorioWinLib.Common
{
    public static class Sense4
    {
        /// <summary>Serial number of the inserted dongle; empty when none is found.</summary>
        public static string GetDogNum() => "";
    }
}
