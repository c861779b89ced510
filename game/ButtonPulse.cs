/*
 * Pulses this object's scale from its starting size up to 30% larger and back, in an endless
 * coroutine started by name so that StopPulse can stop it by name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ButtonPulse : MonoBehaviour{
	public Vector2 startScale;
	
public virtual void  Start (){
	
	startScale.x = gameObject.transform.localScale.x;
	startScale.y = gameObject.transform.localScale.y;
	
	StartPulse();
}


public virtual IEnumerator PulseButton (){
    while (true) {
		
    	// PingPong swings between 0 and 0.3 × start x at a rate set by start x; with a start scale
    	// of 2, scaler runs 0 to 0.6 and back.
    	var scaler = Mathf.PingPong(Time.time * startScale.x, startScale.x * .3f);
		
		gameObject.transform.localScale = new Vector3(scaler + startScale.x,scaler+ startScale.y,1);
		
        yield return null;
    }
    
}

public virtual void  StopPulse (){
	// Resets to unit scale, not to the recorded startScale.
	gameObject.transform.localScale = new Vector3(1,1,1);
	StopCoroutine("PulseButton");
} 

public virtual void  StartPulse (){
	StartCoroutine("PulseButton");
}

public virtual void  Main (){}
}
