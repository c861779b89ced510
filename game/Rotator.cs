/*
 * Spins this object about its local up axis, scaled by frame time.
 */
using System;

[Serializable]
public class Rotator : UnityEngine.MonoBehaviour
{
	
	public void Update()
	{
		this.transform.Rotate((UnityEngine.Vector3.up * (UnityEngine.Time.deltaTime * 200000)));
	}
	
	public void Main()
	{
		return;
	}
}
