/*
 * Exposes a hit-point count and attack, jump, action, hit and death methods whose bodies are all
 * empty.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSkeleton : MonoBehaviour {
	
	public int hitPoints;
		
	public void AttackSwingDown () {
	}
	
	public void AttackSwingUp () {
	}
	
	public void AttackSwingForward () {
	}
	
	public void AttackSwingDownBack () {
	}
	
	public void Jump () {		
	}
	
	public void Action () {
	}
	
	public void GotHit () {
	}
	
	public void Die () {
	}
	
	public void Main () {}
}
