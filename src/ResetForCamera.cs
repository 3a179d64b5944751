/*
 * Awake captures this object's scale, local position and world rotation, plus its parent's world
 * position. Reset restores them and re-enables this object's renderer and its parent's. The
 * hasStartPose flag keeps Reset from applying a pose that was never captured.
 */
using UnityEngine;

[System.Serializable]
public class ResetForCamera : MonoBehaviour {
    
    Vector3 atStartParentPosition;
    Vector3 atStartOriginalLocalPosition;
    
    Quaternion atStartOriginalRotation;
    
    Vector3 atStartOriginalScale;

    bool hasStartPose;
    
		
	public virtual void  Awake (){
	    atStartOriginalScale = transform.localScale;
	
        if ( transform.parent != null ){
            // With no parent this stays zero, and Reset skips the parent branch anyway.
            atStartParentPosition = transform.parent.transform.position;
        }
    
        atStartOriginalLocalPosition = transform.localPosition;
        // Rotation is kept in world space, so after Reset the object faces the captured way even
        // if the parent has since turned.
        atStartOriginalRotation = transform.rotation;
        hasStartPose = true;
	}
	
    public virtual void  Reset (){
        // The editor also calls Reset when the component is added, before Awake has stored a pose.
        if ( !hasStartPose ) return;
        transform.localScale = atStartOriginalScale;
    
        if ( renderer != null ){
            renderer.enabled = true;
        }
        
        if ( transform.parent != null ){
            transform.parent.transform.position = atStartParentPosition;
            
            if ( transform.parent.renderer != null ){
                transform.parent.renderer.enabled = true;
            }
        }
        
        transform.localPosition = atStartOriginalLocalPosition;
        transform.rotation = atStartOriginalRotation;
	}
}
