// Stand-in for Unity's Resources (not rebuilt here): loads assets by name from the Resources folder
// beside the binaries. "*.png" gives a blank Texture2D named after the file (no image decoding);
// "*.txt" and "*.xml" a TextAsset; "*.prefab" a GameObject template in this stand-in's own plain
// XML, which Object.Instantiate builds into the scene:
//   <GameObject name="car" layer="0" tag="Untagged" active="true">   nested GameObjects are children
//     <Transform localPosition="0,1,0" localRotation="0,90,0" localScale="1,1,1"/>   (rotation as Euler degrees)
//     <PartScript price="300" partGroup="5"/>   any other element adds the component of that type
//   </GameObject>                               name; its attributes set public fields or properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png"))
			{
				asset = new Texture2D(1, 1);
			}
			else if (File.Exists(file + ".prefab"))
			{
				XElement root = XElement.Load(file + ".prefab");
				GameObject template = new GameObject((string)root.Attribute("name") ?? Path.GetFileName(path), false);
				template.prefab = root;
				asset = template;
			}
			else
			{
				string text = new[] { ".txt", ".xml" }.Select(e => file + e).FirstOrDefault(File.Exists);
				if (text == null) return null;
				asset = new TextAsset { text = File.ReadAllText(text) };
			}
			asset.name = Path.GetFileName(path);
			loaded[path] = asset;
			return asset;
		}

		internal static GameObject Build(XElement element, Transform parent)
		{
			GameObject go = null;
			EngineHost.Build(() => go = BuildTree(element, parent));
			return go;
		}

		static GameObject BuildTree(XElement element, Transform parent)
		{
			GameObject go = new GameObject((string)element.Attribute("name") ?? "GameObject");
			go.transform.parent = parent;
			go.layer = (int?)element.Attribute("layer") ?? 0;
			go.tag = (string)element.Attribute("tag") ?? "Untagged";
			go.activeSelf = (bool?)element.Attribute("active") ?? true;
			foreach (XElement child in element.Elements())
			{
				if (child.Name == "GameObject")
				{
					BuildTree(child, go.transform);
					continue;
				}
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == child.Name.LocalName && typeof(Component).IsAssignableFrom(t))).First(t => t != null);
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				foreach (XAttribute a in child.Attributes())
				{
					FieldInfo f = type.GetField(a.Name.LocalName);
					PropertyInfo p = type.GetProperty(a.Name.LocalName);
					Type valueType = f != null ? f.FieldType : p.PropertyType;
					object value = Parse(a.Value, valueType);
					if (f != null) f.SetValue(c, value);
					else p.SetValue(c, value);
				}
			}
			return go;
		}

		static object Parse(string text, Type type)
		{
			float[] n = text.Contains(',') ? text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n[3]);
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type == typeof(bool)) return bool.Parse(text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
