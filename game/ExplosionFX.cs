/*
 * On spawn, pushes every rigidbody within radius away from this point, then destroys itself after
 * two seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionFX : MonoBehaviour{
	
public float  radius;
public float  power;
	
public ExplosionFX(){
	radius = 20;
	power = 40; //power of force of explosion
}


public virtual IEnumerator Start (){
	var explosionPos = transform.position;
	
	Collider [] colliders = Physics.OverlapSphere (explosionPos, radius);
	
	foreach (var hit in colliders) {
		if(!hit) continue;
		
		if (hit.rigidbody)
			hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0f);
	}
	
    yield return new WaitForSeconds (2);
	
    Die();
}

public virtual void  Die (){
	Destroy(gameObject);
}
public virtual void  Main (){}
}
