/*
 * Runs one fighting puppet as a MonoBehaviour. Awake finds the PuppetPieces and PuppetMaster scene
 * objects, and Start reads saved settings from PlayerPrefs, registers clips on the skeleton's
 * legacy Animation and equips a weapon, the bare body or the dragon's projectile. The equip
 * methods set whichWeapon to "body" or "weapon", and Attack, Punch, Kick and the trail methods
 * branch on that string, along with projectileIndex and projectileCount. Sounds and tutorial steps
 * are sent by SendMessage to the main camera, the GUI controller and the master. DropWeapon,
 * FindDroppedWeapon and DoBreakApart run as coroutines over several frames.
 */
using System.Collections;
using UnityEngine;

public class PuppetScript : MonoBehaviour {
	/// <summary>
	/// Sent as the argument of the PlayVoiceOver message in VoiceOverSFX.
	/// </summary>
	public int puppetNumber;
	public string puppetName;
	public GameObject puppetSprite;
	public string puppetInfo;
	public int unlockedWeaponAmount;
	public int unlockedProjectileAmount;
	public PuppetMaster puppetMaster;
	/// <summary>
	/// Filled by LoadEnemyLevels with puppet names as keys and integer levels as values.
	/// </summary>
	public Hashtable enemyLevel;

	public Transform skeleton;
	public GameObject bladeFX;

	/// <summary>
	/// Death sets this joint's connectedBody to null.
	/// </summary>
	public HingeJoint mainString;
	/// <summary>
	/// weaponHand, which is 0 or 1, indexes this array, so a right-handed puppet needs at least two
	/// entries. Element 0 is also the spawn point in UseProjectile.
	/// </summary>
	public Transform[] weaponBones;
	/// <summary>
	/// MakeCuttable skips null entries.
	/// </summary>
	public Transform[] cuttableBones;

	public float maxHitpoints = 0;
	public int attackpoints;
	public int fistAttackpoints;
	public int fistLength;

	public Rigidbody headBone;
	public Rigidbody rootBone;

	public Rigidbody leftArmBone;
	public Rigidbody rightArmBone;

//Currently Active
	public Weapon activeWeaponScript;

	public GameObject[] allWeapons;
	public GameObject[] availableWeapons;
	public int pushAmount;

	/// <summary>
	/// Index into allWeapons, where 0 means fighting with the bare body.
	/// </summary>
	public int currentWeaponIndex = 0;
	public GameObject activeWeapon;

//Projectiles
	public int projectileDropBias;
	public GameObject[] projectiles;
	public Weapon activeProjectileScript;

	/// <summary>
	/// Index into projectiles. In the weapon branch of AttackD, 0 is treated as having no
	/// projectile.
	/// </summary>
	public int projectileIndex = 0;
	/// <summary>
	/// Set per difficulty for enemies in EquipActiveWeapon, and checked in AttackD to choose
	/// between melee and projectile attacks.
	/// </summary>
	public int projectileCount = 0;
	public int projectileMax = 0;

//Moves
	public AnimationClip projectileAnim;
	public AnimationClip idleAnim;
	public AnimationClip punchLeftAnim;
	public AnimationClip punchRightAnim;

	public AnimationClip kickLeftAnim;
	public AnimationClip kickRightAnim;

	public AnimationClip activeWeaponAnim;
	public AnimationClip downSwipeAnim;
	public AnimationClip forwardSwipeAnim;
	public AnimationClip[] forwardSwipeAnims;
	public AnimationClip upSwipeAnim;
	public AnimationClip backSwipeAnim;
	public AnimationClip spinAttackAnim;
	public AnimationClip specialAttackAnim;
	public AnimationClip combo1Anim;
	public AnimationClip combo2Anim;
	public AnimationClip combo3Anim;

	public AnimationClip block;
	public AudioClip[] voiceOverSFX;
	private AudioClip weaponSFXAttack;
	public bool isLeftHanded;

	public Animation dragonBreathAnim;
	public Transform dragonJaw;

	public float animSpeed = 0.2f;
	/// <summary>
	/// Held as a float but cast to int to index weaponBones: 0 is the left hand, 1 the right.
	/// </summary>
	private float weaponHand;
	private float newWeaponX;
	private float newWeaponY;

	public Rigidbody weaponRigid;

	public Transform damageTransform;

	public float enemyExtraDamage;

	public int projectileBias;

	public float aggressionBias;
	public float defenseBias;
	public float moveSpeed;

	public float blockInterval;
	public float weaponStartTime;
	public float blockDuration;
	public float attackDuration;
	public int attackRange;
	public string whichWeapon;
	public float moveDelay;

		private object emptyMesh;
		private object emptyMaterial;
		/// <summary>
		/// Cycles 1, 2, 1, 2 in Punch to alternate right and left punches.
		/// </summary>
		private int punchCounter = 0;
		private int kickCounter = 0;
		/// <summary>
		/// Index of the next clip in forwardSwipeAnims. It wraps back to 0 after the last entry.
		/// </summary>
		public int forwardCounter;
		/// <summary>
		/// The dragon branch of AttackD reuses this instance if it still exists, and UseProjectile
		/// overwrites it with each new spawn.
		/// </summary>
		private GameObject thisProjectile;


	public string[] combo1;
	public string[] combo2;
	public string[] combo3;

	public GameObject combo1_FX;
	public GameObject combo2_FX;
	public GameObject combo3_FX;


	public bool useTrailBody;
	public bool useTrailWeapon;
	public GameObject[] bodyTrails;

	private AnimationClip lastPunchAnim;
	private AnimationClip lastKickAnim;
	/// <summary>
	/// Library index copied from the weapon and sent with the PlayAudioFromLibrary message.
	/// </summary>
	private int weaponAttackClip;

 	public bool isHero;
	public bool isDragon;
	public bool isWizard;
	public GameObject puppetPieces;

	public bool isWinner;

	public bool isAlive = true;
	public bool isSpinning;

	public AudioClip[] musicLibrary_1_intro;
	public AudioClip[] musicLibrary_1_low;
	public AudioClip[] musicLibrary_1_mid;
	public AudioClip[] musicLibrary_1_hi;
	
	/// <summary>
	/// puppetMaster stays null when no object named PuppetMaster exists. Start (for heroes),
	/// BlockOn and DoBreakApart dereference it without a check.
	/// </summary>
	public virtual void Awake()
	{
		puppetPieces = GameObject.Find("PuppetPieces");
		GameObject pm = GameObject.Find("PuppetMaster");
		if(pm) puppetMaster = pm.GetComponent("PuppetMaster") as PuppetMaster;
		LoadEnemyLevels();
	}
	
	public virtual void LoadEnemyLevels()
	{
		enemyLevel = new Hashtable();
		enemyLevel.Add("Leo",0);
		enemyLevel.Add("Bandit",1);
	}

	/// <summary>
	/// The order matters: flags and saved indices are read before AddAnimations and before
	/// equipping, and the trails are turned off last.
	/// </summary>
	public virtual void Start () {
	punchCounter = 0;
		// A puppet is the hero when its root object carries the "Hero" tag.
		if(transform.root.tag == "Hero") isHero = true;
		
		if(isHero)
		{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a hero with no saved choice starts
		// with the bare body.
		currentWeaponIndex = PlayerPrefs.GetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex);
		projectileIndex = PlayerPrefs.GetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex);
		}
		
		// These three values are shared by every puppet. AdjustForMasterLevel clamps them and
		// writes them back under the same keys.
		aggressionBias = PlayerPrefs.GetFloat("AgressionBias");
		defenseBias = PlayerPrefs.GetFloat("DefenseBias");
		moveSpeed = PlayerPrefs.GetFloat("MoveSpeed");
		
		AddAnimations();
		
		lastPunchAnim = punchLeftAnim;
		lastKickAnim = kickLeftAnim;

		// Taken before the equip calls below, so an enemy keeps the count it had before the
		// difficulty-based count is assigned.
		projectileMax = projectileCount;
		
		if (isLeftHanded) weaponHand = 0; else weaponHand = 1; 

		if(isHero && !isDragon) EquipActiveWeapon(currentWeaponIndex);
		if(isHero && isDragon) EquipDragon();
		// Random.Range with int bounds excludes the upper bound, so five weapons give an index
		// from 1 to 4 and the enemy never gets index 0, the bare body.
		if(!isHero) EquipActiveWeapon(Mathf.Abs(Random.Range(1,allWeapons.Length)));
		
		TurnOffBodyTrails();
		
		
	}
	


/// <summary>
/// Caps only the upper ends (aggression and defense at 10, speed at 8) and saves them, so a later
/// Start reads the capped values. Values below the caps are left untouched.
/// </summary>
public virtual void AdjustForMasterLevel()
{
	if(aggressionBias > 10) aggressionBias = 10;
	if(defenseBias > 10) defenseBias = 10;
	if(moveSpeed > 8) moveSpeed = 8;
	
	PlayerPrefs.SetFloat("AgressionBias",aggressionBias);
	PlayerPrefs.SetFloat("DefenseBias",defenseBias);
	PlayerPrefs.SetFloat("MoveSpeed",moveSpeed);
}

public virtual void DestroyCurrentWeapon()
{
Destroy(activeWeapon);
}

/// <summary>
/// Registering each clip under its own name lets Punch and Kick call Play by that name.
/// </summary>
public virtual void AddAnimations()
{
//add animclips to legacy animation
	skeleton.animation.AddClip(punchRightAnim, punchRightAnim.name);
	skeleton.animation.AddClip(punchLeftAnim, punchLeftAnim.name);
	skeleton.animation.AddClip(kickRightAnim, kickRightAnim.name);
	skeleton.animation.AddClip(kickLeftAnim, kickLeftAnim.name); 

}
		
////////////////////----------AVAILABLE EQUIPMENT---------////////////////
		
public virtual void EquipBody(){
if(isHero) currentWeaponIndex = 0; //has to be non dragon
weaponStartTime = 0;
	attackDuration = 0.2f;
	attackRange = 25;
	whichWeapon = "body";

for (int i=0; i<weaponBones.Length; i++) weaponBones[i].tag = "Weapon"; // set all weapon bones to weapon tag so it registers hits.
}

/// <summary>
/// An enemy that has a master always breathes projectile 2, while a dragon hero uses its saved
/// choice.
/// </summary>
public virtual void EquipDragon(){

string diff = PlayerPrefs.GetString("DIFFICULTY");

if(puppetMaster && !isHero) projectileIndex = 2;
if(isHero && isDragon) projectileIndex = PlayerPrefs.GetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex);

weaponStartTime = 0;
	attackDuration = 0.3f;
	attackRange = 40;
	whichWeapon = "body";
	EquipActiveProjectile(projectileIndex);

}

/// <summary>
/// A dragon ignores the index, and index 0 selects the body. Any other index spawns
/// allWeapons[index] in the weapon hand.
/// </summary>
public virtual void EquipActiveWeapon(int whichWeaponIndex){
	
	string diff = PlayerPrefs.GetString("DIFFICULTY");
	
	if(isDragon) 
	{
		EquipDragon();
	}
	else if(whichWeaponIndex==0) 
	{
		EquipBody();
	}
	else
	{
	
	availableWeapons = allWeapons;
	currentWeaponIndex = whichWeaponIndex;
	// The previous weapon instance is removed before the new one takes its place.
	Destroy(activeWeapon);
    whichWeapon = "weapon";
    // The weapon is parented to the hand bone and made kinematic without gravity, so it follows
    // the animated bone rather than physics.
    activeWeapon = Instantiate(availableWeapons[currentWeaponIndex],weaponBones[(int)weaponHand].transform.position , weaponBones[(int)weaponHand].transform.rotation) as GameObject;
    activeWeapon.transform.parent = weaponBones[(int)weaponHand].transform;    
    activeWeapon.rigidbody.useGravity = false;
	activeWeapon.rigidbody.isKinematic = true;
	activeWeaponScript = activeWeapon.GetComponent("Weapon") as Weapon;
	
	// Range, start time, attack duration, sound and clip index are all copied from the spawned
	// weapon's Weapon component.
	attackRange = 
	activeWeaponScript.weaponRange;
	
	weaponStartTime = activeWeaponScript.weaponStartTime;
	attackDuration = activeWeaponScript.attackDuration;
	weaponSFXAttack = activeWeaponScript.SFXAttack;
	weaponAttackClip = activeWeaponScript.attackAudioClipIndex;
	
	//equip tags: turn weapon bone off and on for chopping
	for (int i=0; i<weaponBones.Length; i++) weaponBones[i].tag = "Untagged"; // set all weapon bones to untagged so it cannot hit.

	

	//equip projectiles so enemies can drop them
	if (!isHero)
	{
	// Any other DIFFICULTY string leaves projectileCount unchanged. Enemies then always load
	// projectile 1.
	if(diff == "easy") projectileCount = 4;
	if(diff == "medium") projectileCount = 6;
	if(diff == "hard") projectileCount = 8;
		EquipActiveProjectile(1);
	}
	
	}
	
	
}

/// <summary>
/// For heroes, the choice is saved under the per-hero key that Start and EquipDragon read back.
/// activeProjectileScript changes only when the slot holds a prefab.
/// </summary>
public virtual void EquipActiveProjectile(int whichProjectileIndex)
{

Debug.Log("adding projectiles to enemy " +  whichProjectileIndex + "how many " + projectileCount);

projectileIndex = whichProjectileIndex;
if(isHero)PlayerPrefs.SetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex,projectileIndex);
if(projectiles[projectileIndex]) activeProjectileScript = projectiles[projectileIndex].GetComponent("Weapon") as Weapon;

}

////////////////////----------ATTAKS/DEFENSE---------////////////////
public virtual void BlockOn()
{

// When the tutorial is at step 4 and the last attack was a block, this advances the tutorial and
// asks the master to drop a projectile.
PlayAnimation(block);

if(puppetMaster.tutorialCounter == 4 && puppetMaster.lastAttackString == "Block" && isHero){
Debug.Log("dropping projectile tutorial atttack5");
		puppetMaster.guiController.SendMessage("TutorialAttack5");

///TUT of projectile when blocking
puppetMaster.setMaster.SendMessage("ProjectileDrop", 1);
}
}


public virtual void BlockOff()
{
}


public virtual void BlockBreakApart()
{
// Stopping first makes a repeated call restart the push instead of running two pushes at once.
StopCoroutine("DoBreakApart");
StartCoroutine("DoBreakApart");
}

/// <summary>
/// Over three frames the enemy moves right by 1, 2 and 3 units and the hero left by the same
/// amounts, so each ends 6 units from where it started.
/// </summary>
public virtual IEnumerator DoBreakApart()
{
int breakCount = 0;
	while(breakCount < 3) 
	{
	breakCount++;
	puppetMaster.enemyScript.transform.position= new Vector3(puppetMaster.enemyScript.transform.position.x + breakCount,puppetMaster.enemyScript.transform.position.y,puppetMaster.enemyScript.transform.position.z);
	puppetMaster.heroScript.transform.position= new Vector3(puppetMaster.heroScript.transform.position.x - breakCount,puppetMaster.heroScript.transform.position.y,puppetMaster.heroScript.transform.position.z);
	yield return null;
	}
	breakCount = 0;
}



public virtual void Punch()
{
Camera.main.SendMessage("PlayAudioFromLibrary", 0);		

// The counter goes 1 (right punch), 2 (left punch), then 3, which wraps to 1.
punchCounter++;

if(punchCounter >2) punchCounter = 1;
if(punchCounter == 1) skeleton.animation.Play(punchRightAnim.name);
if(punchCounter == 2) skeleton.animation.Play(punchLeftAnim.name);


}

public virtual void Kick()
{
Camera.main.SendMessage("PlayAudioFromLibrary",0);
kickCounter++;

if(kickCounter >2) kickCounter = 1;
// Kicks play only when no clip is running, but kickCounter advances even when the kick is skipped.
if(kickCounter == 1 && !skeleton.animation.isPlaying) skeleton.animation.Play(kickRightAnim.name);
if(kickCounter == 2 && !skeleton.animation.isPlaying) skeleton.animation.Play(kickLeftAnim.name);	
}

/// <summary>
/// Each attack string is checked by its own if. Only the three combo strings form an else-if chain.
/// </summary>
public virtual void Attack(string attackType)
{




	if(attackType == "AttackA")
	{
	
		if(whichWeapon == "body") Punch();
		if(whichWeapon == "weapon")
		{		
		PlayAnimation(downSwipeAnim);
		Camera.main.SendMessage("PlaySwordMisses");

		}
	}
	
		if(attackType == "AttackB")
	{
		if(whichWeapon == "body") Punch();
		if(whichWeapon == "weapon")
		{	
		
		
		// With three clips the sequence is 0, 1, 2, 0.
		PlayAnimation(forwardSwipeAnims[forwardCounter]);
		
		forwardCounter ++;
		
		if(forwardCounter > forwardSwipeAnims.Length - 1) forwardCounter = 0;
		
		Camera.main.SendMessage("PlaySwordMisses");
		if(activeWeaponScript.projectile) activeWeaponScript.ShootProjectile();
		
		}
	}
	
		if(attackType == "AttackC")
	{
		
		if(whichWeapon == "body") Kick();
		if(whichWeapon == "weapon")
		{		
		PlayAnimation(upSwipeAnim);
		Camera.main.SendMessage("PlaySwordMisses");
		}
	}
	
	
	if(attackType == "AttackD")
	{
		if(isDragon) 
		{
			// A dragon hero with no projectiles left does nothing.
			if(projectileCount == 0 && isHero) return;
			if(projectileAnim) PlayAnimation(projectileAnim);
			

			dragonBreathAnim.Play();
			Debug.Log("projectile index=" + projectileIndex);
			
			
			// A breath projectile that still exists is reused rather than spawned again. It is
			// then parented to the puppet and placed at local (0,11,0).
			if(!thisProjectile) thisProjectile = Instantiate(projectiles[projectileIndex],new Vector3(dragonJaw.transform.position.x,dragonJaw.transform.position.y,transform.position.z),Quaternion.identity) as GameObject;
			
			thisProjectile.transform.parent = transform;
			thisProjectile.transform.localPosition = new Vector3(0,11,0);
			
			Collider col = thisProjectile.GetComponentInChildren<Collider>();
			ParticleSystem ps = thisProjectile.GetComponentInChildren<ParticleSystem>();
			
			// When the breath has a collider, the hero's breath faces forward at (10,-13,0). The
			// enemy's breath is turned 180 degrees at (4,-13,0) and gets a particle start
			// rotation.
			if(gameObject.tag == "Hero")
			{
			if(col)thisProjectile.transform.eulerAngles = new Vector3(0,0,0);
			if(col)thisProjectile.transform.localPosition = new Vector3(10,-13,0);
			}
			else
			{
			if(col)thisProjectile.transform.eulerAngles = new Vector3(0,180,0);
			if(col)thisProjectile.transform.localPosition = new Vector3(4,-13,0);
				if(col) ps.startRotation = 4.2f;
			}
		}
		else
		{
		// Without a weapon, the puppet punches when it has no projectiles and fires one otherwise.
		if(whichWeapon == "body" && projectileCount == 0) Punch();
		if(whichWeapon == "body" && projectileCount > 0) StartCoroutine(UseProjectile());
		if(whichWeapon == "weapon")
		{
			// With a weapon, a count or index of 0 gives a melee swipe. It uses the back swipe
			// when that clip is set and the forward swipe otherwise.
			if(projectileCount == 0 || projectileIndex == 0)
			{		
			 if(backSwipeAnim) PlayAnimation(backSwipeAnim); else PlayAnimation(forwardSwipeAnim);
			Camera.main.SendMessage("PlayAudioFromLibrary", weaponAttackClip);
			if(activeWeaponScript.projectile) activeWeaponScript.ShootProjectile();
			}
			else
			{
			StartCoroutine(UseProjectile());
			}
		}
		} 
	}
	
	
		if(attackType == "SpinAttackA")
	{
			PlayAnimation(spinAttackAnim);
			Camera.main.SendMessage("PlaySwordMisses");	

	}
	
			if(attackType == "Special")
	{
		if(whichWeapon == "body") Punch();
		if(whichWeapon == "weapon")
		{	
		PlayAnimation(specialAttackAnim);
		Camera.main.SendMessage("PlayAudioFromLibrary", weaponAttackClip);
		if(activeWeaponScript.projectile) activeWeaponScript.ShootProjectile();

		}
	}
	
	
	
	if(attackType == "combo1")
	{
			PlayAnimation(combo1Anim);
			Camera.main.SendMessage("PlayAudioFromLibrary", weaponAttackClip);

	}

	else if(attackType == "combo2")
	{
			PlayAnimation(combo2Anim);		
			Camera.main.SendMessage("PlayAudioFromLibrary", weaponAttackClip);	
	}
	else if(attackType == "combo3")
	{	
			PlayAnimation(combo3Anim);	
			Camera.main.SendMessage("PlayAudioFromLibrary", weaponAttackClip);

	}



}


	/// <summary>
	/// Waits 0.2 seconds after the throw animation starts before spawning the projectile.
	/// projectileCount is not changed here.
	/// </summary>
	public virtual IEnumerator UseProjectile()
	{
	
	PlayAnimation(projectileAnim);
	yield return new WaitForSeconds(.2f);
	
		// Wizard enemies pick a random projectile from 1 to projectiles.Length - 1.
		if(isWizard && !isHero)projectileIndex = Mathf.Abs(Random.Range(1,projectiles.Length));
		// Spawned 5 units to the right of weaponBones[0] at the puppet's own z.
		thisProjectile = Instantiate(projectiles[projectileIndex],new Vector3(weaponBones[0].transform.position.x + 5,weaponBones[0].transform.position.y,transform.position.z),Quaternion.identity) as GameObject;
		
		ProjectileScript projectileScript = thisProjectile.GetComponent("ProjectileScript") as ProjectileScript;
		
		
		// Hero shots go on layer 12 with direction 1, and enemy shots on layer 13 with direction
		// -1. At tutorial step 6 a hero shot ends the tutorial.
		if(gameObject.tag == "Hero")
		{
		if(puppetMaster.tutorialCounter == 6) puppetMaster.guiController.SendMessage("EndTutorialAttack");
		Debug.Log("end tutorial");
		thisProjectile.gameObject.layer = 12;
		projectileScript.projectileDirection = 1;
		}
		else
		{
		thisProjectile.gameObject.layer = 13;
		projectileScript.projectileDirection = -1;
		}
	}
	

//////////////----------POWERUP FUNCTIONS---------//////////
public virtual IEnumerator DropWeapon(){
// Runs only for a non-dragon puppet that holds a real weapon (index above 0).
if(currentWeaponIndex > 0 && !isDragon && activeWeapon)
	{
		// Turns physics back on and moves the weapon under PuppetPieces at z 14, so it falls free
		// of the hand.
		activeWeapon.rigidbody.useGravity = true;
		activeWeapon.rigidbody.isKinematic = false;
		activeWeapon.transform.parent = puppetPieces.transform;
		Vector3 pos;
		pos = activeWeapon.transform.position;
		pos.z= 14;
		activeWeapon.transform.position = pos;
		
		Debug.Log("dropping weapon to " + activeWeapon.transform.parent.name);
		// After EquipBody, activeWeapon still refers to the dropped object, so the later calls act
		// on the dropped weapon.
		EquipBody();
		yield return new WaitForSeconds(1);
		
		activeWeaponScript.WeaponDropped();
		
		Debug.Log("dropping weapon");
		
		yield return new WaitForSeconds(1);
		StopCoroutine("FindDroppedWeapon");
		StartCoroutine("FindDroppedWeapon",activeWeapon);
	}
}

/// <summary>
/// Every 1.5 seconds, points the master's enemy move target at the dropped weapon. The loop ends
/// once the object is destroyed, or at once for a dragon.
/// </summary>
public virtual IEnumerator FindDroppedWeapon(GameObject weaponToFind)
{
	while(weaponToFind)
	{
	if (isDragon) {StopCoroutine("FindDroppedWeapon"); yield break;}
	Debug.Log("finding weapon "+weaponToFind.gameObject.transform.parent.tag);
	puppetMaster.enemyMoveToVec = weaponToFind.transform.position;
	puppetMaster.enemyMoveToVec = weaponToFind.transform.position;
	yield return new WaitForSeconds(1.5f);
	}
}

//////////////----------TRAILS-------------////////////////////
public virtual void TurnOffBodyTrails()
{
	// Uses GameObject.active to switch each body trail object on or off.
	foreach (GameObject trail in bodyTrails) {
	trail.active = false;
	}
}

public virtual void TurnOnBodyTrails()
{
	foreach (GameObject trail in bodyTrails) {
	trail.active = true;
	}
}

public virtual void TurnOffWeaponTrails()
{
if(activeWeaponScript) activeWeaponScript.TurnTrailOff();
}

public virtual void TurnOnWeaponTrails()
{
if(activeWeaponScript) activeWeaponScript.TurnTrailOn();
}

/// <summary>
/// Chooses body or weapon trails by whichWeapon, and does nothing for any other value.
/// </summary>
public virtual void TrailsOn()
{
if(whichWeapon == "body") TurnOnBodyTrails();
if(whichWeapon == "weapon") TurnOnWeaponTrails();
}

public virtual void TrailsOff()
{
if(whichWeapon == "body") TurnOffBodyTrails();
if(whichWeapon == "weapon") TurnOffWeaponTrails();
}

public virtual void PlayIdle()
{
if(idleAnim) PlayAnimation(idleAnim);
}

/// <summary>
/// The clip is added on every call. The cross-fade over 0.2 seconds starts only when nothing is
/// playing, so a call made during another clip does not switch clips.
/// </summary>
public virtual void PlayAnimation(AnimationClip animName)
{
skeleton.animation.AddClip(animName, animName.name);
if (!skeleton.animation.isPlaying) skeleton.animation.CrossFade(animName.name,0.2f);
}

public virtual void VoiceOverSFX()
{
Camera.main.SendMessage("PlayVoiceOver",puppetNumber);
}
		

//////////////----------DEATH---------////////////////////		
public virtual void MakeCuttable()
{
// The head collider is disabled, and each present cuttable bone gets its collider enabled and the
// "cuttable" tag.
headBone.collider.enabled = false;
for (int i=0; i<cuttableBones.Length; i++)
if(cuttableBones[i])
{
if(cuttableBones[i].gameObject.GetComponent<Collider>()) cuttableBones[i].gameObject.GetComponent<Collider>().enabled = true;
cuttableBones[i].tag = "cuttable";
}

}


/// <summary>
/// Makes the bones cuttable first, then clears the main hinge's connected body.
/// </summary>
public virtual void Death(){
MakeCuttable();
mainString.connectedBody = null;
}


public virtual void Main () {

}
}
