/*
 * Each frame, swaps the basement's child mesh to match the current thrower. A thrower on the left
 * side of the table gets the right-hand mesh, one on the right gets the left-hand mesh, and no
 * thrower gets the full mesh.
 */
using UnityEngine;

[System.Serializable]
public class BasementMeshController : MonoBehaviour {
    private Player player;
    private GameRules gameRules;

	public virtual void  Awake (){
	    // Found once by object name; Update relies on this lookup having succeeded.
	    gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
	}
	
    public virtual void  Update (){
        player = gameRules.GetThrower();
        if ( player != null ) {
	        if ( player.IsOnLeftSideOfTable() ) {
	            SetMesh ( "RIGHT" );
	        }
	        else {
	            SetMesh ( "LEFT" );
	        }
	    }
	    else {
	        SetMesh ( "ALL" );
	    }
	}
	
    public virtual void SetMesh (string useMesh){
    	string meshName = null;
    	
	    // Any other input leaves meshName null, and the mesh load then has nothing to find.
	    if ( useMesh.ToLower() == "all" ) meshName = "basementALL";
	    if ( useMesh.ToLower() == "left" ) meshName = "basementLEFT";
	    if ( useMesh.ToLower() == "right" ) meshName = "basementRIGHT";
	    
	    MeshFilter filter = (MeshFilter) this.GetComponentInChildren(typeof(MeshFilter));
        filter.mesh = (UnityEngine.Mesh) Resources.Load(meshName, typeof(Mesh));
	}
}
