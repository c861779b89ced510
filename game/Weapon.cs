/*
 * Holds a puppet weapon's stats and effects and handles its life as a pickup. ShootProjectile
 * spawns the projectile ahead of the holder, depending on whether its root is tagged Hero or
 * Enemy. WeaponDropped marks the weapon free and records its prefab name. A later trigger contact
 * under PuppetPieces with a living, non-dragon Hero or Enemy loads that prefab into the puppet's
 * weapon slots, equips it and destroys this instance.
 */
using UnityEngine;


public class Weapon : MonoBehaviour {

	public GameObject weaponSprite;
	public string weaponName;
	public float weaponStartTime;
	public float attackDuration;
	public string weaponAnimType;
	public float weaponPower;
	public int weaponRange;
	float weaponHealth;
	public float weaponSturdiness;
	public bool SFXSword, SFXStick;
	public AudioClip SFXAttack, SFXBlock, SFXImpact;
	public int attackAudioClipIndex, blockAudioClipIndex, impactAudioClipIndex;
	public GameObject weaponParticleFX, hitParticleFX, projectile;
	public int projectileCount;
	public Quaternion rotation = Quaternion.identity;
	public GameObject thisProjectile;
	public bool isBreakable, isProjectile;
	public GameObject guiController;
	public GameObject puppetMaster;
	public GameObject weaponTrail;
	string thisPrefab;
	
	public bool isDropped;
	public PuppetScript puppetToGrab;
	
	
	public void Start(){
	
		// These overwrite whatever the inspector set for timing, health and sturdiness.
		weaponStartTime = .02f;
		attackDuration = .2f;
		weaponHealth = 1;
		weaponSturdiness = .1f;
		guiController = GameObject.Find("GUIController");
		puppetMaster = GameObject.Find("PuppetMaster");
		if (weaponTrail)
			TurnTrailOff();
	}
	
	
	public void ShootProjectile(){
		if (projectile){
		if (projectileCount > 0){
				if(transform.root.tag == "Hero"){
					rotation.eulerAngles = new Vector3(0,0,0);
					// Hero shots start 10 units right of the root, facing forward. Enemy shots
					// start 10 units left, turned 180 degrees about Y. Both are placed at depth
					// 14.
					thisProjectile = Instantiate(projectile, new Vector3(transform.root.position.x +10, transform.position.y,14), rotation)  as GameObject;
				
				}
				if(transform.root.tag == "Enemy"){
					rotation.eulerAngles = new Vector3(0,180,0);
					thisProjectile = Instantiate(projectile, new Vector3(transform.root.position.x - 10, transform.position.y,14), rotation)  as GameObject;
				}
				Debug.Log("shooting proj" + projectile.name);
		}
		}
	}
	
	public void TurnTrailOff(){
		weaponTrail.active = false;
	}
	
	public void TurnTrailOn(){
		weaponTrail.active = true;
	}
	
	public void WeaponDropped(){
		if(this){
			// Unity names instances "Name(Clone)", so dropping seven characters turns
			// "Sword(Clone)" back into "Sword", the prefab name that Resources.Load needs.
			thisPrefab = gameObject.name.Substring(0, gameObject.name.Length - 7);
			isDropped = true;
		}
		
	}
	public void OnTriggerEnter( Collider other ){
	
		if  ((other.transform.root.name == "Hero")||( other.transform.root.name == "Enemy")){
			if (transform.root.name == "PuppetPieces"){
				if (isDropped ){		
					puppetToGrab = other.transform.root.GetComponent("PuppetScript") as PuppetScript;
					if (puppetToGrab.isAlive == true && puppetToGrab.isDragon != true){
						isDropped = false;
						Camera.main.SendMessage("PickupVFX", transform.position);
						int whichIndex = puppetToGrab.currentWeaponIndex;
						// Slot 0 is never replaced: a puppet holding slot 0 gets the pickup in
						// slot 1, and any other current slot is swapped in place.
						if (whichIndex == 0)
							whichIndex = 1;
						puppetMaster.SendMessage("WeaponPickedUp");
						puppetToGrab.allWeapons[whichIndex] =(GameObject)Resources.Load(thisPrefab);
						puppetToGrab.EquipActiveWeapon(whichIndex);
						
						
						puppetToGrab.StopCoroutine("FindDroppedWeapon");
						Destroy (this.gameObject);
					}
				}
			}
		}
		// Touching the KillingFloor destroys the weapon whether or not it was picked up.
		if (other.transform.name == "KillingFloor")
			Destroy (gameObject);
	}
}
