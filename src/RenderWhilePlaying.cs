/*
 * Shows all renderers under this object only while the current game state appears in
 * statesToRender, and hides them in every other state; the previous state is not consulted.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/Culling By Game State" )]
[System.Serializable]
public class RenderWhilePlaying : MonoBehaviour, ReceiveGameStates {
    public string[] statesToRender;
    
    public virtual void  SetGameState (string currentState, string lastState){
	    bool use = false;

	    for (int i = 0, len = statesToRender.Length; i < len; ++i) {
	        if ( statesToRender[i] == currentState  ) use = true;
	    }
	    
	    Renderer[] renderers = (Renderer[]) this.GetComponentsInChildren(typeof(Renderer));
        for ( int i = 0, len = renderers.Length; i < len; i++ ) {
            renderers[i].enabled = use;
        }
	}
}
