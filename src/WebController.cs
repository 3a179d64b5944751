using UnityEngine;
using System.Collections;

[System.Serializable]
public class WebController : MonoBehaviour
{
	//URLS
	public string submitHighScoreURL = "http://www.scores.example/rest of url here";

	public string highScoreURL = "http://www.scores.example/rest of url here";
	
	public WWW lastWWWused;
	
	public string messageFromDeveloperURL = "http://www.scores.example/rest of url here";

	public string baseVersionURL = "http://www.scores.example/rest of url here";
	
	private string highScores;
	private string devMessage;
	private string currentVersion;
	
	private bool autoUpload = true;
	private bool silentAutoUpload = false;
	private bool silentAutoDownload = false;
	
	private bool firstUpload = false;
	private bool successUpload = false;
	
	private bool lastSuccessUpload = false;
	
	private bool firstDownload = false;
	private bool successDownload = false;
	
	private bool lastSuccessDownload = false;

	//data for the menu
	private MenuData menuData;
	private MenuController menuController;
	
	//Data for gui text
	private UnityScript.Lang.Array currentText;
	private string text = "";
	private float time = 3;
	float timer = 0;

	
	public virtual void OnGUI(){
	
		// The queue advances when the current line has shown for `time` seconds, or at once when
		// nothing is showing, so a message pushed while idle appears on the next GUI pass.
		if(timer >= time || text == "")
		{
			timer = 0;
			if (currentText == null)
				currentText = new UnityScript.Lang.Array();
			if(currentText.length > 0)
				text = (currentText.Shift() as string);
			else
				text = "";
		}
		
		if(text != "")
		{
			menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
			// Position and height scale with screen width against a 320-pixel baseline; at 640
			// wide the label sits at y 100 and is 60 tall. The y term uses integer division, so it
			// only steps at whole multiples of 320.
			GUI.Label(new Rect(10, 50 * (Screen.width/320), Screen.width, 30 * Screen.width / 320), text, menuData.guiSkin.label);
		}
	}

	public virtual void Update()
	{
		timer += Time.deltaTime;
	}
	
	public virtual void Awake(){
		//Get data from Menu
		menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
		menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
		
		
		currentText = new UnityScript.Lang.Array();
		text = "";
		
		//For Downloading
		firstDownload = true;
		successDownload = false;
		lastSuccessDownload = false;
	
		//for Uploading
		firstUpload = true;
		successUpload = false;
		lastSuccessUpload = false;
		//Checks to see if player has already set autoupload before.
		if(PlayerPrefs.HasKey("Auto Upload"))
		{
			// Any stored value other than 1 means off; with no stored key the field default of
			// true stands.
			if(PlayerPrefs.GetInt("Auto Upload") == 1)
				autoUpload = true;
			else
				autoUpload = false;
		}
	}
	
	public virtual void Restart()
	{
			
	}
	
	public virtual void SetAutoUpload(bool use)
	{
		autoUpload = use;
		if(use)
			PlayerPrefs.SetInt("Auto Upload", 1);
		else
			PlayerPrefs.SetInt("Auto Upload", 0);
	}
	
	public virtual bool GetAutoUpload()
	{
		return autoUpload;
	}

	public virtual IEnumerator SubmitHighScore(string playerName, string email, string highScore, string zipCode){
		
		if(firstUpload)
			currentText.Push("Uploading Score...");
		
		WWWForm form = new WWWForm();
		form.AddField("playerName", playerName);
		form.AddField("email", email);
		form.AddField("highScore", highScore);
		form.AddField("zipCode", zipCode);
		
		WWW download = new WWW(submitHighScoreURL, form);
		
		
		lastWWWused = download;
		yield return download;
		if (download.isDone && download.error == null) {
			successUpload = true;
			if(firstUpload)
				currentText.Push("Upload Successful!");
		} 
		else {
			successUpload = false;
			if(firstUpload)
				currentText.Push("Upload Failed!");
		}
		
		// Without braces this condition governs the whole if/else below. The first upload has
		// queued its status already; with silentAutoUpload false every later upload queues its
		// status pair.
		if(!firstUpload && (successUpload != lastSuccessUpload || !silentAutoUpload))
		if(successUpload)
		{
			currentText.Push("Uploading Score...");
			currentText.Push("Upload Successful!");
		}
		else
		{
			currentText.Push("Uploading Score...");
			currentText.Push("Upload Failed!");
		}
		// Remembering the last result lets a later silent upload announce itself only when success
		// flips.
		lastSuccessUpload = successUpload;
		firstUpload = false;
	}

	public virtual IEnumerator RetrieveHighScores(){
		// -1 for numRecords means "no limit" and, with empty filters, selects the plain GET
		// branch.
		yield return StartCoroutine(RetrieveHighScores("", "", -1));
	}
	
	public virtual IEnumerator RetrieveHighScoresZip(string zipCode){
		yield return StartCoroutine(RetrieveHighScores("", zipCode, -1));
	}
	
	public virtual IEnumerator RetrieveHighScoresTime(string withinTime){
		yield return StartCoroutine(RetrieveHighScores(withinTime, "", -1));
	}
	
	public virtual IEnumerator RetrieveHighScores(string withinTime, string zipCode, int numRecords){
		
		if(firstDownload)
			currentText.Push("Downloading High Scores...");
		
		WWW website = null;
		
		// Any filter turns the request into a POST form; with none the URL is fetched with GET,
		// since WWW posts only when given a form.
		if((withinTime != null && withinTime != "") || (zipCode != null && zipCode != "") || numRecords != -1)
		{
			WWWForm form = new WWWForm();
			if(withinTime != null && withinTime != "")
				form.AddField("withinTime", withinTime);
			if(zipCode != null && zipCode != "")
				form.AddField("zipCode", zipCode);
			// The count is sent only when it differs from the -1 sentinel, so 0 or negative counts
			// other than -1 are still posted.
			if(numRecords != -1)
				form.AddField("numRecords", numRecords);
			
			website = new WWW(highScoreURL, form);
			
			lastWWWused = website;
			yield return website;
			if (website.isDone && website.error == null) {
				successDownload = true;
				if(firstDownload)
					currentText.Push("Download Successful!");
				// highScores keeps its previous value on failure, so GetHighScores may return
				// stale text or null.
				highScores = website.text;
			} 
			else {
				successDownload = false;
				if(firstDownload)
					currentText.Push("Download Failed!");
			}
		}
		
		else
		{
			website = new WWW(highScoreURL);
			
			lastWWWused = website;
			yield return website;
			if (website.isDone && website.error == null) {
				successDownload = true;
				if(firstDownload)
					currentText.Push("Download Successful!");
				highScores = website.text;
			} 
			else {
				successDownload = false;
				if(firstDownload)
					currentText.Push("Download Failed!");
			}
		}
		Debug.Log(!firstDownload + "&&" + successDownload + "!=" + lastSuccessDownload + "   ||  " + !silentAutoDownload);
		// Same unbraced pattern as the upload path; while silentAutoDownload is false every
		// download after the first queues a status pair.
		if(!firstDownload && (successDownload != lastSuccessDownload || !silentAutoDownload))
		if(successDownload)
		{
			currentText.Push("Downloading High Scores...");
			currentText.Push("Download Successful!");
			Debug.Log("DOWNLOADING SUCCESS");
		}
		else
		{
			currentText.Push("Downloading High Scores...");
			currentText.Push("Download Failed!");
			Debug.Log("DOWNLOADING FAIL");
		}
		// The message and version requests share these download flags, so whichever request
		// finishes first clears firstDownload for the others.
		lastSuccessDownload = successDownload;
		firstDownload = false;
	}	
	
	public virtual IEnumerator RetrieveMessageFromDevelopers(){
		
		currentText.Push("Downloading Message From Developers...");
		
		WWW website = new WWW(messageFromDeveloperURL);
	
		lastWWWused = website;
		yield return website;
		if (website.isDone && website.error == null) {
			successDownload = true;
			if(firstDownload)
				currentText.Push("Download Successful!");
			devMessage = website.text;
		} 
		else {
			successDownload = false;
			if(firstDownload)
				currentText.Push("Download Failed!");
		}
		
		// For Supporting Silent Auto Upload i.e when the score is uploaded on each game over, it would be too annoying for text to appear without the player having pushed the upload button.
		//However, sometimes it is important to show the player that they uploaded their score, so there is always the manual upload button alongside the automatic upload button.
		if((!firstDownload && successDownload != lastSuccessDownload) || !silentAutoDownload)
		if(successDownload)
		{
			currentText.Push("Downloading Message From Developers...");
			currentText.Push("Download Successful!");
		}
		else
		{
			currentText.Push("Downloading Message From Developers...");
			currentText.Push("Download Failed!");
		}
		lastSuccessDownload = successDownload;
		firstDownload = false;
		
	}	
	
	public virtual IEnumerator RetrieveVersionInfo(){
		
		currentText.Push("Downloading Version Info...");
		
		// The file name is appended directly, so baseVersionURL must end with a path separator.
		WWW website = new WWW(baseVersionURL + "flashVersion.txt");
	
		
		lastWWWused = website;
		yield return website;
		if (website.isDone && website.error == null) {
			successDownload = true;
			if(firstDownload)
				currentText.Push("Download Successful!");
			currentVersion = website.text;
		} 
		else {
			successDownload = false;
			if(firstDownload)
				currentText.Push("Download Failed!");
		}
		
		// For Supporting Silent Auto Upload i.e when the score is uploaded on each game over, it would be too annoying for text to appear without the player having pushed the upload button.
		//However, sometimes it is important to show the player that they uploaded their score, so there is always the manual upload button alongside the automatic upload button.
		if((!firstDownload && successDownload != lastSuccessDownload) || !silentAutoDownload)
		if(successDownload)
		{
			currentText.Push("Downloading Version Info...");
			currentText.Push("Download Successful!");
		}
		else
		{
			currentText.Push("Downloading Version Info...");
			currentText.Push("Download Failed!");
		}
		lastSuccessDownload = successDownload;
		firstDownload = false;
		
	}	

	
	public virtual string GetVersionInfo()
	{
		return currentVersion;
	}
	
	
	public virtual string GetMessageFromDevelopers()
	{
		return devMessage;
	}
	
	public virtual string GetHighScores()
	{
		return highScores;
	}
	
	public virtual float GetProgress()
	{
		// Before any request this reports 0. Afterwards it reads the download progress of the
		// latest request.
		if(lastWWWused == null)
			return 0;
		else
			return lastWWWused.progress;
	}
	
}
