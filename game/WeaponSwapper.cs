using UnityEngine;

/// <summary>
/// Every member is empty, so attaching this component has no effect at run time.
/// </summary>
public class WeaponSwapper : MonoBehaviour {
	


	public WeaponSwapper () {

	}
	// Use this for initialization
	public void Start () {

	}
	
	// Update is called once per frame
	public void Update () {

	}
}
