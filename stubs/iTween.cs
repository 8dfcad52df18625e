// Stand-in for iTween (outside code): Hash, and AudioTo fading an AudioSource's volume over game time.
using System.Collections;
using UnityEngine;

public class iTween
{
	// Pairs of name, value.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Tweens the AudioSource of target to "volume" over "time" seconds (1 when not given).
	public static void AudioTo(GameObject target, Hashtable args)
	{
		AudioSource source = target.GetComponent<AudioSource>();
		AudioTween tween = target.GetComponent<AudioTween>();
		if (tween == null) tween = target.AddComponent<AudioTween>();
		tween.source = source;
		tween.from = source.volume;
		tween.to = System.Convert.ToSingle(args["volume"]);
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.elapsed = 0f;
	}

	class AudioTween : MonoBehaviour
	{
		public AudioSource source;
		public float from;
		public float to;
		public float duration;
		public float elapsed;

		void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed >= duration)
			{
				source.volume = to;
				Object.Destroy(this);
			}
			else source.volume = Mathf.Lerp(from, to, elapsed / duration);
		}
	}
}
