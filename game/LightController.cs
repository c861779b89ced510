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
	/// Fade flags are sent before speed and colours; the fades are SetMaster's, the rest go to the
	/// StoryTeller object found in Awake.
	/// </summary>
	public void SendLighting () {
		if (fadeIn)
			GameObject.Find ("SetMaster").SendMessage ("FadeIn"); 
		if (fadeOut)
			GameObject.Find ("SetMaster").SendMessage ("FadeOut");
		storyTeller.SendMessage ("SetLightSpeed", lightSpeed); 
		storyTeller.SendMessage ("SetStartLightColor", startColor);
		storyTeller.SendMessage ("SetEndLightColor", endColor );
	}

}
