using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace solvoLix.Network
{
	// 패킷과 JSON 문자열 사이의 변환 (Newtonsoft.Json 사용)
	public static class ZZJsonProtocol
	{
		public static string ToString(object _packet)
		{
			return JsonConvert.SerializeObject(_packet);
		}

		// 패킷 안의 Dictionary<string, object> 도 정수는 int 로 받는다 (sauthVerify["aid"] 등)
		public static T ToObject<T>(string _text)
		{
			return JsonConvert.DeserializeObject<T>(_text, new DictionaryConverter());
		}

		class DictionaryConverter : JsonConverter<Dictionary<string, object>>
		{
			public override Dictionary<string, object> ReadJson(JsonReader _reader, System.Type _type, Dictionary<string, object> _existing, bool _hasExisting, JsonSerializer _serializer)
			{
				JToken token = JToken.Load(_reader);
				return token.Type == JTokenType.Object ? (Dictionary<string, object>)ToValue(token) : null;
			}

			public override bool CanWrite { get { return false; } }

			public override void WriteJson(JsonWriter _writer, Dictionary<string, object> _value, JsonSerializer _serializer)
			{
				throw new System.NotSupportedException();
			}
		}

		// 정수는 int, 실수는 float 로 담는다 (읽는 쪽이 (int), (float) 로 꺼낸다)
		public static Dictionary<string, object> ToJsonObject(string _text)
		{
			return (Dictionary<string, object>)ToValue(JObject.Parse(_text));
		}

		static object ToValue(JToken _token)
		{
			switch (_token.Type)
			{
			case JTokenType.Object:
				Dictionary<string, object> dic = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)_token).Properties())
					dic[property.Name] = ToValue(property.Value);
				return dic;
			case JTokenType.Array:
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)_token)
					list.Add(ToValue(item));
				// 객체 배열은 Dictionary<string, object>[] 로 (ZZDP_Stage 가 "gimmicks" 를 그렇게 꺼낸다)
				return list.Count > 0 && list.TrueForAll(item => item is Dictionary<string, object>) ? list.ConvertAll(item => (Dictionary<string, object>)item).ToArray() : list;
			case JTokenType.Integer:
				return (int)_token;
			case JTokenType.Float:
				return (float)_token;
			default:
				return ((JValue)_token).Value;
			}
		}
	}
}
