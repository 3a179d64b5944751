using System;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class ProfileManager : MonoBehaviour
{
	/// <summary>
	/// Set once in Awake from the saved profile name; the getters without a name read from this
	/// profile.
	/// </summary>
	string nameInUse; //of the current profile being used incase the user goes and opens another profile too //so we can use the other getters and setters

	public virtual void  Awake (){
		nameInUse = GetName();
	}

	/// <summary>
	/// Makes key the active saved name, adds it to the name list, and stores the zip code and email
	/// under keys that begin with key.
	/// </summary>
	public virtual void  CreateRecord ( string key,   string zipCode,   string email ){
		SetName (key);
		EnterName (key);
		SetZipCode (key, zipCode);
		SetEmail (key, email);
		}

	public virtual void SetName(string key){
		PlayerPrefs.SetString ("Profile Name", key);}

	public virtual void  SetZipCode ( string key,  string zipCode  ){
		// A name containing " Zip Code" or " Email" can produce the same key as another profile's
		// field.
		PlayerPrefs.SetString (key + " Zip Code", zipCode);
	}

	public virtual void  SetEmail ( string key,   string email ){
		PlayerPrefs.SetString (key + " Email", email);}

	public virtual string GetName(){
		return (PlayerPrefs.HasKey ("Profile Name")) ? (PlayerPrefs.GetString ("Profile Name")) : (string.Empty);}
	
	public virtual string  GetZipCode (){
		return GetZipCode (nameInUse);
	}
	public virtual string GetZipCode( string name ){
		return (PlayerPrefs.HasKey (name + " Zip Code")) ? (PlayerPrefs.GetString (name + " Zip Code")) : (string.Empty);}

	public virtual string  GetEmail (){ 
		return GetEmail (nameInUse); //prevents having to make another function
	}

	public virtual string  GetEmail ( string name  ){
		return (PlayerPrefs.HasKey (name + " Email")) ? (PlayerPrefs.GetString (name + " Email")) : (string.Empty);}

	/// <summary>
	/// The name list is stored as one string with a comma after each name; a name that contains a
	/// comma splits into two entries.
	/// </summary>
	public virtual void EnterName(string key){
		// On first use this already holds key, and the check below then finds it, so it is not
		// added twice.
		string Names = key + ",";
		if (PlayerPrefs.HasKey ("Names")) {
			Names =  PlayerPrefs.GetString ("Names");
		}

		// The leading comma lets the first name match, and wrapping key in commas stops partial
		// matches such as "Al" inside "Alan,".
		if (("," + Names).IndexOf ("," + key + ",") < 0) {
			Names += key + ",";
		}

		PlayerPrefs.SetString ("Names", Names);
	}

	public virtual string[] GetNameList(){
		if (PlayerPrefs.HasKey ("Names")) {
			string Names = PlayerPrefs.GetString ("Names");
			string[] str = System.Text.RegularExpressions.Regex.Split (Names, ","); //you could use the char version instead...
			UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
		    // Stops one short because the trailing comma leaves an empty last element.
		    for( int len = str.Length-1, i = 0; i < len; ++i ) { arr.push(str[i]); } //done so we can sort them
			arr.Sort();
			return arr.ToBuiltin(typeof(string)) as string[]; //convert UnityScript.Lang Array to a string Array for ez use
		} else {
			// Returns null, not an empty array, when no name has been saved.
			return null;
		}
	}
	
	public virtual void  Main (){
		
	}

}
