/*
 * Holds one ball's flags, position and force, together with the values each had before its last
 * change, so IsDirty can report whether anything differs. Each setter moves the current value into
 * its last field before storing the new one. Clean copies every current value over, after which
 * IsDirty stays false until a setter stores a different value.
 */
using UnityEngine;

[System.Serializable]
public class SimpleBall {
	bool isDone;
	bool wasSwatted;
	bool didBounce;
	bool isThrown;
	
	Vector3 position;
	Vector3 forceToAdd;
	
	bool lastIsDone;
	bool lastWasSwatted;
	bool lastDidBounce;
	bool lastIsThrown;
	
	Vector3 lastPosition;
	Vector3 lastForceToAdd;
	
	
	/// <summary>
	/// Resets only the current values; on a fresh object this sets isDone true while lastIsDone is
	/// still false, so IsDirty reports true until Clean.
	/// </summary>
	public virtual void  Ball (){
		isDone = true;
		wasSwatted = false;
		didBounce = false;
		isThrown = false;
		position = Vector3.zero;
		forceToAdd = Vector3.zero;
	}
	
	public virtual void SetIsDone (bool done){
		// Only one step back is kept: setting the same value twice leaves no difference for this
		// field, even if it differed since the last Clean.
		lastIsDone = isDone;
		isDone = done;
	}
	
	public virtual void SetWasSwatted (bool swatted){
		lastWasSwatted = wasSwatted;
		wasSwatted = swatted;
	}
	
	public virtual void SetDidBounce (bool bounced){
		lastDidBounce = didBounce;
		didBounce = bounced;
	}
	
	public virtual void SetIsThrown (bool isThrown) {
		this.lastIsThrown = this.isThrown;
		this.isThrown = isThrown;
	}
	
	public virtual void SetPosition (Vector3 pos){
		lastPosition = position;
		position = pos;
	}
	
	public virtual void  SetForceToAdd ( Vector3 force){
		lastForceToAdd = forceToAdd;
		forceToAdd = force;
	}
	
	public virtual bool IsDone (){ return isDone; }
    public virtual bool WasSwatted (){ return wasSwatted; }
    public virtual bool DidBounce (){ return didBounce; }
    public virtual bool IsThrown (){ return isThrown; }
    
    public virtual Vector3 GetPosition (){ return position; }
    public virtual Vector3 GetForceToAdd (){ return forceToAdd; }
        
    public virtual bool  IsDirty (){
        return (lastIsDone != isDone || lastWasSwatted != wasSwatted || lastDidBounce != didBounce || lastIsThrown != isThrown || lastPosition != position || lastForceToAdd != forceToAdd) ? true : false;
    }
    
    public virtual void Clean ()
    {
    	lastIsDone = isDone;
        lastWasSwatted = wasSwatted;
        lastDidBounce = didBounce;
        lastIsThrown = isThrown;
        lastPosition = position;
        lastForceToAdd= forceToAdd;
    }
    
	
}
