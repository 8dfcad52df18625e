/*
 * On click, sends the named message with its string argument to the GameObject named GameSettings,
 * if a name is set. It then deactivates DisablePanels and activates EnablePanels, so a panel in
 * both lists ends active.
 */
using UnityEngine;

[System.Serializable]
public class NGUIChangePanelsOnClick : MonoBehaviour {

public GameObject[] DisablePanels;
public GameObject[] EnablePanels;



public string SendMessageFunct;
public string SendMessageParam;

public void OnClick (){
if(SendMessageFunct != string.Empty)
    GameObject.Find("GameSettings").SendMessage(SendMessageFunct,SendMessageParam);
	

	foreach(GameObject a in DisablePanels){
	a.SetActiveRecursively(false);
	
	}
	
	foreach(GameObject a in EnablePanels)
	a.SetActiveRecursively(true);
}
}
