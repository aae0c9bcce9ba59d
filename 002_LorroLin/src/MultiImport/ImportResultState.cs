/*
 * Integer-backed import outcome codes, where Skip is the only negative value.
 */
namespace LorroLin.MultiImport
{
    public enum ImportResultState : int
    {
        Error = 0,
        Correct = 1,
        Skip = -1
    }
}
