using UnityEngine;
using System.Collections;

[System.Serializable]
public class NGUIFadePanel : MonoBehaviour
{
	public IEnumerator FadeUp()
	{
		NGUITools.SetActive(gameObject, true);
		yield return StartCoroutine(Fade(0, 1));
	}
	
	public IEnumerator FadeDown()
	{
		yield return StartCoroutine(Fade(1, 0));
		NGUITools.SetActive(gameObject, false);
		// The panel object itself stays active to hear the next FadeUp (OptionsToMenu sends it
		// without activating the panel).
		gameObject.active = true;
	}
	
	// Brings the alpha of every widget of the panel from one value to the other in half a second.
	private IEnumerator Fade(float from, float to)
	{
		Component[] widgets = gameObject.GetComponentsInChildren(typeof(UIWidget));
		float t = 0;
		while (t < 1)
		{
			t = Mathf.Clamp(t + Time.deltaTime * 2, 0, 1);
			foreach (UIWidget widget in widgets)
				widget.alpha = Mathf.Lerp(from, to, t);
			yield return null;
		}
	}
}
