using System;
using UnityEngine;

[System.Serializable]
public class SettingsController : MonoBehaviour
{
	


	//======cannon=====//

	public float messageTimerDisplay = 7.5f;

	//========Manual Data Save Settings========//
	public bool canManualSave = true;
		

	//========Levels Batter Save (Automatic Save) Settings========//
	public bool doesAutoSaveByTime = true;
	/// <summary>
	/// The time settings appear to be in seconds, and each one pairs with the bool above it.
	/// </summary>
	public float timeToAutoSave = 25;
	public bool doesAutoSaveAtEndOfLevel = true; //just doesAutoSave
	public bool silentAutoSave = true;


	//========Manual Data Upload Settings========//
	public bool canManualUpload = true; //upload
	
	
	//========Levels Batter Upload (Automatic Upload) Settings========//
	public bool doesAutoUploadByTime = true;
	public float timeToAutoUpload = 25; //upload
	public bool doesAutoUploadAtEndOfLevel = true; //just doesAutoupload
	public bool silentAutoUpload = true;




	////========Extra Settings================///
	public bool useRandomPhrases = true;
	public float timeToPhrase = 15;
	/// <summary>
	/// Number of rows shown on each page of a table.
	/// </summary>
	public int entriesPerPage = 10;
	
	
	//========Levels Batter Download (Automatic Download) Settings========//
	public bool doesAutoDownloadByTime = true;
	public float timeToAutoDownload = 20;
	public bool doesAutoDownloadAtEndOfLevel = true;
	public bool silentAutoDownload = true;
	
	
	
	/// <summary>
	/// Kept as ints so they can be stored as integers; inverseY looks to be used as a 0 or 1 flag.
	/// </summary>
	public int controlScheme = 0;
	public int inverseY = 0;

	public virtual void  Main (){
	}

}
