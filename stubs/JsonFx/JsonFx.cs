// Stand-in for JsonFx.Json, which no registry serves: handed on to System.Text.Json (public fields, JsonIgnore honoured).
using System;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	[AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnore : Attribute
	{
	}

	public class JsonDeserializationException : Exception
	{
		public JsonDeserializationException (string message, Exception innerException) : base (message, innerException)
		{
		}
	}

	public static class JsonReader
	{
		private static JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { LeaveIgnored } }
		};

		public static T Deserialize<T> (string value)
		{
			try {
				return JsonSerializer.Deserialize<T> (value, options);
			} catch (JsonException exception) {
				throw new JsonDeserializationException (exception.Message, exception);
			}
		}

		private static void LeaveIgnored (JsonTypeInfo info)
		{
			for (int i = info.Properties.Count - 1; i >= 0; --i) {
				if (info.Properties [i].AttributeProvider.IsDefined (typeof (JsonIgnore), true)) {
					info.Properties.RemoveAt (i);
				}
			}
		}
	}
}
