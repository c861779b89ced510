using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScrollingEnemy : MonoBehaviour{

		//leftBound designates the x location at which the sprite will reset to the opposite side of the stage.
		//	This does not imply that there's a corresponding rightBound because the sprite is not necessarily 
		//	starting onstage, or does not necessarily end at the right of the stage.
	public	int		leftBound;
	public	int		myMoveSpeed = 50;	//"moveSpeed" is already dedicated to how fast the set moves; 
										//	"myMoveSpeed" is the speed this object moves at on its own
	public	int		loopAmount;	//loopAmount allows you to limit the number of times the object moves across the stage.
	
	public	bool	endlessLoop;	//endlessLoop names itself

	public	int		startDelay;	//startDelay allows designer to create a delay before the object begins its journey across the stage.
	public	int		hitpoints;		//hitpoints is how many time GotHit needs to be called before GotKilled is called
	public	int		healthAdd;	//number of points to give the player after killing this enemy
	public	int		goldAdd;		//number of gold coins to give the player after killing this enemy
	public	GameObject	replacement;	//this is whatever the object should swap itself for after its gotkilled. Making this null means it just goes away.
	
	private	GameObject	thisReplacement;	//holds the new victim made.
	
	private	bool	isAlive = true;		//isAlive holds currentstate of knight
	private	GameObject	puppetMaster;	//puppetMaster finds PuppetMaster when the scene starts, then uses SendMessage 
										//	to add points too killing
	private	bool	isMoving = true;
	private	int		loopNumber;
	private	Vector2 startPos;
	
	public	virtual void Awake () {
		puppetMaster = GameObject.Find("PuppetMaster");	//Call the PuppetMaster object at load-up
	}
	
	public	virtual IEnumerator Start () {	//Basically sets bat up
		
		// startPos is taken before the delay, so every reset returns to the x the enemy was placed
		// at, not wherever it was when the delay ended. Only x is restored later; y is never
		// reset.
		startPos = new Vector2(transform.position.x, transform.position.y);
		
		// startDelay is whole seconds. The enemy holds its placed position until the delay ends.
		yield return new WaitForSeconds (startDelay);	//disappear for the startdelay time...
		StartCoroutine(MovePiece());	//...then initialize movement cycle
	}

	public	virtual IEnumerator MovePiece (){
			while (isMoving == true){	//This moves the bat across the screen until we are told to stop. 
				Vector3 newPos = this.transform.position;
				// myMoveSpeed is in world units per second and ignores SetMaster.moveSpeed, so
				// this enemy keeps its own pace whatever the set speed is.
				newPos.x = this.transform.position.x - myMoveSpeed * Time.deltaTime; 
				this.transform.position = newPos;
				if(transform.position.x < leftBound){
					ResetPiece();	//"ResetPiece" does the loopControl stuff if it's not done.
				}//end of if
				yield return null;
			}//end of while
	}

	public	virtual void ResetPiece(){
		// The decrement happens before the test. Unless endlessLoop is set, a loopAmount of 1 gives a
		// single crossing, and 0 or less destroys the enemy on its first reset.
		loopAmount--;
		if (endlessLoop || loopAmount>0){
		Vector3 resetPos = transform.position;
		resetPos.x = startPos.x;
		transform.position = resetPos;
		} else{		//This destroys the prefab
		Destroy(gameObject);
		}//end of else
	}
		
	public	virtual void OnTriggerEnter (Collider other){	
		if(other.collider.transform.tag == "Sword"){	//sword tagged
			GotHit();
		}//end of swordTag
	}//end of OnTriggerEnter

	public	virtual void GotHit (){
		hitpoints--;
		if (hitpoints<=0){
			GotKilled();
		}//end of if
	}//end of GotHit

	public	virtual void GotKilled (){
		//make the new victim
		if(replacement){
		thisReplacement = (GameObject)Instantiate(replacement, transform.position, Quaternion.identity);
		}//end of if replacement
		
		//The following does health and gold assignment if they are there.
		//These checks are done to save memory, if we never have to do a particular one this should save the cycles required to 
		//	send the messages, which are bupkiss to pass anyway.
		
		if(healthAdd>0){
		// Both messages need a "PuppetMaster" object to exist when Awake runs, with methods of
		// these exact names.
		puppetMaster.SendMessage("AddHealth", healthAdd);
		}//end of if healthAdd 
		
		if(goldAdd>0){
		puppetMaster.SendMessage("AddGold", goldAdd);
		}//end of if goldAdd itself
		
		// A kill uses up one loop like reaching leftBound. hitpoints is not restored, so an enemy
		// that is sent back dies again on its next hit.
		ResetPiece();	//reset the object to desired initial position
	}//end of GotKilled
}
