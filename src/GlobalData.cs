/*
 * Keeps the game's shared state in statics and a SaveContainer, and moves it between the running
 * game and XML files. Writing pulls car name, mission, money, book levels, oil values and, with a
 * car loaded, its parts' condition and mount state from GameScript into data; reading fills data
 * from the file and copies money and oil back into the statics. AssignLoadData and
 * AssignMissionData are coroutines that load the car first, then apply saved or mission part
 * values and end with AfterCarLoaded. GameSettings.selectedProfile and endlessMode pick the file,
 * so they must be set before any save or load.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class GlobalData : MonoBehaviour
{
	private static GlobalData m_Instance;
	
	public static int money;
	public static bool endlessMode;
	public static bool restart;
	public static bool was_TestDrive;
	public static bool was_PathTest;
	public static bool was_OBDTested;
	public static int TunedVal;
	public static float carOilLevel;
	public static float carOilCondition;
	// Index is the mission number, value the mission file number; mission 0 is the tutorial.
	public static int[] missionOrdered = { 0, 2, 1, 3 };
	// Only cars that have a prefab in Resources/Cars.
	public static string[] carListForEndlessMode = { "sedan", "pickup" };
	
	public SaveContainer data = new SaveContainer();
	public MissionContainer missiondata = new MissionContainer();
	
	/// <summary>
	/// Finds the scene's GlobalData once and caches it; gives null while none is active.
	/// </summary>
	public static GlobalData Get()
	{
		if (m_Instance == null)
			m_Instance = (GlobalData) Object.FindObjectOfType(typeof(GlobalData));
		return m_Instance;
	}
	
	public void LoadMissionData(int no)
	{
		// missionOrdered turns the mission number into a file number: mission 1 loads
		// Missions/mission2; a number outside 0 to 3 throws.
		TextAsset xml = (TextAsset) Resources.Load("Missions/mission" + missionOrdered[no]);
		missiondata = new XmlSerializer(typeof(MissionContainer)).Deserialize(new StringReader(xml.text)) as MissionContainer;
	}
	
	public int GetLastMissionNumber()
	{
		// Four entries give 3, as mission 0 counts too.
		return missionOrdered.Length - 1;
	}
	
	// Endless mode has its own file, so the two modes never read each other's car.
	private string SavePath(string suffix)
	{
		// Profile 2 in endless mode with suffix _restart gives profile2_endless_restart.xml in
		// persistentDataPath.
		return Application.persistentDataPath + "/profile" + GameSettings.selectedProfile + (endlessMode ? "_endless" : "") + suffix + ".xml";
	}
	
	public void SaveData()
	{
		WriteData(SavePath(""));
	}
	
	public void SaveDataForRestart()
	{
		WriteData(SavePath("_restart"));
	}
	
	public void LoadData()
	{
		ReadData(SavePath(""));
	}
	
	public void LoadDataForRestart()
	{
		ReadData(SavePath("_restart"));
	}
	
	private void WriteData(string path)
	{
		// The em_ fields aren't set here and keep whatever data already held.
		data.car = GameScript.carLoadedName;
		data.mission = GameScript.Get().mission;
		data.money = money;
		data.bookLevel = GameScript.Get().bookLevel;
		data.carOilLevel = carOilLevel;
		data.carOilCondition = carOilCondition;
		// Without a car, Parts keeps its previous list.
		if (GameScript.Get().CarLoaded())
		{
			// Unmounted parts are inactive, so they are looked up too.
			Component[] parts = GameScript.Get().car.GetComponentsInChildren(typeof(PartScript), true);
			data.Parts = new PartScriptContainer[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				data.Parts[i] = new PartScriptContainer();
				data.Parts[i].name = parts[i].name;
				data.Parts[i].condition = ((PartScript) parts[i]).condition;
				data.Parts[i].unmounted = !parts[i].gameObject.active;
			}
		}
		// FileMode.Create overwrites an existing save.
		FileStream stream = new FileStream(path, FileMode.Create);
		new XmlSerializer(typeof(SaveContainer)).Serialize(stream, data);
		stream.Close();
	}
	
	// Without a file a fresh save starts.
	private void ReadData(string path)
	{
		// Reset first, so without a file money and oil become zero and the car name empty.
		data = new SaveContainer();
		if (File.Exists(path))
		{
			FileStream stream = new FileStream(path, FileMode.Open);
			try
			{
				// An unreadable file throws out of here after the stream closes, leaving data
				// fresh and the statics unchanged.
				data = new XmlSerializer(typeof(SaveContainer)).Deserialize(stream) as SaveContainer;
			}
			finally
			{
				stream.Close();
			}
		}
		money = data.money;
		carOilLevel = data.carOilLevel;
		carOilCondition = data.carOilCondition;
	}
	
	public string GetSaveDate()
	{
		if (!File.Exists(SavePath("")))
			return string.Empty;
		// Local write time as year-month-day and 24-hour time.
		return File.GetLastWriteTime(SavePath("")).ToString("yyyy-MM-dd HH:mm");
	}
	
	public string GetSavedLevel()
	{
		LoadMissionData(data.mission);
		return missiondata.map;
	}
	
	public IEnumerator AssignLoadData(bool fromSave)
	{
		GameScript.Get().mission = data.mission;
		GameScript.Get().RemakeBooks();
		if (fromSave)
		{
			yield return StartCoroutine(GameScript.Get().LoadCar(data.car));
			// Without the includeInactive flag only active parts are found.
			Component[] parts = GameScript.Get().car.GetComponentsInChildren(typeof(PartScript));
			foreach (PartScriptContainer saved in data.Parts)
			{
				foreach (PartScript part in parts)
				{
					// Every part with the saved name gets its values; saved names with no match
					// are passed over.
					if (part.name == saved.name)
					{
						part.SetCondition(saved.condition);
						part.gameObject.active = !saved.unmounted;
					}
				}
			}
			GameScript.Get().AfterCarLoaded();
		}
	}
	
	public IEnumerator AssignMissionData()
	{
		yield return StartCoroutine(GameScript.Get().LoadCar(missiondata.car));
		GameScript.Get().SetRandomCondition(missiondata.carGlobalCondition);
		// Not awaited, so the parts below are set while it may still run.
		StartCoroutine(GameScript.Get().SetCarColorCondition(missiondata.carColor, missiondata.carGlobalCondition));
		carOilLevel = missiondata.carOilLevel;
		carOilCondition = missiondata.carOilCondition;
		foreach (MissionPartContainer listed in missiondata.Parts)
		{
			// A path that the car doesn't hold is passed over, as the money report lists it.
			GameObject partObject = GameObject.Find(listed.path);
			if (partObject == null)
				continue;
			PartScript part = (PartScript) partObject.GetComponent(typeof(PartScript));
			part.SetCondition(listed.condition);
			// A missing part is unmounted.
			if (listed.missing)
				part.gameObject.active = false;
		}
		GameScript.Get().AfterCarLoaded();
	}
}
