using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// Add this script to any object in your first scene or each scene
// to start monitoring of speed hacks and obscured variable tampering

public class AntiCheatMain: MonoBehaviour
{
	[HideInInspector]
	public bool speedHackDetected;
	[HideInInspector]
	public bool obscuredTypeCheatDetected;

	void Start()
	{
		SpeedHackDetector.StartDetection( OnSpeedHackDetected );
		ObscuredCheatingDetector.StartDetection( OnObscuredTypeCheatingDetected );
		// Set on the detector instance after StartDetection, so that instance must already exist.
		ObscuredCheatingDetector.Instance.autoDispose = true;
		ObscuredCheatingDetector.Instance.keepAlive = true;
	}

	// Called when speed hack detected
	void OnSpeedHackDetected()
	{
		speedHackDetected = true;
		makeHackPop ();
	}

	// Called when obscured variable tampering detected
	void OnObscuredTypeCheatingDetected()
	{
		obscuredTypeCheatDetected = true;
		makeHackPop ();
	}

	void makeHackPop(){
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop,new PopupData(PopupType.Notice,string.Empty,TextData.PopUpText[41],hackPopResult));
	}
	/// <summary>
	/// Every popup result quits the application. The dialog gives no way to keep playing.
	/// </summary>
	void hackPopResult(PopResult _res,object _o){
		Application.Quit ();
	}
}
