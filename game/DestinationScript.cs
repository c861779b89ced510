/*
 * On start, sends this destination's enemies and plot text by message to the StoryTeller object,
 * which is found on Awake.
 */
using UnityEngine;

[System.Serializable]
public class DestinationScript : MonoBehaviour{
	public Vector2[]  enemyPos;
	public float[]  enemyType;
	public string[]  plotText;
	private GameObject  storyTeller;

public virtual void  Awake (){
	storyTeller = GameObject.Find("StoryTeller");
}
	
public virtual void  Start (){
	if(enemyType != null){
		SendAddEnemy();
	}
	
	if(plotText != null){
		SendPlotText();
	}
}

public virtual void  SendAddEnemy (){
	for(var i=0; i< enemyPos.Length; i++){
		// Packs the position into x,y and the enemy type into z, so enemyType needs at least as
		// many entries as enemyPos; for example, (4,2) with type 1 sends (4,2,1).
		var enemyPosType = new Vector3(enemyPos[i].x, enemyPos[i].y, enemyType[i]);
		storyTeller.SendMessage("AddEnemy", enemyPosType );
	}
}

public virtual void  SendPlotText (){
	storyTeller.SendMessage("DisplayPlotText", plotText);
}

public virtual void  Main (){}
}
