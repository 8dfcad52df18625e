/*
 * Static helpers for undoing parent scale, finding children by name, screen-fraction GUI
 * rectangles, angle wrapping and clamping, stepping values toward targets, and one-shot audio on
 * temporary objects. The only shared state is perlinrandom, which Awake fills. Until some
 * instance's Awake has run, perlinrandom keeps its default value, and all three axes of Noise
 * sample the same noise row.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpClass : MonoBehaviour {
	/// <summary>
	/// Static, so one value for all instances; each Awake overwrites it, and the last instance to
	/// wake sets the offsets.
	/// </summary>
	[NonSerialized]
	public static Vector3 perlinrandom;

	/// <summary>
	/// Multiplies the reciprocals of every ancestor's localScale, root included, but not the
	/// object's own. Parent (2,4,1) under a grandparent of (5,1,1) gives (0.1,0.25,1). A zero scale
	/// component gives infinity on that axis.
	/// </summary>
	public static Vector3 GetParentScale(Transform thisTransform) {
		Vector3 vector = Vector3.one;
		Transform parent = null;
		if (thisTransform.parent) {
			parent = thisTransform.parent;
		}

		while (parent) {
			vector.x = vector.x * (1.0f / parent.localScale.x);
			vector.y = vector.y * (1.0f / parent.localScale.y);
			vector.z = vector.z * (1.0f / parent.localScale.z);
			if (parent.parent) {
				parent = parent.parent;
			} else {
				parent = null;
			}
		}

		return vector;
	}

	/// <summary>
	/// Picks three offsets in 0..65535, used as fixed x-coordinates for the noise rows in Noise.
	/// </summary>
	public virtual void Awake() {
		HelpClass.perlinrandom = new Vector3(UnityEngine.Random.Range(0, 65535.0f), UnityEngine.Random.Range(0, 65535.0f), UnityEngine.Random.Range(0, 65535.0f));
	}

	/// <summary>
	/// Returns the first match in the order Unity returns, which starts with obj itself, or null if
	/// none matches.
	/// </summary>
	public static GameObject FindInChildren(GameObject obj, string name) {
		Component[] transforms = obj.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < transforms.Length; i++) {
			Transform current = (Transform)transforms[i];
			if (current.gameObject.name == name) {
				return current.gameObject;
			}
		}

		return null;
	}

	/// <summary>
	/// Each axis samples Perlin noise at a fixed x from perlinrandom, with y advancing as
	/// Time.time*speed. Lerp maps 0..1 to -1..1, so 0.75 becomes 0.5. A speed of 0 gives a constant
	/// vector.
	/// </summary>
	public static Vector3 Noise(float speed) {
		float x = Mathf.Lerp(-1.0f, 1.0f, Mathf.PerlinNoise(HelpClass.perlinrandom.x, Time.time * speed));
		float y = Mathf.Lerp(-1.0f, 1.0f, Mathf.PerlinNoise(HelpClass.perlinrandom.y, Time.time * speed));
		float z = Mathf.Lerp(-1.0f, 1.0f, Mathf.PerlinNoise(HelpClass.perlinrandom.z, Time.time * speed));
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// The edges count as inside, so x equal to Screen.width returns true.
	/// </summary>
	public static bool IsMouseInWindow() {
		bool result = true;
		if (Input.mousePosition.x > Screen.width) {
			result = false;
		}

		if (Input.mousePosition.y > Screen.height) {
			result = false;
		}

		if (Input.mousePosition.x < 0) {
			result = false;
		}

		if (Input.mousePosition.y < 0) {
			result = false;
		}

		return result;
	}

	/// <summary>
	/// All arguments are screen fractions: (0.5,0.5,0.25,0.1) on 1920×1080 gives
	/// Rect(960,540,480,108).
	/// </summary>
	public static Rect ScrRect(float x, float y, float wd, float ht) {
		return new Rect(x * Screen.width, y * Screen.height, wd * Screen.width, ht * Screen.height);
	}

	/// <summary>
	/// Both sides scale with Screen.width, so the shape keeps its proportions on any aspect ratio.
	/// yratio goes through Convert.ToSingle and throws if it cannot be converted.
	/// </summary>
	public static Rect ScrRect(float x, float y, float size, float xratio, object yratio) {
		return new Rect(x * Screen.width, y * Screen.height, (size * Screen.width) * xratio, (size * Screen.width) * Convert.ToSingle(yratio));
	}

	/// <summary>
	/// Same size as the overload above, shifted back by half its width and height so (x,y) is the
	/// center.
	/// </summary>
	public static Rect ScrRectCenter(float x, float y, float size, float xratio, object yratio) {
		return new Rect((x * Screen.width) - (((size * Screen.width) * xratio) * 0.5f), (y * Screen.height) - (((size * Screen.width) * Convert.ToSingle(yratio)) * 0.5f), (size * Screen.width) * xratio, (size * Screen.width) * Convert.ToSingle(yratio));
	}

	/// <summary>
	/// Center of a square whose side is size*Screen.width and whose corner is at (x,y). On
	/// 1920×1080, (0.1,0.1,0.05) gives (240,156).
	/// </summary>
	public static Vector2 ScrPos(float x, float y, float size) {
		return new Vector2(((x * Screen.width) + ((size * Screen.width) * 0.5f)), ((y * Screen.height) + ((size * Screen.width) * 0.5f)));
	}

	/// <summary>
	/// Square sized from Screen.width only, so it stays square on any screen.
	/// </summary>
	public static Rect ScrRect(float x, float y, float size) {
		return new Rect(x * Screen.width, y * Screen.height, size * Screen.width, size * Screen.width);
	}

	/// <summary>
	/// Steps toward zero by speed without crossing it: (-2,0.5) gives -1.5, (0.3,0.5) gives 0, and
	/// 0 stays 0.
	/// </summary>
	public static float GoToZero(float x, float speed) {
		if (x > 0) {
			x -= speed;
			if (x < 0) {
				x = 0;
			}
		} else if (x < 0) {
			x += speed;
			if (x > 0) {
				x = 0;
			}
		}

		return x;
	}

	/// <summary>
	/// Unit heading on the XZ plane: 0° is +Z and 90° is +X.
	/// </summary>
	public static Vector3 DegreeToVector(float degree) {
		float radians = Mathf.Deg2Rad * degree;
		return new Vector3(Mathf.Sin(radians), 0.0f, Mathf.Cos(radians));
	}

	/// <summary>
	/// Unit vector on the YZ plane: 0° is +Z and 90° is +Y.
	/// </summary>
	public static Vector3 DegreeToVectorZ(float degree) {
		float radians = Mathf.Deg2Rad * degree;
		return new Vector3(0.0f, Mathf.Sin(radians), Mathf.Cos(radians));
	}

	/// <summary>
	/// Keeps only sin(yDeg) as height, adds the horizontal unit heading, then normalizes. xDeg 0
	/// with yDeg 90 gives (0,0.707,0.707), 45° up rather than straight up.
	/// </summary>
	public static Vector3 DegreeToDir(float xDeg, float yDeg) {
		Vector3 vector = HelpClass.DegreeToVectorZ(yDeg);
		vector.x = 0;
		vector.z = 0;
		return (vector + HelpClass.DegreeToVector(xDeg)).normalized;
	}

	/// <summary>
	/// Wraps only once, so 360 stays 360 and values beyond ±720 stay outside 0..360. Example: -30
	/// with range 0..90 becomes 330, then is clamped to 90.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if (angle < 0) {
			angle += 360;
		}

		if (angle > 360) {
			angle -= 360;
		}

		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Same single wrap with no clamp; inputs in -360..720 end up in 0..360.
	/// </summary>
	public static float FixAngle(float angle) {
		if (angle < 0) {
			angle += 360;
		}

		if (angle > 360) {
			angle -= 360;
		}

		return angle;
	}

	/// <summary>
	/// When min exceeds max, the second check wins and the result is always max.
	/// </summary>
	public static float MyClamp(float angle, float min, float max) {
		if (angle < min) {
			angle = min;
		}

		if (angle > max) {
			angle = max;
		}

		return angle;
	}

	/// <summary>
	/// Moves angle one turn toward the window when it lies over 360 past either end, then clamps.
	/// 400 with -45..45 becomes 40, which the clamp keeps.
	/// </summary>
	public static float MyClamp2(float angle, float min, float max) {
		if (angle - min > 360) {
			angle -= 360;
		}

		if (max - angle > 360) {
			angle += 360;
		}

		angle = Mathf.Clamp(angle, min, max);
		return angle;
	}

	/// <summary>
	/// Signed shortest turn in -180..180; the loops handle any size. First 350, second 10 gives
	/// -340, which becomes 20.
	/// </summary>
	public static float calculateDifferenceBetweenAngles(float firstAngle, float secondAngle) {
		float difference = secondAngle - firstAngle;
		while (difference < -180) {
			difference += 360;
		}

		while (difference > 180) {
			difference -= 360;
		}

		return difference;
	}

	/// <summary>
	/// Temporary object at position with fixed 30/40 distances; it is destroyed after clip.length,
	/// so the returned source is only valid until then.
	/// </summary>
	public static AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume) {
		GameObject gameObject = new GameObject("Fast Audio");
		gameObject.transform.position = position;
		AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.minDistance = 30;
		audioSource.maxDistance = 40;
		audioSource.Play();
		UnityEngine.Object.Destroy(gameObject, clip.length);
		return audioSource;
	}

	/// <summary>
	/// Linear rolloff between the caller's min and max distances.
	/// </summary>
	public static AudioSource PlayAudioClipMinMax(AudioClip clip, Vector3 position, float volume, float min, float max) {
		GameObject gameObject = new GameObject("Fast Audio");
		gameObject.transform.position = position;
		AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.volume = volume;
		audioSource.minDistance = min;
		audioSource.maxDistance = max;
		audioSource.Play();
		UnityEngine.Object.Destroy(gameObject, clip.length);
		return audioSource;
	}

	/// <summary>
	/// Placed at the world origin; the 1000 minimum distance keeps it unattenuated at ordinary
	/// distances.
	/// </summary>
	public static AudioSource PlayAudioClip2D(AudioClip clip, float pitch, float volume) {
		GameObject gameObject = new GameObject("Fast Audio 2D");
		AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.pitch = pitch;
		audioSource.clip = clip;
		audioSource.minDistance = 1000;
		audioSource.maxDistance = 2000;
		audioSource.volume = volume;
		audioSource.Play();
		UnityEngine.Object.Destroy(gameObject, clip.length);
		return audioSource;
	}

	/// <summary>
	/// Needs Camera.main; the sound stays where the camera was at call time.
	/// </summary>
	public static AudioSource PlayAudioClipAtListener(AudioClip clip, float volume) {
		GameObject gameObject = new GameObject("Fast Audio");
		gameObject.transform.position = Camera.main.transform.position;
		AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.minDistance = 30;
		audioSource.maxDistance = 40;
		audioSource.Play();
		UnityEngine.Object.Destroy(gameObject, clip.length);
		return audioSource;
	}

	/// <summary>
	/// Moves speed units per second toward to without overshooting. 0 toward 1 at speed 2 with dt
	/// 0.016 gives 0.032. When from equals to, the result is to.
	/// </summary>
	public static float FloatGoTo(float from, float to, float speed) {
		if (from > to) {
			speed = -speed;
		}

		float next = from + speed * Time.deltaTime;
		if (Mathf.Sign(speed) == 1) {
			if (next > to) {
				next = to;
			}
		}

		if (Mathf.Sign(speed) == -1) {
			if (next < to) {
				next = to;
			}
		}

		return next;
	}

	/// <summary>
	/// Inclusive: (5,7,2) returns true.
	/// </summary>
	public static bool InRange(float liczba1, float liczba2, float zasieg) {
		return !(Mathf.Abs(liczba1 - liczba2) > zasieg);
	}
}
