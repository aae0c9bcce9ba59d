/*
 * A plain string key/value pair; both properties start as null.
 */
namespace RenmeTra.Bizlogic.Model
{
    public class CommonField
    {
        public string Key { set; get; }

        public string Value { set; get; }
    }
}
