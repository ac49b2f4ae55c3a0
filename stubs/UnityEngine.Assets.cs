// Stand-in for Unity's asset side (UnityEngine): Resources.Load from a Resources folder beside the
// program, TextAsset, and JsonUtility (public and [SerializeField] fields), handed on to
// System.Text.Json. Art and sound that no file provides load as blank placeholders.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>The folder that Load reads: "Resources" beside the program.</summary>
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A TextAsset from path plus .json, .txt or .csv (null if none); other assets are
		/// blank placeholders named after the path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
			{
				foreach (var ext in new[] { ".json", ".txt", ".csv", "" })
				{
					var file = Path.Combine(root, path + ext);
					if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				return null;
			}
			var placeholder = (T)Activator.CreateInstance(typeof(T), true);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			WriteIndented = false,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSerializedFields } },
		};

		// Unity serializes private fields marked [SerializeField]; properties are not serialized;
		// a null string is written as "".
		static void AddSerializedFields(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
				if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
				else if (info.Properties[i].PropertyType == typeof(string)) { var get = info.Properties[i].Get; info.Properties[i].Get = o => get(o) ?? ""; }
			for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetCustomAttribute<SerializeField>() == null) continue;
					var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
					p.Get = o => f.GetValue(o);
					p.Set = (o, v) => f.SetValue(o, v);
					info.Properties.Add(p);
				}
		}

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
		public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
	}
}
