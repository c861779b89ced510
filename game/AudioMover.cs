/*
 * On start, asks the main camera to play clip audioClipLibraryIndex, with randomised pitch unless
 * noPitch is set.
 */
using UnityEngine;

[System.Serializable]
public class AudioMover : MonoBehaviour{

public int audioClipLibraryIndex;
public bool noPitch;

	
public virtual void Start(){
	if(noPitch)
		Camera.main.SendMessage("PlayAudioFromLibraryNoPitch", audioClipLibraryIndex);
	else
		Camera.main.SendMessage("PlayAudioFromLibrary", audioClipLibraryIndex);
}

public virtual void  Main (){}
}
