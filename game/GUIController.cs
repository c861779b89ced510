/*
 * Drives the pre-fight menus and the in-fight HUD of a hero-versus-enemy match, using NGUI widgets
 * and a PuppetMaster that owns the puppets, their indices and the match state. Start reads a
 * "GAMESTATE" string from PlayerPrefs and routes to the matching panel sequence, and most menu
 * handlers write that key back so a scene reload resumes in the right place. The selection
 * handlers spawn puppets through PuppetMaster, rebuild the weapon and projectile icons from
 * per-hero unlock counts in PlayerPrefs, and gate the fight on lock keys. During a match, other
 * components call the Set, Pulse, badge and tally methods to mirror health, power and score.
 * Several animations run as coroutines started by string name, so their matching Stop calls can
 * halt them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIController : MonoBehaviour
{
	public PuppetMaster puppetMaster;
	public CameraController cameraController;
	
	public UISlider weaponHealthBar;
	public UISlider heroHealthBar;
	public UISlider enemyHealthBar;
	public UISlider heroPowerUpMeter;
	public UISlider enemyPowerUpMeter;
	public UIButton pauseButton;
	public ParticleEmitter heroPowerUpMeterFX;
	public ParticleEmitter enemyPowerUpMeterFX;
	public UIButton chooseHero;
	public UIButton chooseEnemy;
	public GameObject selectHero;
	public GameObject startFight;
	public UIPanel chooseHeroPanel;
	public UIPanel battlePanel;
	public UIPanel chooseEnemyPanel;
	public UIPanel inGamePanel;
	public UIPanel alertPanel;
	public UIPanel unlockedPanel;
	public UIPanel unlockedEnemyPanel;
	public UIPanel tutorialMovePanel;
	public UIPanel tutorialAttackPanel1;
	public UIPanel tutorialAttackPanel2;
	public UIPanel tutorialAttackPanel3;
	public UIPanel tutorialAttackPanel4;
	public UIPanel tutorialAttackPanel5;
	public UIPanel tutorialAttackPanel6;
	public UIPanel storePanel;
	public UIPanel tallyPanel;
	public UILabel tallyLabel;
	public UILabel tallyGoldLabel;
	public UILabel tallyPiecesLabel;
	public UILabel tallyMatchLabel;
	
	public GameObject hudTextPrefab;
	
	public GameObject fightChooserPanel;
	public UIButtonPlayAnimation heroPanelAnimator;
	public UILabel heroNamePlate, heroProfileInfo;
	public UISlider heroAttackMeter, heroDefenseMeter, heroMagicMeter;
	public UILabel enemyNamePlate, enemyProfileInfo;
	public UISlider enemyAttackMeter, enemyDefenseMeter, enemySpeedMeter;
	
	public UILabel alertLabel, heroWinsLabel, enemyWinsLabel, unlockLabelInfo, heroLevelLabel, enemyLevelLabel;
	public UISprite heroHealthHeart, enemyHealthHeart;
	
	public UILabel weaponCurrentLabel, weapon1Label, weapon2Label, weapon3Label, projectileCurrentLabel, projectile1Label, projectile2Label, projectile3Label, puppetUnlockLabel, pointsLabel, heroProjectileLabel, enemyProjectileLabel, controlLabel, testerLabel;
	public UISprite assetUnlockSprite, assetUnknownSprite;
	public GameObject projectileAmountBadge, livesAmountBadge;
	public GameObject heroLockGraphic, enemyLockGraphic, nextHeroButton, prevHeroButton;
	
	public GameObject weapon1Button, weapon2Button, weapon3Button;
	/// <summary>
	/// Runtime-created icons for the three weapon slots: each CheckSprite is handed to its checkbox
	/// as the check mark, starting at alpha 0, and the Weapon*Selected handlers read that alpha to
	/// decide whether to equip or unequip.
	/// </summary>
	private GameObject weapon1CheckSprite, weapon2CheckSprite, weapon3CheckSprite;
	/// <summary>
	/// Faded copies of the same weapon icons, drawn at alpha 0.2 at the label position as a
	/// background so an unlocked slot shows its item even when unchecked.
	/// </summary>
	private GameObject weapon1CheckSpriteBG, weapon2CheckSpriteBG, weapon3CheckSpriteBG;
	public UICheckbox weapon1Checkbox, weapon2Checkbox, weapon3Checkbox;
	public GameObject projectile1Button, projectile2Button, projectile3Button;
	/// <summary>
	/// Projectile counterparts of the weapon check sprites, built only for heroes whose isDragon
	/// flag is set.
	/// </summary>
	private GameObject projectile1CheckSprite, projectile2CheckSprite, projectile3CheckSprite;
	private GameObject projectile1CheckSpriteBG, projectile2CheckSpriteBG, projectile3CheckSpriteBG;

	public UICheckbox projectile1Checkbox, projectile2Checkbox, projectile3Checkbox;
	
	/// <summary>
	/// Indices 0 to 2 cover the weapon slots and 3 to 5 cover the projectile slots, so at least six
	/// entries are needed; ClearWeaponSelection turns all six on and the Add*Selection methods turn
	/// off the ones that are unlocked.
	/// </summary>
	public GameObject[] iconLockedSprite;
	
	/// <summary>
	/// Fixed-size slot arrays for the badge icons; the Set*AmountBadges loops write entries 0 to
	/// count-1, so a count larger than the array length overflows the index.
	/// </summary>
	public GameObject[] heroProjectileBadges, enemyProjectileBadges;
	public GameObject[] heroLivesBadges, enemyLivesBadges;
	
	public GameObject watchR;
	public bool showHealthHUD;
	
	/// <summary>
	/// Cached copy of "UnlockedWeaponAmount_&lt;heroIndex&gt;" as read by the last
	/// AddWeaponsSelection call.
	/// </summary>
	private int unlockedWeaponAmount;
	
	private bool isHeroHealthPulse;
	
	public UILabel testDisplay;
	/// <summary>
	/// While autoHelp is true, CheckTutorial freezes the enemy and opens the tutorial panels; Start
	/// sets it for new and training games.
	/// </summary>
	public bool isPaused, autoHelp, useKamcord;
	
	/// <summary>
	/// Running total written by the tally coroutines; nothing in this class resets it, so it keeps
	/// adding up across tallies for the life of this object.
	/// </summary>
	private int matchPoints;
	
	public UISlider musicSlider, sfxSlider, sensitivitySlider;
	public GameObject watchReplayButton;
	public UILabel replayPauseButtonLabel;
	
	/// <summary>
	/// Copy of PlayerPrefs "UnlockedPuppetIndex", refreshed in Start and in ChooseStart.
	/// </summary>
	public int topUnlockedPuppet;
	
	/// <summary>
	/// Damage total of the latest tally, kept so EndTally can show the final figures at once.
	/// </summary>
	private int damagePoints;
	
	public UILabel skipTutorialButtonLabel;
	public ButtonPulse skipTutorialButtonPulse;
	
	public string gameState;
	
	void Start()
	{
		
		// Missing keys come back as an empty string, which matches none of the branches below, so
		// only the level label and the cleared win labels are set up in that case.
		gameState = PlayerPrefs.GetString("GAMESTATE");
		Debug.Log(gameState);
		
		topUnlockedPuppet = PlayerPrefs.GetInt("UnlockedPuppetIndex");
		puppetMaster.enemyIndex = PlayerPrefs.GetInt("EnemyIndex");
		
		
		// A new game and a training session take the same path: reset saved progress, face the
		// enemy at index 1 and go straight into a fight with the tutorial turned on.
		if(PlayerPrefs.GetString("GAMESTATE") == "NEWGAME")
		{
			puppetMaster.ResetPrefs();
			puppetMaster.enemyIndex = 1;
			
			autoHelp = true;
			
			AutoStart();
		}
		else if(PlayerPrefs.GetString("GAMESTATE") == "TRAINING")
		{
			puppetMaster.ResetPrefs();
			puppetMaster.enemyIndex = 1;
			autoHelp = true;
			
			AutoStart();
		}
		else
		{

			heroLevelLabel.text = puppetMaster.masterLevel.ToString();

			heroWinsLabel.text = string.Empty;
			enemyWinsLabel.text = string.Empty;

			// These are separate ifs rather than an else-if chain, but the state string can equal
			// only one value, so at most one of them runs.
			if(PlayerPrefs.GetString("GAMESTATE") == "UNLOCKPUPPET")
			{

				ChooseStart();
				ChooseUnlockPuppetPanel(puppetMaster.puppets[PlayerPrefs.GetInt("UnlockedPuppetIndex")].GetComponent<PuppetScript>().puppetInfo);
			}

			if(PlayerPrefs.GetString("GAMESTATE") == "UNLOCKASSET")
			{
				// Unlock counts are stored per hero index and also serve as indices into the
				// hero's weapon and projectile arrays, so a count of 2 names the item in slot 2.
				int amount = PlayerPrefs.GetInt("UnlockedWeaponAmount_" + puppetMaster.heroIndex);
				
				int projectileAmount = PlayerPrefs.GetInt("UnlockedProjectileAmount_" + puppetMaster.heroIndex);
				
				Debug.Log("unlocked projectile amount " + projectileAmount + "  weapon maount " + amount);
				ChooseStart();
				
				//if it is a weapon
				if(amount > projectileAmount)
				{
					string nameOf = puppetMaster.heroScript.allWeapons[amount].GetComponent<Weapon>().weaponName;
					ChooseUnlockWeaponPanel(nameOf);
				}
				
				//if it is a projectile
				if(amount == projectileAmount)
				{
					string nameOf = puppetMaster.heroScript.projectiles[projectileAmount].GetComponent<Weapon>().weaponName;
					ChooseUnlockWeaponPanel(nameOf);					
				}


			}

			if(PlayerPrefs.GetString("GAMESTATE") == "CHOOSEHERO")
			{
				ChooseStart();
				ChooseHeroPanel();
			}
				
			// Returning to a new match reopens the hero chooser, the same as CHOOSEHERO, because
			// ChooseHeroPanel writes CHOOSEHERO back to the saved state.
			if(PlayerPrefs.GetString("GAMESTATE") == "CHOOSEENEMY" || PlayerPrefs.GetString("GAMESTATE") == "NEWMATCH")
			{
				ChooseStart();
				ChooseHeroPanel();

			}

			// This path skips ChooseStart and goes straight to the enemy chooser, which spawns
			// both puppets itself.
			if(PlayerPrefs.GetString("GAMESTATE") == "UNLOCKENEMY")
			{
				ChooseEnemyPanel();
				ChooseUnlockEnemyPanel(puppetMaster.puppets[puppetMaster.enemyIndex].GetComponent<PuppetScript>().puppetInfo);
			}
			
			if(PlayerPrefs.GetString("GAMESTATE") == "SHOWSTORE")
			{

				ChooseStart();
				ChooseHeroPanel();
				OpenStore();
			}
		}
	}
	
	/// <summary>
	/// Fixed opening fight: hero 0 against the enemy index already set by the caller, with the
	/// hero's intro music and the enemy's music tiers copied to the camera before PuppetMaster
	/// starts the fight.
	/// </summary>
	public void AutoStart()
	{
		puppetMaster.heroIndex = 0;

		puppetMaster.AddHero(-25);

		TransferHeroMusicClips();
		puppetMaster.AddEnemy(25);
		SetEnemyMeters();
		TransferEnemyMusicClips();

		StartFight();
	}
	
	public void AutoHelpOff()
	{
		if(autoHelp)
			autoHelp = false;
	}
	
	/// <summary>
	/// Resets the bars to full health and an empty power meter, stops the heart pulses, and then
	/// places the four meters for the aspect ratio string PuppetMaster reports. A ratio other than
	/// "3:2", "16:9" or "4:3" leaves them where they are.
	/// </summary>
	public void ResetGUI()
	{
		SetHeroHealth(1.0f);
		SetEnemyHealth(1.0f);
		SetHeroPowerUpMeter(0.0f);
		
		StopPulseHeroHealth();
		StopPulseEnemyHealth();
		
		heroPowerUpMeterFX.emit = false;
		
		// The sensitivity slider is reloaded from PlayerPrefs, the same key ResumeGame saves.
		sensitivitySlider.sliderValue = PlayerPrefs.GetFloat("SensitivitySlider");
		
		if(puppetMaster.deviceScreenSize == "3:2")
		{
			heroPowerUpMeter.transform.localPosition = new Vector3(-460f, 330f, 0f);
			heroHealthBar.transform.localPosition = new Vector3(-370f, 360f, 0f);
			enemyHealthBar.transform.localPosition = new Vector3(365f, 360f, 0f);
			enemyPowerUpMeter.transform.localPosition = new Vector3(255f, 330f, 0f);
		}
		
		if(puppetMaster.deviceScreenSize == "16:9")
		{
			heroPowerUpMeter.transform.localPosition = new Vector3(- 570f, 330f, 0f);
			heroHealthBar.transform.localPosition = new Vector3( - 470f, 360f, 0f);
			enemyHealthBar.transform.localPosition = new Vector3(470f, 360f, 0f);
			enemyPowerUpMeter.transform.localPosition = new Vector3(365f, 330f, 0f);
		}
		
		if(puppetMaster.deviceScreenSize == "4:3")
		{
			heroPowerUpMeter.transform.localPosition = new Vector3(- 400f, 330f, 0f);
			heroHealthBar.transform.localPosition = new Vector3( - 300f, 360f, 0f);
			enemyHealthBar.transform.localPosition = new Vector3(300f, 360f, 0f);
			enemyPowerUpMeter.transform.localPosition = new Vector3(200f, 330f, 0f);
		}
		
	}
	
	/// <summary>
	/// Respawns the hero for the current heroIndex and then moves its transform to a fixed spot in
	/// front of the chooser; AddHero may also cycle the enemy if the two indices are equal.
	/// </summary>
	public void ChooseStart()
	{
		Debug.Log("Choose Start panel");
		topUnlockedPuppet = PlayerPrefs.GetInt("UnlockedPuppetIndex");
		
		AddHero();

		heroNamePlate.text = puppetMaster.heroScript.puppetName;

		heroProfileInfo.text = puppetMaster.heroScript.puppetName;

		puppetMaster.heroTransform.transform.position = new Vector3(-25, 69, -20);
	}
	
	/// <summary>
	/// Saves CHOOSEHERO as the game state, points PuppetMaster's swipe input at the hero and
	/// rebuilds the loadout icons before sliding the panel in.
	/// </summary>
	public void ChooseHeroPanel()
	{
		
		PlayerPrefs.SetString("GAMESTATE", "CHOOSEHERO");
		
		puppetMaster.isSwipingEnemy = false;
		puppetMaster.isSwipingHero = true;
		
		AddWeaponsSelection();
		AddProjectileSelection();
		
		chooseHeroPanel.animation.Play("Panel In");
	}

	public void ChooseEnemyPanel()
	{
		// Hero 0 is never offered enemy 1; the index is bumped to 2 before the enemy spawns.
		if(puppetMaster.heroIndex == 0 && puppetMaster.enemyIndex == 1)
		{
			puppetMaster.enemyIndex = 2;
		}
		
		

		// heroLockGraphic is switched by CheckLocks, so a locked hero keeps the player on the hero
		// panel and nothing below runs.
		if(heroLockGraphic.active == false)
		{
			PlayerPrefs.SetString("GAMESTATE", "CHOOSEENEMY");
			
			chooseHeroPanel.animation.Play("Panel Out");
			chooseEnemyPanel.animation.Play("Panel In");
			AddHero();
			AddEnemy();
			
			enemyProfileInfo.text = puppetMaster.enemyScript.puppetName;
			
			CheckLocks();
		}
	}
	
	/// <summary>
	/// Destroys both spawned puppets before ChooseStart respawns the hero, so the chooser does not
	/// stack a second copy.
	/// </summary>
	public void ChangeHero()
	{
		Destroy(puppetMaster.heroTransform);
		Destroy(puppetMaster.enemyTransform);
		
		chooseEnemyPanel.animation.Play("Panel Out");
		ChooseStart();
		ChooseHeroPanel();
	}
	
	public void ChooseBattlePanel()
	{
		AddHero();
		AddEnemy();
		
		CheckLocks();	
				
	}
	
	/// <summary>
	/// If the new hero shares the enemy's index, NextEnemy moves the enemy along and spawns it,
	/// which keeps the two sides different.
	/// </summary>
	private void AddHero()
	{

		puppetMaster.AddHero(-25);
		if(puppetMaster.heroIndex == puppetMaster.enemyIndex)
		{
			NextEnemy();
		}

		heroNamePlate.text = puppetMaster.heroScript.puppetName;
		
		TransferHeroMusicClips();
	}

	private void AddEnemy()
	{
	
		puppetMaster.AddEnemy(25);
		enemyNamePlate.text = puppetMaster.enemyScript.puppetName;
		
		SetEnemyMeters();
		
		TransferEnemyMusicClips();
	}
	
	/// <summary>
	/// The enemy is adjusted to the master level first so the meters show the adjusted numbers.
	/// Each stat is scaled by 0.1 to fit a 0 to 1 slider, so an aggressionBias of 7 fills 70
	/// percent.
	/// </summary>
	private void SetEnemyMeters()
	{
		puppetMaster.enemyScript.AdjustForMasterLevel();
		
		enemyAttackMeter.sliderValue = puppetMaster.enemyScript.aggressionBias * 0.1f; //normalized mean
		enemyDefenseMeter.sliderValue = puppetMaster.enemyScript.defenseBias * 0.1f;
		enemySpeedMeter.sliderValue = puppetMaster.enemyScript.moveSpeed * 0.1f;
	}
	
	public void ConfirmFight()
	{
	}
	
	public void StartFight()
	{
		puppetMaster.isSwipingEnemy = false;

		// The saved state becomes NEWMATCH before the lock test, so it is written even when the
		// fight does not start.
		PlayerPrefs.SetString("GAMESTATE", "NEWMATCH");

		musicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
		sfxSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
		sensitivitySlider.sliderValue = PlayerPrefs.GetFloat("SensitivitySlider");
		
		// Maps the 0 to 1 slider onto a swipe speed from 0.3 to 0.4; a slider value of 0.5 gives
		// 0.35. OnSensitivitySliderChange uses the same formula.
		puppetMaster.moveSwipeSpeed = (sensitivitySlider.sliderValue * 0.1f) + 0.3f;
		
		// The camera object takes the volumes through SendMessage, so it must have SetMusicVolume
		// and SetSFXVolume methods or Unity logs an error.
		Camera.main.SendMessage("SetMusicVolume", musicSlider.sliderValue);
		Camera.main.SendMessage("SetSFXVolume", sfxSlider.sliderValue);
		
		// enemyLockGraphic is set by CheckLocks; a locked pairing leaves the chooser open.
		if(enemyLockGraphic.active == false)
		{
			// Equips the weapon slot saved for this hero, where 0 is the value the deselect
			// handlers store.
			puppetMaster.heroScript.EquipActiveWeapon(PlayerPrefs.GetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex));
			
			chooseEnemy.gameObject.SetActive(false);
			chooseHero.gameObject.SetActive(false);
		
			chooseEnemyPanel.animation.Play("Panel Out");
			
			puppetMaster.StartFight();
		}
	}
	
	public void CheckTutorial()
	{
		if(autoHelp)
		{
			// Zeroing speed and defence holds the enemy still and without defence while the
			// movement panel is shown.
			puppetMaster.enemyScript.moveSpeed = 0f;
			puppetMaster.enemyScript.defenseBias = 0f;
			
			tutorialMovePanel.animation.Play("Panel In");
		}
	}
	
	/// <summary>
	/// The attack tutorial is a chain: each step sets tutorialCounter to its number, hides the
	/// previous panel and shows the next, so the steps must be called in order from 1 to 6.
	/// </summary>
	public void TutorialAttack1()
	{
		puppetMaster.tutorialCounter = 1;
		
		tutorialAttackPanel1.animation.Play("Panel In");
	}
	
	public void TutorialAttack2()
	{
		puppetMaster.tutorialCounter = 2;
		
		tutorialAttackPanel1.animation.Play("Panel Out");
		tutorialAttackPanel2.animation.Play("Panel In");
	}
	
	public void TutorialAttack3()
	{
		puppetMaster.tutorialCounter = 3;
		
		tutorialAttackPanel2.animation.Play("Panel Out");
		tutorialAttackPanel3.animation.Play("Panel In");
	}
	
	public void TutorialAttack4()
	{
		puppetMaster.tutorialCounter = 4;
		
		tutorialAttackPanel3.animation.Play("Panel Out");
		tutorialAttackPanel4.animation.Play("Panel In");
	}
	
	public void TutorialAttack5()
	{
		puppetMaster.tutorialCounter = 5;
		
		tutorialAttackPanel4.animation.Play("Panel Out");
		tutorialAttackPanel5.animation.Play("Panel In");
	}
	
	public void TutorialAttack6()
	{
		puppetMaster.tutorialCounter = 6;
		
		tutorialAttackPanel5.animation.Play("Panel Out");
		tutorialAttackPanel6.animation.Play("Panel In");
	}
	
	/// <summary>
	/// Ends the chain by resetting tutorialCounter to 0 and giving the enemy a moveSpeed of 5; only
	/// speed is restored here, and defenseBias keeps the value CheckTutorial left.
	/// </summary>
	public void EndTutorialAttack()
	{
		skipTutorialButtonPulse.enabled = true;
		skipTutorialButtonLabel.text = "Done";
		puppetMaster.enemyScript.moveSpeed = 5f;
		puppetMaster.tutorialCounter = 0;
		tutorialAttackPanel6.animation.Play("Panel Out");
	}
	
	public void OpenStore()
	{
		storePanel.animation.Play("Panel In");
	}
	
	public void CloseStore()
	{
		Debug.Log("close");
		storePanel.animation.Play("Panel Out");
	}
	
	public void SkipTutorial()
	{
		// Reloads the "Game" scene; the saved GAMESTATE decides which branch of Start runs after
		// the reload.
		Application.LoadLevel("Game");
	}
	
	IEnumerator PauseWait()
	{
		// WaitForSeconds runs on scaled time, so this delay elapses before PauseGame sets the time
		// scale to zero.
		yield return new WaitForSeconds(.75f);

		PauseGame();
	}
	

	
	public void CloseUnlockedPanel()
	{
		unlockedPanel.animation.Play("Panel Out");
		
		// Closing the unlock notice moves the flow on to the enemy chooser.
		ChooseEnemyPanel();
	}
	
	public void CloseUnlockedEnemyPanel()
	{
		unlockedEnemyPanel.animation.Play("Panel Out");
	}
		
	public void ChooseUnlockPuppetPanel(string unlockText)
	{
		puppetUnlockLabel.text = puppetMaster.heroScript.puppetName;
		
		if(puppetMaster.heroIndex == 1)
		{
			// Hero index 1 gets an extra camera sound cue through SendMessage.
			Camera.main.SendMessage("PlaySaveDamsel");
		}
		
		// The item icon is hidden because a puppet unlock shows only text.
		assetUnlockSprite.gameObject.SetActive(false);

		unlockLabelInfo.text = unlockText;
		
		unlockedPanel.animation.Play("Panel In");
	}

	public void ChooseUnlockEnemyPanel(string unlockText)
	{
		
		
		unlockLabelInfo.text = unlockText;
		
		unlockedEnemyPanel.animation.Play("Panel In");
	}
	
	public void ChooseUnlockWeaponPanel(string unlockText)
	{
		Camera.main.SendMessage("PlayUnlockAsset");
		
		assetUnlockSprite.gameObject.SetActive(true);
		
		int weaponAmount = PlayerPrefs.GetInt("UnlockedWeaponAmount_" + puppetMaster.heroIndex);
		
		int projectileAmount = PlayerPrefs.GetInt("UnlockedProjectileAmount_" + puppetMaster.heroIndex);
		// The chosen projectile slot is set to the unlocked projectile count on both paths,
		// including when the unlock shown is a weapon.
		PlayerPrefs.SetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex, projectileAmount);
		
		// Same weapon-or-projectile test as in Start; the icon's atlas and sprite name are copied
		// from the item's own UISprite so the panel shows that item.
		if(weaponAmount > projectileAmount)
		{
			Weapon weaponScript = puppetMaster.heroScript.allWeapons[weaponAmount].GetComponent<Weapon>();
			
			assetUnlockSprite.atlas = weaponScript.weaponSprite.GetComponent<UISprite>().atlas;
			assetUnlockSprite.spriteName = weaponScript.weaponSprite.GetComponent<UISprite>().spriteName;
		}
		else
		{
			Weapon projectileScript = puppetMaster.heroScript.projectiles[projectileAmount].GetComponent<Weapon>();
			
			assetUnlockSprite.atlas = projectileScript.weaponSprite.GetComponent<UISprite>().atlas;
			assetUnlockSprite.spriteName = projectileScript.weaponSprite.GetComponent<UISprite>().spriteName;
		}
		
		puppetUnlockLabel.text = unlockText;
		
		Debug.Log("unlocked this sprite " + assetUnlockSprite.sprite.name);

		unlockedPanel.animation.Play("Panel In");
	}
	
	IEnumerator WaitToPlayHeroPanel()
	{
		// Keeps the unlock panel up for five seconds of scaled time before moving to the hero
		// chooser.
		yield return new WaitForSeconds(5f);
		unlockedPanel.animation.Play("Panel Out");
		ChooseHeroPanel();
	}
	
	public void InGamePanel()
	{
		inGamePanel.animation.Play("Panel In");
	}
	
	public void InGamePanelOut()
	{
			inGamePanel.animation.Play("Panel Out");
	}
	
	
	public void DisplayAlert(string message)
	{
		alertPanel.animation.Play("Panel In");
		
		alertLabel.text = message;
		// Stopping and restarting AlertWait by name restarts the three-second timer, so an alert
		// that arrives while one is showing stays up for its full time.
		StopCoroutine("AlertWait");
		StartCoroutine("AlertWait", 3);
	}

	IEnumerator AlertWait(int time)
	{
		yield return new WaitForSeconds(time);
		alertPanel.animation.Play("Panel Out");
	}
	
	
	
	public void SwitchHero()
	{
		// Slot 1 of the puppet list is toggled between the knight and damsel prefabs, and the hero
		// is respawned from the new prefab.
		if(puppetMaster.puppets[1] == puppetMaster.knightPuppet)
		{
			puppetMaster.puppets[1] = puppetMaster.damselPuppet;
		}
		else
		{
			puppetMaster.puppets[1] = puppetMaster.knightPuppet;
		}
		
		// The old slot icons must be destroyed before AddHero, because AddWeaponsSelection
		// rebuilds them for the new hero.
		ClearWeaponSelection();

		
		puppetMaster.AddHero(-25);
		
		heroProfileInfo.text = puppetMaster.heroScript.puppetName;
		heroNamePlate.text = puppetMaster.heroScript.puppetName;
		
		AddWeaponsSelection();
		AddProjectileSelection();
		
		CheckLocks();
		
		TransferHeroMusicClips();
	}
	
	public void NextHero()
	{		
		
		ClearWeaponSelection();

		// Wraps forward: with five puppets, index 4 becomes 0.
		puppetMaster.heroIndex++;
		if(puppetMaster.heroIndex > puppetMaster.puppets.Length - 1)
		{
			puppetMaster.heroIndex = 0;
		}	
				
		puppetMaster.AddHero(-25);
		
		
		heroProfileInfo.text = puppetMaster.heroScript.puppetName;
		heroNamePlate.text = puppetMaster.heroScript.puppetName;
		
		AddWeaponsSelection();
		AddProjectileSelection();
		
		CheckLocks();
		
		TransferHeroMusicClips();
	}
	
	public void PrevHero()
	{
		
		ClearWeaponSelection();
		
		// Wraps backward: index 0 becomes the last index.
		puppetMaster.heroIndex--;
		if(puppetMaster.heroIndex < 0)
		{
			puppetMaster.heroIndex = puppetMaster.puppets.Length - 1;
		}
		
		
		puppetMaster.AddHero(-25);

		heroProfileInfo.text = puppetMaster.heroScript.puppetName;
		heroNamePlate.text = puppetMaster.heroScript.puppetName;
		
		AddWeaponsSelection();
		AddProjectileSelection();
		
		CheckLocks();
		
		TransferHeroMusicClips();
	}
	
	public void NextEnemy()
	{
		// Cycles the enemy forward, skipping index 1, skipping index 0 when the hero is 1, and
		// skipping the hero's own index. For example, hero 2 with enemy 0 goes to 1, is moved to
		// 2, matches the hero, and the recursive call lands on 3.
		puppetMaster.enemyIndex++;
		
		if(puppetMaster.enemyIndex > puppetMaster.puppets.Length - 1)
		{
			puppetMaster.enemyIndex = 0;
		}
		
		if(puppetMaster.heroIndex == 1 && puppetMaster.enemyIndex == 0)
		{
			puppetMaster.enemyIndex = 2;
		}
		
		if(puppetMaster.enemyIndex == 1)
		{
			puppetMaster.enemyIndex =  2;
		}
		
		// The recursive call spawns and labels its own enemy; this call then continues and runs
		// AddEnemy and the UI updates again with the final index.
		if(puppetMaster.heroIndex == puppetMaster.enemyIndex)
		{
			NextEnemy();
		}
		
		puppetMaster.AddEnemy(25);
		
		enemyProfileInfo.text = puppetMaster.enemyScript.puppetName;
		enemyNamePlate.text = puppetMaster.enemyScript.puppetName;
		
		
		CheckLocks();
		
		SetEnemyMeters();
		
		TransferEnemyMusicClips();
		
	}
	
	public void PrevEnemy()
	{
		puppetMaster.enemyIndex--;
		
		if(puppetMaster.enemyIndex < 0)
		{
			puppetMaster.enemyIndex = puppetMaster.puppets.Length - 1;
		}
		
		// Going backward, index 1 falls to 0, and for hero 1 index 0 jumps to the last index, the
		// mirror of NextEnemy's skips.
		if(puppetMaster.enemyIndex == 1)
			puppetMaster.enemyIndex = 0;
		
		if(puppetMaster.heroIndex == 1 && puppetMaster.enemyIndex == 0)
		{
			puppetMaster.enemyIndex = (puppetMaster.puppets.Length - 1);
		}
		
		if(puppetMaster.heroIndex == puppetMaster.enemyIndex)
		{
			PrevEnemy();
		}
		
		puppetMaster.AddEnemy(25);
		
		enemyProfileInfo.text = puppetMaster.enemyScript.puppetName;
		enemyNamePlate.text = puppetMaster.enemyScript.puppetName;
		
		
		CheckLocks();
		
		SetEnemyMeters();
		
		TransferEnemyMusicClips();
		
	}
	
	public void CheckLocks()
	{
		// A pairing is unlocked when "HERO_<hero name>ENEMYLEVEL_<enemy name>" holds a non-zero
		// value; a missing key reads as 0 and so counts as locked.
		int levelUnlock = PlayerPrefs.GetInt("HERO_" + puppetMaster.puppets[puppetMaster.heroIndex].name + "ENEMYLEVEL_" + puppetMaster.puppets[puppetMaster.enemyIndex].name);
		if(levelUnlock == 0)
		{
			// A locked pairing hides the start button and shows the enemy lock; an unlocked one
			// shows and pulses the button, and StartFight checks this lock graphic.
			startFight.gameObject.SetActive(false);
			enemyLockGraphic.SetActive(true);
		}
		else
		{
			startFight.gameObject.SetActive(true);
			startFight.gameObject.SendMessage("StartPulse");
			enemyLockGraphic.SetActive(false);
		}
		
		
		// The hero itself is locked while "HEROLEVEL_<hero name>" is 0, which ChooseEnemyPanel
		// checks through heroLockGraphic.
		if(PlayerPrefs.GetInt("HEROLEVEL_" + puppetMaster.puppets[puppetMaster.heroIndex].name) == 0)
		{
			selectHero.gameObject.SetActive(false);
			heroLockGraphic.SetActive(true);
		}
		else
		{
			selectHero.gameObject.SetActive(true);
			selectHero.gameObject.SendMessage("StartPulse");
			heroLockGraphic.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns every slot to the locked look before another hero's icons are built.
	/// </summary>
	public void ClearWeaponSelection()
	{
		//lock icons
		iconLockedSprite[0].SetActive(true);
		iconLockedSprite[1].SetActive(true);
		iconLockedSprite[2].SetActive(true);
		iconLockedSprite[3].SetActive(true);
		iconLockedSprite[4].SetActive(true);
		iconLockedSprite[5].SetActive(true);
		
		//checkboxes
		weapon1Checkbox.enabled = false;
		weapon2Checkbox.enabled = false;
		weapon3Checkbox.enabled = false;
		
		//generated sprites
		DestroyImmediate(weapon1CheckSprite);
		DestroyImmediate(weapon2CheckSprite);
		DestroyImmediate(weapon3CheckSprite);
		DestroyImmediate(weapon1CheckSpriteBG);
		DestroyImmediate(weapon2CheckSpriteBG);
		DestroyImmediate(weapon3CheckSpriteBG);
		
		//checkboxes
		projectile1Checkbox.enabled = false;
		projectile2Checkbox.enabled = false;
		projectile3Checkbox.enabled = false;
		
		//generated sprites
		DestroyImmediate(projectile1CheckSprite);
		DestroyImmediate(projectile2CheckSprite);
		DestroyImmediate(projectile3CheckSprite);
		DestroyImmediate(projectile1CheckSpriteBG);
		DestroyImmediate(projectile2CheckSpriteBG);
		DestroyImmediate(projectile3CheckSpriteBG);
	}
	
	/// <summary>
	/// Copies the hero's intro track to the camera and calls musicPositionIntro, which uses it.
	/// </summary>
	public void TransferHeroMusicClips()
	{
		cameraController.musicLibrary_1_intro = puppetMaster.heroScript.musicLibrary_1_intro;
		
		cameraController.musicPositionIntro();
		
		
	}
	
	public void TransferEnemyMusicClips()
	{
		cameraController.musicLibrary_1_low = puppetMaster.enemyScript.musicLibrary_1_low;
		cameraController.musicLibrary_1_mid = puppetMaster.enemyScript.musicLibrary_1_mid;
		cameraController.musicLibrary_1_hi = puppetMaster.enemyScript.musicLibrary_1_hi;
	}
	
	public void AddWeaponsSelection()
	{
		// Heroes whose isDragon flag is set have no weapon slots: the first three lock icons are
		// cleared, only the projectile checkboxes are enabled, the body is equipped, and the
		// method returns early.
		if(puppetMaster.heroScript.isDragon == true)
		{
			weaponCurrentLabel.text = string.Empty;
			projectileCurrentLabel.text = "choose a dragon's breath";
			
			//lock icons
			iconLockedSprite[0].SetActive(false);
			iconLockedSprite[1].SetActive(false);
			iconLockedSprite[2].SetActive(false);
			
			projectile1Checkbox.enabled = true;
			projectile2Checkbox.enabled = true;
			projectile3Checkbox.enabled = true;
			
			puppetMaster.heroScript.EquipBody();
			
			return;
		}
		
		weaponCurrentLabel.text = "choose a weapon";
		projectileCurrentLabel.text = "choose a projectile";
		
		weapon1Checkbox.enabled = true;
		weapon2Checkbox.enabled = true;
		weapon3Checkbox.enabled = true;
		
		projectile1Checkbox.enabled = true;
		projectile2Checkbox.enabled = true;
		projectile3Checkbox.enabled = true;
		
		unlockedWeaponAmount = PlayerPrefs.GetInt("UnlockedWeaponAmount_" + puppetMaster.heroIndex);
				
		// A null or destroyed entry in allWeapons skips its slot. Slot n is shown when the
		// unlocked count is at least n and at most 3, so a count of 2 fills slots 1 and 2 and
		// leaves slot 3 locked.
		if(puppetMaster.heroScript.allWeapons[1])
		{
			if(unlockedWeaponAmount == 1 || unlockedWeaponAmount == 2 || unlockedWeaponAmount == 3)
			{
				//unlock icon
				DestroyImmediate(weapon1CheckSprite);
				// The front copy sits on the button, becomes the checkbox's check mark, and starts
				// fully transparent to mark it as unselected.
				weapon1CheckSprite = Instantiate(puppetMaster.heroScript.allWeapons[1].GetComponent<Weapon>().weaponSprite, weapon1Button.transform.position, Quaternion.identity) as GameObject;
				weapon1Checkbox.checkSprite = weapon1CheckSprite.GetComponent<UISprite>();
				weapon1CheckSprite.transform.parent = weapon1Button.transform;
				weapon1CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon1CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
							
				//background icon
				DestroyImmediate(weapon1CheckSpriteBG);
				iconLockedSprite[0].SetActive(false);
				// The back copy is placed at the label position but parented to the button, and is
				// drawn at 20 percent opacity.
				weapon1CheckSpriteBG = Instantiate(puppetMaster.heroScript.allWeapons[1].GetComponent<Weapon>().weaponSprite, weapon1Label.transform.position, Quaternion.identity) as GameObject;
				weapon1CheckSpriteBG.transform.parent = weapon1Button.transform;
				weapon1CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon1CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}

		}
		
		if(puppetMaster.heroScript.allWeapons[2])
		{
			if(unlockedWeaponAmount == 2 || unlockedWeaponAmount == 3)
			{
				
				DestroyImmediate(weapon2CheckSprite);
				iconLockedSprite[1].SetActive(false);
				weapon2CheckSprite = Instantiate(puppetMaster.heroScript.allWeapons[2].GetComponent<Weapon>().weaponSprite, weapon2Button.transform.position, Quaternion.identity) as GameObject;
				weapon2Checkbox.checkSprite = weapon2CheckSprite.GetComponent<UISprite>();
				weapon2CheckSprite.transform.parent = weapon2Button.transform;
				weapon2CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon2CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
				
				//background sprite
				
				DestroyImmediate(weapon2CheckSpriteBG);
				weapon2CheckSpriteBG = Instantiate(puppetMaster.heroScript.allWeapons[2].GetComponent<Weapon>().weaponSprite, weapon2Label.transform.position, Quaternion.identity) as GameObject;
				weapon2CheckSpriteBG.transform.parent = weapon2Button.transform;
				weapon2CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon2CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}

		}
		
		if(puppetMaster.heroScript.allWeapons[3])
		{
			if(unlockedWeaponAmount == 3)
			{
				DestroyImmediate(weapon3CheckSprite);
				iconLockedSprite[2].SetActive(false);
				weapon3CheckSprite = Instantiate(puppetMaster.heroScript.allWeapons[3].GetComponent<Weapon>().weaponSprite, weapon3Button.transform.position, Quaternion.identity) as GameObject;
				weapon3Checkbox.checkSprite = weapon3CheckSprite.GetComponent<UISprite>();
				weapon3CheckSprite.transform.parent = weapon3Button.transform;
				weapon3CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon3CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
			
				//background icon
				DestroyImmediate(weapon3CheckSpriteBG);
			
				weapon3CheckSpriteBG = Instantiate(puppetMaster.heroScript.allWeapons[3].GetComponent<Weapon>().weaponSprite, weapon3Label.transform.position, Quaternion.identity) as GameObject;
				weapon3CheckSpriteBG.transform.parent = weapon3Button.transform;
				weapon3CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				weapon3CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}

		}
	}
	
	public void AddProjectileSelection()
	{

		// Projectile buttons are hidden for heroes without the isDragon flag and shown for those
		// with it.
		if(puppetMaster.heroScript.isDragon == false)
		{
			projectileCurrentLabel.text = string.Empty;
			projectile1Button.SetActive(false);
			projectile2Button.SetActive(false);
			projectile3Button.SetActive(false);
		}
		else
		{
			projectile1Button.SetActive(true);
			projectile2Button.SetActive(true);
			projectile3Button.SetActive(true);
			
			int projectileUnlocked = PlayerPrefs.GetInt("UnlockedProjectileAmount_" + puppetMaster.heroIndex);
		
			
			// && binds tighter than ||, so this test reads as (projectiles[1] set and count 1) or
			// count 2 or count 3, and the projectiles[1] check applies only when the count is 1.
			if(puppetMaster.heroScript.projectiles[1] && projectileUnlocked == 1 || projectileUnlocked == 2 || projectileUnlocked == 3)
			{
					
				DestroyImmediate(projectile1CheckSprite);
				iconLockedSprite[3].SetActive(false);
				projectile1CheckSprite = Instantiate(puppetMaster.heroScript.projectiles[1].GetComponent<Weapon>().weaponSprite,projectile1Button.transform.position,Quaternion.identity) as GameObject;
				projectile1Checkbox.checkSprite = projectile1CheckSprite.GetComponent<UISprite>();
				projectile1CheckSprite.transform.parent = projectile1Button.transform;
				projectile1CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile1CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
				
				//background
				DestroyImmediate(projectile1CheckSpriteBG);
				projectile1CheckSpriteBG = Instantiate(puppetMaster.heroScript.projectiles[1].GetComponent<Weapon>().weaponSprite, projectile1Label.transform.position, Quaternion.identity) as GameObject;
				projectile1CheckSpriteBG.transform.parent = projectile1Button.transform;
				projectile1CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile1CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}
			
			// Groups the same way: (projectiles[2] set and count 2) or count 3.
			if(puppetMaster.heroScript.projectiles[2] && projectileUnlocked == 2 || projectileUnlocked == 3)
			{
				
				DestroyImmediate(projectile2CheckSprite);
				iconLockedSprite[4].SetActive(false);
				projectile2CheckSprite = Instantiate(puppetMaster.heroScript.projectiles[2].GetComponent<Weapon>().weaponSprite,projectile2Button.transform.position,Quaternion.identity) as GameObject;
				projectile2Checkbox.checkSprite = projectile2CheckSprite.GetComponent<UISprite>();
				projectile2CheckSprite.transform.parent = projectile2Button.transform;
				projectile2CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile2CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
				
				//background
				DestroyImmediate(projectile2CheckSpriteBG);
				projectile2CheckSpriteBG = Instantiate(puppetMaster.heroScript.projectiles[2].GetComponent<Weapon>().weaponSprite, projectile2Label.transform.position, Quaternion.identity) as GameObject;
				projectile2CheckSpriteBG.transform.parent = projectile2Button.transform;
				projectile2CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile2CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}
			
			if(puppetMaster.heroScript.projectiles[3] && projectileUnlocked == 3)
			{
				
				DestroyImmediate(projectile3CheckSprite);
				iconLockedSprite[5].SetActive(false);
				projectile3CheckSprite = Instantiate(puppetMaster.heroScript.projectiles[3].GetComponent<Weapon>().weaponSprite,projectile3Button.transform.position,Quaternion.identity) as GameObject;
				projectile3Checkbox.checkSprite = projectile3CheckSprite.GetComponent<UISprite>();
				projectile3CheckSprite.transform.parent = projectile3Button.transform;
				projectile3CheckSprite.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile3CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0f);
				
				//background
				DestroyImmediate(projectile3CheckSpriteBG);
				projectile3CheckSpriteBG = Instantiate(puppetMaster.heroScript.projectiles[3].GetComponent<Weapon>().weaponSprite, projectile3Label.transform.position, Quaternion.identity) as GameObject;
				projectile3CheckSpriteBG.transform.parent = projectile3Button.transform;
				projectile3CheckSpriteBG.transform.localScale = new Vector3(150f, 150f, 1f);
				projectile3CheckSpriteBG.GetComponent<UISprite>().color = new Color(1f,1f,1f, 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Restores the saved weapon choice by checking that slot's box and making its icon opaque. The
	/// check sprite for that slot must already exist, so AddWeaponsSelection has to run first.
	/// </summary>
	public void AutoChooseWeapons()
	{
		int chooseWeaponIndex = PlayerPrefs.GetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex);
		
		Debug.Log("i want to start with " + chooseWeaponIndex);
		
		if(chooseWeaponIndex == 1)
		{
			weapon1Checkbox.isChecked = true;
			weapon1CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			
			weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
		}
		
		if(chooseWeaponIndex == 2)
		{
			weapon2Checkbox.isChecked = true;
			weapon2CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
		}
		
		if(chooseWeaponIndex == 3)
		{
			weapon3Checkbox.isChecked = true;
			weapon3CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
		}
		

		// Whenever an active weapon exists, its name replaces the label, whatever index was saved.
		if(puppetMaster.heroScript.activeWeaponScript)
		{
			weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
		}
	}
	
	/// <summary>
	/// Same restore for projectiles, based on "ChoosenProjectileIndex_&lt;heroIndex&gt;"; it also
	/// needs the projectile check sprites to exist.
	/// </summary>
	public void AutoChooseProjectiles()
	{
		int chooseProjectileIndex = PlayerPrefs.GetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex);
		
		if(chooseProjectileIndex == 1)
		{
			projectile1Checkbox.isChecked = true;
			projectile1CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
		}
		
		if(chooseProjectileIndex == 2)
		{
			projectile2Checkbox.isChecked = true;
			projectile2CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
		}
		
		if(chooseProjectileIndex == 3)
		{
			projectile3Checkbox.isChecked = true;
			projectile3CheckSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
		}
		
		
		if(puppetMaster.heroScript.activeProjectileScript)
		{
			projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
		}
	}
	
	/// <summary>
	/// Works as a toggle. An icon still at alpha 0 is read as unselected, so the weapon is equipped
	/// and slot 1 saved. A visible icon, or no icon at all, unequips the weapon, falls back to the
	/// body and saves 0.
	/// </summary>
	public void Weapon1Selected()
	{
		if(puppetMaster.heroScript)
		{
			// The colour test is an exact match on all four channels, so any alpha other than 0
			// takes the deselect path.
			if(weapon1CheckSprite && weapon1CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
				puppetMaster.heroScript.EquipActiveWeapon(1);
				
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 1);
				
				Debug.Log("Selecting weapon 1");
				weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
			}
			else
			{
				puppetMaster.heroScript.DestroyCurrentWeapon();
				puppetMaster.heroScript.EquipBody();
				
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 0);
				
				weaponCurrentLabel.text = "no weapon selected";
			}
		}
	}
	
	public void Weapon2Selected()
	{
		if(puppetMaster.heroScript && puppetMaster.heroScript)
		{
			if(weapon2CheckSprite && weapon2CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
				puppetMaster.heroScript.EquipActiveWeapon(2);
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 2);
				
				Debug.Log("Selecting weapon 2");
				weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
			}
			else
			{
				puppetMaster.heroScript.DestroyCurrentWeapon();
				puppetMaster.heroScript.EquipBody();
				
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 0);
				
				weaponCurrentLabel.text = "no weapon selected";
			}
		}
	}
	
	public void Weapon3Selected()
	{
		if(puppetMaster.heroScript)
		{
			if(weapon3CheckSprite && weapon3CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
				puppetMaster.heroScript.EquipActiveWeapon(3);
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 3);
				Debug.Log("Selecting weapon 3");
				weaponCurrentLabel.text = puppetMaster.heroScript.activeWeaponScript.weaponName;
			}
			else
			{
				puppetMaster.heroScript.DestroyCurrentWeapon();
				puppetMaster.heroScript.EquipBody();
				
				PlayerPrefs.SetInt("ChoosenWeaponIndex_" + puppetMaster.heroIndex, 0);
				
				weaponCurrentLabel.text = "no weapon selected";
			}
		}
	}
	
	/// <summary>
	/// Selecting a projectile equips it but writes nothing to PlayerPrefs. Deselecting saves 0,
	/// equips projectile 0 and resets projectileIndex.
	/// </summary>
	public void Projectile1Selected()
	{
		if(puppetMaster.heroScript)
		{
			if(projectile1CheckSprite && projectile1CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
								
				puppetMaster.heroScript.EquipActiveProjectile(1);
				
				projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
			}
			else
			{
				PlayerPrefs.SetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex, 0);
				
				
				puppetMaster.heroScript.EquipActiveProjectile(0);
				
				puppetMaster.heroScript.projectileIndex = 0;
				projectileCurrentLabel.text = "no projectile selected";
			}
		}
	}
	
	public void Projectile2Selected()
	{
		if(puppetMaster.heroScript)
		{
			if(projectile2CheckSprite && projectile2CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
				
				
				puppetMaster.heroScript.EquipActiveProjectile(2);
				
				projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
			}
			else
			{
				PlayerPrefs.SetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex, 0);
				
				
				puppetMaster.heroScript.EquipActiveProjectile(0);
				
				puppetMaster.heroScript.projectileIndex = 0;
				projectileCurrentLabel.text = "no projectile selected";
			}
		}
	}
	
	public void Projectile3Selected()
	{
		if(puppetMaster.heroScript)
		{
			if(projectile3CheckSprite && projectile3CheckSprite.GetComponent<UISprite>().color == new Color(1f, 1f, 1f, 0f))
			{
				
				
				puppetMaster.heroScript.EquipActiveProjectile(3);
				
				projectileCurrentLabel.text = puppetMaster.heroScript.activeProjectileScript.weaponName;
			}
			else
			{
				PlayerPrefs.SetInt("ChoosenProjectileIndex_" + puppetMaster.heroIndex, 0);
				
				
				puppetMaster.heroScript.EquipActiveProjectile(0);
				
				puppetMaster.heroScript.projectileIndex = 0;
				projectileCurrentLabel.text = "no projectile selected";
			}
		}
	}
	

	
	/// <summary>
	/// Loads the hero and enemy indices from the "HighHeroIndex" and "HighEnemyIndex" keys and
	/// rebuilds the matchup and its locks.
	/// </summary>
	public void NextMatch()
	{
		puppetMaster.heroIndex = PlayerPrefs.GetInt("HighHeroIndex"); 
		puppetMaster.enemyIndex = PlayerPrefs.GetInt("HighEnemyIndex");
		
		ChooseBattlePanel();
	}
	
	public void SetHeroHUDText(string whatText)
	{
		if(showHealthHUD)
		{
			// Adds the floating text under NGUI's HUD root and offsets it by the last hit point
			// scaled by 4. The float passed to HUDText.Add is how long the text stays.
			GameObject hudText = NGUITools.AddChild(HUDRoot.go, hudTextPrefab);
			HUDText hudTextScript = hudText.GetComponentInChildren<HUDText>();
		
			hudText.transform.localPosition += puppetMaster.lastHeroDamagePoint * 4f;
		
			hudTextScript.Add(whatText, Color.red, 0.1f);
		}
		
	}
	
	public void SetEnemyHUDText(string whatText)
	{
		if(showHealthHUD)
		{
			GameObject hudText = NGUITools.AddChild(HUDRoot.go, hudTextPrefab);
		
			hudText.transform.localPosition += puppetMaster.lastEnemyDamagePoint * 4f;
		
			HUDText hudTextScript = hudText.GetComponentInChildren<HUDText>();
			
			// Enemy hits get a "+" prefix and white text, while hero hits use red with no prefix.
			whatText = "+" + whatText;
		
			hudTextScript.Add(whatText, Color.white, 0.1f);
		}
		
	}
	
	public void SetHeroHealth(float updateFloat)
	{
		heroHealthBar.sliderValue = updateFloat;
	}
	
	public void SetEnemyHealth(float updateFloat)
	{
		enemyHealthBar.sliderValue = updateFloat;
	
		
	}
	
	public void WeaponDamaged(float newWeaponHealth)
	{
		Debug.Log("weapon health" + newWeaponHealth);
		
		weaponHealthBar.sliderValue = newWeaponHealth;
	}
	

	public void SetHeroPowerUpMeter(float meterUpdate)
	{
		heroPowerUpMeter.sliderValue = meterUpdate;
	}
	
	public void SetEnemyPowerUpMeter(float meterUpdate)
	{
		enemyPowerUpMeter.sliderValue = meterUpdate;
	}
	
	public void SetHeroProjectileAmount(int amount)
	{
		heroProjectileLabel.text = amount.ToString();
	}
	
	public void SetEnemyProjectileAmount(int amount)
	{
		enemyProjectileLabel.text = amount.ToString();
	}
	
	public void StartPulseHeroHealth()
	{
		// Started by name so that StopPulseHeroHealth and ResetGUI can stop it by the same name.
		StartCoroutine("PulseHeroHealth");
	}
	
	public void StopPulseHeroHealth()
	{
		StopCoroutine("PulseHeroHealth");
	}
	
	IEnumerator PulseHeroHealth()
	{
		while(true)
		{
			// PingPong gives a value between 0 and 20 that reverses every 0.2 seconds of game
			// time, so the heart's scale moves between 62x50 and 82x70. With the time scale at 0
			// the value stops changing.
			float scaleAmount = Mathf.PingPong(Time.time * 100, 20);
			heroHealthHeart.transform.localScale = new Vector3(62f + scaleAmount, 50f + scaleAmount, 1f);
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	//enemy
	public void StartPulseEnemyHealth()
	{
		StartCoroutine("PulseEnemyHealth");
	}
	
	public void StopPulseEnemyHealth()
	{
		StopCoroutine("PulseEnemyHealth");
	}
	
	IEnumerator PulseEnemyHealth()
	{
		while(true)
		{
			float scaleAmount = Mathf.PingPong(Time.time * 100, 20);
			enemyHealthHeart.transform.localScale = new Vector3(62f + scaleAmount, 50f + scaleAmount, 1f);
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	//hero meter
	public void StartPulseHeroPower()
	{
		StartCoroutine("PulseHeroPower");
	}
	
	public void StopPulseHeroPower()
	{
		StopCoroutine("PulseHeroPower");
		
		heroPowerUpMeterFX.emit = false;
	}
	
	IEnumerator PulseHeroPower()
	{
		
		// The particle emitter is switched on at the start, and StopPulseHeroPower turns it off
		// again.
		heroPowerUpMeterFX.emit = true;
		
		while(true)
		{
			// Slides the emitter between 0 and 0.6 world units to the right of the meter's world
			// x, keeping its own y and z.
			float moveAmount = Mathf.PingPong(Time.time, 0.6f);
			
			heroPowerUpMeterFX.transform.position = new Vector3(heroPowerUpMeter.transform.position.x + moveAmount, heroPowerUpMeterFX.transform.position.y, heroPowerUpMeterFX.transform.position.z);
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	public void StartPulseEnemyPower()
	{
		StartCoroutine("PulseEnemyPower");
	}
	
	public void StopPulseEnemyPower()
	{
		StopCoroutine("PulseEnemyPower");
		
		enemyPowerUpMeterFX.emit = false;
	}
	
	IEnumerator PulseEnemyPower()
	{
		enemyPowerUpMeterFX.emit = true;
		
		while(true)
		{
			
			float moveAmount = Mathf.PingPong(Time.time, 0.6f);
			
			enemyPowerUpMeterFX.transform.position = new Vector3(enemyPowerUpMeter.transform.position.x + moveAmount, enemyPowerUpMeterFX.transform.position.y, enemyPowerUpMeterFX.transform.position.z);
		
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	IEnumerator FixWeaponTimer()
	{
		//fix weapon while recharching special
		weaponHealthBar.sliderValue += 0.1f;
		yield return new WaitForSeconds(1f);
		
		if(weaponHealthBar.sliderValue == 1.0f)
		{
			StopCoroutine("FixWeaponTimer");
			puppetMaster.heroScript.EquipActiveWeapon(1);
		}
	}
	
	/// <summary>
	/// Destroys every stored projectile badge; the array keeps its slots, which then compare equal
	/// to null.
	/// </summary>
	public void ClearHeroProjectileBadges()
	{
		for(int i = 0; i < heroProjectileBadges.Length; i++)
		{
			if(heroProjectileBadges[i])
			{
				Destroy(heroProjectileBadges[i]);
			}
		}
	}
	
	public void ClearEnemyProjectileBadges()
	{
		for(int i = 0; i < enemyProjectileBadges.Length; i++)
		{
			if(enemyProjectileBadges[i])
			{
				Destroy(enemyProjectileBadges[i]);
			}
		}
	}
	
	public void SetHeroProjectileAmountBadges(int projectileBadges)
	{
		// Plays camera library clip 12 by message before the badges are rebuilt.
		Camera.main.SendMessage("PlayAudioFromLibrary", 12);
		
		// Replaces slots 0 to count-1 with fresh badges parented to the power meter. The local x
		// is the meter's world x plus 310 plus 50 per badge, so badge 2 sits at x+410.
		for(int i = 0; i < projectileBadges; i++)
		{
			if(heroProjectileBadges[i])
			{
				Destroy(heroProjectileBadges[i]);
			}
			
			GameObject projectileBadge = Instantiate(projectileAmountBadge, this.transform.position,this.transform.rotation) as GameObject;
			
			heroProjectileBadges[i] = projectileBadge;
			
			projectileBadge.transform.parent = heroPowerUpMeter.gameObject.transform;
			projectileBadge.transform.localScale = new Vector3(40f, 40f, 1f);
			
			projectileBadge.transform.localPosition = new Vector3(heroPowerUpMeter.transform.position.x + ( i * 50) + 310f, heroPowerUpMeter.transform.position.y, heroPowerUpMeter.transform.position.z);
		}
	}
	
	public void SetEnemyProjectileAmountBadges(int projectileBadges)
	{
		
		for(int i = 0; i < projectileBadges; i++)
		{
			// Enemy badges step left by 50 from the meter's x minus 35, mirroring the hero's row.
			Destroy(enemyProjectileBadges[i]);
			
			GameObject projectileBadge = Instantiate(projectileAmountBadge, this.transform.position,this.transform.rotation) as GameObject;
			
			enemyProjectileBadges[i] = projectileBadge;
			
			projectileBadge.transform.parent = enemyPowerUpMeter.gameObject.transform;
			projectileBadge.transform.localScale = new Vector3(40f, 40f, 1f);
			
			projectileBadge.transform.localPosition = new Vector3(enemyPowerUpMeter.transform.position.x + ( i * -50) - 35f, enemyPowerUpMeter.transform.position.y, enemyPowerUpMeter.transform.position.z);
		}
	}
	
	public void SetHeroLivesAmountBadges(int livesBadges)
	{
		// Lives badges go on the health bar in steps of 40, starting 160 to the right for the hero
		// and 160 to the left for the enemy.
		for(int i = 0; i < livesBadges; i++)
		{
			Destroy(heroLivesBadges[i]);
			
			GameObject livesBadge = Instantiate(livesAmountBadge, this.transform.position,this.transform.rotation) as GameObject;
			
			heroLivesBadges[i] = livesBadge;
			
			livesBadge.transform.parent = heroHealthBar.gameObject.transform;
			livesBadge.transform.localScale = new Vector3(40.5f, 35f, 1f);
			
			livesBadge.transform.localPosition = new Vector3(heroHealthBar.transform.position.x + ( i * 40) + 160f, heroHealthBar.transform.position.y, heroHealthBar.transform.position.z);
		}
	}
	
	public void SetEnemyLivesAmountBadges(int livesBadges)
	{		
		
		for(int i = 0; i < livesBadges; i++)
		{
			Destroy(enemyLivesBadges[i]);
			
			GameObject livesBadge = Instantiate(livesAmountBadge, this.transform.position,this.transform.rotation) as GameObject;
			
			enemyLivesBadges[i] = livesBadge;
			
			livesBadge.transform.parent = enemyHealthBar.gameObject.transform;
			livesBadge.transform.localScale = new Vector3(40.5f, 35f, 1f);
			
			livesBadge.transform.localPosition = new Vector3(enemyHealthBar.transform.position.x + ( i * -40) - 160f, enemyHealthBar.transform.position.y, enemyHealthBar.transform.position.z);
		}
	}
	
	public void RemoveHeroProjectile()
	{
		// Hides, without destroying, the badge whose slot equals the hero's current
		// projectileCount, so that count must stay within the badge array's bounds.
		if(heroProjectileBadges[puppetMaster.heroScript.projectileCount])
		{
			heroProjectileBadges[puppetMaster.heroScript.projectileCount].SetActive(false);
			
			
		}
	}
	
	public void RemoveEnemyProjectile()
	{
		if(enemyProjectileBadges[puppetMaster.enemyScript.projectileCount])
		{
			enemyProjectileBadges[puppetMaster.enemyScript.projectileCount].SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the lives badge at the given slot with no null or range check, so the slot must hold a
	/// badge.
	/// </summary>
	public void RemoveHeroLives(int amount)
	{
			heroLivesBadges[amount].SetActive(false);
	}
	
	public void RemoveEnemyLives(int amount)
	{
			enemyLivesBadges[amount].SetActive(false);
	}
	
	public void DisplayPoints(int howMany)
	{
		pointsLabel.text = howMany.ToString();
	}
	
	public void DisplayTest(string testText)
	{
		testerLabel.text = testText;
	}
	


	
	/// <summary>
	/// Starts the score chain: damage points count up, then gold, then pieces. Each step starts the
	/// next by name and adds its amount to matchPoints.
	/// </summary>
	public void TallyPanel(int tallyAmount)
	{
		tallyPanel.animation.Play("Panel In");
		StartCoroutine("CountUpPoints", tallyAmount);
	}
	
	/// <summary>
	/// Writes the final figures at once. The count-up coroutines are not stopped here, so they keep
	/// writing their labels until they finish.
	/// </summary>
	public void EndTally()
	{
		tallyLabel.text = damagePoints.ToString();
		tallyGoldLabel.text = puppetMaster.gold.ToString();
		tallyPiecesLabel.text = puppetMaster.bitsPieces.ToString();
		
		tallyMatchLabel.text = (damagePoints + puppetMaster.gold + puppetMaster.bitsPieces).ToString();
	}
	
	IEnumerator CountUpPoints(int tallyAmount)
	{
		damagePoints = tallyAmount;
		
		int i = 0;
		
		// Counts up in ten steps 0.1 seconds apart using integer division, then snaps to the exact
		// value. For example, 95 shows 9, 18 and so on up to 90, then 95. Amounts below 10 show 0
		// until the final snap.
		int tallyInc = tallyAmount/10;
		while(i < 10)
		{
			i++;
			tallyLabel.text = (tallyInc * i).ToString();
			yield return new WaitForSeconds(0.1f);
		}
		
		tallyLabel.text = tallyAmount.ToString();
		
		matchPoints += tallyAmount;
		
		StartCoroutine("CountUpGold", puppetMaster.gold);
	}
	
	IEnumerator CountUpGold(int tallyAmount)
	{
		
		int i = 0;
		
		int tallyInc = tallyAmount/10;
		while(i < 10)
		{
			i++;
			tallyGoldLabel.text = (tallyInc * i).ToString();
			yield return new WaitForSeconds(0.1f);
		}
		
		tallyGoldLabel.text = tallyAmount.ToString();
		
		// Gold is counted after damage points and added to the same running total.
		matchPoints += tallyAmount;
		
		StartCoroutine("CountUpPieces", puppetMaster.bitsPieces);
	}
	
	IEnumerator CountUpPieces(int tallyAmount)
	{
		int i = 0;
		
		int tallyInc = tallyAmount/10;
		while(i < 10)
		{
			i++;
			tallyPiecesLabel.text = (tallyInc * i).ToString();
			yield return new WaitForSeconds(0.1f);
		}
		
		tallyPiecesLabel.text = tallyAmount.ToString();
		
		matchPoints += tallyAmount;
		
		// The match total shown is matchPoints, which also holds amounts from earlier tallies on
		// this object.
		tallyMatchLabel.text = matchPoints.ToString();
	}
	
	/// <summary>
	/// Fixed swipe speeds that replace the value derived from the sensitivity slider until the
	/// slider changes again.
	/// </summary>
	public void SetSpeed1()
	{
		puppetMaster.moveSwipeSpeed = 0.05f;
	}
	
	public void SetSpeed2()
	{
		puppetMaster.moveSwipeSpeed = 0.22f;
	}
	
	public void SetSpeed3()
	{
		puppetMaster.moveSwipeSpeed = 0.3f;
	}
	
	
	public void ToggleWeapon()
	{
		puppetMaster.heroScript.EquipBody();
	}

	
	public void ToggleControl()
	{
		// Two-swipe mode limits the swipe region to half the screen width; one-swipe mode uses the
		// full width.
		if(puppetMaster.useOneSwipe)
		{
			controlLabel.text = "Two Swipes";
			puppetMaster.useOneSwipe = false;
			puppetMaster.screenWidthLimit = .5f;
		}
		else
		{
			controlLabel.text = "One Swipe";
			puppetMaster.useOneSwipe = true;
			puppetMaster.screenWidthLimit = 1f;
		}
		

	}
	
	public void PauseGame()
	{
		isPaused = true;
		// A time scale of 0 also stalls every WaitForSeconds coroutine in this class, such as the
		// pulses, alerts and tallies, until ResumeGame.
		Time.timeScale = 0;
	}
	
	public void ResumeGame()
	{
		
		isPaused = false;
		Time.timeScale = 1;

		// Slider values are saved to PlayerPrefs on resume, and Start, ResetGUI and StartFight
		// read them back.
		PlayerPrefs.SetFloat("SFXVolume", sfxSlider.sliderValue);
		PlayerPrefs.SetFloat("SensitivitySlider", sensitivitySlider.sliderValue);
		PlayerPrefs.SetFloat("MusicVolume", musicSlider.sliderValue);
	}
	
	public void QuitMatch()
	{
		ResumeGame();
		// CHOOSEHERO is saved before the reload so that Start opens the hero chooser.
		PlayerPrefs.SetString("GAMESTATE", "CHOOSEHERO");
		Application.LoadLevel("Game");
	}


	
	public void EndGame()
	{
		ResumeGame();
		Application.LoadLevel("Setup");
	}

	public void NextLevel()
	{
		// The level comes from PlayerPrefs, not the current field, then rises by one up to a cap
		// of 10, so 10 stays 10. Only the hero is re-adjusted here, and the result is saved back.
		puppetMaster.masterLevel = PlayerPrefs.GetFloat("MASTERLEVEL");
		puppetMaster.masterLevel++;
		
		if(puppetMaster.masterLevel > 10f)
			puppetMaster.masterLevel = 10.0f;
		
		heroLevelLabel.text = puppetMaster.masterLevel.ToString();
		
		puppetMaster.heroScript.AdjustForMasterLevel();
		
		PlayerPrefs.SetFloat("MASTERLEVEL", puppetMaster.masterLevel);
	}
	
	public void PrevLevel()
	{
		// Mirror of NextLevel with a floor of 1, so 1 stays 1.
		puppetMaster.masterLevel = PlayerPrefs.GetFloat("MASTERLEVEL");
		puppetMaster.masterLevel--;
		
		if(puppetMaster.masterLevel < 1f)
			puppetMaster.masterLevel = 1.0f;
			
		heroLevelLabel.text = puppetMaster.masterLevel.ToString();
		
		puppetMaster.heroScript.AdjustForMasterLevel();
		
		PlayerPrefs.SetFloat("MASTERLEVEL", puppetMaster.masterLevel);
	}
	
	//slider changes
	public void OnMusicSliderChange()
	{
		Camera.main.SendMessage("SetMusicVolume", musicSlider.sliderValue);

	}
	
	public void OnSFXSliderChange()
	{
		Camera.main.SendMessage("SetSFXVolume", sfxSlider.sliderValue);
	}
	
	public void OnSensitivitySliderChange()
	{
		// Same mapping as StartFight: slider 0 to 1 becomes a swipe speed of 0.3 to 0.4.
		puppetMaster.moveSwipeSpeed = (sensitivitySlider.sliderValue * 0.1f) + 0.3f;
	}
	
	public void StoreFail()
	{
		
	}
}
