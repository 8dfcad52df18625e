// Stand-in for NGUI (outside code): the widgets, input, camera, event listener and NGUITools members that the scripts call.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	public string text;
	public bool selected;
}

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	// The listener of go, added when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	// NGUI sends OnClick to the clicked object.
	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}

	public static GameObject AddChild(GameObject parent)
	{
		return Attach(new GameObject("GameObject"), parent);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach((GameObject)Object.Instantiate(prefab), parent);
	}

	static GameObject Attach(GameObject go, GameObject parent)
	{
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
