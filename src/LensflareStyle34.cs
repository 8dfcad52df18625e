using System;

[Serializable]
public enum LensflareStyle34 : int {
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}
