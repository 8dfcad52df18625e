using System;
using UnityEngine;

[Serializable]
public class WrapperJS : MonoBehaviour {
	/// <summary>
	/// Needs a component named mouseLook on the main camera; the cast fails if it is not a
	/// Behaviour.
	/// </summary>
	public virtual void Off() {
		((Behaviour)Camera.main.GetComponent("mouseLook")).enabled = false;
	}

	public virtual void On() {
		// ResetRot is called by reflection before re-enabling, so the look restarts from a reset
		// rotation rather than jumping.
		Camera.main.GetComponent("mouseLook").GetType().GetMethod("ResetRot").Invoke(Camera.main.GetComponent("mouseLook"), new object[0]);
		((Behaviour)Camera.main.GetComponent("mouseLook")).enabled = true;
	}
}
