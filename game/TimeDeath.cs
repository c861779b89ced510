/*
 * Destroys its own GameObject lifeInSeconds after Start, 1.5 seconds unless set otherwise.
 */
using UnityEngine;
using System.Collections;

public class TimeDeath : MonoBehaviour {
	public float lifeInSeconds = 1.5f;

	public IEnumerator Start () {

		yield return new WaitForSeconds(lifeInSeconds);
		if (gameObject)
			Destroy(gameObject);

	}

}
