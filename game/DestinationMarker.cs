/*
 * Caches the StoryTeller scene object on Awake; stopX is a serialized setting.
 */
using UnityEngine;

[System.Serializable]
public class DestinationMarker : MonoBehaviour{
	public int  stopX;
	private GameObject  storyTeller;

public virtual void  Awake (){
	storyTeller = GameObject.Find("StoryTeller");
}


public virtual void  Start (){
	
}


public virtual void  Main (){}
}
