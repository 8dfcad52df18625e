// The scenes that the engine would load from its scene files (not written here), set up in code:
// only the objects, components and inspector values that the scripts look up or wire.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Main and each test call this before any "scene" command, so EngineHost loads levels through
	/// Load below.
	/// </summary>
	public static void Register()
	{
		EngineHost.sceneLoader = Load;
	}

	static void Load(string level)
	{
		Console.WriteLine("level " + level);
		// Every name starting with "garaz" builds the same garage objects, so garaz1, garaz2 and
		// garaz3 share this setup; any other unknown name throws.
		if (level == "menu") Menu();
		else if (level == "intro") Intro();
		else if (level.StartsWith("garaz")) Garage();
		else throw new ArgumentException("no scene " + level);
	}

	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Get<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>();
	}

	static Camera MainCamera(params Type[] more)
	{
		// Every scene's camera gets a CameraFade; the tag lets Camera.main find it, which Menu
		// relies on when reading the effect component.
		GameObject cam = Obj("MainCamera", null, typeof(Camera), typeof(CameraFade));
		cam.tag = "MainCamera";
		foreach (Type t in more) cam.AddComponent(t);
		return Get<Camera>(cam);
	}

	// A low tone, the stand-in for a sound asset.
	static AudioClip Tone(string name, float seconds)
	{
		// At a 48000 Hz output rate, 2 seconds give 96000 samples of a 60 Hz sine at amplitude
		// 0.8, in one channel.
		int n = (int)(seconds * AudioSettings.outputSampleRate);
		float[] samples = new float[n];
		for (int i = 0; i < n; i++) samples[i] = 0.8f * Mathf.Sin(2f * Mathf.PI * 60f * i / AudioSettings.outputSampleRate);
		AudioClip clip = AudioClip.Create(name, n, 1, AudioSettings.outputSampleRate, false);
		clip.SetData(samples, 0);
		return clip;
	}

	static GameObject Panel(string name)
	{
		GameObject panel = Obj(name, null, typeof(NGUIFadePanel));
		Obj("Title", panel, typeof(UILabel));
		// Panels start inactive, so GameObject.Find cannot see them until a script shows them.
		panel.active = false;
		return panel;
	}

	static GameObject Path(string name, params float[] z)
	{
		GameObject path = Obj(name, null, typeof(PathAnim), typeof(PathAnimState));
		// Point i sits at x = i, height 1.5 and the given z, pitched 10 degrees and turned 20
		// degrees per step; PathBegin thus gets p0 to p2 at z -6, -5 and -4.
		for (int i = 0; i < z.Length; i++)
		{
			GameObject point = Obj("p" + i, path);
			point.transform.localPosition = new Vector3(i, 1.5f, z[i]);
			point.transform.localRotation = Quaternion.Euler(10f, i * 20f, 0f);
		}
		return path;
	}

	static void Menu()
	{
		MainCamera(typeof(REDDOT_digitalInterference_PostProcess));
		// These four components share one object, so a message sent to GameSettings reaches each
		// of them.
		GameObject settings = Obj("GameSettings", null, typeof(GameSettings), typeof(GlobalData), typeof(GameScript), typeof(MenuControl));
		MenuControl menu = Get<MenuControl>(settings);
		// Off in the menu: its Start would run the garage's Init.
		Get<GameScript>(settings).enabled = false;
		Obj("audioRev", settings, typeof(AudioSource));
		Get<AudioSource>(Obj("Music", null, typeof(AudioSource))).clip = Tone("music", 60f);
		menu.musicAudio = Get<AudioSource>(GameObject.Find("Music"));
		menu.slowMoSound = Get<AudioSource>(Obj("SlowMoSound", null, typeof(AudioSource)));
		menu.slowMoSound.clip = Tone("slowmo", 2f);
		menu.fx = Camera.main.GetComponent<REDDOT_digitalInterference_PostProcess>();
		menu.pathBegin = Path("PathBegin", -6f, -5f, -4f);
		menu.pathOptions = Path("PathOptions", -4f, -3f);
		menu.pathPlay = Path("PathPlay", -4f, -2f);
		menu.guiBeginPanel = Panel("BeginPanel");
		menu.guiOptionsPanel = Panel("OptionsPanel");
		menu.guiPlayPanel = Panel("PlayPanel");
		menu.guiSavePanel = Panel("SavePanel");
		menu.guiProfilesPanel = Panel("ProfilesPanel");
		// A plain holder: the tests find the ask and information windows under it as clones.
		menu.gui_askPanel = Obj("AskPanel", null);
		menu.playButton = Get<Collider>(Obj("PlayButton", menu.guiPlayPanel, typeof(Collider)));
		menu.profileButtons = new UILabel[3];
		menu.profileDeleteButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			menu.profileButtons[i] = Get<UILabel>(Obj("Profile" + i, menu.guiProfilesPanel, typeof(UILabel), typeof(Collider)));
			menu.profileDeleteButtons[i] = Obj("Delete" + i, menu.guiProfilesPanel, typeof(Collider));
		}
		menu.savedDate1 = Get<UILabel>(Obj("Save1", menu.guiSavePanel, typeof(UILabel)));
		GameObject endless = Obj("EndlessSlot", menu.guiSavePanel, typeof(Collider));
		// The endless slot starts unclickable; the tests expect ShowPlayMenu to keep it so until
		// an endless counter exists.
		Get<Collider>(endless).enabled = false;
		menu.savedDate2 = Get<UILabel>(Obj("Save2", endless, typeof(UILabel)));
		menu.nameWindow = Obj("NameWindow", null);
		UIInput input = Get<UIInput>(Obj("Input", menu.nameWindow, typeof(UIInput)));
		NGUISendMessageFrominput ok = Get<NGUISendMessageFrominput>(Obj("OkButton", menu.nameWindow, typeof(NGUISendMessageFrominput)));
		// The OK button is wired to the settings object, its input field and the SetName message.
		ok.obj = settings;
		ok.input = input;
		ok.SendMessageFunct = "SetName";
		// Hidden until a profile is chosen; the tests expect SelProfile to show it.
		menu.nameWindow.active = false;
		NGUIChangePanelsOnClick toPlay = Get<NGUIChangePanelsOnClick>(Obj("PlayMenuButton", menu.guiBeginPanel, typeof(NGUIChangePanelsOnClick)));
		toPlay.SendMessageFunct = "GoToPlay";
		toPlay.SendMessageParam = string.Empty;
		toPlay.DisablePanels = new[] { menu.guiBeginPanel };
		toPlay.EnablePanels = new[] { menu.guiPlayPanel };
		// The first endless-mode car is loaded from Resources and renamed without the "(Clone)"
		// suffix Instantiate adds, so paths under it start with the car's plain name.
		GameObject car = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Cars/" + GlobalData.carListForEndlessMode[0]));
		car.name = GlobalData.carListForEndlessMode[0];
		Get<GameScript>(settings).car = car;
	}

	static void Garage()
	{
		// The orbit and free-look scripts share the main camera; free look starts disabled and the
		// tests turn it on through WrapperJS.
		Camera cam = MainCamera(typeof(maxCamera), typeof(mouseLook));
		cam.GetComponent<maxCamera>().target = Obj("CarSpot", null, typeof(Renderer)).transform;
		cam.GetComponent<mouseLook>().cameraReference = cam;
		cam.GetComponent<mouseLook>().enabled = false;
		Obj("GlobalData", null, typeof(GlobalData));
		Obj("GameSettings", null, typeof(GameSettings));
		GameObject tutorial = Obj("TutorialControl", null, typeof(TutorialControl));
		// The tutorial panel starts hidden; RuleTests expect it found only for an early story
		// mission.
		Get<TutorialControl>(tutorial).panel = Obj("TutorialPanel", tutorial);
		Get<TutorialControl>(tutorial).panel.active = false;
		GameObject popUp = Obj("PopUpSystem", null, typeof(PopUpSystem));
		Get<PopUpSystem>(popUp).label = Get<UILabel>(Obj("Label", popUp, typeof(UILabel)));
		Get<PopUpSystem>(popUp).label.gameObject.active = false;
		Inventory inventory = Get<Inventory>(Obj("Inventory", null, typeof(Inventory)));
		inventory.shopMenu = Obj("ShopMenu", null);
		inventory.shop3Menu = Obj("Shop3Menu", null);
		// Item ids for the two shops; GarageTests expect the generated icons to carry these ids as
		// texture names.
		inventory.shopItems = new[] { 1, 2 };
		inventory.shop3Items = new[] { 3, 4 };
		GameObject game = Obj("Game", null, typeof(GameScript), typeof(garageGUI));
		GameObject comp = Obj("ComputerCamera", null, typeof(Camera), typeof(UICamera));
		// The computer screen renders into a 512×512 texture with a 16-bit depth buffer;
		// GarageTests expect it cleared about a second into computer mode.
		Get<Camera>(comp).targetTexture = new RenderTexture(512, 512, 16);
		Get<garageGUI>(game).compCam = Get<Camera>(comp);
		GameScript gameScript = Get<GameScript>(game);
		gameScript.orderForm = Obj("OrderForm", null);
		gameScript.orderFormText = Get<UILabel>(Obj("Text", gameScript.orderForm, typeof(UILabel)));
		gameScript.orderForm.active = false;
		gameScript.odbForm = Obj("OBDForm", null);
		gameScript.odbForm.active = false;
		GameObject interior = Obj("InteriorCamera", null, typeof(Camera), typeof(fixedCamera));
		Get<fixedCamera>(interior).pos = Obj("DriverSeat", null).transform;
		Obj("WrapperJS", null, typeof(WrapperJS));
		Obj("GenerateShop", null, typeof(GenerateShop));
		GameObject icon = Obj("ItemIcon", null, typeof(UITexture), typeof(GetInventoryItem));
		// One icon shows item 1 as a texture; GarageTests expect its texture to be named "1".
		Get<GetInventoryItem>(icon).id = 1;
		Get<GetInventoryItem>(icon).asTex = true;
		Obj("HelpClass", null, typeof(HelpClass));
	}

	static void Intro()
	{
		MainCamera();
		MoviePlayer player = Get<MoviePlayer>(Obj("MoviePlayer", null, typeof(MoviePlayer), typeof(AudioSource)));
		// A 4-second movie with a matching 4-second tone, after which the player loads the menu.
		player.movie = new MovieTexture { name = "intro", duration = 4f };
		player.movieAudio = Tone("intro", 4f);
		player.loadLevelAfterPlay = "menu";
	}
}
