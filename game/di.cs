using UnityEngine;
using System.Collections;

public class di : MonoBehaviour {
	public Transform objectToSpin;
	int newX;
	bool isOn = true;
	public bool spinX, spinZ, spinY;
	public int spinSpeed;
	
	public void Start(){

		StartCoroutine(SpinObject());
		
		
	}
	
	/// <summary>
	/// Adds spinSpeed degrees every frame. If several flags are set, spinY wins because each branch
	/// overwrites the whole rotation. The loop stops only when the coroutine is halted, for example
	/// when the object is disabled.
	/// </summary>
	public IEnumerator SpinObject (){
	
		while(isOn){
			newX += spinSpeed;
			
			if (spinX)
				objectToSpin.localEulerAngles = new Vector3(newX,90,270);
			if (spinZ)
				objectToSpin.localEulerAngles = new Vector3(0,0,newX);
			if (spinY)
				objectToSpin.localEulerAngles = new Vector3(0,newX,0);
			yield return null;
		}
	}
}
