// Stand-in for the Unity engine's JsonUtility: object to JSON and back with System.Text.Json, over the fields the engine serializes (public ones and [SerializeField] ones, not [NonSerialized] ones, no properties).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions compact = Options(false);
		static readonly JsonSerializerOptions pretty = Options(true);

		static JsonSerializerOptions Options(bool indented)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(FieldsOnly);
			return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
		}

		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) info.Properties.RemoveAt(i);
			}
			// Finds private [SerializeField] fields declared on this type only, not those on base
			// classes, which Unity also serializes.
			foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (f.GetCustomAttribute<SerializeField>() == null) continue;
				JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				info.Properties.Add(p);
			}
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
		}
	}
}
