/*
 * Marks this object on Awake so it survives scene loads.
 */
using UnityEngine;

[System.Serializable]
public class DontDestroy : MonoBehaviour{

public virtual void  Awake (){
	DontDestroyOnLoad(transform.gameObject);
}
public virtual void  Main (){}
}
