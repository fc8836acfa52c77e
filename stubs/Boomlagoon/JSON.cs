// Stand-in for the Boomlagoon JSON library: the members the launcher calls, handing the parsing on
// to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        readonly JToken _token;

        internal JSONValue(JToken token)
        {
            _token = token;
        }

        // The value as JSON text (a string keeps its quotes).
        public override string ToString()
        {
            return _token.ToString(Formatting.None);
        }
    }

    public class JSONArray
    {
        readonly JArray _array;

        JSONArray(JArray array)
        {
            _array = array;
        }

        public static JSONArray Parse(string jsonString)
        {
            try
            {
                return new JSONArray(JArray.Parse(jsonString));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JSONArray From(JToken token)
        {
            JArray array = token as JArray;
            return array != null ? new JSONArray(array) : null;
        }

        public int Length
        {
            get { return _array.Count; }
        }

        public JSONValue this[int index]
        {
            get { return new JSONValue(_array[index]); }
        }
    }

    public class JSONObject
    {
        readonly JObject _object;

        JSONObject(JObject obj)
        {
            _object = obj;
        }

        public static JSONObject Parse(string jsonString)
        {
            try
            {
                return new JSONObject(JObject.Parse(jsonString));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public string GetString(string key)
        {
            JToken token = _object[key];
            return token == null ? string.Empty : token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public JSONArray GetArray(string key)
        {
            return JSONArray.From(_object[key]);
        }
    }
}
