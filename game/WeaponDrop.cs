/*
 * Lets a dropped weapon under PuppetPieces be picked up by a touching Hero or Enemy. It loads the
 * matching prefab into that puppet's slot 1, equips it and destroys itself, and clearing isDropped
 * keeps it to a single pickup.
 */
using UnityEngine;

public class WeaponDrop : MonoBehaviour {

	public GameObject weaponToDrop;
	public PuppetScript puppetToGrab;
	public bool isDropped;
	public void OnTriggerEnter( Collider other ){
		
		if  ((other.transform.root.name == "Hero")||( other.transform.root.name == "Enemy")){
			if (transform.root.name == "PuppetPieces"){
				if (isDropped == true){		
						Debug.Log("weapon picked up is " + gameObject.name);
						isDropped = false;
						Camera.main.SendMessage("PickupVFX", transform.position);
						puppetToGrab = other.transform.root.GetComponent("PuppetScript") as PuppetScript;
						// The slot takes the weapon's prefab, since this instance is destroyed just below.
						puppetToGrab.allWeapons[1] = (GameObject)Resources.Load(gameObject.name.Substring(0, gameObject.name.Length - 7));
						puppetToGrab.EquipActiveWeapon(1);
						Destroy (this.gameObject);
				}
			}
		}
	}

}
