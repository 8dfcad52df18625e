/*
 * Walks the menu scene and the story and endless missions through host commands, checking panel
 * fades, camera paths, profile files, the play menu's slots and what each mission leaves in its
 * save. Most tests start from Play.Profile, so profile 0 is named and selected first. Checks on
 * both sides of a frame count bound when a level change or quit happens.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuAndMissionTests : Play
{
	static MenuControl Menu
	{
		get { return Get<MenuControl>("GameSettings"); }
	}

	static bool Shown(string panel)
	{
		// GameObject.Find sees only active objects, so this needs the panel active and its title
		// fully faded in, alpha exactly 1.
		return GameObject.Find(panel + "/Title") != null && Get<UILabel>(panel + "/Title").alpha == 1f;
	}

	static float Angle(string part)
	{
		Quaternion q = GameScript.Get().car.transform.FindChild(part).localRotation;
		// The rotation angle of a unit quaternion is 2·acos(|w|): w = cos 30° ≈ 0.866 gives 60°.
		// Min(1, …) keeps rounding just above 1 from making acos return NaN.
		return (float)(2 * System.Math.Acos(System.Math.Min(1, System.Math.Abs(q.w))) * 180 / System.Math.PI);
	}

	[Fact]
	public void MenuPanelsFadeAndCameraPathsPlay()
	{
		Do("scene menu", "frames 40");
		Assert.True(Get<PathAnimState>("PathBegin").playing);
		// After 40 frames the begin path is playing but its panel is still hidden; it is fully
		// shown by frame 60.
		Assert.Null(GameObject.Find("BeginPanel"));
		Do("frames 20");
		Assert.True(Shown("BeginPanel"));
		Do("send GameSettings GoInOptions", "frames 5");
		Assert.True(Get<PathAnimState>("PathOptions").playing);
		Assert.False(Get<PathAnimState>("PathBegin").playing);
		Do("frames 60");
		Assert.True(Shown("OptionsPanel"));
		Assert.False(Shown("BeginPanel"));
		// Opening the options also swings the car's door to 60 degrees; going back closes it to 0.
		Assert.Equal(60f, Angle("door"), 1);
		Do("send GameSettings OptionsToMenu", "frames 40");
		Assert.True(Shown("BeginPanel"));
		Assert.False(Shown("OptionsPanel"));
		Assert.Equal(0f, Angle("door"), 1);
		Vector3 before = Camera.main.transform.position;
		Do("send GameSettings GoToPlay", "frames 5");
		Assert.True(Get<PathAnimState>("PathPlay").playing);
		Assert.NotEqual(before, Camera.main.transform.position);
		Do("frames 40");
		Assert.True(Shown("PlayPanel"));
		Assert.Equal(60f, Angle("hood"), 1);
		Do("send GameSettings PlayToMenu", "frames 40");
		Assert.True(Shown("BeginPanel"));
		Assert.False(Shown("PlayPanel"));
	}

	[Fact]
	public void ProfilesAreNamedSelectedAndDeletedAfterConfirmation()
	{
		// The last set has no value, so the name is the empty string and the window stays open.
		Do("scene menu", "frames 1", "send GameSettings SelProfile 1", "set NameWindow/Input UIInput text", "send NameWindow/OkButton OnClick");
		Assert.NotNull(GameObject.Find("NameWindow"));
		Do("set NameWindow/Input UIInput text Bob", "send NameWindow/OkButton OnClick");
		Assert.Null(GameObject.Find("NameWindow"));
		Assert.Equal(1, GameSettings.selectedProfile);
		Assert.Equal("Bob", Menu.profileButtons[1].text);
		Assert.Equal(Color.green, Menu.profileButtons[1].color);
		Assert.Equal("Empty", Menu.profileButtons[0].text);
		Do("send GameSettings SelProfile 2", "set NameWindow/Input UIInput text Cy", "send NameWindow/OkButton OnClick", "send GameSettings SelProfile 1");
		Assert.Null(GameObject.Find("NameWindow"));
		Assert.Equal(1, GameSettings.selectedProfile);
		Assert.False(Menu.profileDeleteButtons[0].collider.enabled);
		File.WriteAllText(dir + "/profile1.xml", "<savedata />");
		File.WriteAllText(dir + "/profile1_endless.xml", "<savedata />");
		Do("send GameSettings DelProfile 1");
		Assert.Equal("Delete this profile?", Get<UILabel>("AskPanel/AskWindow(Clone)/question").text);
		Do("send AskPanel/AskWindow(Clone)/NoButton OnClick", "frames 1");
		Assert.Null(GameObject.Find("AskPanel/AskWindow(Clone)"));
		Assert.True(File.Exists(dir + "/profile1.xml"));
		// After No the files stay; after Yes both the story and the endless save of profile 1 go,
		// the selection drops to -1 and the label reads Empty again.
		Do("send GameSettings DelProfile 1", "send AskPanel/AskWindow(Clone)/YesButton OnClick", "frames 1");
		Assert.False(File.Exists(dir + "/profile1.xml"));
		Assert.False(File.Exists(dir + "/profile1_endless.xml"));
		Assert.Equal(-1, GameSettings.selectedProfile);
		Assert.Equal("Empty", Menu.profileButtons[1].text);
		Assert.Null(GameObject.Find("AskPanel/AskWindow(Clone)"));
	}

	[Fact]
	public void PlayMenuShowsSaveAndEndlessSlotAndStartsTheGame()
	{
		Profile();
		Do("send GameSettings ShowPlayMenu");
		Assert.Equal("No saved game", Menu.savedDate1.text);
		Assert.Equal("Locked", Menu.savedDate2.text);
		Assert.False(Get<Collider>("SavePanel/EndlessSlot").enabled);
		File.WriteAllText(dir + "/profile0.xml", "<savedata><car>pickup</car><mission>2</mission></savedata>");
		// Any endless counter, even 0, unlocks the endless slot, which then shows the counter as
		// the job number.
		PlayerPrefs.SetInt("endLessCounter", 0);
		Do("send GameSettings ShowPlayMenu");
		// The save slot shows a four-digit year, month, day, hour and minute, followed by the
		// saved mission.
		Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d Job #2$", Menu.savedDate1.text);
		Assert.Equal("Job #0", Menu.savedDate2.text);
		Assert.True(Get<Collider>("SavePanel/EndlessSlot").enabled);
		Do("send GameSettings RunGame", "frames 85");
		// At 85 frames the menu is still up; by 90 the saved game's garage, garaz2, is loaded.
		Assert.Equal("menu", Application.loadedLevelName);
		Do("frames 5");
		Assert.Equal("garaz2", Application.loadedLevelName);
		Do("scene menu", "frames 1", "send GameSettings RunEndlessMode", "frames 90");
		Assert.Equal("garaz3", Application.loadedLevelName);
		Assert.True(GlobalData.endlessMode);
	}

	[Fact]
	public void ExitFadesMusicAndScreenThenQuits()
	{
		Do("scene menu", "frames 50", "send GameSettings Exit", "frames 55");
		// The quit comes between 55 and 65 frames, by which point the music has faded to silence.
		Assert.False(Application.quitRequested);
		Do("frames 10");
		Assert.True(Application.quitRequested);
		Assert.Equal(0f, Get<AudioSource>("Music").volume, 3);
	}

	[Fact]
	public void InterferenceFollowsTheSlowMotionSound()
	{
		Do("scene menu", "frames 1");
		REDDOT_digitalInterference_PostProcess fx = Menu.fx;
		// The effect's timeScale is 0 at rest, rises after FlashBody and is back to 0 sixty frames
		// later.
		Assert.Equal(0f, fx.timeScale);
		Do("send GameSettings FlashBody 0", "frames 2");
		Assert.True(fx.timeScale > 0f);
		Do("frames 60");
		Assert.Equal(0f, fx.timeScale);
	}

	[Fact]
	public void InformationWindowClosesOnYes()
	{
		Do("scene menu", "frames 1", "send GameSettings InformationWindow M_BrakSave");
		Assert.Equal("No saved game", Get<UILabel>("AskPanel/InformationWindow(Clone)/question").text);
		Do("send AskPanel/InformationWindow(Clone)/YesButton OnClick", "frames 1");
		Assert.Null(GameObject.Find("AskPanel/InformationWindow(Clone)"));
	}

	[Fact]
	public void StoryMissionStartsFromItsDataThenResumesTheSave()
	{
		Profile();
		Do("send GameSettings LoadMission 2", "frames 100");
		Assert.Equal("garaz2", Application.loadedLevelName);
		Assert.Equal(0.25f, Get<PartScript>("pickup/engine").condition);
		// Mission 2's data sets the engine to 25% and removes the turbo, and its 1500 payment is
		// shown on the order form and as a pop-up.
		Assert.Null(GameObject.Find("pickup/turbo"));
		Assert.Contains("Payment: 1500", Get<UILabel>("OrderForm/Text").text);
		Assert.Equal("+1500", Get<UILabel>("PopUpSystem/Label").text);
		string save = File.ReadAllText(dir + "/profile0.xml");
		Assert.Contains("<car>pickup</car>", save);
		Assert.Contains("<mission>2</mission>", save);
		Get<PartScript>("pickup/exhaust").condition = 0.5f;
		GlobalData.Get().SaveData();
		Do("scene garaz2", "frames 30");
		Assert.Contains("Loading from Save", Output);
		Assert.Equal(0.5f, Get<PartScript>("pickup/exhaust").condition);
		Assert.Equal(0.25f, Get<PartScript>("pickup/engine").condition);
		Assert.Null(GameObject.Find("pickup/turbo"));
	}

	[Fact]
	public void EndlessJobBreaksPartsAndPaysForThemThenResumes()
	{
		Profile();
		Do("send GameSettings RunEndlessMode", "frames 120");
		SaveContainer job = GlobalData.Get().data;
		PartScript[] parts = GameScript.Get().car.GetComponentsInChildren(typeof(PartScript)).Cast<PartScript>().ToArray();
		// Broken parts are taken from the "broke : name" lines the job printed; the job breaks
		// between 4 and 14.
		string[] broken = Regex.Matches(Output, "broke : (\\w+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.InRange(broken.Length, 4, 14);
		int cost = broken.Sum(b => parts.Single(p => p.name == b).price);
		// Pay is the broken parts' price times 1.5, truncated, plus 100 for an oil goal and 1000
		// for a chip-tune goal: parts worth 1000 with an oil goal pay 1600.
		int expected = (int)(cost * 1.5f) + (job.em_goal_oil ? 100 : 0) + (job.em_goal_chiptune > 0 ? 1000 : 0);
		Assert.Equal(expected, job.em_pay);
		Assert.Equal(job.em_pay, GlobalData.money);
		Assert.All(broken, b => Assert.True(parts.Single(p => p.name == b).condition < 0.25f));
		Assert.Contains("Payment: " + job.em_pay, Get<UILabel>("OrderForm/Text").text);
		Do("scene garaz3", "frames 30");
		Assert.Contains("Loading from Save", Output);
		Assert.Equal(job.car, GameScript.carLoadedName);
		Assert.Equal(job.em_pay, GlobalData.Get().data.em_pay);
		PartScript resumed = GameScript.Get().car.GetComponentsInChildren(typeof(PartScript)).Cast<PartScript>().Single(p => p.name == broken[0]);
		Assert.True(resumed.condition < 0.25f);
	}

	[Fact]
	public void LoadMissionResetsFlagsSavesAndLoadsTheMap()
	{
		Profile();
		GlobalData.was_TestDrive = GlobalData.was_PathTest = GlobalData.was_OBDTested = true;
		GlobalData.TunedVal = 5;
		Do("send GameSettings LoadMission 3", "frames 55");
		Assert.Equal("menu", Application.loadedLevelName);
		Do("frames 10");
		Assert.Equal("garaz2", Application.loadedLevelName);
		// Loading a mission clears the three test flags and the tuning value set before it, and
		// writes the mission into the profile save.
		Assert.False(GlobalData.was_TestDrive || GlobalData.was_PathTest || GlobalData.was_OBDTested);
		Assert.Equal(0, GlobalData.TunedVal);
		Assert.Contains("<mission>3</mission>", File.ReadAllText(dir + "/profile0.xml"));
	}

	[Fact]
	public void NextMissionPaysAdvancesAndUnlocksEndlessAtTheEnd()
	{
		Profile();
		Do("send GameSettings LoadMission 1", "frames 100");
		GameScript.Get().bookLevel[1] = 2;
		GlobalData.money = 100;
		Do("send Game NextMission", "frames 100");
		Assert.Equal("garaz2", Application.loadedLevelName);
		Assert.Equal(2, GameScript.Get().mission);
		// With bookLevel[1] at 2, finishing mission 1 pays 1650 on top of the 100 already held.
		Assert.Equal(100 + 1650, GlobalData.money);
		Assert.Equal(-1, PlayerPrefs.GetInt("endLessCounter", -1));
		Do("send Game NextMission", "frames 100");
		Assert.Equal(3, GameScript.Get().mission);
		// Reaching mission 3 creates the endless counter at 0, which unlocks the endless slot.
		Assert.Equal(0, PlayerPrefs.GetInt("endLessCounter", -1));
		PlayerPrefs.SetInt("endLessCounter", 5);
		Do("send Game NextMission", "frames 70");
		Assert.Equal("menu", Application.loadedLevelName);
		// Finishing the last story mission returns to the menu and leaves the counter alone; each
		// endless job finished adds one to it.
		Assert.Equal(5, PlayerPrefs.GetInt("endLessCounter", -1));
		Do("send GameSettings RunEndlessMode", "frames 120", "send Game NextMission", "frames 70");
		Assert.Equal(6, PlayerPrefs.GetInt("endLessCounter", -1));
		Assert.Equal("garaz3", Application.loadedLevelName);
	}
}
