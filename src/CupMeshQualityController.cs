/*
 * Chooses a cup's mesh by quality level and by whether the cup is sunk: filled meshes while it
 * stands, empty meshes once sunk. The quality manager drives SetQuality, UpdateMesh re-applies the
 * stored level when the cup's state changes, and currentState links the two.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/Graphics/CupMeshQualityManager" )]
[System.Serializable]
public class CupMeshQualityController : MonoBehaviour, ReceiveQualityStates {
	public string[] meshesFilled;
    public string[] meshesEmpty;
    public int disableEmptyCupAt;
    public CupController cup;
    
    private int currentState;
    
    /// <summary>
    /// Reuses the last level set; currentState starts at 0, so the mesh is only right once
    /// SetQuality has run.
    /// </summary>
    public virtual void UpdateMesh ( bool isSank ){
        if ( !isSank ) SetCupQuality ( meshesFilled, currentState, false );
        else SetCupQuality ( meshesEmpty, currentState, true );
    }
    
    public virtual void SetQuality (int state){
        if ( !cup.IsSank() ){
            SetCupQuality ( meshesFilled, state, false );
        }
        else if ( cup.IsSank() ) {
            SetCupQuality ( meshesEmpty, state, true );
        }
        currentState = state;
    }
    
	public virtual void SetCupQuality ( string[] meshes, int state, bool canDisable ){
	    Renderer renderer = (Renderer) this.GetComponentInChildren(typeof(Renderer));
        // Only the empty set may hide the renderer. With disableEmptyCupAt 1, a sunk cup at level
        // 0 or 1 is hidden, while a standing cup at level 0 still loads meshesFilled[0].
        if( state <= disableEmptyCupAt && canDisable !=false ) {
            if ( renderer != null ) renderer.enabled = false;
        }
        else if( renderer != null && state < meshes.Length ){
            renderer.enabled = true;
            MeshFilter filter = (MeshFilter) this.GetComponentInChildren(typeof(MeshFilter));
            filter.mesh = (UnityEngine.Mesh) Resources.Load(meshes[state], typeof(UnityEngine.Mesh));
        }
        currentState = state;
    }
    
    public virtual bool CanEnableRenderer (){
        bool ret = cup.IsSank();
        if ( ret ) {
            // True only for a sunk cup above the disable level; a standing cup always gives false.
            ret = ( currentState > disableEmptyCupAt );
        }
        return ret;
    }
}
