// Stand-in for the fastJSON library (not served): JSON.Instance.Parse hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
	public class JSON
	{
		public static readonly JSON Instance = new JSON();

		// Gives what fastJSON gives: Dictionary<string, object> for objects, List<object> for arrays,
		// and string, long, double, bool or null for values.
		public object Parse(string json)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			reader.FloatParseHandling = FloatParseHandling.Double;
			return ToPlain(JToken.ReadFrom(reader));
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty prop in ((JObject)token).Properties())
						dict[prop.Name] = ToPlain(prop.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token)
						list.Add(ToPlain(item));
					return list;
				case JTokenType.Integer:
					return Convert.ToInt64(((JValue)token).Value);
				case JTokenType.Float:
					return Convert.ToDouble(((JValue)token).Value);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
