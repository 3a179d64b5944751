/*
 * Gives a cup an owner from the sign of its z position and records its starting transform. When
 * sunk, it moves its parent either onto the owner's stack or to a tossed spot, picked by the
 * owner's blood alcohol content and a random roll. It then switches the mesh through
 * CupMeshQualityController and disables itself. Reset restores the recorded values and re-enables
 * the cup.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CupController : MonoBehaviour
{
	private GameObject ownerObj;
	private Vector3 originalLocalPosition;
	private Quaternion originalRotation;
	private Vector3 originalScale;
	private Vector3 speed;
	private bool isSank;
	private bool doneSinking;

	public virtual void  Awake()
	{
		// Positive z gives the left player and negative z the right; a cup at exactly z == 0 keeps
		// a null owner.
		if (this.transform.position.z > 0)
		{
			ownerObj = GameObject.Find("LeftPlayer1");
		}
		else if (this.transform.position.z < 0)
		{
			ownerObj = GameObject.Find("RightPlayer1");
		}
		
		originalScale = this.transform.localScale;
		originalLocalPosition = this.transform.localPosition;
		originalRotation = this.transform.rotation;
	}
	
	public virtual void  Reset()
	{
		this.enabled = true;
		
		this.transform.localScale = originalScale;
		this.transform.localPosition = originalLocalPosition;
		
		if (this.transform.parent != null)
		{
			this.transform.parent.rotation = originalRotation;
		}
		
		var meshQualityController = (CupMeshQualityController)this.transform.parent.GetComponent(typeof(CupMeshQualityController));
		meshQualityController.UpdateMesh(false);
		
		isSank = false;
		doneSinking = false;
	}
	
	public virtual GameObject GetOwnerObj()
	{
		return ownerObj;
	}
	
	public virtual bool IsSank()
	{
		return isSank;
	}
	
	public virtual void  Sink()
	{
		isSank = true;
		// Re-recorded here, so a later Reset returns to the local position held when the cup sank.
		originalLocalPosition = this.transform.localPosition;
		
		var owner = (Player)ownerObj.GetComponent(typeof(Player));
		
		if (owner.GetBloodAlcoholContent() >= 0.08f)
		{
			// At 0.08 or above the cup is always stacked; the integer Random.Range excludes 5, so
			// the row is 0 to 4.
			Stack(UnityEngine.Random.Range(0, 5));
		}
		
		var r = 0;
		if (owner.GetBloodAlcoholContent() < 0.08f)
		{
			// Below 0.08 the roll is 0 or 1, so stacking and tossing are equally likely.
			r = UnityEngine.Random.Range(0, 2);
			
			if (r == 0)
			{
				Stack(UnityEngine.Random.Range(0, 5));
			} 
			else 
			{
				Toss(owner.GetCupsLeft());
			}
		}
        
		var meshQualityController = (CupMeshQualityController)this.transform.parent.GetComponent(typeof(CupMeshQualityController));
		meshQualityController.UpdateMesh(true);
				
		doneSinking = true;
		this.enabled= false;
	}
	
	public virtual void  Toss(int cupRow)
	{
		this.transform.parent.Rotate(85, UnityEngine.Random.Range(0, 360), 0);
		// For row 2, z = 17 - 3 = 14.
		this.transform.parent.position = new Vector3(UnityEngine.Random.Range(4.5F, 9f), -8.3F, 17 - 1.5F * cupRow);
		
		if (ownerObj.name == "RightPlayer1")
		{
			var tossPos = this.transform.parent.position;
			// Negating z and x mirrors the spot onto the right player's side.
			tossPos.z *= -1;
			tossPos.x *= -1;
			this.transform.parent.position = tossPos;
		}
	}
	
	public virtual void  Stack(int cupRow)
	{
		var owner = (Player)ownerObj.GetComponent(typeof(Player));
		var cupsStackedInRow = owner.GetNumOfCupsStackedAt(cupRow);
		
		var cupPosition = new Vector3();
		
		var leftSideX = 4.25F;
		var leftSideY = 1.6F;
		var leftSideZ = 14.4F;
		
		// For example, a cup in row 1 with two cups already there gets y = 1.6 + 0.5 = 2.1 and
		// depth offset 2, so z = 12.4 on the left and -12.4 on the right.
		var cupStackHeightOffset = 0.25F * cupsStackedInRow;
		var cupDepthOffset = 2 * System.Single.Parse(cupRow.ToString());
		
		this.transform.parent.rotation = originalRotation;
		
		if (ownerObj.name == "RightPlayer1")
		{
			leftSideX *= -1;
			leftSideZ *= -1;
			leftSideY += cupStackHeightOffset;
			leftSideZ += cupDepthOffset;
		}
		else
		{
			leftSideY += cupStackHeightOffset;
			leftSideZ -= cupDepthOffset;
		}
		
		cupPosition = new Vector3(leftSideX, leftSideY, leftSideZ);
		
		this.transform.parent.position = cupPosition;
		// Records the cup so the next cup in this row sits 0.25 higher.
		owner.StackCupAt(cupRow);
	}
	
	public virtual void  SetOwner(GameObject owner)
	{
		ownerObj = owner;
	}

	public virtual void  Main(){}
}
