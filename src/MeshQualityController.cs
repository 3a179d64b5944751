/*
 * Loads a per-level mesh and a per-level material, both under the same resource name, for a child
 * renderer, and hides that renderer at or below disableAt. The stored level lets culling code ask
 * whether it may turn the renderer back on.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/MeshQualityManager" )]
[System.Serializable]
public class MeshQualityController : MonoBehaviour, ReceiveQualityStates {
	public string[] meshes;
    public int disableAt;
    
    private int currentState;
    
	public virtual void SetQuality (int state){  
	    Renderer renderer = (Renderer) this.GetComponentInChildren(typeof(Renderer));
        if( state <= disableAt ) {
            if ( renderer != null ) renderer.enabled = false;
        }
        else if( renderer != null && state < meshes.Length ){
            renderer.enabled = true;
            MeshFilter filter = (MeshFilter) this.GetComponentInChildren(typeof(MeshFilter));
            filter.mesh = (UnityEngine.Mesh) Resources.Load(meshes[state], typeof(UnityEngine.Mesh));
            renderer.material = (Material) Resources.Load(meshes[state], typeof(Material));
        }
        currentState = state;
    }
    
    public virtual bool CanEnableRenderer (){
        return ( currentState > disableAt );
    }
}
