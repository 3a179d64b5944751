/*
 * Holds the shared GUI skin, sounds, textures and font sets; menus pick fonts from these arrays by
 * MenuController's resolution index, so an array read that way needs entries 0 to 4.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menus/SubClasses/MenuData")]
public class MenuData : MonoBehaviour {

	// Useful menu stuff
	public GUISkin guiSkin;
	public AudioSource menuClick;
	public AudioSource menuMusic;
	
	public Texture powerBarFilled;
	public Texture powerBarEmpty;
	public Texture splashScreen;
	
	// Fonts
	public Font[] labelFont;
	public Font[] smallButtonFont;
	public Font[] buttonFont;
	public Font[] titleFont;
	public Font[] textFont;
	public Font[] smallDescriptionFont;
	public Font[] gameInfoFont;
}
