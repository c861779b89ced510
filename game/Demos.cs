/*
 * Draws two buttons in a 400 by 50 box at the bottom-right of the screen. The buttons load scene 1
 * and scene 0.
 */
using UnityEngine;

public class Demos : MonoBehaviour {
    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width - 400, Screen.height-50, 400, 50));
            GUILayout.BeginHorizontal();
                if (GUILayout.Button("TrainingDemo"))
                    Application.LoadLevel(1);
                if (GUILayout.Button("GameDemo"))
                    Application.LoadLevel(0);
            GUILayout.EndHorizontal();
        GUILayout.EndArea();

    }
}
