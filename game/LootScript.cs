/*
 * A pickup that breaks on contact with the hero or enemy, after enough hits, or when its countdown
 * ends, handing rewards to the PuppetMaster. A once-per-second coroutine counts destroyTime down;
 * on expiry the loot either breaks or rises away. KillLoot routes health, power-up and projectile
 * rewards by who broke it.
 */
using UnityEngine;
using System.Collections;

public class LootScript : MonoBehaviour {
	public bool autoBreak =true;
	public bool isTimed = true;
	public bool isBreakable;
	public int destroyTime;
	public int breakPoint;
	public int healthAdd;
	public int goldAdd;
	public int flowerAdd;
	public GameObject lootFX;
	public GameObject debrisFX;
	GameObject thisReplacement;
	bool isAlive = true;
	GameObject puppetMasterObj;
	public PuppetMaster puppetMaster;

	public bool isPowerUp;
	public bool isHealth;
	public bool isSpeed;
	public bool isGold;
	public bool isProjectile;
	public int projectileAmount;
	public GameObject projectileType;
	public int projectileIndex;


	void Awake(){
		puppetMasterObj = GameObject.Find ("PuppetMaster");
	}

	void Start(){
		puppetMaster = puppetMasterObj.GetComponent ("PuppetMaster") as PuppetMaster;
		// Gold loot is always worth 10, overriding the inspector value.
		if (isGold)
			goldAdd = 10;
		StartCoroutine(UpdateRoutine());

	}

	public IEnumerator UpdateRoutine(){
		
		while (isAlive) {
			// The first tick runs at once, so destroyTime 5 reaches -1 on the sixth tick, about 5
			// seconds after Start.
			if (isTimed)
				destroyTime -= 1;
			if (destroyTime < 0)
					if (autoBreak)
							KillLoot ("");
					else {
							StartCoroutine (PullUp ());
							// Ends the loop so PullUp starts only once.
							isAlive = false;
					}

			yield return new WaitForSeconds (1);
		}


	}

	void OnTriggerEnter(Collider other){
		if (other.transform.root.name == "Hero" || other.transform.root.name == "Enemy")
			if (isBreakable && PuppetMaster.heroIsAlive) {
				if (puppetMaster.tutorialCounter == 5)
					puppetMaster.guiController.SendMessage("TutorialAttack6");
				KillLoot (other.transform.root.name); 
			}
	}

	public void HitLoot(){
		breakPoint--;
		// breakPoint 3 breaks on the third hit; 0 or less breaks on the first.
		if (breakPoint <= 0)
			KillLoot (""); }

	public void KillLoot(string who){


		// Returns before Destroy, so the loot stays in place for the enemy outside two-player
		// mode.
		if(who =="Enemy"&&!puppetMaster.is2Player)
			return;

			if (who == "Hero") {
				if (isPowerUp)
					StartCoroutine (puppetMaster.HeroPowerUp ()); 
				if (isHealth)
					puppetMaster.HeroHealthUp ();
		}
		if (who == "Enemy") {
							if (isPowerUp)
									StartCoroutine (puppetMaster.EnemyPowerUp ()); 
							if (isHealth)
									puppetMaster.EnemyHealthUp ();
					} 
		// Projectile rewards are passed even when who is empty, as after a timeout or HitLoot.
		if (isProjectile) {
			if (projectileType)
				puppetMaster.AddProjectileType (who,projectileType);
			puppetMaster.AddProjectileAmount (who, projectileAmount);
			// Skipped whenever the hero is a dragon, even for an enemy pickup.
			if(projectileIndex>0&&!puppetMaster.heroScript.isDragon)
				puppetMaster.AddProjectileIndex (who,projectileIndex);
		}
		
		
		
		
		if (lootFX)
						thisReplacement = Instantiate (lootFX, transform.position, Quaternion.identity) as GameObject;
		// With both effects set, both spawn and thisReplacement keeps only the debris.
		if (debrisFX)
							thisReplacement = Instantiate (debrisFX, transform.position, Quaternion.identity) as GameObject;
		// Gold is added whoever broke the loot, including an empty who.
		if (goldAdd > 0)
			puppetMaster.AddGold (goldAdd);


			Destroy (gameObject);

	}

	public IEnumerator PullUp(){
		// Rises one unit per frame, so the climb depends on frame rate.
		while (transform.position.y<110) {
						transform.position = new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z);
						yield return null;
				}
		Destroy (gameObject);
	}

}
