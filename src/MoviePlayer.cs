/*
 * Fades in from black and plays a full-screen movie with its audio. When the movie ends or Escape
 * is pressed, it fades to black and loads loadLevelAfterPlay.
 */
using UnityEngine;

[System.Serializable]
public class MoviePlayer : MonoBehaviour {


	
	public MovieTexture movie;
	public AudioClip movieAudio;
	public string loadLevelAfterPlay;
	
	private bool end=false;
	private bool showgui=false;
	
	public void Start () {
	Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,1));
	Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,0),2);
	audio.clip=movieAudio;
	audio.Play();
		movie.Play();
		showgui=true;

	}
	
	public void Update () {
		if(Input.GetKeyDown("escape") || !movie.isPlaying){
		// end makes the fade-out start only once, however long the trigger holds.
		if(!end){
		end=true;
		Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,0));
		Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,1),2);
		}
		}
		
		// The level loads only after end is set and the camera fade reports complete.
		if(Camera.main.GetComponent<CameraFade>().FadeComplete)
		if(end){
		showgui=false;
		movie.Stop();
		audio.Stop();
		Application.LoadLevel(loadLevelAfterPlay);
		
		}
		
		
	}
	
	public void OnGUI () {
		// ScaleToFit keeps the movie's aspect ratio inside the drawn rectangle.
		if(showgui) GUI.DrawTexture(HelpClass.ScrRect(0, 0, 1, 1), movie, ScaleMode.ScaleToFit);
	}
}
