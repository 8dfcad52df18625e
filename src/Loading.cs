/*
 * Loads a scene by name through Application.LoadLevel for any caller.
 */
using UnityEngine;

[System.Serializable]
public class Loading : MonoBehaviour
{
	public static void LoadScene(string name)
	{
		Application.LoadLevel(name);
	}
}
