/*
 * Holds a player's name, score and per-puppet data as Inspector fields; none of its methods do
 * anything.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData : MonoBehaviour {
	
	// puppetMasters
	public GameObject puppetMasterObj;	
	
	// basic player data
	public string playerName;
	public int playerScore;
	
	// puppet
	public string[] puppetNames;
	public bool[] puppetLocks;	
	public int[] puppetWins;
	public int[] puppetFights;
	public int[] puppetLevels;
	
	void Awake () {		
		
	}
	
	void Start () {
		
	}
	
	public void Main () {}
}
