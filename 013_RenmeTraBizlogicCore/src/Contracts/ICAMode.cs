/*
 * Declares a single parameterless Authenticate method returning bool, for implementations to
 * supply.
 */
namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// CA的几种认证模式.
    /// </summary>
    public interface ICAMode
    {
        bool Authenticate();
    }
}
