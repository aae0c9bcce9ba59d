/*
 * Holds a mutable pair of strings, key and value; both start null and are stored without checks.
 */
namespace RenmeTra.AccurateBid.Core.Models
{
    public  class ChangBiaoInfo
    {
        private string _key;
        private string _value;

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

    }
}
