using UnityEngine;

/// <summary>
/// An orbit camera around the centre of target's renderer bounds, at distance desiredDistance,
/// which eases in through currentDistance.
/// </summary>
[System.Serializable]
public class maxCamera: MonoBehaviour
{
	
	public bool block;
	//block oznacza, że obsługa myszki i kółka jest zablokowana. strzlki tez zostaja zablokowane
	
	public Transform target;
	public Vector3 offsetMovement;
	public Vector3 targetOffset;
	
    public float distance = 5.0f;
    
    public float maxDistance = 20;
    public float minDistance = 0.6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public float panSpeed = 0.3f;
    
    public float zoomDampening = 5;
    public float lerpTime = 10;
	
    private float xDeg;
    private float yDeg;
    private float currentDistance;
    public float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;
    
    private float orgFOV;
    private float targetFOV;
    
    private bool LookFromDown;
    
    public void OnEnable ()
    {
        Init(); 
    }
    
    public float GetDistance ()
    {
    	return desiredDistance;
    }
    
    public void SetDistance (float zoom)
    {
    	desiredDistance = zoom;
    }
	
    public void Zoom(bool zoomIn)
	{
		if (zoomIn)
			targetFOV = 40;
		else
			targetFOV = orgFOV;
	}
	
    
    public void Init ()
    {
	    //Saves the current distance so we can lerp from it in LateUpdate
	    currentDistance = distance;
	    desiredDistance = distance;
	   
	    //Saves the current position so we can lerp from it in LateUpdate
	    position = transform.position;
	   
	    //Saves the current rotation so we can lerp from it in LateUpdate
	    rotation = transform.rotation;
	    
	    currentRotation = transform.rotation;
	    desiredRotation = transform.rotation;
	    
	    // Vector3.Angle is unsigned (0 to 180), so the dot-product checks below supply the sign:
	    // looking upward negates yDeg, and facing away from +X negates xDeg.
	    xDeg = Vector3.Angle(Vector3.right, transform.right );
	    yDeg = Vector3.Angle(Vector3.up, transform.up );
		
		if( Vector3.Dot( Vector3.up, transform.forward ) > 0 ) 
			LookFromDown = true;
		else
			LookFromDown = false;
		
		bool upX;
		
		if( Vector3.Dot( Vector3.right, transform.forward ) > 0 ) 
		{
			upX = true;
		}
		else
		{
			upX = false;
		}
		
		if (LookFromDown)
			yDeg = -yDeg;
		
		if (!upX)
			xDeg = -xDeg;
		  
    	orgFOV = camera.fieldOfView;
		targetFOV = orgFOV;
    }
    
    public void LateUpdate ()
    {
    	// F11 saves a timestamp-named screenshot and then pauses play in the editor through
    	// Debug.Break.
    	if (Input.GetKeyDown(KeyCode.F11))
		{
			Application.CaptureScreenshot(System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png");
			
			Debug.Break();
		}
    	if (!block)
    	{
	    	// Example: keySens 5 and xSpeed 200 turn 2 degrees per frame at full axis input.
	    	xDeg += -Input.GetAxis("Horizontal") * xSpeed * (GameSettings.keySens*0.002f);
	    
	    	if (GameSettings.invertMouse) 
	        	yDeg += -Input.GetAxis("Vertical") * ySpeed * (GameSettings.keySens*0.002f);
	    	else
	    		yDeg += Input.GetAxis("Vertical") * ySpeed * (GameSettings.keySens*0.002f);
    	}
		
		// When looking from below, the limits are mirrored. yMin -80 and yMax 60 become -60 to 80.
		if (LookFromDown)
			yDeg = ClampAngle(yDeg, -yMaxLimit, -yMinLimit);
		else
			yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
		
		//Updates our rotation based off of the input
    	desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
    	currentRotation = transform.rotation;
    	
    	// The lerp starts from the transform's current rotation each frame and uses zoomDampening
    	// as its rate.
    	rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
    	transform.rotation = rotation;

    	if (!block)
    	{
    		bool changedZoom = false;

    		// SaveZoom is called only on frames where the wheel, Q or E changed the distance.
    		if (Input.GetAxis("Mouse ScrollWheel") != 0)
    			changedZoom = true;
    	
    		//Increases our distance by the amount the mouse scroll wheel has changed
		    desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * (GameSettings.zoomSens*20);
		   
		    if (Input.GetKey(KeyCode.Q)) // zoom in
	   		 {
	   		 	desiredDistance -= Time.deltaTime * (GameSettings.zoomSens*0.75f); changedZoom = true; 
	   		 }
	   		
	   		if (Input.GetKey(KeyCode.E))  //zoom out
	   		 {
	   		 	desiredDistance += Time.deltaTime * (GameSettings.zoomSens*0.75f); changedZoom = true;
	   		 }
	   		 
	   		 if (changedZoom)
	   		 	GameScript.Get().SaveZoom();
    	}
		    
	    //Makes sure that we aren't too close or too far away
		desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
		
	    currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
	   
	    //Calculate our position then apply our rotation and position to the transform
	    position = target.renderer.bounds.center - (rotation * new Vector3(0.0f, 0.0f, currentDistance));
	    
	    camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, targetFOV, Time.deltaTime*10);
	    
	    // This keeps the camera's target position at y 0.05 or higher.
	    if (position.y < 0.05f)
	    	position.y = 0.05f;
	    
		transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * lerpTime);
    }
    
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
}
