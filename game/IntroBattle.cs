/*
 * Waits fifteen seconds after the scene starts, then loads the IntroCottage scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntroBattle : MonoBehaviour{

public virtual IEnumerator Start(){
    yield return new WaitForSeconds(15);
   Application.LoadLevel("IntroCottage");
}
public virtual void  Main (){}
}
