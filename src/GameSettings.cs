/*
 * Keeps profile and input settings in static fields; Awake reloads them from PlayerPrefs, with
 * defaults matching the initialisers, then sets settingsLoaded.
 */
using UnityEngine;

[System.Serializable]
public class GameSettings : MonoBehaviour
{
	public static bool settingsLoaded;
	// -1 means no profile is selected.
	public static int selectedProfile = -1;
	public static bool invertMouse;
	public static float mouseSens = 5;
	public static float keySens = 5;
	public static float zoomSens = 5;
	
	public void Awake()
	{
		selectedProfile = PlayerPrefs.GetInt("selectedProfile", -1);
		// Stored as an int; only 1 counts as true.
		invertMouse = PlayerPrefs.GetInt("invertMouse", 0) == 1;
		mouseSens = PlayerPrefs.GetFloat("mouseSens", 5);
		keySens = PlayerPrefs.GetFloat("keySens", 5);
		zoomSens = PlayerPrefs.GetFloat("zoomSens", 5);
		settingsLoaded = true;
	}
}
