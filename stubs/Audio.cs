// Stand-in for Unity's audio (not rebuilt here; nothing is heard): a source plays its clip for the
// clip's length of game time, and GetSpectrumData analyses the clip's samples at the play position.
using System;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace UnityEngine
{
	/// <summary>
	/// Clips are plain sample arrays, and a source counts as playing from Time.time at Play until
	/// the clip's length has passed.
	/// </summary>
	public enum FFTWindow
	{
		Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris
	}

	public enum AudioRolloffMode
	{
		Logarithmic, Linear, Custom
	}

	public static class AudioSettings
	{
		public static int outputSampleRate = 48000;
	}

	public class AudioClip : Object
	{
		internal float[] data;
		internal int frequency;

		public float length
		{
			get { return (float)data.Length / frequency; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples], frequency = frequency };
		}

		public bool SetData(float[] samples, int offsetSamples)
		{
			Array.Copy(samples, 0, data, offsetSamples, Math.Min(samples.Length, data.Length - offsetSamples));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		float startedAt = -1f;

		public bool isPlaying
		{
			get { return clip != null && startedAt >= 0f && Time.time - startedAt < clip.length; }
		}

		public void Play()
		{
			startedAt = Time.time;
		}

		public void Stop()
		{
			startedAt = -1f;
		}

		// Magnitudes of the windowed spectrum of 2 * data.Length samples at the play position.
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length * 2;
			Complex[] buffer = new Complex[n];
			double[] w = window == FFTWindow.BlackmanHarris ? Window.BlackmanHarris(n) : window == FFTWindow.Hamming ? Window.Hamming(n) : window == FFTWindow.Hanning ? Window.Hann(n) : Generate.Repeat(n, 1.0);
			// The channel argument and pitch are ignored here, whereas Unity analyses the chosen
			// channel of what is actually output.
			int at = isPlaying ? (int)((Time.time - startedAt) * clip.frequency) : -1;
			for (int i = 0; i < n; i++)
			{
				int k = at + i;
				float s = at >= 0 && k < clip.data.Length ? clip.data[k] : 0f;
				buffer[i] = new Complex(s * w[i], 0);
			}
			Fourier.Forward(buffer, FourierOptions.Matlab);
			for (int i = 0; i < samples.Length; i++) samples[i] = (float)(buffer[i].Magnitude / n);
		}
	}
}
