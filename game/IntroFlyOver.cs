/*
 * Runs a timed intro: a scream at one second, fire breaths at two and five seconds, then
 * GameTraining loads at eight; Skip loads it at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntroFlyOver : MonoBehaviour{

public PuppetScript dragon;
public AudioSource scream;

public virtual IEnumerator Start(){
	yield return new WaitForSeconds(1);
    	
    	scream.Play();
    	
   yield return new WaitForSeconds(1);
   	BreatheFire();
   yield return new WaitForSeconds(3);
   	BreatheFire();
   yield return new WaitForSeconds(3);

   
   Application.LoadLevel("GameTraining");
}


public virtual void  BreatheFire (){
	dragon.Attack("AttackD");
}

public virtual void  Skip (){
	Application.LoadLevel("GameTraining");
}
public virtual void  Main (){}
}
