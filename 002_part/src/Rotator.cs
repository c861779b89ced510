using System;

[Serializable]
public class Rotator : UnityEngine.MonoBehaviour
{
	
	override public void Update()
	{
		this.transform.Rotate((UnityEngine.Vector3.up * (UnityEngine.Time.deltaTime * 200000)));
	}
	
	override public void Main()
	{
		return;
	}
}
