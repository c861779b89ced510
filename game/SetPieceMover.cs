using UnityEngine;
using System.Collections;

[System.Serializable]
public class SetPieceMover : MonoBehaviour{

	public	int		leftBound;
	public	int		rightBound;
	public	int		myMoveSpeed = 5;
	
	private	bool	isMoving = true;
	
	public	virtual void Start () {	//Basically sets the backdrop up
		
		StartCoroutine(MovePiece());	//...then initialize movement cycle
	}

	public	virtual IEnumerator MovePiece (){
			while (isMoving == true){	//This moves the platform across the screen until we are told to stop. 
				Vector3 newPos = this.transform.position;
				// Here the speeds add rather than multiply. A set speed of 10 plus 5 moves the
				// piece at 15 units per second.
				newPos.x = this.transform.position.x - (SetMaster.moveSpeed + myMoveSpeed) * Time.deltaTime; 
				this.transform.position = newPos;
				if(transform.position.x < leftBound){
					ResetPiece();	//"ResetPiece" does the loopControl stuff if it's not done.
				}//end of if;
				yield return null;
			}//end of while
	}

	public	virtual void ResetPiece(){
		Vector3 resetPos = transform.position;
		// The piece wraps with no loop limit. Any distance it went past leftBound is dropped, so
		// gaps between tiled pieces can shift by up to one frame's movement.
		resetPos.x = rightBound;
		transform.position = resetPos;
	}
}
