/*
 * Shows a series of splash textures, each for timeToWait seconds, then switches menus. Start runs
 * NextImage, which loads one texture, advances currentImage and starts itself again; OnGUI draws
 * the last loaded texture while draw is true.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[AddComponentMenu ("Scripts/Menus/SubClasses/Splash")]
public class MenuStartup : Menu
{
		
	private bool draw = true;
	private float timeToWait = 5.0f;	
	private string [] images = new String[0];
	private int currentImage = 0;
	private Texture currentImageTexture;

	public override void Awake ()
	{
		base.Awake ();
	}

	public override void Start ()
	{
		StartCoroutine (NextImage (0));
	}

	public virtual IEnumerator NextImage (float time)
	{
		yield return new WaitForSeconds (time);
		//Load next image if it exists
		if (currentImage < images.Length) {
			// Appending the resolution index picks a size variant: an entry "Logo" at index 2
			// loads the resource "Logo2".
			string filePath = images [currentImage] + menuController.GetResolutionIndex ().ToString ();
			Debug.Log ("LOADED:" + filePath);
			currentImageTexture = Resources.Load (filePath, typeof(Texture)) as Texture;
			currentImage++;
			StartCoroutine (NextImage (timeToWait));
		} else {
			draw = false;
			// With no saved count the upload query is shown; with a count below 2 it is shown
			// after Splash, and from 2 on only Splash is set.
			if(PlayerPrefs.HasKey("Auto Upload Query Count") ){
				if(PlayerPrefs.GetInt("Auto Upload Query Count") < 2){
					//Cache back and forth to make sure the query will display next
					menuController.SetMenu("Splash");
					menuController.SetMenu("QueryUpload");
				}else{
					menuController.SetMenu("Splash");	
				}
			}else{
				menuController.SetMenu("QueryUpload");
			}
		}   
	}

	public override void OnGUI ()
	{
		if (draw) {
			base.OnGUI ();
			if(currentImageTexture != null){
			GUI.DrawTexture (new Rect (Screen.width / 2f - currentImageTexture.width / 2f, Screen.height / 2f - currentImageTexture.height / 2f, currentImageTexture.width, currentImageTexture.height), currentImageTexture, ScaleMode.StretchToFill, true, 0);	
			}
		}
		
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
		draw = true;
	}

	public override void Main ()
	{
	}

}
