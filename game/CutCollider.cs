/*
 * Registers with PuppetMaster and plays library clip 2 when created, then plays the cut-collider
 * sound on each contact with a Floor-tagged object.
 */
using UnityEngine;

[System.Serializable]
public class CutCollider : MonoBehaviour{
	
public GameObject debris;
public GameObject blockDebris;
private GameObject thisDebris;
private GameObject puppetMasterObj;
public PuppetMaster puppetMaster;
public bool isHero;
	
	
public virtual void  Start (){
 	puppetMasterObj = GameObject.Find("PuppetMaster");
 	puppetMasterObj.SendMessage("AddBitsPieces");
	
	if(transform.root.tag == "Hero") isHero = true;
	
	Camera.main.SendMessage("PlayAudioFromLibrary", 2 );
}

public virtual void  OnCollisionEnter ( Collision other   ){
	// SendHit ignores its argument, so every floor contact replays the same sound.
	if(other.collider.transform.tag == "Floor")SendHit(other.collider.transform.tag);
}
	
public virtual void  SendHit ( string colliderType    ){
	
	Camera.main.SendMessage("PlayCutColliderAudio");
}

public virtual void  Main (){}

}
