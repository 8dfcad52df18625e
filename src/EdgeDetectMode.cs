/*
 * Serializable int enum of two edge-detect modes: Thin (0), Thick (1).
 */
using System;

[Serializable]
public enum EdgeDetectMode : int {
	Thin = 0,
	Thick = 1,
}
