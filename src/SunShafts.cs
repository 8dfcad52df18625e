/*
 * Two serializable int enums: shaft blend mode and shaft resolution.
 */
using System;

[Serializable]
public enum ShaftsScreenBlendMode : int {
	Screen = 0,
	Add = 1,
}

[Serializable]
public enum SunShaftsResolution : int {
	Low = 0,
	Normal = 1,
	High = 2,
}
