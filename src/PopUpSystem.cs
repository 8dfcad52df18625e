/*
 * Shows a money gain as "+amount" on one shared label, hiding it three seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PopUpSystem : MonoBehaviour
{
	private static PopUpSystem m_Instance;
	
	public UILabel label;
	
	public static PopUpSystem Get()
	{
		if (m_Instance == null)
			m_Instance = (PopUpSystem) Object.FindObjectOfType(typeof(PopUpSystem));
		return m_Instance;
	}
	
	public IEnumerator MoneyReceived(int amount)
	{
		label.text = "+" + amount;
		NGUITools.SetActive(label.gameObject, true);
		// A second call within these seconds is hidden early by the first one's end.
		yield return new WaitForSeconds(3);
		NGUITools.SetActive(label.gameObject, false);
	}
}
