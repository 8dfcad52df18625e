/*
 * Two serializable int enums; the quality setting starts at 1, not 0.
 */
using System;

[Serializable]
public enum TweakMode34 : int {
	Basic = 0,
	Complex = 1,
}

[Serializable]
public enum Dof34QualitySetting : int {
	OnlyBackground = 1,
	BackgroundAndForeground = 2,
}
