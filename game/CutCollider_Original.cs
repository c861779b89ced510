/*
 * Turns a weapon contact from the opposing side into a hit on PuppetMaster and spawns debris. A
 * hit counts only when the other side is attacking and this side is not blocking. The attacking
 * flag is cleared at once, so one swing lands at most once.
 */
using UnityEngine;

[System.Serializable]
public class CutCollider_Original : MonoBehaviour{
	
public GameObject  debris;
public GameObject  blockDebris;
private GameObject  thisDebris;
private GameObject  puppetMasterObj;
public PuppetMaster  puppetMaster;
public bool  isHero;
public Weapon  weaponScript;
	
public virtual void  Start (){
 	puppetMasterObj = GameObject.Find("PuppetMaster");
 	
 	puppetMaster = puppetMasterObj.GetComponent("PuppetMaster") as PuppetMaster;
 	
	if(transform.root.tag == "Hero") isHero = true;
}

public virtual void  OnTriggerEnter ( Collider other   ){
	// Comparing root tags skips weapons that belong to the same puppet.
	if(other.transform.root.tag != transform.root.tag)
		if(other.collider.transform.tag == "Weapon" ){
	
			// weaponScript keeps the last weapon that touched this collider, and SendHit reads its
			// power.
			weaponScript = other.transform.GetComponent("Weapon") as Weapon;
			
			if(isHero && puppetMaster.enemyIsAttacking && !PuppetMaster.heroIsBlocking){
				puppetMaster.enemyIsAttacking = false;
				
				SendHit(other.collider.transform.tag);
			}
			
			if(!isHero && puppetMaster.heroIsAttacking && !PuppetMaster.enemyIsBlocking){
				puppetMaster.heroIsAttacking = false;

				SendHit(other.collider.transform.tag);
			}
		}
}
	
public virtual void  SendHit ( string colliderType    ){
	
	// When the weapon has no Weapon component, weaponScript is null and no damage is sent, but
	// debris still spawns.
	if(puppetMasterObj && weaponScript) puppetMaster.ReceivedHit(transform.root.tag,weaponScript.weaponPower);
	
	if(debris) thisDebris = Instantiate(debris, gameObject.transform.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
	
}
	
public virtual void  BlockedHit (){

	if(blockDebris) thisDebris = Instantiate(blockDebris, gameObject.transform.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
	
}

public virtual void  Main (){}
}
