/*
 * Three serializable int enums whose values are set explicitly, start at 1 or 2 rather than 0, and
 * skip numbers.
 */
using System;

[Serializable]
public enum BokehDestination : int {
	Background = 1,
	Foreground = 2,
	BackgroundAndForeground = 3,
}

[Serializable]
public enum DofResolution : int {
	High = 2,
	Medium = 3,
	Low = 4,
}

[Serializable]
public enum DofBlurriness : int {
	Low = 1,
	High = 2,
	VeryHigh = 4,
}
