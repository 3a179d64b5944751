/*
 * Stateless static helpers for scene objects, input, audio, network error messages and debug text;
 * none keeps any state, so each can be called on its own.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Utilities
{
	
	public static float ToPercentage( int success,   int total  ){
		float part = success;
		float tot = total;
		// Both values are widened to float so the division keeps fractions; 3 of 4 gives 75, and a
		// total of 0 gives 0 instead of dividing.
		return  ( total != 0 ) ?  (part/tot)*100.0f : 0;
	}
	
	public static bool DestroyIfExists( string destroyMe ){
			GameObject obj = GameObject.Find(destroyMe);

			if( obj != null ){
				UnityEngine.Object.Destroy( obj );
				return true;
			}
			return false;
		}
	
	public static string TranslateError ( NetworkConnectionError networkError){
		string str = "";
		switch (networkError ) {
			case NetworkConnectionError.NoError: str = "Prepare to play!"; break;
			case NetworkConnectionError.InvalidPassword: str = "Password Is Invalid."; break;
			case NetworkConnectionError.ConnectionFailed: str = "Connection Failed. Try opening port 27015 on your router, or enable NAT, or disable SPI!"; break;
			case NetworkConnectionError.TooManyConnectedPlayers: str = "Server is full! Try another server!"; break;
			default: str = "Error connecting!"; break;
		}
		return str;
	}

	public static bool DidClickArea(Rect r ){
		return (Input.GetMouseButtonDown(0) && r.Contains(Input.mousePosition)) ? true : false;
		}
	
	public static bool PlaySound(AudioSource sound ){
		
		if ((sound != null)) {
			sound.Play();
		}
		// Returns false whether or not the sound was played, so the result carries no outcome.
		return false; //just so we know its done.
	}
	//string of the hashtable
	public static string HashtableToString (Hashtable ht)
	 {
		string str = "null!";
		if (ht != null) {
			str = "{";
			foreach (object key in ht.Keys)
			{
				if (ht[key] != null) {
					str += key + "=" + ht[key] + ", "; 
				} else {
					str += key + "=null" + ", "; 
				}
			}

			// An empty table leaves only "{", so nothing is cut and the result is "{}"; otherwise
			// the trailing ", " is dropped.
			if (str.Length > 1) {
				str = str.Substring (0, str.Length - 2); //remove the last space and comma
			}
			str += "}";
		} else {
			str = "null";
		}
		return str;
	}
	
	public virtual void  Main (){
	}

}
