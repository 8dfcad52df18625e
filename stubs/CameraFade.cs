// Stand-in for the CameraFade script (outside code): a full-screen overlay colour on the main camera, set at once or faded over time, drawn in OnGUI.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public bool FadeComplete = true;

	Color overlay = new Color(0f, 0f, 0f, 0f);
	Color from;
	Color target;
	float duration;
	float elapsed;
	Texture2D texture;

	public void SetScreenOverlayColor(Color color)
	{
		overlay = color;
		target = color;
		FadeComplete = true;
	}

	public void StartFade(Color color, float seconds)
	{
		from = overlay;
		target = color;
		duration = seconds;
		elapsed = 0f;
		FadeComplete = false;
	}

	void Update()
	{
		if (FadeComplete) return;
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			overlay = target;
			FadeComplete = true;
		}
		else overlay = Color.Lerp(from, target, elapsed / duration);
	}

	void OnGUI()
	{
		if (overlay.a <= 0f) return;
		if (texture == null)
		{
			texture = new Texture2D(1, 1);
			texture.name = "CameraFade overlay";
			texture.SetPixel(0, 0, Color.white);
			texture.Apply();
		}
		Color previous = GUI.color;
		GUI.color = overlay;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texture);
		GUI.color = previous;
	}
}
