/*
 * On click, calls the method named SendMessageFunct on obj with the input's current text, if a
 * name is set.
 */
using UnityEngine;

[System.Serializable]
public class NGUISendMessageFrominput : MonoBehaviour {

public GameObject obj;
public UIInput input;
public string SendMessageFunct;


public void OnClick (){
	if(SendMessageFunct != string.Empty)
    	obj.SendMessage(SendMessageFunct,input.text);

}
}
