/*
 * Shows the tutorial panel through NGUITools when RunTutorial is called.
 */
using UnityEngine;

[System.Serializable]
public class TutorialControl : MonoBehaviour
{
	public GameObject panel;
	
	public void RunTutorial()
	{
		NGUITools.SetActive(panel, true);
	}
}
