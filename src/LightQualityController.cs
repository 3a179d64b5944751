/*
 * Switches this object's light off at quality levels up to disableAt and on above it; with
 * disableAt 1 the light is on only from level 2 upward.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/LightQualityController" )]
[System.Serializable]
public class LightQualityController : MonoBehaviour, ReceiveQualityStates {
    public int disableAt;

    public virtual void SetQuality ( int state ){
	    if ( state <= disableAt ) light.enabled = false;
	    else light.enabled = true;
	}
}
