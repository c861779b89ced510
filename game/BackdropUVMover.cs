/*
 * Scrolls this object's main texture sideways with SetMaster.moveSpeed, using a coroutine started
 * in Start that runs each frame while isOn holds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BackdropUVMover : MonoBehaviour{

private bool isOn;
private float offsetX;
private float offsetY;

public BackdropUVMover(){
	isOn = true;
}

public virtual void  Start (){
	StartCoroutine(MoveBackdrop());
}

public virtual IEnumerator MoveBackdrop (){
	while(isOn){
		if(SetMaster.moveSpeed != 0){
			// For example, moveSpeed 10 adds 0.03 to the offset per frame, and speed 0 leaves the
			// texture still.
			offsetX += SetMaster.moveSpeed * .003f;
			renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
		}
		yield return null;
	}
}

public virtual void  Main (){}
}
