using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalvoMex.ApiStream
{
    /// <summary>
    /// One JSON object as received from the stream (one line of it).
    /// </summary>
    public class JSONObject
    {
        public JSONObject(string json)
        {
            // Dates stay text, so values such as created_at reach the XML as sent.
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                Json = JObject.Load(reader);
            }
        }

        public JObject Json { get; }

        public override string ToString()
        {
            return Json.ToString(Formatting.None);
        }
    }
}
