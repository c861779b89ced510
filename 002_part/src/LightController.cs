using UnityEngine;

public class LightController : MonoBehaviour {
	public bool fadeIn;
	public bool fadeOut;
	public Color startColor;
	public Color endColor;
	public float lightSpeed;
	GameObject storyTeller;

	void Awake(){
		storyTeller =GameObject.Find ("StoryTeller");
	}


	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Fade flags are sent before speed and colours; every message needs the StoryTeller object
	/// found in Awake.
	/// </summary>
	public void SendLighting () {
		if (fadeIn)
			storyTeller.SendMessage ("FadeIn"); 
		if (fadeOut)
			storyTeller.SendMessage ("FadeOut");
		storyTeller.SendMessage ("SetLightSpeed", lightSpeed); 
		storyTeller.SendMessage ("SetStartLightColor", startColor);
		storyTeller.SendMessage ("SetEndLightColor", endColor );
	}

}
