/*
 * Component holding one public playing flag and no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class PathAnimState : MonoBehaviour {
	public bool playing;
}
