/*
 * Runs the title screen. On Start it seeds missing preferences, slides in either the new-game
 * panel or the start panel depending on whether a saved GAMESTATE exists, and highlights the
 * stored difficulty. The New*Game methods reset preferences, record the difficulty and a
 * MASTERLEVEL, and raise goLoad. Update then counts frames and loads the next scene. Start and
 * every new game both call SetDevicePref, so the hero and enemy defaults come back after a wipe.
 */
using UnityEngine;

public class Setup : MonoBehaviour {

	public GameObject storyModeObject;
	public GameObject battleModeObject;
	public GameObject resumeGameButton;
	public GameObject newGameButton;
	int episodeNumber;
	int loadlock;
	bool goLoad;
	bool tutorialLock;
	string controlType;
	public GameObject newPanel, startPanel, difficultyLabel, difficultyExit;
	string deviceModel;
	public ButtonPulse easyButton, mediumButton, hardButton;
	public GameObject storeController;

	
	public void Start(){
		SetDevicePref();
		//init the settings
		if(!PlayerPrefs.HasKey("SensitivitySlider")){
			PlayerPrefs.SetFloat("SensitivitySlider",.5f);
		}
		// With no GAMESTATE, nothing has been started yet or the prefs were wiped. Only the
		// new-game panel is shown, without the difficulty label or exit.
		if (!PlayerPrefs.HasKey("GAMESTATE")){
			newPanel.animation.Play("Panel_Down");
			difficultyLabel.SetActive(false);
			difficultyExit.SetActive(false);

		}
		else{
			startPanel.animation.Play("Panel_Down");
		}

		if (!PlayerPrefs.HasKey("ControlType")){
				PlayerPrefs.SetString("ControlType", "Swipe");
			}
		controlType = PlayerPrefs.GetString("ControlType");
		// A missing or unknown DIFFICULTY reads as an empty string and falls through to the medium
		// button.
		if (PlayerPrefs.GetString("DIFFICULTY") == "easy")
			easyButton.enabled = true;
		else if (PlayerPrefs.GetString("DIFFICULTY") == "medium")
			mediumButton.enabled = true;
		else if (PlayerPrefs.GetString("DIFFICULTY") == "hard")
			hardButton.enabled = true;
		else
			mediumButton.enabled = true;
		
	} 
	
	public void Update(){
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		// Tilt steers gravity sideways: an accelerometer x of 0.5 gives (15, -40, 0).
		Physics.gravity = new Vector3(Input.acceleration.x * 30, -40, 0);
		if (goLoad){
			loadlock++;
			// loadlock counts frames after goLoad is set, so the scene load starts from the 31st
			// frame on.
			if (loadlock > 30){
				if (PlayerPrefs.GetString("GAMESTATE") == "NEWGAME")
					Application.LoadLevel("IntroCottage");
				else
					Application.LoadLevel("Game");		
			}
		}
	}
	
	
	
	
	
	public void ChangeControlSwipe(){
		PlayerPrefs.SetString("ControlType", "Swipe");
		controlType = "Swipe";		
	}
	public void ChangeControlButton(){
		PlayerPrefs.SetString("ControlType", "Button");
		controlType = "Button";		
	}
	
	public void NewEasyGame(){
		// Unless UNLOCKED is "true", every preference is erased, including SensitivitySlider and
		// ControlType, which Start seeds again only on its next run. SetDevicePref then restores
		// the hero and enemy defaults.
		if(PlayerPrefs.GetString("UNLOCKED") != "true")
		PlayerPrefs.DeleteAll();
		SetDevicePref();
		PlayerPrefs.SetString("GAMESTATE", "NEWGAME");
		PlayerPrefs.SetString("DIFFICULTY", "easy");
		PlayerPrefs.SetFloat("MASTERLEVEL",1);
		goLoad = true;
	}
	
	public void NewMediumGame(){
		if(PlayerPrefs.GetString("UNLOCKED") != "true")
		PlayerPrefs.DeleteAll();
		SetDevicePref();
		PlayerPrefs.SetString("GAMESTATE", "NEWGAME");
		PlayerPrefs.SetString("DIFFICULTY", "medium");
		PlayerPrefs.SetFloat("MASTERLEVEL",3);
		Debug.Log("masterlvel set " + PlayerPrefs.GetFloat("MASTERLEVEL",3));
		goLoad = true;
	}
	
	public void NewHardGame(){
		if(PlayerPrefs.GetString("UNLOCKED") != "true")
		PlayerPrefs.DeleteAll();
		SetDevicePref();
		PlayerPrefs.SetString("GAMESTATE", "NEWGAME");
		PlayerPrefs.SetString("DIFFICULTY", "hard");
		PlayerPrefs.SetFloat("MASTERLEVEL",6);
		goLoad = true;
	}
	
	public void GameTraining(){
		
		Application.LoadLevel("GameTraining");
		PlayerPrefs.SetString("GAMESTATE", "TRAINING");

			
	}
	
	
	
	
	
	
	public void SetDevicePref(){

		if(!PlayerPrefs.HasKey("HEROLEVEL_KarateKnight")) PlayerPrefs.SetInt("HEROLEVEL_KarateKnight",1);
		if(!PlayerPrefs.HasKey("HERO_KarateKnight" + "ENEMYLEVEL_Bandit")) PlayerPrefs.SetInt("HERO_KarateKnight" + "ENEMYLEVEL_Bandit", 1);
		if(!PlayerPrefs.HasKey("EnemyIndex")) PlayerPrefs.SetInt("EnemyIndex", 2);
		// Aspect buckets: 1.78 gives "16:9", 1.6 gives "3:2", and 1.33 falls through to "4:3".
		if (Camera.main.aspect >= 1.7f)
			PlayerPrefs.SetString("DeviceAspect", "16:9");
		else if (Camera.main.aspect >= 1.5f)
			PlayerPrefs.SetString("DeviceAspect", "3:2");
		else
			PlayerPrefs.SetString("DeviceAspect", "4:3");
	}
	
}
