/*
 * Draws its own cursor in OnGUI, chosen by game mode from ten textures loaded from Resources. It
 * also switches the computer camera between rendering into its texture and rendering to the screen
 * with UICamera mouse input. Awake hides the system cursor, caches that camera's original render
 * texture and UICamera, and sizes the cursor and font from the screen width. Update flips curBool
 * every half second, and OnGUI uses it to blink between paired textures. Update also starts a
 * coroutine whenever the mode and compTunedOn disagree.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class garageGUI : MonoBehaviour
{
    /// <summary>
    /// Blinking pairs are 2/5, 3/6 and 4/7. Index 8 marks a part that can take focus, and 9 a
    /// focused part under ExamineCondition.
    /// </summary>
    private Texture2D[] cur;
    
    /// <summary>
    /// Cursor size as a fraction of screen width: at 1920 pixels wide, cSize is 115.2 pixels.
    /// </summary>
    private float size = 0.06f;
    
    private float curTimer;
    private bool curBool;
    
    public Font font;
    
    public Texture2D sterowanieTex;
    public Texture2D myszkaTex;
    public Texture2D escTex;
    
    public Camera compCam;
    
    private UICamera compCamUICamera;
    
    private float cSize;
    
	/// <summary>
	/// Set once in Awake with integer division, so a width of 1025 gives x 512.
	/// </summary>
	private Vector2 screenCenter;
	
	private Texture2D dotTex;
	
	private GUIStyle style;
	
	/// <summary>
	/// Seconds spent in Computer mode. It is reset to zero when the mode leaves Computer while
	/// compCam is set.
	/// </summary>
	private float showTimer;
	
	/// <summary>
	/// The turn-off coroutines put this texture back so the camera renders into it again.
	/// </summary>
	private RenderTexture oldCompRT;
	
	private Localization loc;
	
	private GameScript gameScript;
	
	/// <summary>
	/// Starts true, so the first Update outside the computer modes turns the computer off when
	/// compCam is set.
	/// </summary>
	private bool compTunedOn = true;
	
	public void Awake()
	{
		cur = new Texture2D[10];
        cur[0] = Resources.Load("cursor1") as Texture2D;
        cur[1] = Resources.Load("cursor2")as Texture2D;
        cur[2] = Resources.Load("cursor3")as Texture2D;
        cur[3] = Resources.Load("cursor4")as Texture2D;
        cur[4] = Resources.Load("cursor5")as Texture2D;
        cur[5] = Resources.Load("cursor3b")as Texture2D;
        cur[6] = Resources.Load("cursor4b")as Texture2D;
        cur[7] = Resources.Load("cursor5b")as Texture2D;
        
        cur[8] = Resources.Load("cursor6")as Texture2D;
        cur[9] = Resources.Load("cursor7")as Texture2D;
       
		gameScript = GetComponent<GameScript>();
		
		loc = Localization.instance;
        
        // The system cursor is hidden because OnGUI draws the cursor itself.
        Screen.showCursor = false;
        
        if (compCam)
        {
        	oldCompRT = compCam.targetTexture;
        	compCamUICamera = compCam.GetComponent<UICamera>();
        }
        
        // A 1x1 white texture built at runtime. Apply uploads the pixel set just before it.
        dotTex = new Texture2D(1,1); 
		dotTex.SetPixel(0, 0, Color.white);
		dotTex.Apply();
		
		cSize = size * Screen.width;

		screenCenter = new Vector2(Screen.width/2, Screen.height/2);
		
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleLeft;
		style.normal.textColor = Color.gray;
		style.font = font;
		// Font size is 1.5% of screen width: 1280 pixels gives 19.
		style.fontSize = (int)(Screen.width*0.015f);
	}
	
	public void OnGUI () 
	{
		// Every cursor below is drawn at 90% opacity.
		GUI.color = new Color(1, 1, 1, 0.9f);
		
		if (gameScript.IsNormalCursorOn())
		{
			// GUI y grows downward while Input.mousePosition y grows upward, so y is taken from
			// Screen.height. Half of cSize is subtracted to centre the texture on the mouse.
			GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[1]);
		}
		else
		{
			// In these modes the cursor sits at the screen centre, unless isOdbFormUp reports
			// true.
			if (GameScript.Get().mode == gameMode.Garage || GameScript.Get().mode == gameMode.Interior || GameScript.Get().mode == gameMode.ChipTune)
				if (!GameScript.Get().isOdbFormUp())
				{
					GUI.DrawTexture(new Rect(screenCenter.x - cSize*0.5f,  screenCenter.y - cSize*0.5f, cSize, cSize), cur[0]);
				}
			
			// The first check that matches wins, so the focused-over tests come before the
			// part-over tests. In PartSelect, PartSelectMount or ExamineCondition with nothing
			// under the mouse, no branch matches and no cursor is drawn.
			if (GameScript.Get().mode == gameMode.PartUnMount || GameScript.Get().mode == gameMode.ExamineCondition || 
			GameScript.Get().mode == gameMode.PartMount|| GameScript.Get().mode == gameMode.PartSelect || GameScript.Get().mode == gameMode.PartSelectMount)
			{
				if (GameScript.Get().mode == gameMode.PartSelect && GameScript.Get().isFocusedMouseOver())
				{
					if (curBool)
					{
						GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[2]);
					}
					else
					{
						GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[5]);
					}
				}
				else if (GameScript.Get().mode == gameMode.PartSelectMount && GameScript.Get().isFocusedMouseOver())
				{
					if (curBool)
					{
						GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[3]);
					}
					else
					{
						GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[6]);
					}
				}
				else if (GameScript.Get().mode == gameMode.ExamineCondition && GameScript.Get().isFocusedMouseOver())
				{
					GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[9]);
				}
				else if (GameScript.Get().mode == gameMode.ExamineCondition && GameScript.Get().isPartMouseOver() && GameScript.Get().canFocusOnPart())
				{
					GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[8]);
				}
				else if (GameScript.Get().mode == gameMode.PartSelect && GameScript.Get().isPartMouseOver() && GameScript.Get().canFocusOnPart())
				{
					GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[8]);
				}
				else if (GameScript.Get().mode == gameMode.PartSelectMount && GameScript.Get().isPartMouseOver() && !GameScript.Get().isFocusedMouseOver() &&
				GameScript.Get().canFocusOnPart())
				{
					GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[8]);
				}
				else if (GameScript.Get().mode == gameMode.PartUnMount || GameScript.Get().mode == gameMode.PartMount)
				{
					// Blinks between cur[4] and cur[7] only while isFocusedOnMount is true.
					// Otherwise it shows cur[0].
					if (GameScript.Get().isFocusedOnMount())
					{
						if (curBool)
						{
							GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[4]);
						}
						else
						{
							GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[7]);
						}
					}
					else
					{
						GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[0]);
					}
					
				}
			}
			else
			{
				// Modes outside the part list draw cur[0] at the mouse position.
				GUI.DrawTexture(new Rect(Input.mousePosition.x - cSize*0.5f,  Screen.height - Input.mousePosition.y - cSize*0.5f, cSize, cSize), cur[0]);
			}
		}
	}
	
	/// <summary>
	/// This changes only the flag. Update compares it with the mode on the next frame and may start
	/// a coroutine because of it.
	/// </summary>
	public void SetcompTunedOn (bool b)
	{
		compTunedOn = b;
	}
	
	
	/// <summary>
	/// Sets the flag first so the next Update does not start this again. The camera goes back to
	/// its texture, and after the frame ends it is active with mouse input off.
	/// </summary>
	public IEnumerator TurnOffLaptop ()
	{
		compTunedOn = false;
		
		compCam.targetTexture = oldCompRT; 
		
		yield return new WaitForEndOfFrame();
		
		compCam.gameObject.active = true;
		compCamUICamera.useMouse = false;
	}
	
	/// <summary>
	/// The camera is deactivated, switched to the screen with mouse input on at the end of a frame,
	/// and reactivated only after a second end-of-frame wait.
	/// </summary>
	public IEnumerator TurnOnLaptop ()
	{
		compTunedOn = true;
		
		compCam.gameObject.active = false;
		
		yield return new WaitForEndOfFrame();
		
		compCam.targetTexture = null; 
		compCamUICamera.useMouse = true;
		
		yield return new WaitForEndOfFrame();
		
		compCam.gameObject.active = true;
	}
	
	
	
	/// <summary>
	/// turnOffCamera chooses between deactivating the camera and only turning off its mouse input.
	/// In both cases it renders into the cached texture.
	/// </summary>
	public IEnumerator TurnOffComp (bool turnOffCamera)
	{
		compTunedOn = false;
		
		compCam.targetTexture = oldCompRT; 
		
		yield return new WaitForEndOfFrame();
		
		if (turnOffCamera)
			compCam.gameObject.active = false; 
		else
			compCamUICamera.useMouse = false;
	}
	
	public IEnumerator TurnOnComp ()
	{
		compTunedOn = true;
		
		compCam.targetTexture = null; 
		compCamUICamera.useMouse = true;
		
		yield return new WaitForEndOfFrame();
		compCam.gameObject.active = true;
	}
	
	public void Update ()
	{
		// Each blink phase lasts half a second, about 30 frames at 60 fps.
		curTimer += Time.deltaTime;
		
		if (curTimer >= 0.5f)
		{
			curTimer = 0;
			curBool = !curBool;
		}
		
		if (GameScript.Get().mode != gameMode.ComputerChiptune && GameScript.Get().mode != gameMode.ChipTune)
		{
			if (GameScript.Get().mode == gameMode.Computer)
			{
				showTimer += Time.deltaTime;
				
				// The computer turns on only after Computer mode has lasted more than one second.
				if (showTimer > 1)
				{
					if (!compTunedOn)
						StartCoroutine(TurnOnComp());
				}
			}
			else if (compCam) //nie showTimer, jak bylismy w chiptune to showTimer != 0 i cos jest nie tak
			{
				showTimer = 0;
				
				if (compTunedOn)
					StartCoroutine(TurnOffComp(true));
			}
		}
		
		// ComputerChiptune turns the laptop on, and ChipTune turns it off. The first block skips
		// both modes, so it does not compete with them.
		if (GameScript.Get().mode == gameMode.ComputerChiptune)
		{
			if (!compTunedOn)
			{
				StartCoroutine(TurnOnLaptop());
			}
		}
		
		if (GameScript.Get().mode == gameMode.ChipTune)
		{
			if (compTunedOn)
			{
	      	    StartCoroutine(TurnOffLaptop());
			}
		}
	}
}
