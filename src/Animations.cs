/*
 * Computes screen rectangles for slide-in motion. Each entry helper builds a start rect just off
 * one screen edge with the target's size, then passes it and the target to Move or SineMove. Move
 * interpolates only the x and y position by the time fraction and keeps the target's width and
 * height. SineMove first reshapes the fraction with a cosine ease and then calls Move. Nothing is
 * stored between calls, so the caller must advance the time value each frame; the returned rect is
 * where to draw for that moment.
 */
using UnityEngine;

[System.Serializable]
public class Animations {

	/// <summary>
	/// The start rect sits one full width left of the screen's left edge at the same y, so at time
	/// 0 it is just out of view; a 200-wide rect at x 50 starts at x -200.
	/// </summary>
	public static Rect MoveInFromLeft ( Rect moveMe, float time ) { // ---------------------------------------
        Rect from = new Rect( 0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
   	public static Rect MoveInFromRight ( Rect moveMe, float time ) { // ---------------------------------------
        // Screen.width as x puts the start rect's left edge exactly on the right screen edge, so
        // it begins fully off screen whatever its width.
        Rect from = new Rect( Screen.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
 	public static Rect MoveInFromTop ( Rect moveMe, float time ) { // ---------------------------------------
        // Starting y at minus the height puts the rect's far edge at 0, just past the top edge,
        // with x unchanged.
        Rect from = new Rect( moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
   	public static Rect MoveInFromBottom ( Rect moveMe, float time ) { // ---------------------------------------
        // Screen.height as y starts the rect with its near edge on the bottom screen edge,
        // mirroring the top entry.
        Rect from = new Rect( moveMe.x, Screen.height, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
    public static Rect MoveInFromLeft ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( 0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
   	public static Rect MoveInFromRight ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( Screen.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
 	public static Rect MoveInFromTop ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
   	public static Rect MoveInFromBottom ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, Screen.height, moveMe.width, moveMe.height );
    	
    	return Move ( from, moveMe, time );
    }
    
   	/// <summary>
   	/// Vector3.Lerp clamps time to 0..1, so values outside that range hold at the start or target;
   	/// from x -200 to x 50 at time 0.4 gives -200 + 0.4 * 250 = -100.
   	/// </summary>
   	public static Rect Move ( Rect from, Rect to, float time ) { // ---------------------------------------
		Vector3 f = new Vector3 ( from.x, from.y, 0 );
		Vector3 t = new Vector3 ( to.x, to.y, 0 );
		
		Vector3 ret = Vector3.Lerp ( f, t, time );
		// Width and height always come from the target, so the size never animates even if from
		// differs in size.
		return new Rect ( ret.x, ret.y, to.width, to.height );
    }
    
    public static Rect SineInFromLeft ( Rect moveMe, float time ) { // ---------------------------------------
        Rect from = new Rect( 0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
   	public static Rect SineInFromRight ( Rect moveMe, float time ) { // ---------------------------------------
        Rect from = new Rect( Screen.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
 	public static Rect SineInFromTop ( Rect moveMe, float time ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
   	public static Rect SineInFromBottom ( Rect moveMe, float time ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, Screen.height, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
    public static Rect SineInFromLeft ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( 0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
   	public static Rect SineInFromRight ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( Screen.width, moveMe.y, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
 	public static Rect SineInFromTop ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
   	public static Rect SineInFromBottom ( Rect moveMe, float time, float delay ) { // ---------------------------------------
        Rect from = new Rect( moveMe.x, Screen.height, moveMe.width, moveMe.height );
    	
    	return SineMove ( from, moveMe, time );
    }
    
   	public static Rect SineMove ( Rect from, Rect to, float time ) { // ---------------------------------------
		// Eases the fraction: time 0 gives 0, 0.25 gives about 0.146, 0.5 gives 0.5 and 1 gives 1,
		// so motion starts and ends slowly. Past 1 the cosine turns back (time 1.5 gives 0.5
		// again), so the rect only rests on the target while time is held at 1.
		float t = 0.5f - Mathf.Cos ( time * Mathf.PI ) / 2;
    	
    	return Move ( from, to, t );
    }
}
