/*
 * Waits six seconds after the scene starts, then loads the Setup scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro : MonoBehaviour{

public virtual IEnumerator Start(){
    yield return new WaitForSeconds(6);
   Application.LoadLevel("Setup");
}
public virtual void  Main (){}
}
