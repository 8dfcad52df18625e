/*
 * Writes profile saves by hand and loads garage levels to see which save is used. A story save
 * from mission 0 is not resumed, but one from mission 2 is. A restart snapshot is read once, and
 * endless mode starts fresh in its own file without touching the story save.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The rules that the garage's start and saves rest on.
public class RuleTests : Play
{
	static void Save(string file, string car, int mission)
	{
		// Each save carries money 7, so the money shows whether the save was read.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, file), "<savedata><car>" + car + "</car><mission>" + mission + "</mission><money>7</money></savedata>");
	}

	[Fact]
	public void StoryResumesOnlyWithACarFromMissionOneAndTutorialRunsUpToOne()
	{
		Profile();
		// A mission-0 save is not resumed: the sedan is loaded anew and the tutorial shows.
		Save("profile0.xml", "pickup", 0);
		Do("scene garaz1", "frames 10");
		Assert.Contains("Loading as New Mission", Output);
		Assert.Equal("sedan", GameScript.carLoadedName);
		Assert.NotNull(GameObject.Find("TutorialControl/TutorialPanel"));
		Save("profile0.xml", "sedan", 2);
		Do("scene garaz2", "frames 10");
		Assert.Contains("Loading from Save", Output);
		Assert.Equal("sedan", GameScript.carLoadedName);
		Assert.Equal(7, GlobalData.money);
		Assert.Null(GameObject.Find("TutorialControl/TutorialPanel"));
	}

	[Fact]
	public void RestartReadsItsSnapshotOnceAndEndlessKeepsItsOwnSave()
	{
		Profile();
		Save("profile0.xml", "sedan", 2);
		Save("profile0_restart.xml", "pickup", 2);
		// The restart flag selects the _restart file, and loading clears it so the next load reads
		// the normal save.
		GlobalData.restart = true;
		Do("scene garaz2", "frames 10");
		Assert.Equal("pickup", GameScript.carLoadedName);
		Assert.False(GlobalData.restart);
		Do("scene garaz2", "frames 10");
		Assert.Equal("sedan", GameScript.carLoadedName);
		GlobalData.endlessMode = true;
		Do("scene garaz3", "frames 10");
		Assert.Contains("Loading as New Mission", Output);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "profile0_endless.xml")));
		Assert.Contains("<car>sedan</car>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "profile0.xml")));
	}
}
