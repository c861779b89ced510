using UnityEngine;

/// <summary>
/// int[] ByteArray -> is the directions as numbers. for example: 44445554500 == down-right to down-left.
/// string Output -> the function that is done
/// </summary>
[System.Serializable]
public class Gesture
{
    public string Output;
    /// <summary>
    /// Direction codes in recording order; Save writes each as one digit.
    /// </summary>
    public int[] ByteArray;
}
