/*
 * Timed intro: at 4.5 seconds the damsel is parented to the dragon and a scream plays; 2.5 seconds
 * later IntroFlyOver loads, which Skip does at once.
 */
using UnityEngine;
using System.Collections;

public class IntroStart : MonoBehaviour {

	public GameObject damsel;
	public GameObject dragon;
	public Transform attachpoint;
	public AudioSource scream;

	// Use this for initialization
	IEnumerator Start () {
	
		yield return new WaitForSeconds (4.5f);
		AttachDamsel ();
		scream.Play ();
		yield return new WaitForSeconds (2.5f);
		Application.LoadLevel ("IntroFlyOver");
	}

	public void AttachDamsel(){
		damsel.transform.position = attachpoint.position;
		// Parenting after the snap makes the damsel follow the dragon from the attach point.
		damsel.transform.parent = dragon.transform;
		damsel.transform.eulerAngles = new Vector3 (0,0,0);

	}

	public void Skip() {
		Application.LoadLevel ("IntroFlyOver");
	}

}
