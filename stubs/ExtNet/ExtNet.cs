// Stand-in for the Ext.NET 1.x control library (Ext.Net): the JSON helper, handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Ext.Net
{
    public static class JSON
    {
        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
