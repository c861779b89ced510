/*
 * Tells parent objects to start attacking when a MyPuppet-tagged collider enters this trigger, and
 * to stop when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class EnemyRadar : MonoBehaviour{

//called when attack collider is triggered
public virtual void  OnTriggerEnter ( Collider other   ){

	if(other.tag == "MyPuppet"){
		SendMessageUpwards("AttackRoutine");
	}
	
}

public virtual void  OnTriggerExit ( Collider other   ){
	if(other.tag == "MyPuppet"){
		SendMessageUpwards("StopAttackRoutine");
	}
}
public virtual void  Main (){}
}
