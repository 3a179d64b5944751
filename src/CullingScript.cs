/*
 * Turns all renderers under this object on or off as a path follower passes named nodes. Reaching
 * the node named turnOffAt hides them, reaching turnOnAt shows them, and any other node leaves the
 * last setting in place.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/Culling By Nodes" )]
[System.Serializable]
public class CullingScript : MonoBehaviour {
	public string turnOnAt;
	public string turnOffAt;
	
	public PathFollower pathFollower;
    
    public virtual void  Update (){
        if ( pathFollower.GetCurrentNode() != null ){
	        if ( pathFollower.GetCurrentNode().gameObject.name == turnOffAt ){
	            SetRenderer ( false );
	        }
	        else if ( pathFollower.GetCurrentNode().gameObject.name == turnOnAt ){
	            SetRenderer ( true );
	        }
	    }
	}
	
    public virtual void SetRenderer (bool use){
	    MeshQualityController meshQuality = (MeshQualityController) this.GetComponentInChildren(typeof(MeshQualityController));
	    // A child quality controller that reports its renderer disabled blocks both showing and
	    // hiding; with no such controller, every renderer is set.
	    if ( meshQuality == null || meshQuality.CanEnableRenderer() ){
            Renderer[] renderers = (Renderer[]) this.GetComponentsInChildren(typeof(Renderer));
            for ( int i = 0, len = renderers.Length; i < len; i++ ) {
                renderers[i].enabled = use;
            }
        }
	}
    
}
