/*
 * Finds the PuppetMaster at start, waits one second, then reports a single hit of damage tagged
 * with this object's root tag.
 */
using UnityEngine;
using System.Collections;

public class StickyDamage : MonoBehaviour {

	GameObject puppetMasterObj;
	public PuppetMaster puppetMaster;
	public float damage;
	public bool isElectric;
	public IEnumerator Start () {

		puppetMasterObj = GameObject.Find("PuppetMaster");		
		puppetMaster = puppetMasterObj.GetComponent("PuppetMaster") as PuppetMaster;
		yield return new WaitForSeconds(1);
		CauseDamage();

	}


	public void CauseDamage () {

			puppetMaster.ReceivedHit(transform.root.tag, damage);
	
		//don't destroy because we want it to last the scene
	}
}
