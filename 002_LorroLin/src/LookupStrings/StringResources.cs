using System;

namespace LookupStrings
{
    /// <summary>
    /// The hidden-string table the member import reads its SQL, table and column names from. Its data
    /// is not in the tree and is not decoded here: every lookup throws, naming the id, so the import
    /// steps that need it (safety staff, unit and project leaders) do not run.
    /// </summary>
    public static class StringResources
    {
        public static string qZdWvqGMnV(int id)
        {
            throw new NotSupportedException("Hidden string " + id + " (LookupStrings.StringResources) is not available.");
        }
    }
}
