/*
 * Turns this object to face the target every frame.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {
	public GameObject target;


	void Update() {
		transform.LookAt (target.transform);
		
	}
}
