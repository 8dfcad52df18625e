/*
 * Moves the object on the Vertical and Horizontal axes along the reference camera's local
 * rotation, and turns it with mouse input. Mouse X adds to the yaw rotationX and Mouse Y adds to
 * the pitch rotationY, each wrapped once by 360 and clamped to its limits. The local rotation is
 * rebuilt every frame as yaw about up, then pitch about left. Axis chooses which mouse axes are
 * read.
 */
using UnityEngine;

public enum Axes{MouseXandY, MouseX, MouseY}

[System.Serializable]
public class mouseLook : MonoBehaviour
{
    public Axes Axis = Axes.MouseXandY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;
    public float rotationX = 0F;
    public float rotationY = 0F;
	
	public float lookSpeed = 2.0f;
    
    public Camera cameraReference;
	public void Update () 
	{  
		if(Input.GetAxis("Vertical") != 0)
		{
			// The step is the axis value times the rotation, with no deltaTime. Full input moves
			// one unit per frame.
			transform.localPosition += cameraReference.transform.localRotation * new Vector3(0, 0, Input.GetAxis("Vertical"));
		}
		if(Input.GetAxis("Horizontal") != 0)
		{
			transform.localPosition += cameraReference.transform.localRotation * new Vector3(Input.GetAxis("Horizontal"), 0, 0);
		}
		if(Axis == Axes.MouseXandY)
		{
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			
			Adjust360andClamp();
			
			KeyLookAround();
			KeyLookUp();
		}
		else if(Axis == Axes.MouseX)
		{
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			Adjust360andClamp();
			
			KeyLookAround();
			KeyLookUp();
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			Adjust360andClamp();
			
			KeyLookAround();
			KeyLookUp();
		}
	}
	
	/// <summary>
	/// Must run before KeyLookUp: this assigns the yaw rotation, and KeyLookUp multiplies the pitch
	/// onto it.
	/// </summary>
	public void KeyLookAround()
	{
		Adjust360andClamp();
	    transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
	}
	
	public void KeyLookUp()
	{
		Adjust360andClamp();
	    // Rotating about Vector3.left makes positive mouse Y pitch upward.
	    transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
	}
	
	public void Adjust360andClamp()
	{
		// Wraps once: 370 becomes 10. The value is then clamped, to -60..60 for Y with the
		// defaults.
		if(rotationX < -360)
			rotationX += 360;
		else if (rotationX > 360)
			rotationX -= 360;
		
		if(rotationY < -360)
			rotationY += 360;
		else if (rotationY > 360)
			rotationY -= 360;
			
		rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
	}

	/// <summary>
	/// WrapperJS.On calls this before re-enabling the look.
	/// </summary>
	public void ResetRot()
	{
		// The angles are zeroed too because Update rebuilds the rotation from them every frame.
		rotationX = 0;
		rotationY = 0;
		transform.localRotation = Quaternion.identity;
	}

	public void Start()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
