/*
 * Serializable int enum with two bloom blend choices: Screen (0) and Add (1).
 */
using System;

[Serializable]
public enum BloomScreenBlendMode : int {
	Screen = 0,
	Add = 1,
}
