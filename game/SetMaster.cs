using UnityEngine;
using System.Collections;

[System.Serializable]
public class SetMaster : MonoBehaviour{

	public	PuppetMaster	puppetMaster;
	public	Light			mainLight;
	public	GameObject 		lootGoldChest;	//holds the prefab for loot drops
	public	GameObject 		lootPowerUpPotion;	//holds the prefab for powerup drop
	public	GameObject 		lootHealthPotion;	//holds the prefab for health drop
	public	GameObject 		lootSpeedPotion;	//holds the prefab for speed drop
	public	GameObject 		lootProjectile;	//holds the prefab for projectile drop; heroScript holds all the current
											//	projectile prefabs; this is the projectile held in the drop cupboard.
	
	[System.NonSerialized]		//makes not show up in inspector
	public static int		moveSpeed;		//moveSpeed is set by the level's script... this controls how fast the level object moves
	public	int			environmentFreq;	//How often environment enemies are dropped.
	public	GameObject 	curtain;		//Holds the curtain piece
	public	GameObject 	leftCurtain;
	public	GameObject 	rightCurtain;
	
	public	int			battleIndex;	//The same battle is taught with different flavor. this is used
										//	to set wallpaper and enemy selection in this set.
	public	Renderer	backdropRenderer;	//The backdrop is the huge cylinder underneath the wallpaper at the scene level, not
											//	to be confused with the wallpaper itself. 
	public	Texture[] 	backdrops;		//backdrops holds the wallpapers
	public	Color[]		backdropColor;	//?backdropColor is used to fade the viewable backdrop to black
	public	Renderer	floorRenderer;	//?holds reference to the floor for recoloring
	public	Color[]		floorColor;		//?holds the fade-to color for the floor
	public	Color[]		directionalLightColor;	//ambient/directional light colors for each wallpaper
	
	public	GameObject[]	stageSets;		//holds the possible stage sets (enemy and env)
	
	public	GameObject	currentDrop;	//holds the current loot/powerup drop, if any is on the stage, by loot/powerup.
									//	This dictates that only one loot prefab gets instantiated at a time per set. 
	public	GameObject	puppetPieces;	//this is an organizational GameObject which holds any generated prefabs so 
										//	that deleting them can be controlled (particularly on level exit, so that
										//	leftover stuff doesn't mess up the next level).
	
	public	string		deviceScreenSize;	//maintains current screen size, sent forward by the scoreScreen from 
											//	PlayerPrefs.
	
	public	GameObject	winnerFX;	//effects when you win
	public	GameObject	winnerFX2;	//effects when you win
	public	int			currentBackdrop;	//holds the index of the backdrop currently being shown.
	public	GameObject	damselRescuedPuppet;
	
	public virtual void Awake(){
		puppetPieces = GameObject.Find("PuppetPieces");
	}//end of Awake
	
	public	virtual void Start () {
			//grab the requested device screen size _bounds and set the backdrop and floor _scales according to it
			deviceScreenSize = PlayerPrefs.GetString("DeviceAspect");
			AdjustForScreens();
	}//end of Start
	
	/// <summary>
	/// Each aspect gets its own back plane and floor scale. The curtains are mirrored at plus and
	/// minus one bound, and wider aspects push them farther apart: 91 for 4:3, 106 for 16:9.
	/// </summary>
	public	virtual void AdjustForScreens(){
			//Now we need to call different dimensions and sizes based on different screen sizes.
			
			if (deviceScreenSize == "3:2"){	//480x320
				backdropRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.23f));	//sets the wallpapers to render fully
				
				backdropRenderer.gameObject.transform.localScale = new Vector3(200, 154, 1);	//sets the back plane size
				floorRenderer.gameObject.transform.localScale = new Vector3(330, 160, 50);		
				
				Vector3 leftPos = leftCurtain.transform.position;
				leftPos.x = 93;
				leftCurtain.transform.position = leftPos;
				Vector3 rightPos = rightCurtain.transform.position;
				rightPos.x = -93;
				rightCurtain.transform.position = rightPos;
			}//end of 3:2
			
			if (deviceScreenSize == "4:3"){	//1024x768
				backdropRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.23f));	//sets the wallpapers to render fully
				
				backdropRenderer.gameObject.transform.localScale = new Vector3(203, 155, 1);	//sets the back plane size
				floorRenderer.gameObject.transform.localScale = new Vector3(280, 160, 50);		
				
				Vector3 leftPos = leftCurtain.transform.position;
				leftPos.x = 91;
				leftCurtain.transform.position = leftPos;
				Vector3 rightPos = rightCurtain.transform.position;
				rightPos.x = -91;
				rightCurtain.transform.position = rightPos;
			}//end of 4:3
					
			if (deviceScreenSize == "16:9"){	
				backdropRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.23f));
				
				backdropRenderer.gameObject.transform.localScale = new Vector3(218, 153, 1);	
				floorRenderer.gameObject.transform.localScale = new Vector3(340, 160, 50);		
				
				Vector3 leftPos = leftCurtain.transform.position;
				leftPos.x = 106;
				leftCurtain.transform.position = leftPos;
				Vector3 rightPos = rightCurtain.transform.position;
				rightPos.x = -106;
				rightCurtain.transform.position = rightPos;
			}//end of 16:9
	
	}//end of AdjustForScreens
	
	/// <summary>
	/// whatBG must be a valid index into backdrops, stageSets, backdropColor, floorColor and
	/// directionalLightColor, so the five arrays have to share one order.
	/// </summary>
	public virtual void SetBG(int whatBG){	//sets the backdrop wallpaper and directional light color, and then puts the
											//	enemies and environment in that wallpaper's folder into the mix.
		backdropRenderer.material.mainTexture = backdrops[whatBG];
		currentBackdrop = whatBG;	//needed for Scoutmaster
		// Every set is switched off first, so the chosen set ends up active even though the loop
		// also turned it off.
		for(var el=0;el<stageSets.Length;el=el+1){
			stageSets[el].SetActiveRecursively(false);	//...turns the previous stage set off...
		}//end of for
		stageSets[whatBG].SetActiveRecursively(true);	//...turns on the current environment/enemy set

		// This puts back the colors FadeOut left black. It must run before the backdrop is shown
		// again.
		backdropRenderer.material.color = backdropColor[whatBG];	//re-inits the color of the backdrop in case it was faded out
		floorRenderer.material.color = floorColor[whatBG];
		mainLight.color = directionalLightColor[whatBG];
	}//end of SetBG
	
	public	virtual IEnumerator FadeIn (){	//fades the ambient light from what it is now to 100% brightness
		// The light starts from 0 and climbs 0.1 every 0.1 s, reaching 1.5 in about 1.5 s. The
		// final assignment removes the drift from repeated float addition.
		mainLight.intensity = 0;
			while (mainLight.intensity<1.5f){
				mainLight.intensity = mainLight.intensity + 0.1f;
				yield return new WaitForSeconds(0.1f);
			}//end of while
				mainLight.intensity = 1.5f;
	}//end of FadeIn
	
	public	virtual IEnumerator FadeOut (){	//fades the ambient light (slow) and backdrop and floor (faster) to black
			// The fade factor is the time since the fade began, which Color.Lerp clamps to 1, so the
			// current backdrop's colors reach black after one second and the loop ends there.
			float fadeStart = Time.time;
			while(backdropRenderer.material.color != Color.black){
				mainLight.intensity = mainLight.intensity - 0.1f;
				//lerps the current color to black given the current fade rate
				backdropRenderer.material.color = Color.Lerp(backdropColor[currentBackdrop], Color.black, Time.time - fadeStart);	//must remember to re-set the color
																						//	when coming back in
				floorRenderer.material.color = Color.Lerp(floorColor[currentBackdrop], Color.black, Time.time - fadeStart);
				yield return new WaitForSeconds(0.1f);
			}//end of while
				backdropRenderer.material.color = Color.black;	//sets screen entirely black at end of fadeout
				floorRenderer.material.color = Color.black;
				mainLight.intensity = 0;
	}//end of FadeOut
	
	public	virtual void StopMovement (){	//the set stops scrolling when a destination is reached
			moveSpeed = 0;
	}//end of StopMovement

	public	virtual void DropBackdrop (){	//animation of back plane going away to disguise change of backdrop
			backdropRenderer.gameObject.animation.Play("backdrop_down");	//should be named "backdrop_down" regardless of level
	}//end of DropBackdrop

	public	virtual void OpenCurtain (){	//opens the black shroud for level start
			curtain.animation.Play("open_curtain");
	}//end of OpenCurtain

	public	virtual void CloseCurtain (){	//closes black shroud for Game Over

			// Only the single tracked drop is removed. Gold from LootDropMany never goes into
			// currentDrop.
			Destroy(currentDrop);	//cleans out any loot at level end

			curtain.animation.Play("close_curtain");
	}//end of CloseCurtain
	
	public	virtual void PowerUpDrop (){	//sends powerDrop to LootDrop
		LootDrop(lootPowerUpPotion);
	}//end of PowerUpDrop

	public	virtual void HealthUpDrop (){	//sends healthDrop to LootDrop
		LootDrop(lootHealthPotion);
	}
	
	public	virtual void SpeedDrop (){	//sends speedDrop to LootDrop
		LootDrop(lootSpeedPotion);
	}//end of SpeedDrop
	
	public	virtual void ProjectileDrop (int newProjectileIndex){
		// The argument is overwritten, so every drop offers projectile 1 whatever the caller
		// passes.
		newProjectileIndex = 1;	//1 is standard Sword, but not necessarily what the player's using.
		
		//This doesn't use LootDrop, because this triggers the drop cupboard's drop animation and also because
		//	the actual display of the collectible is a separate prefab. Possible that this could be converted to where
		//	the prefab is spun up to an inline (.cs) component and then added with GetComponent.
		if(!currentDrop && puppetMaster.heroScript.projectileCount<5){	//have to have no current drop to instantiate that same one (can't be robbing the outbox), also can't pick
																		//	up projectiles past the maximum
			currentDrop = (GameObject)Instantiate(lootProjectile, new Vector3(-47,45,20), Quaternion.identity);
			var projectileIndex = newProjectileIndex;						//stashes this indifier so that LootScript knows which to produce for the hero
			
			currentDrop.GetComponent<LootScript>().projectileIndex = projectileIndex;
			
				// At tutorial step 5 the drop stays until it is picked up.
				if(puppetMaster.tutorialCounter == 5){	//Looking for technique
					currentDrop.GetComponent<LootScript>().isTimed = false;	//so timeout doesn't look like it's there
				}//end of no timeout
					
			var pref = puppetMaster.heroScript.projectiles[projectileIndex];		//grabs proper projectile prefab, stashes it in "pref"
			
			GameObject instance;	
			// The display copy takes this controller's rotation, not the drop's.
			instance = (GameObject)Instantiate(pref, currentDrop.transform.position, transform.rotation);	//instantiates the prefab, which is then set
																						//	up for display below

			instance.GetComponent<ProjectileScript>().isDragonBreath = true;	//otherwise it would shrink with projectiles and be one color
			instance.GetComponent<Weapon>().enabled = false;	//otherwise you're swinging this around
						
			// Parenting the display copy means destroying currentDrop removes it too.
			instance.transform.parent = currentDrop.transform;	//one overarching parent so currentDrop can be killed off easily
			
			currentDrop.transform.parent = puppetPieces.transform;	//puts it in the right cupboard		
		}//end of if no currentDrop; else, no extra instantiation

	}//end of ProjectileDrop	
	
	public virtual void LightsDown(){
		
	}//end of LightsDown
	
	public virtual void LightsUp(){
		
	}//end of LightsUp
	
	public	virtual void LootDrop (GameObject whichLoot){	//Set in the center drop cupboard.
		var dropPosition= new Vector3 (0,50,20);	//prefab comes in at the upper middle, falls through a timer and is collecttable for
												//	the timer length

		if(!currentDrop){	//test to see if there's a NOT current drop (i.e., we get priority of  last 
									//drop over what we want to drop; otherwise, do nothing.
		currentDrop = (GameObject)Instantiate(whichLoot, dropPosition, Quaternion.identity);	//first makes a new drop
											
		}//end of if	
		
		// currentDrop is never null here, because it either already existed or was just made.
		currentDrop.transform.parent = puppetPieces.transform;	//puts it in the right cupboard
	}//end of LootDrop

	public	virtual void GoldDrop(){	//Set in the upper middle drop chute cupboard
		// The int Random.Range excludes its maximum, so between 2 and 5 chests fall.
		LootDropMany(lootGoldChest, Mathf.Abs(Random.Range(2,6)));	//issue the Gold
			
	}//end of GoldDrop
	
	public	virtual void LootDropMany (GameObject whichLoot, int howMany){		//used to spew out gold loot

	for(var el=0;el<howMany;el=el+1){	//sets up one loot prefab
		// The spacing uses integer division. For 4 chests 140/4 = 35, giving x of -50, -15, 20 and
		// 55; for 3 chests 140/3 = 46. y is a whole number from 0 to 39. A howMany of 0 never
		// enters the loop, so it never divides.
		var dropPosition = new Vector3 ((el*(140/howMany))-50, Random.Range(0,40), 20);
		

	GameObject lootToInstantiate;		//stores it temporarily in this sethandler
		
	lootToInstantiate = (GameObject)Instantiate(whichLoot, dropPosition, Quaternion.identity);
		
	lootToInstantiate.transform.parent = puppetPieces.transform;		//puts it in the right cupboard	
		
		} //end of for

	}//end of LootDropMany

	public virtual void DamselRescued(){

		var here = Quaternion.identity;
		// The puppet is turned -90 degrees about y.
		here.eulerAngles = new Vector3(0,-90,0);

		var theDamselPuppet = Instantiate(damselRescuedPuppet, new Vector3(0,69,14), here);

	}//end of DamselRescued
	
	/// <summary>
	/// The second effect comes only when winnerFX is set, 2 seconds after the first. Neither is
	/// parented to puppetPieces.
	/// </summary>
	public virtual IEnumerator DoWinnerFX(){
		if(winnerFX){
			var thisWinFX = Instantiate(winnerFX, new Vector3 (0,0,-9), transform.rotation);
			yield return new WaitForSeconds(2);
			var thisWinFX2 = Instantiate(winnerFX2, new Vector3 (0,1.5f,-9), transform.rotation);
		}//end of winnerFX
	}//end of DoWinnerFX
}
