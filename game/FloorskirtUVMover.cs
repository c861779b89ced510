/*
 * Scrolls this object's main texture sideways with SetMaster.moveSpeed each frame while isOn
 * holds, using a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FloorskirtUVMover : MonoBehaviour{

private bool isOn;
private float offsetX;
private float offsetY;

public FloorskirtUVMover(){
	isOn = true;
}

public virtual void  Start (){

	StartCoroutine(MoveBackdrop());

}

public virtual IEnumerator MoveBackdrop (){

	while(isOn){
		
		 if(SetMaster.moveSpeed != 0){
			// A factor of 0.005 is larger than the backdrop's 0.003, so the floor scrolls faster
			// at the same speed.
			offsetX += SetMaster.moveSpeed * .005f;
	
	 	 	renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
		}
		yield return null;

	}
}

public virtual void  Main (){}
}
