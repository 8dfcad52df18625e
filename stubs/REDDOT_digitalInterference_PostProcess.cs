// Stand-in for the REDDOT digital-interference post-process image effect (outside code, a renderer, not rebuilt): keeps the timeScale that MenuControl drives.
using UnityEngine;

public class REDDOT_digitalInterference_PostProcess : MonoBehaviour
{
	public float timeScale;
}
