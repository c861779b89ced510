/*
 * Moves a projectile along its local x axis every frame and destroys it once its world x passes
 * 100 or -100. Unless noString is set, Awake adds a child LineRenderer that the loop redraws each
 * frame from the projectile to 80 units above it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ProjectileScript : MonoBehaviour {
	
	public Material lineMaterial;
	public float lineSize;
	public LineRenderer starString;
	public float projectileDirection;
	public float projectileSpeed;
	public GameObject explosionFX;
	public GameObject debrisFX;
	public bool noString;
	public bool isDragonBreath;
	private GameObject thisExplosion;
	private bool isOn = true;
	private GameObject thisDebrisFX;
	
    public void Awake()
    {
        if (explosionFX)
            explosionFX.SetActive(false);
        if (!noString)
        {
            GameObject stringObject = new GameObject("string");
            starString = (LineRenderer)stringObject.AddComponent(typeof(LineRenderer));
            stringObject.transform.parent = transform;
            starString.SetWidth(lineSize, lineSize);
            starString.material = lineMaterial;
        }
    }
	
	public void Start () {
		
		// Turning layer-13 objects 180 degrees about y makes the local-right Translate move them
		// toward negative world x.
		if (gameObject.layer == 13){
			transform.eulerAngles = new Vector3(0,180,0);
		}
		StartCoroutine(MoveProjectile());
	}
	
	public System.Collections.IEnumerator MoveProjectile() {				
		// Unless isDragonBreath is set, any Inspector value of projectileSpeed is replaced with
		// 75.
		if (!isDragonBreath)
			projectileSpeed = 75;
		
		while (true) {		
			if (!noString){
			starString.SetPosition(0, new Vector3(transform.position.x, transform.position.y, transform.position.z));
			starString.SetPosition(1, new Vector3(transform.position.x, transform.position.y+80, transform.position.z));
			}
			transform.Translate(Vector3.right * projectileSpeed * Time.deltaTime);
			
			if (transform.position.x > 100){
				Destroy(gameObject);
			}
			if (transform.position.x < -100){
				Destroy(gameObject);
			}
			yield return null;
		}
	}
	
	public void Main () {}
}
