/*
 * Holds the game-wide quality level and pushes it to the quality receiver on every listed object.
 * Awake picks a default from screen size and lets a saved preference override it. Start applies
 * the level once the scene's objects exist, and later SetQualities calls save and broadcast new
 * levels.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/GameQualityManager" )]
[System.Serializable]
public class GameQualityController : MonoBehaviour {
    public GameObject[] thingsThatChangeQuality;
    private int quality;
    
	public virtual void  Awake (){
	    // Either side reaching 600 counts, so an 800x480 screen gets 3 and a 480x320 screen gets
	    // 1.
	    if ( Screen.width >= 600 || Screen.height >= 600 ) quality = 3;
	    else quality = 1;
	    
	    if ( PlayerPrefs.HasKey ( "Quality" ) ) quality = PlayerPrefs.GetInt ( "Quality" );
	}
	
    public virtual void  Start (){
        SetQualities ( quality );
    }
    
	public virtual void  SetQualities ( int level ){
	    quality = level;
	    PlayerPrefs.SetInt ( "Quality", quality );
	    
	    int i = 0;
        ReceiveQualityStates receiver;
        for( int length = thingsThatChangeQuality.Length; (i < length); i++){
            GameObject thing = thingsThatChangeQuality[i];
            
            receiver = (ReceiveQualityStates) thing.GetComponent(typeof(ReceiveQualityStates));
            receiver.SetQuality ( level );
        }		    
	}
	
    public virtual int GetQuality (){
        return quality;
    }
}
