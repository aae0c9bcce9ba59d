namespace Alvorio.TbSettingNsp
{
    public static class CommonFuncs
    {
        /// <summary>
        /// 3DES key of the encrypted check-point settings file: the key 014 ProcessService names for
        /// the same file, so every reader and writer of it agrees.
        /// </summary>
        public const string DESKey = "RenmeTra";
    }
}
