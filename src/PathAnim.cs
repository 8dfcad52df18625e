using UnityEngine;

/// <summary>
/// Moves the main camera along the children of this object, which are the points of the path in
/// order. Mode 0 runs from the first point to the last, mode 1 back.
/// </summary>
[System.Serializable]
public class PathAnim : MonoBehaviour
{
	// Seconds from one end of the path to the other.
	public float time = 2;
	
	private int mode;
	// 0 at the first point, 1 at the last; Pause keeps it, so Play goes on from there.
	private float progress;
	private PathAnimState state;
	
	public void Awake()
	{
		state = GetComponent<PathAnimState>();
	}
	
	public void Play()
	{
		state.playing = true;
	}
	
	public void Pause()
	{
		state.playing = false;
	}
	
	public void ChangeMode(int m)
	{
		mode = m;
	}
	
	public void Update()
	{
		if (!state.playing)
			return;
		
		if (mode == 0)
			progress = Mathf.Clamp(progress + Time.deltaTime / time, 0, 1);
		else
			progress = Mathf.Clamp(progress - Time.deltaTime / time, 0, 1);
		
		// Entry 0 is this object itself.
		Component[] points = gameObject.GetComponentsInChildren(typeof(Transform));
		float along = progress * (points.Length - 2);
		int i = (int)Mathf.Clamp(Mathf.Floor(along), 0, points.Length - 3);
		Transform a = (Transform)points[i + 1];
		Transform b = (Transform)points[i + 2];
		Camera.main.transform.position = Vector3.Lerp(a.position, b.position, along - i);
		Camera.main.transform.rotation = Quaternion.Lerp(a.rotation, b.rotation, along - i);
		
		if ((mode == 0 && progress == 1) || (mode == 1 && progress == 0))
			state.playing = false;
	}
}
