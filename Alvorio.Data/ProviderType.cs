namespace Alvorio.Data
{
    /// <summary>
    /// The kind of database file. Access files are reached through OleDb, so OleDb, OleDB and Access are one provider
    /// (the callers spell it all three ways).
    /// </summary>
    public enum ProviderType
    {
        Sqlite = 0,
        OleDb = 1,
        OleDB = OleDb,
        Access = OleDb
    }
}
