/*
 * Runs the startup sequence: a full-screen video, then a logo with a camera fade, then making sure
 * the main OBB expansion file exists before the preloaded "Game" scene is allowed to activate.
 * Start enters GoogleCI and begins loading Game with activation held back; each stage calls
 * setMode to reach the next, and setMode(End) releases the held scene. The OBB comes either from
 * the Google Play downloader or, when GameData.USE_OBB is false, from a direct download written
 * into the expansion path, with OnGUI showing progress and offering a retry after a failed save.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class InitScene : MonoBehaviour {
	InitMode m_mode;
	public GameObject  logoObj;
	public Camera m_camera;
	private AsyncOperation m_aSync = null;
	string expPath;

	WWW wwwData = null;
	bool m_saveFailed = false;
	GUIStyle guiStyle = new GUIStyle();
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 30;
		Input.multiTouchEnabled = false;
	}

	void showLogo(){
		m_camera.backgroundColor = Color.white;
		logoObj.SetActive(true);
		SS_CameraFade.StartAlphaFade(Color.black, false, 1f, 3f, FadeEndAction);
	}
	
	void FadeEndAction() {
		setMode(InitMode.ObbDown);
	}
	IEnumerator loadGameScene(){
		m_aSync = Application.LoadLevelAsync("Game");
		// Held until setMode(End), so the scene loads in the background but only appears once the
		// OBB is in place.
		m_aSync.allowSceneActivation = false;
		yield return m_aSync;
	}
	void Start(){
		setMode(InitMode.GoogleCI);
		StartCoroutine(loadGameScene());
	}
	
	void setMode(InitMode _mode){

		m_mode = _mode;
		switch(m_mode){
		case InitMode.GoogleCI:
			StartCoroutine(PlayVideoCoroutine("GoogleCI.mp4"));
			break;
		case InitMode.Logo:
			showLogo();
			break;
		case InitMode.ObbDown:
			logoObj.SetActive(false);
			m_camera.backgroundColor = Color.black;
			obbStart();
			break;
		case InitMode.End:
			m_aSync.allowSceneActivation = true;
			break;

		}
	}
	/// <summary>
	/// When a main OBB path already exists nothing starts here; Update sees the path and moves to
	/// End. guiStyle is set only in the direct-download branch because OnGUI draws only for that
	/// download.
	/// </summary>
	void obbStart(){
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		
		if (string.IsNullOrEmpty(mainPath)) {
			if(GameData.USE_OBB){
				GooglePlayDownloader.FetchOBB();
			}
			else{
				guiStyle.fontSize = 32;
				guiStyle.normal.textColor = Color.white;
				guiStyle.alignment = TextAnchor.MiddleCenter;
	            StartCoroutine (StartObbDownload ());
			}
	    }
	}
	private IEnumerator PlayVideoCoroutine(string videoPath) {
		Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
		yield return new WaitForEndOfFrame();
		setMode(InitMode.Logo);
	}
	
	/// <summary>
	/// Polls each frame while in ObbDown; off Android it returns before checking, so the mode stays
	/// at ObbDown.
	/// </summary>
	void Update(){
		if(m_mode == InitMode.ObbDown){
			if (!GooglePlayDownloader.RunningOnAndroid()) {
				return;
			}
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath != null) {
				setMode(InitMode.End);
			}
		}
	}
	

	const string kObbDownloadServer = "http://img.example/KkaMon/Dev/";
	private IEnumerator StartObbDownload()
    {
        string url = string.Format("{0}/main.{1}.{2}.obb", kObbDownloadServer, GooglePlayDownloader.obb_version, GooglePlayDownloader.obb_package);
		Debug.Log ("StartObbDownload url: " + url);
		wwwData = new WWW (url);                         

		// Yields once per frame until the request finishes or reports an error.
		while ((wwwData.isDone == false) && string.IsNullOrEmpty(wwwData.error))
		{
			yield return 0;
		}

		if(string.IsNullOrEmpty(wwwData.error))
		{
			string savePath = string.Format("{0}/main.{1}.{2}.obb", expPath, GooglePlayDownloader.obb_version, GooglePlayDownloader.obb_package);
			Debug.Log("savePath: " + savePath);
			try{

				string dir = Path.GetDirectoryName(savePath);
				Debug.Log("FileSave directoryName: " + savePath);
				if (!Directory.Exists(dir)){
					Directory.CreateDirectory(dir);
				}
				FileStream fileStrem = new FileStream(savePath,FileMode.Create,FileAccess.Write,FileShare.None);
				
				fileStrem.Write(wwwData.bytes,0,wwwData.bytes.Length);
				fileStrem.Close();
				fileStrem = null;
			}
			catch(Exception e){
                Debug.Log("FileSave Exception " + e);
				// This flag makes OnGUI show the Retry button; a download error is only logged and
				// sets no flag, so it offers no retry.
				m_saveFailed = true;
            }
		}
		else
		{
			Debug.LogError("URL : " + url);
			Debug.LogError(wwwData.error);
		}
		wwwData.Dispose();
		// Nulling the request stops OnGUI from drawing the progress labels.
		wwwData = null;
	}
	
	void OnGUI () {
		if (null != wwwData) {
			GUI.Label (new Rect(Screen.width / 2 - 300, Screen.height / 2 + 100, 600, 180), "OBB File Download..", guiStyle);
			// A progress of 0.25 is passed to the format string as 25. Both labels are 600 by 180
			// and centred horizontally; on a 1280x720 screen x is 340, with y at 260 for this
			// label and 460 for the title.
			GUI.Label (new Rect(Screen.width / 2 - 300, Screen.height / 2 - 100, 600, 180),  string.Format(TextData.StatInfoText [40], wwwData.progress * 100), guiStyle);
		}
		else if (m_saveFailed) {
			GUI.Label (new Rect(Screen.width / 2 - 300, Screen.height / 2 - 100, 600, 180), "OBB File Save Failed", guiStyle);
			if (GUI.Button (new Rect(Screen.width / 2 - 300, Screen.height / 2 + 100, 600, 180), "Retry")) {
				m_saveFailed = false;
				StartCoroutine (StartObbDownload ());
			}
		}
	}
}
