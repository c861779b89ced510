/*
 * Makes the hero take an attack whenever an enemy attack collider stays inside this trigger,
 * unless the hero is blocking.
 */
using UnityEngine;

[System.Serializable]
public class AutoAttackTrigger : MonoBehaviour{
	private GameObject puppetMaster;
	
public virtual void  Awake(){
	puppetMaster = GameObject.Find("PuppetMaster");
}

//called when attack collider is triggered
public virtual void  OnTriggerStay ( Collider other   ){
	Debug.Log(other.transform.tag);
		if(other.transform.tag == "EnemyAttack_1" || other.transform.tag == "EnemyAttack_2" || other.transform.tag == "EnemyAttack_3"){
			// OnTriggerStay runs on every physics step while the overlap lasts, so AttackA can be
			// sent many times for one contact.
			if(!PuppetMaster.heroIsBlocking){
				puppetMaster.SendMessage("AttackA", "hero", SendMessageOptions.DontRequireReceiver);
			}
		}
}
public virtual void  Main (){}
}
