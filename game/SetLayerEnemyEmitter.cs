using UnityEngine;
using System.Collections;

[System.Serializable]
public class SetLayerEnemyEmitter : MonoBehaviour{

	public	bool		dontMove;	//set true in the inspector when we want this to play like a layer (no movement with the set,
									//	run at moveSpeed)
	public	int			layerBound;	//the inverse location compared to the camera at which this layer should be destroyed
	public	int			myMoveSpeed = 50;	//"moveSpeed" is already dedicated to how fast the set moves; 
											//	"myMoveSpeed" takes that into account, in addition to
											//	being longer to move at its own speed
	public	int			loopAmount;	//loopAmount allows you to limit the number of times the boid moves across the stage.
	
	public	bool		hasMarker;	//hasMarker names itself
	public	int			destinationMarker;	//the x distance the layer will travel before delivering a message to the
											//	StoryTeller to begin the next thing
	
	private	bool		isMoving = true;
	private	GameObject	storyTeller;	//storyTeller tells the story
	
	private	int			loopNumber;
	
	
	public	virtual void Awake () {
		storyTeller = GameObject.Find("StoryTeller");	//Call the StoryTeller object at load-up
	}
	
	public	virtual void Start () {	//Basically sets the layer up
		StartCoroutine(MovePiece());	//...then initialize movement cycle
	}

	public	virtual IEnumerator MovePiece (){
			while (isMoving == true){	//This moves the layer across the screen until we are told to stop. 
				Vector3 newPos = this.transform.position;
				// The speeds multiply, so 2 × 50 moves 100 units per second, and a set speed of 0
				// holds this layer still.
				newPos.x = this.transform.position.x - SetMaster.moveSpeed * myMoveSpeed * Time.deltaTime; 
				this.transform.position = newPos;
				if(transform.position.x < layerBound){
					ResetPiece();	//"ResetPiece" does the loopControl stuff if it's not done.
				}//end of if
				if(transform.position.x < destinationMarker && hasMarker == true){
					ReachedDestination();
				}//end of marker check
				yield return null;
			}//end of while
	}

	/// <summary>
	/// The message goes out once. Clearing hasMarker stops it being sent every frame while x stays
	/// below destinationMarker.
	/// </summary>
	public	virtual void ReachedDestination(){
		//shake up the story	
		storyTeller.SendMessage("BeginDestination");
		//turn off the marker so this doesn't keep happening
		hasMarker = false;
	}
	
	public	virtual void ResetPiece(){
		loopNumber++;
		// loopNumber counts resets. With loopAmount 2 the layer is reset twice and deactivated on
		// its third pass; deactivating it also stops MovePiece.
		if(loopAmount<loopNumber){	//This destroys the prefab	
		gameObject.SetActiveRecursively(false);
		} else{
		// The reset goes to world x 0, not to the layer's starting x.
		Vector3 resetPos = transform.position;
		resetPos.x = 0;
		transform.position = resetPos;
		}//end of else
	}
	
}
