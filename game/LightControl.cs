/*
 * Each frame sets the ambient light and the spotlight to one colour blended from startColor to
 * endColor.
 */
using UnityEngine;
using System.Collections;

public class LightControl : MonoBehaviour {
	public Color startColor;
	public Color endColor;
	public Light spotLight;
	public float lightSpeed;
	bool isOn;
	// Use this for initialization
	void Start () {
		isOn = true;
		StartCoroutine  (UpdateRoutine());
	
	}
	
	public IEnumerator UpdateRoutine(){
		
		while (isOn) {
			// Lerp clamps to 0–1, so with lightSpeed 0.1, endColor holds from 10 seconds of game
			// time on.
			var lerp = Time.time *lightSpeed;
			Color lerpColor = Color.Lerp (startColor, endColor, lerp);
			RenderSettings.ambientLight = lerpColor;
			spotLight.color = lerpColor;

			yield return null;
		} 
	}

}
