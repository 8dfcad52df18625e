/*
 * Drives the garage, menu and intro scenes through the host's text commands and checks what the
 * scripts leave behind: report files, rebuilt shop menus, cursors, camera limits, screenshots and
 * the intro's fade to the menu. Each frame is 1/30 s, so a check before and after a frame count
 * bounds when a change happens. MonsterContainer and HelpClass are called directly, with no scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : Play
{
	static string Report(string name)
	{
		// Reports are read from the user's Documents folder as CMS1_<name>_Raport.txt, joined with
		// a backslash.
		return File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CMS1_" + name + "_Raport.txt");
	}

	static string Textures(string menu)
	{
		// All UITexture names under the menu, comma-joined in child order; a menu with none gives
		// an empty string.
		return string.Join(",", GameObject.Find(menu).GetComponentsInChildren(typeof(UITexture)).Select(c => ((UITexture)c).mainTexture.name));
	}

	// The cursors drawn over 16 frames of a mode: a blinking one shows both frames.
	static string Cursors(string mode)
	{
		Do("set Game GameScript mode " + mode);
		// A sorted set drops repeats and orders names, so a cursor blinking between two images
		// reads "cursor3 cursor3b".
		SortedSet<string> seen = new SortedSet<string>();
		for (int i = 0; i < 16; i++)
		{
			Do("frames 1");
			foreach (var d in GUI.drawn) seen.Add(d.Key.name);
		}
		return string.Join(" ", seen);
	}

	[Fact]
	public void ReportsListMissionsFromOneWithGoalsPartsAndMissingParts()
	{
		Do("scene garaz1", "frames 80", "send Game GenerateMissionsRaport", "send Game GenerateMoneyRaport", "frames 30");
		string missions = Report("Mission"), logic = Report("Logic");
		Assert.DoesNotContain("MISSION----0", missions + logic);
		Assert.Contains("MISSION----3-------- File : 3", missions);
		Assert.Contains("Repair -> pickup/turbo , Con: 0, Miss: True", missions);
		Assert.Contains("garaz2 m:2 f:1 c:pickup", Report("Car"));
		Assert.Contains("cannot find part : sedan/turbo", logic);
		// The balance is the payment less the parts: 2500 − 1650 = 850.
		Assert.Contains("Parts cost : 1650 JobPayment : 2500, Balance : 850, GameBalance 920", logic);
	}

	[Fact]
	public void GenerateShopRebuildsMenusOnlyWithBothToggles()
	{
		// Setting the two toggles in separate frames builds nothing and clears generateNow2; only
		// setting both before the same frames rebuilds the menus.
		Do("scene garaz1", "frames 2", "set GenerateShop GenerateShop generateNow2 true", "frames 1", "set GenerateShop GenerateShop generateNow true", "frames 3");
		Assert.Equal("", Textures("ShopMenu"));
		Assert.False(Get<GenerateShop>("GenerateShop").generateNow2);
		for (int i = 0; i < 2; i++) Do("set GenerateShop GenerateShop generateNow true", "set GenerateShop GenerateShop generateNow2 true", "frames 3");
		Assert.Equal("1,2", Textures("ShopMenu"));
		Assert.Equal("3,4", Textures("Shop3Menu"));
		Assert.Equal("1", Get<UITexture>("ItemIcon").mainTexture.name);
	}

	[Fact]
	public void MonsterContainerSavesAndLoads()
	{
		MonsterContainer c = new MonsterContainer { Monsters = new List<Monster> { new Monster { Name = "Orc", Health = 7 }, new Monster { Name = "Troll", Health = 90 } } };
		c.Save("m.xml");
		c.Monsters.RemoveAt(1);
		c.Save("m.xml");
		c.Save("n.xml");
		// The second save of m.xml matches a fresh n.xml, so saving replaces the file rather than
		// adding to it.
		Assert.Equal(File.ReadAllText("n.xml"), File.ReadAllText("m.xml"));
		Monster m = MonsterContainer.Load("m.xml").Monsters.Single();
		Assert.Equal("Orc 7", m.Name + " " + m.Health);
		m = MonsterContainer.LoadFromText("<MonsterCollection><Monsters><Monster name=\"Elf\"><Health>3</Health></Monster></Monsters></MonsterCollection>").Monsters.Single();
		Assert.Equal("Elf 3", m.Name + " " + m.Health);
		Assert.Throws<FileNotFoundException>(() => MonsterContainer.Load("none.xml"));
	}

	[Fact]
	public void IntroEscapeFadesOutAndLoadsMenu()
	{
		Do("scene intro", "frames 30");
		Assert.Contains(GUI.drawn, d => d.Key.name == "intro");
		Assert.False(Get<CameraFade>("MainCamera").FadeComplete);
		Do("key escape", "frames 55");
		Assert.Equal("intro", Application.loadedLevelName);
		Do("frames 10");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void PanelButtonsSendTheirMessageAndSwitchPanels()
	{
		Do("scene menu", "frames 50");
		// The save panel is in both lists: enabling comes last.
		MenuControl menu = Get<MenuControl>("GameSettings");
		NGUIChangePanelsOnClick button = Get<NGUIChangePanelsOnClick>("BeginPanel/PlayMenuButton");
		button.DisablePanels = new[] { menu.guiBeginPanel, menu.guiSavePanel };
		button.EnablePanels = new[] { menu.guiSavePanel };
		Do("send BeginPanel/PlayMenuButton OnClick");
		Assert.Null(GameObject.Find("BeginPanel"));
		Assert.NotNull(GameObject.Find("SavePanel"));
		Assert.True(Get<PathAnimState>("PathPlay").playing);
		// With SendMessageFunct set to the empty string, clicking OK leaves the window open and
		// prints no "no receiver" warning.
		Do("send GameSettings SelProfile 0", "set NameWindow/Input UIInput text Ann", "set NameWindow/OkButton NGUISendMessageFrominput SendMessageFunct", "send NameWindow/OkButton OnClick");
		Assert.NotNull(GameObject.Find("NameWindow"));
		Assert.DoesNotContain("no receiver", Output);
	}

	[Fact]
	public void CamerasTurnZoomClampAndShoot()
	{
		Do("scene garaz1", "frames 80");
		Transform cam = Camera.main.transform;
		maxCamera max = Get<maxCamera>("MainCamera");
		Quaternion before = cam.rotation;
		Do("axis Horizontal 1", "frames 5", "axis Horizontal 0");
		Assert.NotEqual(before, cam.rotation);
		Input.SetAxis("Mouse ScrollWheel", -1000f);
		Do("frames 1");
		// A huge scroll out is clamped to the 20 maximum within one frame; the matching scroll in
		// below hits the 0.6 minimum.
		Assert.Equal(20f, max.desiredDistance);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Do("key q", "frames 1");
		Assert.Equal(max.desiredDistance, PlayerPrefs.GetFloat("zoom"));
		Assert.True(max.desiredDistance < 20f);
		Input.SetAxis("Mouse ScrollWheel", 1000f);
		Do("frames 1");
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Assert.Equal(0.6f, max.desiredDistance);
		Debug.pauseRequested = false;
		Do("key F11", "frames 1");
		// F11 writes one PNG into the test's folder and sets Debug.pauseRequested.
		Assert.Single(Directory.GetFiles(dir, "*.png"));
		Assert.True(Debug.pauseRequested);

		// A seat pitched up (350) keeps its limits around -10: looking down stops at 50, with no jump.
		GameObject.Find("DriverSeat").transform.rotation = Quaternion.Euler(-10f, 0f, 0f);
		Do("set InteriorCamera fixedCamera enabled false", "set InteriorCamera fixedCamera enabled true");
		Input.SetAxis("Mouse Y", -10f);
		Do("frames 60");
		Assert.InRange(GameObject.Find("InteriorCamera").transform.eulerAngles.x, 47f, 53f);

		// The interior camera's pitch limit is re-centred on the seat's pitch when enabled: 20 - 60.
		GameObject.Find("DriverSeat").transform.rotation = Quaternion.Euler(20f, 0f, 0f);
		Do("set InteriorCamera fixedCamera enabled false", "set InteriorCamera fixedCamera enabled true");
		Input.SetAxis("Mouse Y", 10f);
		Do("frames 60");
		Assert.InRange(GameObject.Find("InteriorCamera").transform.eulerAngles.x, 317f, 323f);

		// mouseLook: the Y turn stops at 60 and Vertical moves a unit a frame.
		mouseLook look = Get<mouseLook>("MainCamera");
		Vector3 at = cam.position;
		Do("set MainCamera maxCamera enabled false", "send WrapperJS On", "axis Vertical 1", "frames 1", "axis Vertical 0");
		Input.SetAxis("Mouse Y", 0f);
		Assert.Equal(60f, look.rotationY);
		Assert.Equal(1f, Vector3.Distance(at, cam.position), 3);
		Do("send WrapperJS Off");
		Assert.False(look.enabled);
		Do("send WrapperJS On");
		Assert.True(look.enabled);
		Assert.Equal(Quaternion.identity, cam.localRotation);
	}

	[Fact]
	public void CursorFollowsModeAndPartAndComputerTurnsOnAfterASecond()
	{
		Do("scene garaz1", "frames 80", "send Game SwitchOrderForm");
		// SwitchOrderForm is sent once before this check and once after, so the Garage cursor is
		// read with the form switched.
		Assert.Equal("cursor2", Cursors("Garage"));
		Do("send Game SwitchOrderForm");
		Assert.Equal("cursor1", Cursors("PartUnMount"));
		Do("send sedan/engine OnMouseEnter");
		Assert.Equal("cursor6", Cursors("PartSelect"));
		Assert.Equal("cursor6", Cursors("ExamineCondition"));
		Do("send sedan/engine OnMouseDown");
		Assert.Equal("cursor3 cursor3b", Cursors("PartSelect"));
		Assert.Equal("cursor4 cursor4b", Cursors("PartSelectMount"));
		Assert.Equal("cursor5 cursor5b", Cursors("PartMount"));
		Assert.Equal("cursor7", Cursors("ExamineCondition"));

		Camera comp = Get<garageGUI>("Game").compCam;
		// 25 frames (0.83 s) into computer mode the render texture is still set; after 35 (1.17 s)
		// it is cleared and the camera's object stays active.
		Do("set Game GameScript mode Computer", "frames 25");
		Assert.NotNull(comp.targetTexture);
		Do("frames 10");
		Assert.Null(comp.targetTexture);
		Assert.True(comp.gameObject.active);
	}

	[Fact]
	public void HelpClassHelpersHoldAtTheirEdges()
	{
		GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
		b.transform.parent = a.transform;
		c.transform.parent = b.transform;
		a.transform.localScale = new Vector3(2f, 4f, 1f);
		b.transform.localScale = new Vector3(4f, 1f, 1f);
		// c's ancestors scale by 2·4 = 8 in x, 4·1 = 4 in y and 1 in z, and GetParentScale returns
		// the inverse: (1/8, 1/4, 1).
		Assert.Equal(new Vector3(0.125f, 0.25f, 1f), HelpClass.GetParentScale(c.transform));
		Assert.Same(c, HelpClass.FindInChildren(a, "c"));
		Assert.Null(HelpClass.FindInChildren(b, "a"));
		Assert.Equal(300f, HelpClass.ClampAngle(-30f, 0f, 300f));
		// FixAngle moves -90 to 270 and 450 to 90 but leaves 360 as it is.
		Assert.Equal(new[] { 270f, 360f, 90f }, new[] { -90f, 360f, 450f }.Select(HelpClass.FixAngle));
		Assert.Equal(30f, HelpClass.MyClamp2(-330f, 0f, 90f));
		// MyClamp2 wraps by 360 before clamping: -330 becomes 30 and 400 becomes 40, both inside 0
		// to 90.
		Assert.Equal(40f, HelpClass.MyClamp2(400f, 0f, 90f));
		Assert.Equal(20f, HelpClass.calculateDifferenceBetweenAngles(350f, 10f));
		// The difference is signed and takes the short way round: from 350 to 10 is +20, from 10
		// to 350 is −20, and exactly opposite angles give 180.
		Assert.Equal(-20f, HelpClass.calculateDifferenceBetweenAngles(10f, 350f));
		Assert.Equal(180f, HelpClass.calculateDifferenceBetweenAngles(0f, 180f));
		// GoToZero snaps values within the step to 0 (0.3 and -0.3 with 0.5) and otherwise steps
		// toward zero: 1 − 0.25 = 0.75.
		Assert.Equal(new[] { 0f, 0f, 0.75f }, new[] { HelpClass.GoToZero(0.3f, 0.5f), HelpClass.GoToZero(-0.3f, 0.5f), HelpClass.GoToZero(1f, 0.25f) });
		Time.deltaTime = 0.5f;
		// With deltaTime 0.5, a speed of 3 gives a 1.5 step that stops at the target 1 or -1,
		// while speed 1 moves only 0.5.
		Assert.Equal(new[] { 1f, 0.5f, -1f }, new[] { HelpClass.FloatGoTo(0f, 1f, 3f), HelpClass.FloatGoTo(1f, 0f, 1f), HelpClass.FloatGoTo(0f, -1f, 3f) });
		Assert.True(HelpClass.InRange(1f, 1.5f, 0.5f));
		// InRange includes the edge: a gap of 0.5 passes, 0.6 does not.
		Assert.False(HelpClass.InRange(1f, 1.6f, 0.5f));
	}
}
