/*
 * Keeps the camera on the transform pos while mouse input turns it within yaw and pitch limits.
 * OnEnable sets those limits around the starting angle. Each LateUpdate scales the mouse axes by
 * sensitivity and GameSettings.mouseSens, caps each frame's step at ±10 degrees, adds it to the
 * target angles and clamps them. The smoothed angles srX and srY then ease toward those targets. A
 * small noise from HelpClass.Noise shakes the final rotation, cut to a fifth while zoomed in.
 */
using UnityEngine;

[System.Serializable]
public class fixedCamera : MonoBehaviour
{
    public bool readInput = true;
    public bool noSmooth;
    
    public Transform pos;
    private float xtargetRotation;
    private float ytargetRotation;
    
	public float xSensitivity = 8;
	public float ySensitivity = 8;
	/// <summary>
	/// Divides the easing rate, so larger values ease more slowly: at 60 fps with smoothing 2, each
	/// frame moves (1/60)*20/2 ≈ 0.17 of the remaining angle.
	/// </summary>
	public int smoothing = 2;
	
	private float srX;
	private float srY;
	
	private float orgFOV;
	private float targetFOV;
    
    public Vector2 maxYdeg = new Vector2(-60,60);
	public Vector2 maxXdeg = new Vector2(-360,360);
	
	private Vector2 maxXdegCalc;
	private Vector2 maxYdegCalc;
	
	/// <summary>
	/// Yaw and pitch are read from pos, and the limits are set relative to that starting angle,
	/// then capped to ±360. Each enable re-centres them. Example: srX 90 with maxXdeg (-360,360)
	/// gives (-270,360). The pitch is taken as signed, so a pos pitched up to 350 counts as -10.
	/// </summary>
	public void OnEnable () 
	{
		srX = pos.rotation.eulerAngles.y;
		srY = pos.rotation.eulerAngles.x;
		if (srY > 180)
			srY -= 360;
		
		xtargetRotation = srX;
		ytargetRotation = srY;
		
		maxXdegCalc = new Vector2(Mathf.Clamp(srX+maxXdeg.x,-360,360),Mathf.Clamp(srX+maxXdeg.y,-360,360));
		maxYdegCalc = new Vector2(Mathf.Clamp(srY+maxYdeg.x,-360,360),Mathf.Clamp(srY+maxYdeg.y,-360,360));
		// Zoom(false) goes back to this field of view, captured on enable.
		orgFOV = camera.fieldOfView;
		targetFOV = orgFOV;
	}
	
	/// <summary>
	/// Wraps the angle once, then clamps it: 400 becomes 40 before the clamp.
	/// </summary>
	public float ClampAngle (float angle, float min, float max) 
	{
		if (angle < -360)
		{
			angle += 360;
		}
		if (angle > 360)
		{
			angle -= 360;
		}
		return Mathf.Clamp (angle, min, max);
	}
	
	public void Zoom(bool zoomIn)
	{
		if (zoomIn)
			targetFOV = 40;
		else
			targetFOV = orgFOV;
	}
	
	public void LateUpdate () 
	{
		float ySideD = 0;
		
		if (readInput)
		{
			if (GameSettings.invertMouse) 
			{
				ySideD = -Input.GetAxis("Mouse Y") * ySensitivity * (GameSettings.mouseSens*0.2f);
			}
			else
			{
				ySideD = Input.GetAxis("Mouse Y") * ySensitivity * (GameSettings.mouseSens*0.2f);
			}
		}
		
		float ySide = Mathf.Clamp(ySideD ,-10,10);
		
		//odejmuje aby obracalo sie zgodnie, a nie odwrotnie jak z myszki
		ytargetRotation -= ySide; 
		
		// C# % keeps the sign, so -370 becomes -10. This happens before the clamp.
		ytargetRotation %= 360f;
		
		ytargetRotation = Mathf.Clamp(ytargetRotation ,maxYdegCalc.x,maxYdegCalc.y);
		
		
		
		float xSideD = 0;
		
		if (readInput)
			xSideD = Input.GetAxis("Mouse X") * xSensitivity * (GameSettings.mouseSens*0.2f);
		
		float xSide = Mathf.Clamp(xSideD ,-10,10); 
		
		xtargetRotation += xSide; 
		
		xtargetRotation = Mathf.Clamp(xtargetRotation, maxXdegCalc.x, maxXdegCalc.y);
		
		// Scaling by (1,1,1) leaves the noise as it is.
		Vector3 noise = Vector3.Scale(HelpClass.Noise(0.5f), new Vector3(1, 1,1));
		
		if (targetFOV < orgFOV)
			noise *= 0.2f;
		
		float rx = noise.x;
		float rz = noise.z;
		float ry = noise.y;
	
		//wykonanie obrotow
		srX = Mathf.LerpAngle(srX, xtargetRotation, Time.deltaTime*20/smoothing);
		srY = Mathf.LerpAngle(srY, ytargetRotation + rz, Time.deltaTime*20/smoothing);
		
		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, targetFOV, Time.deltaTime*10);
		
		// noSmooth makes the camera snap to pos instead of easing toward it at a rate of
		// deltaTime*5.
		if (!noSmooth)
			transform.position = Vector3.Lerp(transform.position, pos.position, Time.deltaTime * 5); 
		else
			transform.position = pos.position;
		
		// Euler order here is pitch srY+rz, yaw srX+rx, roll ry.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(srY + rz, srX + rx, ry), Time.deltaTime * 10);
	}
}
