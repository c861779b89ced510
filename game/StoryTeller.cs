/*
 * Sets up the stage for a round and moves it along. EpisodeBuilder picks weather, skirt materials
 * and the journey and destination lists, then BeginGame starts either a battle or a journey
 * segment, while a coroutine fades the spotlight between two colors. Journey and destination
 * segments are activated in turn through their indexes, which toggles the static
 * PuppetMaster.isJourneyOn and messages the SetMaster object. Enemies are spawned from allEnemies
 * by index.
 */
using UnityEngine;
using System.Collections;

public class StoryTeller : MonoBehaviour {

	//these are the main path with proceedural section in between
	//arranged in order they appear
	public GameObject[] journey;
	public GameObject[] destination;
	
	
	public GameObject[] episode0Journey;
	public GameObject[] episode0Destination;
	
	public GameObject[] episode1Journey;
	public GameObject[] episode1Destination;

	public GameObject[] episode2Journey;
	public GameObject[] episode2Destination;

	public GameObject[] episode3Journey;
	public GameObject[] episode3Destination;
	
	public Material[] floorskirtMaterialEpisode0;
	public Material[] floorskirtMaterialEpisode1;
	public Material[] floorskirtMaterialEpisode2;
	public Material[] floorskirtMaterialEpisode3;

	
	public GameObject[] weather;

	
	public GameObject[] allEnemies;
	public Material[] backdropMaterial;
	Material[] floorskirtMaterial;
	public Material battlefloorskirtMaterial;
	public Material battleBackdropMaterial;
	
	public int backdropIndex;
	public int floorskirtIndex;
	
	public int journeyIndex;
	public int destinationIndex;
	
	public MeshRenderer stageBackdrop;
	public MeshRenderer stageSkirt;
	
	PuppetMaster puppetMaster;
	GameObject setMaster;
	GameObject enemies;
	int episodeNumber;
	
	int plotTextIndex;
	
	//lighting
	public Light spotLight;
	public Color startColor;
	public Color endColor;
	Color lerpColor;
	float lerp;
	public float lightSpeed;

	
	//battle specific
	bool isOn = true;
	int battleIndex;
	string[] plotTexts;
	
	public Transform puppetPieces;

	
	/// <summary>
	/// Awake runs before Start, so setMaster and puppetMaster are found before any segment method
	/// uses them.
	/// </summary>
	public void Awake(){
		episodeNumber = PlayerPrefs.GetInt("EpisodeNumber");
		setMaster = GameObject.Find("SetMaster");
		puppetMaster = GameObject.Find("PuppetMaster").GetComponent("PuppetMaster") as PuppetMaster;
		

	}
	
	public void Start(){
	
		EpisodeBuilder();
		BeginGame();
		StartCoroutine(UpdateLightColorRoutine());
	}
	
	public void EpisodeBuilder(){
	
		// The episode number read in Awake is overwritten here, so only the 99 branch below runs
		// and BeginGame goes on to BeginBattle.
		episodeNumber = 99;
		if (episodeNumber == 0){
			weather[0].SetActiveRecursively(true);
			floorskirtMaterial = floorskirtMaterialEpisode0;
			journey = episode0Journey;
			destination = episode0Destination;
			SetStage(0,0);
		}
		if (episodeNumber == 1){
			weather[1].SetActiveRecursively(true);
			floorskirtMaterial = floorskirtMaterialEpisode1;
			journey = episode1Journey;
			destination = episode1Destination;
		SetStage(1,1);
		}
		if (episodeNumber == 2){
			weather[2].SetActiveRecursively(true);
			floorskirtMaterial= floorskirtMaterialEpisode2;
			journey = episode2Journey;
			destination = episode2Destination;
			SetStage(2,2);
		}
		if (episodeNumber == 3){
			weather[3].SetActiveRecursively(true);
			floorskirtMaterial = floorskirtMaterialEpisode3;
			journey = episode3Journey;
			destination = episode3Destination;

			SetStage(3,3);
		}
		if (episodeNumber == 99){
			floorskirtMaterial = floorskirtMaterialEpisode0;
			stageBackdrop.material = battleBackdropMaterial;
		}
		
	}
	
	public void SetStage(int whichBack, int whichFloor){

		stageBackdrop.material = backdropMaterial[episodeNumber];

	}
	
	public void BeginGame(){
		
		if (episodeNumber == 99)
			BeginBattle();
		else
			BeginJourney();
	}
	
	public void BeginBattle(){
		stageSkirt.material = battlefloorskirtMaterial;
		

	}
	
	/// <summary>
	/// The index is advanced before use. Once it passes the last journey entry, EndEpisode runs
	/// instead of a segment being activated.
	/// </summary>
	public void BeginJourney(){
			journeyIndex++;
		stageSkirt.material = floorskirtMaterial[journeyIndex];
		if (journeyIndex > journey.Length -1){

			EndEpisode();
		}
		else{
		
			PuppetMaster.isJourneyOn = true;
			journey[journeyIndex].SetActiveRecursively(true);		
		}
		
	}
	
	/// <summary>
	/// Each destination halts the set's movement and clears isJourneyOn, which BeginJourney sets
	/// again for the next segment.
	/// </summary>
	public void BeginDestination(){
		destinationIndex++;
		if (destinationIndex > destination.Length -1){

			EndEpisode();
		}
		else{
		
			destination[destinationIndex].SetActiveRecursively(true);
			setMaster.SendMessage("StopMovement");
			PuppetMaster.isJourneyOn = false;
			
		}
	}
	
	
	public void EndEpisode(){
		Debug.Log("Episode is finished");

		
		
		
		
	}
	public void AddEnemy(Vector3 whichPuppet){
	
		GameObject thisPuppet = null;
		// The Vector3 packs the spawn spot in x and y and the prefab index in z, and the enemy is
		// placed at depth 14. Weapon and WeaponDrop compare root names against "Enemy" for
		// pickups.
		thisPuppet = Instantiate(allEnemies[(int)whichPuppet.z], new Vector3(whichPuppet.x,whichPuppet.y,14), Quaternion.identity)
			as GameObject;
		thisPuppet.name = "Enemy";
		

	}
	
	/// <summary>
	/// Run as a coroutine: after the GoldDrop message and five seconds, battle mode does nothing
	/// more, while story mode starts the next journey segment.
	/// </summary>
	public IEnumerator DefeatEnemy(){
		setMaster.SendMessage("GoldDrop");
		yield return new WaitForSeconds(5);
		if (episodeNumber == 99){
			
		}
		else
			BeginJourney();
	}
	
	public void NextBattle(){
		AddEnemy(new Vector3(50,70,battleIndex));
		battleIndex++;
		// battleIndex cycles through allEnemies: with three prefabs, successive calls spawn 0, 1,
		// 2, 0.
		if (battleIndex >= allEnemies.Length)
			battleIndex = 0;
	}
	public void DisplayPlotText(string[] whichTexts){
		plotTexts = whichTexts;
		plotTextIndex = 0;
		if (plotTextIndex < plotTexts.Length){

		}
		
	}
	
	public void NextPlotText(){
		plotTextIndex++;
		// Must follow DisplayPlotText, which sets plotTexts. Once the index reaches its length,
		// the journey resumes.
		if (plotTextIndex < plotTexts.Length){
		}
		if (plotTextIndex >= plotTexts.Length)
			BeginJourney();
	}
	
	
	public IEnumerator UpdateLightColorRoutine(){
		while (isOn){
			// lerp grows by lightSpeed each frame and Color.Lerp clamps it at 1. With a speed of
			// 0.01, the light reaches endColor after 100 frames and stays there.
			lerp += lightSpeed;
			lerpColor = Color.Lerp(startColor, endColor, lerp);
			spotLight.color = lerpColor;
			yield return null;
		}
	}
	
	public void SetLightSpeed(float newLightSpeed){
		lightSpeed = newLightSpeed;
	}

	
	public void SetStartLightColor(Color newStartColor){
		// Resetting lerp replays the fade from the new start color, while SetEndLightColor keeps
		// the current progress.
		lerp = 0;
		startColor = newStartColor;
	}
	
	public void SetEndLightColor(Color newEndColor){
		endColor = newEndColor;
	}
	
	public void IntroSolo(){
	}
}
