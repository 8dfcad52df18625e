/*
 * Drives the main menu scene. Each button handler pauses the camera path in use, points usePath at
 * another path and plays it. Alongside that it fades NGUI panels up or down and starts a door or
 * hood coroutine on GameScript. Profile slots live in PlayerPrefs under "profileName" plus the
 * slot index, with "selectedProfile" holding the chosen slot or -1; NameProfiles copies them into
 * the labels and GameSettings.selectedProfile. LateUpdate drives the distortion effect from the
 * low-frequency volume of slowMoSound, which FlashBody plays on each transition.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuControl : MonoBehaviour {
	public GameObject pathBegin;
	public GameObject pathOptions;
	public GameObject pathPlay;
	
	public GameObject guiBeginPanel;
	public GameObject guiOptionsPanel;
	public GameObject guiPlayPanel;
	public GameObject guiSavePanel;
	public GameObject guiProfilesPanel;
	public GameObject gui_askPanel;
	private bool switchDoor=false;
	private bool switchHood=false;
	
	public Collider playButton;
	public UILabel[] profileButtons;
	public GameObject[] profileDeleteButtons;
	
	/// <summary>
	/// Holds the path last played, so each transition can pause it before switching to the next
	/// one.
	/// </summary>
	private GameObject usePath;
	
	private float timer=0;
	private float nextFlash=0;
	private float nextFlashPause;
	
	private bool hiddenBody=false;
	
	private int delProfTemp=-1;
	
	
	private int setNameTemp=-1;
	public GameObject nameWindow;
	
	public AudioSource slowMoSound;
	public UILabel savedDate1;
	public UILabel savedDate2;
	public AudioSource musicAudio;
	
	public REDDOT_digitalInterference_PostProcess fx;
	
	
	public Renderer mat;
	
	/// <summary>
	/// Spectrum buffer filled by GetSpectrumData; its 1024 length is the bin count BandVol maps
	/// frequencies onto.
	/// </summary>
	float[] freqData = new float[1024];
	/// <summary>
	/// Highest frequency, half the output sample rate, set in Awake.
	/// </summary>
	float fMax;
	// Calculate the average volume of a frequency band
	public float BandVol (float fLow, float fHigh){
	    // never exceed Nyquist rate (half SR)
	    if(!slowMoSound.audio.isPlaying) return 0;
	    // fLow is raised to at least 20 Hz and fHigh is kept between fLow and fMax, so n2 is never
	    // below n1 and the divisor below is at least 1.
	    fLow = Mathf.Clamp (fLow, 20, fMax);
	    fHigh = Mathf.Clamp (fHigh, fLow, fMax);
	
	    slowMoSound.audio.GetSpectrumData(freqData, 0, FFTWindow.BlackmanHarris);
	
	    // convert frequency to array index (0..1023)
	    int n1 = (int)Mathf.Floor(fLow * 1024 / fMax);
	    // Example at a 48000 Hz output rate: fMax is 24000, and BandVol(0,100) clamps to 20..100
	    // Hz. That gives n1 = floor(20*1024/24000) = 0 and n2 = floor(100*1024/24000) = 4, so bins
	    // 0 to 4 are averaged.
	    int n2 = (int)Mathf.Floor(fHigh * 1024 / fMax);
	
	    float sum = 0;
	    // average the volumes of frequencies fLow to fHigh
	    for (int i = n1; i <= n2; i++) {
	        sum += freqData[i];
	    }
	
	    return sum / (n2 - n1 + 1);
	}
	
	public void LateUpdate (){
	// Reads 20 to 100 Hz of slowMoSound every frame; while the sound is silent BandVol returns 0,
	// so the effect's timeScale drops to 0.
	fx.timeScale = BandVol(0,100)*0.15f;
	}

	public void Awake (){
		GlobalData.endlessMode=false;
		// outputSampleRate is an int, so the halving is integer division before the value is
		// stored as a float.
		fMax = AudioSettings.outputSampleRate / 2;
		// Loads the selected profile and fills the slot labels as soon as the scene wakes.
		NameProfiles();
	}
	
	/// <summary>
	/// Plays the transition sound. When gfx is true it also sends HideBody, then ShowBody three
	/// seconds later, to components on this GameObject.
	/// </summary>
	public IEnumerator FlashBody (bool gfx){
		slowMoSound.Play();
		if(gfx) this.SendMessage("HideBody");
		yield return new WaitForSeconds(3);
		if(gfx) this.SendMessage("ShowBody");
	}
	
	/// <summary>
	/// Starts on pathBegin; ActivateButtons then shows the first panel 1.5 s later.
	/// </summary>
	public void Start(){
		GetComponent<GameScript>().RefreshCar();
		usePath=pathBegin;
		usePath.SendMessage("Play");
		StartCoroutine(ActivateButtons());
	}
	
	public IEnumerator ActivateButtons (){
		yield return new WaitForSeconds(1.5f);
		guiBeginPanel.SetActiveRecursively(true);
		guiBeginPanel.SendMessage("FadeUp");
	}
	
	public IEnumerator GoInOptions (){
		StartCoroutine(FlashBody(true));

		GameScript.Get().StartCoroutine(GameScript.Get().SwitchDoor());

		guiBeginPanel.SendMessage("FadeDown");
		// The old path is paused before usePath moves on, so it stops before the new one starts.
		usePath.SendMessage("Pause");
		usePath=pathOptions;
		// Mode 0 is sent when entering options and mode 1 in OptionsToMenu, both on the same
		// pathOptions object.
		usePath.SendMessage("ChangeMode",0);
		usePath.SendMessage("Play");
		// The options panel is activated only after this 1.5 s wait while the path plays.
		yield return new WaitForSeconds(1.5f);
		guiOptionsPanel.SetActiveRecursively(true);
		guiOptionsPanel.SendMessage("FadeUp");
	}
	
	public void FadeDownOptions (){
		guiOptionsPanel.SendMessage("FadeDown");
	}
	
	public void FadeUpOptions (){
		guiOptionsPanel.SendMessage("FadeUp");
	}
	
	public void FadeUpPlay (){
		// With no profile selected (-1) the Play button's collider is off, so it cannot be
		// clicked.
		if(GameSettings.selectedProfile==-1) playButton.enabled=false;
		else playButton.enabled=true;
		
		guiPlayPanel.SendMessage("FadeUp");
	}
	
	public void OptionsToMenu (){

		StartCoroutine(FlashBody(false));
		
		GameScript.Get().StartCoroutine(GameScript.Get().SwitchDoor());
		

		guiOptionsPanel.SendMessage("FadeDown");
		guiBeginPanel.SendMessage("FadeUp");
		usePath.SendMessage("Pause");
		// Set again here so usePath is pathOptions whichever path was playing before.
		usePath=pathOptions;

		usePath.SendMessage("ChangeMode",1);
		usePath.SendMessage("Play");
	}
	
	public void GoToPlay (){
		StartCoroutine(FlashBody(true));
		
		GameScript.Get().StartCoroutine(GameScript.Get().SwitchHood());
		
		guiBeginPanel.SendMessage("FadeDown");
		usePath.SendMessage("Pause");
		usePath=pathPlay;
		usePath.SendMessage("ChangeMode",0);
		usePath.SendMessage("Play");
		
		
		// Unlike GoInOptions there is no delay; the play panel is activated and faded up at once.
		guiPlayPanel.SetActiveRecursively(true);
		FadeUpPlay();
		
	}

	public void PlayToMenu (){
	    StartCoroutine(FlashBody(false));
	
		GameScript.Get().StartCoroutine(GameScript.Get().SwitchHood());
	
		guiPlayPanel.SendMessage("FadeDown");	
		usePath.SendMessage("Pause");
		usePath=pathPlay;
		usePath.SendMessage("ChangeMode",1);
		usePath.SendMessage("Play");
		
		guiBeginPanel.SetActiveRecursively(true);
		guiBeginPanel.SendMessage("FadeUp");
	}
	
	public IEnumerator Exit (){
		// Music volume and screen fade both take 2 s, matching the wait before quitting.
		iTween.AudioTo(GameObject.Find("Music"), iTween.Hash("volume",0,"time",2.0f));
		
		guiBeginPanel.SendMessage("FadeDown");
		
		Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,0));
		Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,1),2);
		yield return new WaitForSeconds(2);
		Application.Quit();
	}
	

	public void ShowPlayMenu (){
		// Save data is reloaded each time this menu opens, so the date and mission shown match
		// what is stored.
		GlobalData.Get().LoadData();
		string date = GlobalData.Get().GetSaveDate();
		// An empty date means there is no save. Otherwise the label reads the date, the localized
		// mission text and the mission number.
		if(date != string.Empty) savedDate1.text = date+" "+Localization.instance.Get("GUI_Zlecenie")+GlobalData.Get().data.mission;
		else savedDate1.text = Localization.instance.Get("M_BrakSave");
		
		// -1 is the default when no endless counter exists. Only a value of 0 or more enables the
		// collider on the label's parent.
		int endLessData = PlayerPrefs.GetInt("endLessCounter",-1);
		if(endLessData >= 0){
		savedDate2.text = Localization.instance.Get("GUI_Zlecenie") + endLessData;
		savedDate2.transform.parent.collider.enabled = true;
		}else{
		savedDate2.text = Localization.instance.Get("GUI_Zablokowany");
		}
		guiPlayPanel.SendMessage("FadeDown");
		NGUITools.SetActive(guiSavePanel,true);
	}
	
	public void ShowProfilesMenu (){
		guiPlayPanel.SendMessage("FadeDown");
		NGUITools.SetActive(guiProfilesPanel,true);
		NameProfiles();
	}
	
	public IEnumerator RunGame (){
		// Cleared before the scene load; RunEndlessMode sets it true instead.
		GlobalData.endlessMode=false;
		
		NGUITools.SetActive(guiSavePanel,false);
	
		transform.FindChild("audioRev").gameObject.audio.Play();
		iTween.AudioTo(GameObject.Find("Music"), iTween.Hash("volume",0,"time",1.0f));
		GameScript.Get().StartCoroutine(GameScript.Get().SwitchHood());
		usePath.SendMessage("Pause");
		usePath=pathPlay;
		usePath.SendMessage("ChangeMode",1);
		usePath.SendMessage("Play");
	
		// 1 s of path motion, then a 2 s fade to black, then the scene load.
		yield return new WaitForSeconds(1.0f);
		
		Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,0));
		Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,1),2);
		
		yield return new WaitForSeconds(2);
		
		Loading.LoadScene(GlobalData.Get().GetSavedLevel());
	}
	
	public IEnumerator RunEndlessMode (){
		GlobalData.endlessMode=true;
	
		NGUITools.SetActive(guiSavePanel,false);
	
		transform.FindChild("audioRev").gameObject.audio.Play();
		iTween.AudioTo(GameObject.Find("Music"), iTween.Hash("volume",0,"time",1.0f));
		GameScript.Get().StartCoroutine(GameScript.Get().SwitchHood());
		usePath.SendMessage("Pause");
		usePath=pathPlay;
		usePath.SendMessage("ChangeMode",1);
		usePath.SendMessage("Play");
	
		yield return new WaitForSeconds(1.0f);
		
		Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,0));
		Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,1),2);
		
		yield return new WaitForSeconds(2);
		
		// Endless mode always loads this fixed scene, whatever level the save holds.
		Loading.LoadScene("garaz3");
	}
	

	

	/// <summary>
	/// Builds a dialog from the AskWindow prefab under gui_askPanel; text is a localization key.
	/// Yes calls okButtonSendTo with the clicked button, and No closes the dialog.
	/// </summary>
	public void AskWindow(string text, UIEventListener.VoidDelegate okButtonSendTo){
		Object loadedObject;
		loadedObject = Resources.Load("AskWindow");
		GameObject instantiatedObject = NGUITools.AddChild(gui_askPanel,loadedObject as GameObject);
		instantiatedObject.transform.localPosition=new Vector3(0,0,-8);
		instantiatedObject.transform.FindChild("question").GetComponent<UILabel>().text=Localization.instance.Get(text);
		UIEventListener.Get(instantiatedObject.transform.FindChild("YesButton").gameObject).onClick=okButtonSendTo;
		UIEventListener.Get(instantiatedObject.transform.FindChild("NoButton").gameObject).onClick=CancelWindow;
		
	}
	
	/// <summary>
	/// Same as AskWindow but with a single button that only closes the window.
	/// </summary>
	public void InformationWindow(string text){
		Object loadedObject;
		loadedObject = Resources.Load("InformationWindow");
		GameObject instantiatedObject = NGUITools.AddChild(gui_askPanel,loadedObject as GameObject);
		instantiatedObject.transform.localPosition=new Vector3(0,0,-8);
		instantiatedObject.transform.FindChild("question").GetComponent<UILabel>().text=Localization.instance.Get(text);
		UIEventListener.Get(instantiatedObject.transform.FindChild("YesButton").gameObject).onClick=CancelWindow;
		
	}
	
	/// <summary>
	/// go is a button that is a direct child of the window root, so destroying its parent removes
	/// the whole window.
	/// </summary>
	public void CancelWindow (GameObject go){
		Destroy(go.transform.parent.gameObject);
	
	}
	

	
	
	
	
	
	/// <summary>
	/// A slot with a stored name becomes selected. An empty slot instead opens nameWindow with a
	/// cleared, focused input and remembers the slot in setNameTemp for SetName.
	/// </summary>
	public void SelProfile (int no){
		if(PlayerPrefs.GetString("profileName"+no,string.Empty) != string.Empty){
		PlayerPrefs.SetInt("selectedProfile",no);
		NameProfiles();
		}else{
		setNameTemp=no;
		NGUITools.SetActive(nameWindow,true);
			nameWindow.transform.FindChild("Input").GetComponent<UIInput>().selected=true;
			nameWindow.transform.FindChild("Input").GetComponent<UIInput>().text=string.Empty;
		}
	}
	
	/// <summary>
	/// The slot waits in delProfTemp until the user confirms in DelYes.
	/// </summary>
	public void DelProfile (int no){
		delProfTemp=no;
		AskWindow("M_SkasowacSave",DelYes);
	}
	
	/// <summary>
	/// Empty names are ignored and the window stays open. Otherwise the name is stored for
	/// setNameTemp's slot, that slot is selected and PlayerPrefs is written to disk.
	/// </summary>
	public void SetName (string a){
		if(a != string.Empty){
		NGUITools.SetActive(nameWindow,false);
		PlayerPrefs.SetString("profileName"+setNameTemp,a);
		PlayerPrefs.SetInt("selectedProfile",setNameTemp);
		PlayerPrefs.Save();
		NameProfiles();
		}
	}


	public void DelYes (GameObject go){

		// go is the Yes button, so this closes the confirmation window first.
		CancelWindow(go);

		if(delProfTemp==-1) return;
		// Deleting the selected profile leaves none selected; NameProfiles then copies -1 into
		// GameSettings.
		if(GameSettings.selectedProfile==delProfTemp) PlayerPrefs.SetInt("selectedProfile",-1);
	
		PlayerPrefs.SetString("profileName"+delProfTemp,string.Empty);
		
		// File.Delete does not throw when the file is absent, so a profile without a save can
		// still be deleted. Its endless save goes too, so a new profile in the slot starts afresh.
		System.IO.File.Delete(Application.persistentDataPath+"/profile"+delProfTemp+".xml");
		System.IO.File.Delete(Application.persistentDataPath+"/profile"+delProfTemp+"_endless.xml");
		NameProfiles();

		
	}
	
	public void NameProfiles (){
		
		// Refreshes the shared selection from PlayerPrefs, -1 when none is stored.
		GameSettings.selectedProfile=PlayerPrefs.GetInt("selectedProfile",-1);
		
		int no=0;
		// The label index is the slot number, so profileDeleteButtons needs an entry for each
		// label.
		foreach(UILabel pa in profileButtons){
		pa.text=PlayerPrefs.GetString("profileName"+no,string.Empty);
		if(pa.text==string.Empty){
		// An empty slot shows the localized empty text and its delete button cannot be clicked.
		pa.text=Localization.instance.Get("M_Pusty");
		profileDeleteButtons[no].collider.enabled=false;
		
		}else profileDeleteButtons[no].collider.enabled=true;
		
		// The selected slot is shown in green and all others in white.
		if(GameSettings.selectedProfile==no) pa.color=Color.green;
		else pa.color=Color.white;
		
		no++;
		}

	}
	
}
