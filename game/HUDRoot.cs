/*
 * Stores its game object in a static field when it awakens.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot : MonoBehaviour
{
	static public GameObject go;
	void Awake () { go = gameObject; }
}
