/*
 * Scrolls a piece left each frame at SetMaster.moveSpeed times myMoveSpeed, wrapping it to x 0
 * below layerBound until its loops run out, then deactivating it. Passing destinationMarker tells
 * StoryTeller to BeginDestination.
 */
using UnityEngine;
using System.Collections;

public class MarkerTrackScript : MonoBehaviour {
		public bool dontMove;
		public int layerBound;
		public int myMoveSpeed = 50;
		public int loopAmount;
		public bool hasMarker;
		public int destinationMarker;
		bool isMoving=true;
		GameObject storyTeller;
		int loopNumber;




		void Awake(){
		storyTeller = GameObject.Find ("StoryTeller");
	}

		void Start () {
		StartCoroutine (MovePiece ());
	}


		public IEnumerator MovePiece(){
				while (isMoving) {
						transform.position = new Vector3 (transform.position.x - SetMaster.moveSpeed * myMoveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
						if (!(transform.position.x >= layerBound))
				ResetPiece ();
			if (!(transform.position.x >= destinationMarker) && hasMarker)
				ReachedDestination ();


			yield return null;
						}


		}

	public void ReachedDestination(){
		storyTeller.SendMessage ("BeginDestination");
		// Cleared so the message is sent only once.
		hasMarker = false;
	}

		public void ResetPiece(){
				loopNumber++;
				// With loopAmount 2 the piece wraps twice and is deactivated at the third reset.
				if (loopAmount < loopNumber)
						gameObject.SetActive (false);
				else
						transform.position = new Vector3 (0, transform.position.y, transform.position.z);
		}

}
