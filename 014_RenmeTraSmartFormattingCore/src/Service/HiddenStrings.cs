using System;

namespace l2vD8Fitdl8qSVEp19
{
    /// <summary>
    /// Stands in for the hidden-string decoder that OptimizeTech reads its literals through. The
    /// decoder is not in the tree and its strings are not known: it decodes nothing and throws, so
    /// the optimize job does not run.
    /// </summary>
    public static class mEqmoE9UxRmX9ogcto
    {
        public static string qZdWvqGMnV(int id)
        {
            throw new NotSupportedException("Hidden string " + id + " cannot be decoded: the decoder is not in the tree.");
        }
    }
}
