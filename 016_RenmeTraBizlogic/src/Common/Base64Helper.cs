/*
 * Declares a class in the common namespace that has no members.
 */
namespace RenmeTra.Bizlogic.Common
{
  public class Base64Helper
  {
  }
}
