/*
 * Holds the parameterless, string-returning delegate type that JsEvents uses for its config event.
 */
namespace RenmeTra.CommonView.EntityPro
{
    public class Del
    {
        public delegate string DelGetConfig();
    }
}
