using UnityEngine;

[System.Serializable]
public class PartScript : MonoBehaviour
{
	public int price;
	// 5 engine, 6 undercarriage, below 5 suspension.
	public int partGroup;
	public bool notInShop;
	public bool permaExamined;
	public bool unSelectable;
	public bool examined;
	// 1 is a new part.
	public float condition = 1;
	
	public void SetCondition(float c)
	{
		condition = c;
	}
	
	public void OnMouseEnter()
	{
		GameScript.Get().mouseOverPart = this;
	}
	
	public void OnMouseExit()
	{
		// Another part may already be under the mouse.
		if (GameScript.Get().mouseOverPart == this)
			GameScript.Get().mouseOverPart = null;
	}
	
	public void OnMouseDown()
	{
		if (GameScript.Get().canFocusOnPart())
			GameScript.Get().focusedPart = this;
	}
}
