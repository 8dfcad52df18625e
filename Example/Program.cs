// The start: a console host doing the engine's part. It reads commands from standard input or from
// the file named as its argument, one a line (see README), and prints what happens.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The scene loader is registered before any command is read, so a "scene" line works from the
	/// start. An exception from one line is printed after "! " and reading goes on; Main always
	/// returns 0.
	/// </summary>
	public static int Main(string[] args)
	{
		Scenes.Register();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		// Reading stops at the end of the input or once a quit is requested, even in the middle of
		// a script.
		while ((line = input.ReadLine()) != null && !Application.quitRequested)
		{
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}
		return 0;
	}

	public static void Execute(string line)
	{
		// Words are split on spaces with empties dropped; a blank line or one starting with # does
		// nothing. A command with too few words fails on the array index, which Main reports.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "scene":
				Application.LoadLevel(w[1]);
				EngineHost.ApplyPendingLoad();
				break;
			case "frames":
				// Each frame advances 1/30 s, so "frames 30" is one second of game time; the loop
				// ends early if a quit is requested.
				for (int i = 0; i < int.Parse(w[1]) && !Application.quitRequested; i++) EngineHost.Frame(1f / 30f);
				if (Application.quitRequested) Console.WriteLine("quit");
				break;
			case "send":
				// Words from the fourth on are joined back with spaces; "SelProfile 0" sends the
				// int 0, while no fourth word sends null.
				Find(w[1]).SendMessage(w[2], w.Length < 4 ? null : Arg(string.Join(" ", w.Skip(3))));
				break;
			case "set":
			case "get":
				Member(w[0] == "set", w[1], w[2], w[3], string.Join(" ", w.Skip(4)));
				break;
			case "key":
				Input.PressKey(w[1]);
				break;
			case "axis":
				// The axis name is every word between the command and the last, so "axis Mouse
				// ScrollWheel -1" sets "Mouse ScrollWheel" to -1.
				Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0f);
				break;
			case "gui":
				foreach (var d in GUI.drawn) Console.WriteLine("drawn " + d.Key.name + " " + d.Value);
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) throw new ArgumentException("no active object " + path);
		return go;
	}

	static object Arg(string text)
	{
		int n;
		// "12" becomes the int 12; anything int.TryParse rejects, such as "M_BrakSave", stays a
		// string.
		return int.TryParse(text, out n) ? (object)n : text;
	}

	// What the editor's inspector shows and sets: a field or property of a component (static ones
	// too), reached through dots ("data.em_pay").
	static void Member(bool set, string path, string typeName, string member, string value)
	{
		object target = Find(path).GetComponent(typeName);
		if (target == null) throw new ArgumentException("no " + typeName + " on " + path);
		string[] names = member.Split('.');
		for (int i = 0; i < names.Length; i++)
		{
			MemberInfo m = target.GetType().GetMember(names[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).First();
			FieldInfo f = m as FieldInfo;
			PropertyInfo p = m as PropertyInfo;
			if (i < names.Length - 1)
			{
				target = f != null ? f.GetValue(target) : p.GetValue(target);
			}
			else if (set)
			{
				Type t = f != null ? f.FieldType : p.PropertyType;
				// Enums are parsed by name; other types use the invariant culture, so "0.5" reads
				// the same on any machine and "true" becomes a bool.
				object v = t.IsEnum ? Enum.Parse(t, value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
				if (f != null) f.SetValue(target, v);
				else p.SetValue(target, v);
			}
			else
			{
				object v = f != null ? f.GetValue(target) : p.GetValue(target);
				Console.WriteLine(typeName + "." + member + " = " + (v is System.Collections.IEnumerable && !(v is string) ? string.Join(", ", ((System.Collections.IEnumerable)v).Cast<object>()) : v));
			}
		}
	}
}
