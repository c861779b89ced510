/*
 * Acts as the main camera's audio and camera controller, which other objects drive by message: it
 * plays sound effects over a pool of AudioSources, switches music tiers, spawns pickup effects and
 * toggles hero tracking. Each sound effect takes the first idle channel in audioChannels, so a
 * request made while every channel is busy is dropped. The music tier methods set
 * musicLibrary_position, and SetMusic1 then picks a random clip from the matching array. Win and
 * unlock stingers go through the same music channel. TrackCamera sets targetHero and trackCamera
 * together, and LateUpdate uses both to follow the hero.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour{
	
public AudioClip dragonDefeatClip;
public AudioClip winRoundClip;
public AudioClip winMatchClip;
public AudioClip unlockAssetClip;
public AudioClip unlockPuppetClip;
public AudioClip saveDamselClip;
public AudioClip lineSnapClip;
public AudioClip winnerTrumpetClip;
public AudioClip loserTrumpetClip;
public AudioClip roundStartClip;
public AudioClip cutColliderClip;
/// <summary>
/// Indexed by the int sent with PlayAudioFromLibrary messages; an index outside the array throws.
/// </summary>
public AudioClip [] audioClipLibrary;
public AudioSource [] audioChannels;
public AudioSource musicChannel;
public Transform  targetHero;
public bool  trackCamera;
public AudioClip [] musicLibrary_1_intro;
public AudioClip [] musicLibrary_1_low;
public AudioClip [] musicLibrary_1_mid;
public AudioClip [] musicLibrary_1_hi;
/// <summary>
/// Chooses which music array SetMusic1 draws from (intro, low, mid or hi); any other value plays
/// nothing.
/// </summary>
public string  musicLibrary_position;
public AudioClip [] swordHits;
public AudioClip [] stickHits;
public AudioClip [] swordMisses;
public Vector3  startingPos;
public Vector3  startingRot;
/// <summary>
/// Applied to each sfx channel when it starts a clip; Start sets it to 0.5, and SetSFXVolume scales
/// its input by 0.3.
/// </summary>
public float  sfxChannelVolume;
public GameObject  pickupVFX;
/// <summary>
/// While this spawned effect exists, PickupVFX spawns nothing new.
/// </summary>
private GameObject  thisPickupVFX;

public virtual void Start (){
	sfxChannelVolume = .5f;
	startingPos = gameObject.transform.position;
	startingRot = gameObject.transform.eulerAngles;
}

public virtual void  musicPositionIntro (){
	musicLibrary_position = "intro";
	SetMusic1();
}
	
public virtual void  musicPositionLow (){
	musicLibrary_position = "low";
	SetMusic1();
}

public virtual void  musicPositionMid (){
	musicLibrary_position = "mid";
	SetMusic1();
}
	
public virtual void  musicPositionHi (){
	musicLibrary_position = "hi";
	SetMusic1();
}

public virtual void  SetMusic1 (){

	// Random.Range with int bounds excludes the maximum, so the index falls in 0..Length-1; an
	// empty array throws.
	if(musicLibrary_position == "intro")PlayMusic(musicLibrary_1_intro[Mathf.Abs(Random.Range(0, musicLibrary_1_intro.Length))]);
	if(musicLibrary_position == "low")PlayMusic(musicLibrary_1_low[Mathf.Abs(Random.Range(0, musicLibrary_1_low.Length))]);
	if(musicLibrary_position == "mid")PlayMusic(musicLibrary_1_mid[Mathf.Abs(Random.Range(0, musicLibrary_1_mid.Length))]);
	if(musicLibrary_position == "hi")PlayMusic(musicLibrary_1_hi[Mathf.Abs(Random.Range(0, musicLibrary_1_hi.Length))]);
}

public virtual void  PlayMusic ( AudioClip newClip   ){
	musicChannel.clip = newClip;
	// Play is called only when the channel is idle, so music that is already playing is not
	// restarted here.
	if(!musicChannel.isPlaying)musicChannel.Play();
	
}


public virtual void  StopMusic (){
	musicChannel.Stop();	
}

public virtual void  PlayLineSnapFX (){
	PlayAudio(lineSnapClip, false);
}

public virtual void  PlayRoundStartAudio (){
	PlayAudio(roundStartClip, false);
}

public virtual void  PlayWinnerAudio (){
	PlayAudio(winnerTrumpetClip, false);
}

public virtual void  PlayLoserAudio (){
	PlayAudio(loserTrumpetClip, false);
}

public virtual void  PlayDefeatDragonAudio (){
	PlayMusic(dragonDefeatClip);
}

public virtual void  PlaySaveDamsel (){

	PlayMusic(saveDamselClip);
}

public virtual void  PlayWinMatch (){

	PlayMusic(winMatchClip);
}

public virtual void  PlayWinRound (){

	PlayMusic(winRoundClip);
}

public virtual void  PlayUnlockAsset (){
	PlayMusic(unlockAssetClip);
}

public virtual void  PlayUnlockPuppet (){
	PlayMusic(unlockPuppetClip);
}

public virtual void  PlaySwordHits (){
	
	// The length check stops Random.Range(0,0) from returning 0 and indexing an empty array.
	if(swordHits.Length > 0)PlayAudio(swordHits[Mathf.Abs(UnityEngine.Random.Range(0, swordHits.Length))], false);
}

public virtual void  PlayStickHits (){
	
	// Stick hits and misses get a randomised pitch, while sword hits play at pitch 1.
	if(stickHits.Length > 0)PlayAudio(stickHits[Mathf.Abs(UnityEngine.Random.Range(0, stickHits.Length))], true);
}

public virtual void  PlaySwordMisses (){
	
	if(swordMisses.Length > 0)PlayAudio(swordMisses[Mathf.Abs(UnityEngine.Random.Range(0, swordMisses.Length))], true);
}

public virtual void  PlayCutColliderAudio (){
	PlayAudio(cutColliderClip, true);
}

public virtual void  PlayAudioFromLibraryNoPitch ( int whichClip   ){
	PlayAudio(audioClipLibrary[whichClip], false);
}

public virtual void  PlayAudioFromLibrary ( int whichClip   ){
	PlayAudio(audioClipLibrary[whichClip], true);
}

public virtual void  PlayAudio ( AudioClip newClip   ,   bool isRandom   ){
	// Scans the channels in order and takes the first idle one; if all are playing, the clip is
	// silently dropped.
	for(var i=0; i<audioChannels.Length; i++){
		if(!audioChannels[i].isPlaying){
 			audioChannels[i].volume = sfxChannelVolume;
			
			audioChannels[i].clip = newClip;
			
			// The float Range gives a pitch between 0.67 and 1.1, so repeated effects sound
			// varied.
			if(isRandom)
				audioChannels[i].pitch = UnityEngine.Random.Range (0.67f, 1.1f);
			else
				audioChannels[i].pitch = 1;
			
			audioChannels[i].Play();
			break;
		}
	}
}

public virtual void  PickupVFX ( Vector3 pickUpPos   ){
	// Unity's bool test treats a destroyed object as false, so a new effect can spawn once the
	// previous one is gone.
	if(!thisPickupVFX)	thisPickupVFX = Instantiate(pickupVFX, pickUpPos, Quaternion.identity) as GameObject;
}

public virtual void  LateUpdate (){

	// Looks at the hero's CamTarget, then eases x and y toward it and leaves z unchanged.
	if(trackCamera){
		transform.LookAt(targetHero);
		Vector3 newPos = transform.position;
		// A factor of deltaTime × 5 closes about 8% of the remaining gap per frame at 60 fps, so
		// the camera eases rather than snaps.
		newPos.x = Vector2.Lerp(transform.position, targetHero.transform.position, Time.deltaTime * 5).x;
		transform.position = newPos;
		newPos = transform.position;
		newPos.y = Vector2.Lerp(transform.position, targetHero.transform.position, Time.deltaTime * 5).y;
		transform.position = newPos;
	}
}

public virtual void  NoTrackCamera (){
	trackCamera = false;
	// Returns to a fixed position with zero rotation.
	transform.position = new Vector3(0,28,-140);
	transform.eulerAngles = new Vector3(0,0,0);
	
}

public virtual void  TrackCamera (){
	var hero = GameObject.FindWithTag("Hero");
	
	// Needs a Hero-tagged object with a child named CamTarget; FindWithTag returns null when there
	// is none, and then hero.transform throws.
	targetHero = hero.transform.Find("CamTarget");
	
	trackCamera = true;
	Camera.main.fieldOfView = 32;
}

public virtual void  SetMusicVolume ( float newVal   ){
	musicChannel.volume = newVal;
}

public virtual void  SetSFXVolume ( float newVal   ){
	// Passing 1 gives a channel volume of 0.3, which takes effect the next time a channel starts a
	// clip.
	sfxChannelVolume = newVal * .3f;
}


public virtual void  ZoomAndTranslateIn (){
}

public virtual void  ZoomAndTranslateOut (){
}

public virtual void  Main (){}
}
