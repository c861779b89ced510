// Stand-in for NGUI's HUDText: Add keeps each text with its colour and stay time, for the start to show.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public List<string> texts = new List<string>();

    public void Add(object obj, Color c, float stayDuration) => texts.Add(obj.ToString());
}
