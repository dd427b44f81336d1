// Stand-in for LitJson's JsonMapper and JsonData, handing on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class JsonMapper
{
	public static JsonData ToObject(string _json) { return new JsonData(JToken.Parse(_json)); }
	public static T ToObject<T>(string _json) { return JsonConvert.DeserializeObject<T>(_json); }
}

public class JsonData
{
	readonly JToken token;

	public JsonData(JToken _token) { token = _token; }

	public JsonData this[string _key] { get { return new JsonData(token[_key]); } }
	public JsonData this[int _index] { get { return new JsonData(token[_index]); } }
	public int Count { get { return ((JContainer)token).Count; } }
	public string ToJson() { return token.ToString(Formatting.None); }

	public static explicit operator int(JsonData _data) { return (int)_data.token; }
	public static explicit operator string(JsonData _data) { return (string)_data.token; }
}
