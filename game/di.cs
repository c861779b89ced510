/*
 * Spins objectToSpin by spinSpeed degrees each frame through a coroutine. When several axis flags
 * are set, the last assignment wins: Y over Z over X.
 */
using UnityEngine;
using System.Collections;

public class di : MonoBehaviour {
	public Transform objectToSpin;
	int spinAngle;
	bool isOn = true;
	public bool spinX, spinZ, spinY;
	public int spinSpeed;
	
	public void Start(){

		StartCoroutine(SpinObject());
		
		
	}
	
	public IEnumerator SpinObject (){
	
		while(isOn){
			spinAngle += spinSpeed;
			
			if (spinX)
				objectToSpin.localEulerAngles = new Vector3(spinAngle,90,270);
			if (spinZ)
				objectToSpin.localEulerAngles = new Vector3(0,0,spinAngle);
			if (spinY)
				objectToSpin.localEulerAngles = new Vector3(0,spinAngle,0);
			yield return null;
		}
	}
}
