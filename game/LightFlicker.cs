/*
 * Makes this object's light flicker, driving its intensity with two sine waves of time and
 * position.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {
    void Update () {
        float n = Mathf.Sin(transform.position.x + 15.58213f * Time.time) +
            Mathf.Sin(transform.position.y + 6.4624f * Time.time);
        n *= 0.25f;
        n += 0.5f; // average = -1 -> 1 and average 0 -> 1
        // Since n runs from 0 to 1, the intensity stays between 1.5 and 1.85.
        light.intensity = 1.5f + 0.35f * n;
    }
}
