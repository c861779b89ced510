/*
 * Turns a weapon striking this body part into a hit. The weapon must be a Weapon-tagged collider
 * from the other root, that side must be attacking, and this side must not be blocking. The hit
 * clears the attack flag, knocks this part back, plays impact sounds, spawns weapon, hit and
 * debris effects, records the hit point and sends damage to PuppetMaster. BlockedHit plays the
 * block sound and block debris using weaponScript, which an earlier collision has set.
 */
using UnityEngine;

[System.Serializable]
public class HitCollider : MonoBehaviour{
	
public GameObject debris;
public GameObject blockDebris;
private GameObject thisDebris;
private GameObject thisWeaponFX;
private GameObject thisHitFX;
private GameObject puppetMasterObj;
public PuppetMaster puppetMaster;
public bool isHero;
public Weapon weaponScript;
	
public virtual void  Start (){
 	puppetMasterObj = GameObject.Find("PuppetMaster");
	
 // If the scene has no PuppetMaster object, puppetMaster stays null.
 if(puppetMasterObj) 	puppetMaster = puppetMasterObj.GetComponent("PuppetMaster") as PuppetMaster;
 	
	if(transform.root.tag == "Hero") isHero = true;
}
	
public virtual void  OnCollisionEnter ( Collision other   ){
	if(other.transform.root.tag != transform.root.tag && other.collider.transform.tag == "Weapon"){
		weaponScript = other.transform.GetComponent("Weapon") as Weapon;
		// The attacking flag is cleared first, so only the first limb a swing touches takes the
		// hit.
		if(isHero && puppetMaster.enemyIsAttacking && !PuppetMaster.heroIsBlocking){
			puppetMaster.enemyIsAttacking = false;
			SendHit(other, transform);
		}
		if(!isHero && puppetMaster.heroIsAttacking && !PuppetMaster.enemyIsBlocking){
			puppetMaster.heroIsAttacking = false;
			SendHit(other, transform);
		}
	}
}
	
public virtual void  SendHit ( Collision other  , Transform colliderPos){
	
// VelocityChange adds 700 units/s backward along this part's forward axis, whatever its mass.
gameObject.rigidbody.AddForce(transform.forward * -700, ForceMode.VelocityChange);
	
			// The library clip plays only when the impact index is exactly 9; other sounds come
			// from the sword and stick flags.
			if(weaponScript.impactAudioClipIndex == 9)Camera.main.SendMessage("PlayAudioFromLibrary", weaponScript.impactAudioClipIndex );
			
			if(weaponScript.SFXSword) Camera.main.SendMessage("PlaySwordHits");
			
			if(weaponScript.SFXStick) Camera.main.SendMessage("PlayStickHits");
			
			
			
			
			if(weaponScript.weaponParticleFX){
				thisWeaponFX = Instantiate(weaponScript.weaponParticleFX, colliderPos.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
				// Parenting the effects to this collider's parent makes them move with the puppet.
				thisWeaponFX.transform.parent = collider.transform.parent;
			}
			
			if(weaponScript.hitParticleFX){
				thisHitFX = Instantiate(weaponScript.hitParticleFX, colliderPos.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
				thisHitFX.transform.parent = collider.transform.parent;
			}
			
			
			if(isHero) puppetMaster.lastHeroDamagePoint = colliderPos.position; else puppetMaster.lastEnemyDamagePoint = colliderPos.position;

			if(puppetMasterObj && weaponScript) puppetMaster.ReceivedHit(transform.root.tag,weaponScript.weaponPower);
			
			if(debris) thisDebris = Instantiate(debris, gameObject.transform.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
			
			
			// A breakable weapon is removed on the first hit it delivers.
			if(weaponScript.isBreakable)Destroy(other.gameObject);
}
	
public virtual void  BlockedHit (){

	Camera.main.SendMessage("PlayAudioFromLibrary", weaponScript.blockAudioClipIndex  );

	if(blockDebris) thisDebris = Instantiate(blockDebris, gameObject.transform.position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
	
}

public virtual void  Main (){}
}
