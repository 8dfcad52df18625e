/*
 * Serializable int enum with two color-correction modes: Simple (0), Advanced (1).
 */
using System;

[Serializable]
public enum ColorCorrectionMode : int {
	Simple = 0,
	Advanced = 1,
}
