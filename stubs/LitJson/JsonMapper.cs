// Stand-in for LitJson (not served by the package registry): the mapper and JsonData that the scripts use, on System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static JsonData ToObject(string json)
        {
            return JsonData.From(JsonDocument.Parse(json).RootElement);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, options);
        }
    }

    /// A JSON value: arrays and objects index by position, objects by key too. A JSON null reads as null; a missing key throws.
    public class JsonData
    {
        readonly JsonElement element;

        JsonData(JsonElement element)
        {
            this.element = element;
        }

        internal static JsonData From(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Null ? null : new JsonData(element);
        }

        public bool IsArray
        {
            get { return element.ValueKind == JsonValueKind.Array; }
        }

        public int Count
        {
            get { return IsArray ? element.GetArrayLength() : element.EnumerateObject().Count(); }
        }

        public JsonData this[int index]
        {
            get { return From(IsArray ? element[index] : element.EnumerateObject().ElementAt(index).Value); }
        }

        public JsonData this[string key]
        {
            get { return From(element.GetProperty(key)); }
        }

        public static explicit operator int(JsonData data)
        {
            return data.element.GetInt32();
        }

        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }
}
