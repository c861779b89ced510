/*
 * Retags a limb as cuttable on request, and sets isHero when the root object is tagged Hero.
 */
using UnityEngine;

public class LegCollider : MonoBehaviour {


	public GameObject limbToCut;
	int hitMax = 3;
	public bool isHero;
	public Weapon weaponScript;
	// Use this for initialization
	void Start () {
		if (transform.root.tag == "Hero")
						isHero = true;

	}

	public void MakeCuttable(){
		limbToCut.transform.tag = ("cuttable");

	}

}
