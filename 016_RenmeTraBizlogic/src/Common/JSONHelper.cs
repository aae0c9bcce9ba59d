/*
 * Thin static wrappers over Newtonsoft.Json's default serialize and generic deserialize, with no
 * custom settings.
 */
namespace RenmeTra.Bizlogic.Common
{
    public static class JSONHelper
    {
        public static string JsonSerializer(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeObject<T>(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data);
        }
    }
}
