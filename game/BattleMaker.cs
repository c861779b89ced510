/*
 * Steps the hero and enemy selection indices through puppetMaster.puppets and asks PuppetMaster to
 * add a hero or enemy at each step; ChooseBattle only logs.
 */
using UnityEngine;

[System.Serializable]
public class BattleMaker : MonoBehaviour{
public PuppetMaster  puppetMaster;
public int  heroIndex;
public int  enemyIndex;
public GameObject  heroPuppet;
public GameObject  enemyPuppet;
	
public virtual void  ChooseBattle (){

	Debug.Log("we are choosing puppets");
	Debug.Log( puppetMaster.puppets[0].name);
}
	
public virtual void  NextHero (){

	Debug.Log(heroIndex);

	// AddHero is called before the index advances.
	puppetMaster.AddHero(-30);
	
	heroIndex++;
	
	// Wraps back to 0 after the last puppet: with 3 puppets, index 2 becomes 3 and then 0.
	if(heroIndex > puppetMaster.puppets.Length - 1) heroIndex = 0;
}
	
public virtual void  NextEnemy (){
	puppetMaster.AddEnemy(30);
	
	enemyIndex++;
	
	if(enemyIndex > puppetMaster.puppets.Length - 1) enemyIndex = 0;
}

public virtual void  StartBattle (){

}

public virtual void  Main (){}
}
