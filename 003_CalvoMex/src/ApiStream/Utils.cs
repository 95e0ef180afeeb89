using System.Globalization;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace CalvoMex.ApiStream
{
    public static class Utils
    {
        /// <summary>
        /// Converts a JSON object to XML under one root element. Plain values of the top object become
        /// child elements; an object becomes an element whose plain values are attributes and whose
        /// objects are child elements in turn, so {"id":1,"user":{"id":2}} gives
        /// &lt;root&gt;&lt;id&gt;1&lt;/id&gt;&lt;user id="2"/&gt;&lt;/root&gt;. Arrays are skipped.
        /// </summary>
        public static XmlDocument JsonToXml(JSONObject jsonObject, string rootName)
        {
            var xmlDoc = new XmlDocument();
            var root = xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
            foreach (var property in jsonObject.Json.Properties())
            {
                if (property.Value is JObject child)
                {
                    AppendObject(xmlDoc, root, property.Name, child);
                }
                else if (property.Value is JValue value)
                {
                    root.AppendChild(xmlDoc.CreateElement(XmlConvert.EncodeLocalName(property.Name))).InnerText = ValueToString(value);
                }
            }
            return xmlDoc;
        }

        private static void AppendObject(XmlDocument xmlDoc, XmlNode parent, string name, JObject jObject)
        {
            var element = (XmlElement)parent.AppendChild(xmlDoc.CreateElement(XmlConvert.EncodeLocalName(name)));
            foreach (var property in jObject.Properties())
            {
                if (property.Value is JObject child)
                {
                    AppendObject(xmlDoc, element, property.Name, child);
                }
                else if (property.Value is JValue value)
                {
                    element.SetAttribute(XmlConvert.EncodeLocalName(property.Name), ValueToString(value));
                }
            }
        }

        private static string ValueToString(JValue value)
        {
            if (value.Type == JTokenType.Boolean) return (bool)value ? "true" : "false";
            return value.Value == null ? "" : string.Format(CultureInfo.InvariantCulture, "{0}", value.Value);
        }
    }
}
