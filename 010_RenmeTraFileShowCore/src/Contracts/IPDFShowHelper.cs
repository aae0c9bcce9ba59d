namespace RenmeTra.FileShow.Core.Contracts
{
    /// <summary>
    /// H5 viewer helper contract (PDFShowHelper implements it). Callers use PDFShowHelper directly, so the contract names no members.
    /// </summary>
    public interface IPDFShowHelper
    {
    }
}
