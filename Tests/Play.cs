using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in its own data folder with cleared PlayerPrefs, through the Example's scenes.
public abstract class Play : IDisposable
{
	protected readonly string dir = Directory.CreateTempSubdirectory("garage").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Play()
	{
		Application.persistentDataPath = dir;
		Directory.SetCurrentDirectory(dir);
		PlayerPrefs.DeleteAll();
		Application.quitRequested = false;
		GlobalData.money = 0;
		GlobalData.endlessMode = false;
		GlobalData.restart = false;
		GameScript.carLoadedName = string.Empty;
		Scenes.Register();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// The host's commands, as a player types them.
	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Execute(line);
	}

	protected string Output
	{
		get { return output.ToString(); }
	}

	protected static T Get<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	// A named profile 0, selected, as the menu's name window makes it.
	protected static void Profile()
	{
		Do("scene menu", "frames 1", "send GameSettings SelProfile 0", "set NameWindow/Input UIInput text Ann", "send NameWindow/OkButton OnClick");
	}
}
