/*
 * In-game editor for the GestureSystem on the same object. Shift+R, the middle mouse button or GUI
 * buttons start and stop recording, and a particle follows the cursor's hit point while recording.
 * The GUI edits the match cost, lists each gesture name once, and creates gestures from a finished
 * recording. A "+" adds that recording as another sample of an existing name, and "X" deletes
 * every sample of a name. The last recognized gesture is also drawn large at the top centre.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(GestureSystem))]
public class InGameEDITGestureSystem : MonoBehaviour {

    GestureSystem m_GS;
    public GameObject m_Particle;
    GameObject m_ParticleInst;
    /// <summary>
    /// Holds the record flag from the previous frame. Comparing against it catches recording starts
    /// from any source, including calls from other scripts.
    /// </summary>
    bool OldRecordStatus;

    public GUISkin m_Skin;

    void Start()
    {
        m_GS = this.gameObject.GetComponent<GestureSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // A new particle is spawned only when recording switches on. When recording stops, the
        // last particle is left where it is.
        if (OldRecordStatus != m_GS.m_Record)
        {
            OldRecordStatus = m_GS.m_Record;
            if (m_GS.m_Record)
            {
                if (m_ParticleInst != null)
                    Destroy(m_ParticleInst);
                m_ParticleInst = Instantiate(m_Particle, MouseWorldPos(), Quaternion.identity) as GameObject;
            }
        }

        if(m_ParticleInst != null)
        {
            if(m_GS.m_Record)
            {
                m_ParticleInst.transform.position = MouseWorldPos();
            }
        }

        // R toggles recording only while left Shift is held.
        if(Input.GetKey(KeyCode.LeftShift))
        {
            if(Input.GetKeyDown(KeyCode.R))
            {
                if (m_GS.m_Record)
                    m_GS.StopMouseRecord();
                else
                    m_GS.StartMouseRecord();
            }
        }

        if (Input.GetButtonDown("Fire3"))
        {
            m_GS.StartMouseRecord();
        }
        if (Input.GetButtonUp("Fire3"))
        {
            m_GS.StopMouseRecord();
        }
    }

    void OnGUI()
    {
        GGUI();
    }


    Vector2 ScrollPos = Vector2.zero;
    string NewGestureName = string.Empty;
    void GGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.Label("GestureSystem:");
        GUILayout.Label(string.Empty);
        GUILayout.Label("Max Cost to match gesture:");
        // The field is rebuilt from the current cost every frame, so each edit takes effect
        // immediately.
        string temp = GUILayout.TextField(m_GS.MaxCostToMatchGesture.ToString());
        // An empty field is read as 0; text that is not a number leaves the cost as it was.
        if (temp == string.Empty) temp = "0";
        float cost;
        if (float.TryParse(temp, out cost)) m_GS.MaxCostToMatchGesture = cost;
        GUILayout.Label("Gestures:");
        DisplayGestures();

        // Recording and saving controls appear only in play mode.
        if (!Application.isPlaying)
        {
            GUILayout.Label("To Edit Gestures Please Enter PlayMode");
        }
        else
        {
            GUILayout.Label("new Gestures:");

            GUILayout.BeginHorizontal();
                if(m_GS.m_Record)
                {
                    if (GUILayout.Button("Stop Record (Shift+R) (MMB up)"))
                        m_GS.StopMouseRecord();
                }
                else
                {
                    if (GUILayout.Button("Record Shift+R (MMB down and hold)"))
                        m_GS.StartMouseRecord();
                }
            GUILayout.EndHorizontal();
            GUILayout.Label("MMB == Middle MouseButton");
            GUILayout.Label("Recorded Direction Array:");
            GUILayout.Label(ListToString(m_GS.m_ByteArray));
            GUILayout.Label("Last Recogniced Gesture:");
            GUILayout.Label(m_GS.GetLastRecognicedGesture());

            // The create row appears only after a recording has stopped with at least one
            // direction stored.
            if (m_GS.m_ByteArray.Count != 0 && !m_GS.m_Record)
            {
                GUILayout.Label("Create new Gesture or add the recorded \n direction-Array to one existing Gesture \n (+ Button above)", GUILayout.MaxHeight(50));

                GUILayout.BeginHorizontal();
                NewGestureName = GUILayout.TextField(NewGestureName);
                if (GUILayout.Button("Create"))
                {
                    // SaveGesture copies the list into a new array, appends a new entry and writes
                    // the gesture file.
                    m_GS.SaveGesture(m_GS.m_ByteArray, NewGestureName);
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndVertical();

        // Set after the layout so that only the large centred label below uses m_Skin.
        GUI.skin = m_Skin;
        GUI.Label(new Rect((Screen.width - 400) * 0.5f,0,400,200), m_GS.GetLastRecognicedGesture());
    }

    void DisplayGestures()
    {
        // Each saved sample is its own entry, so several entries can share one Output name.
        // DisplayedGestures keeps one row per name, taken from the first entry with that name.
        ScrollPos = GUILayout.BeginScrollView(ScrollPos, GUILayout.MaxHeight(400));
        bool NotDisplayed = true;
        List<string> DisplayedGestures = new List<string>();
        for (int i = 0; i < m_GS.m_Gestures.Length; i++)
        {
            NotDisplayed = true;
            for (int j = 0; j < DisplayedGestures.Count; j++)
            {
                if (m_GS.m_Gestures[i].Output == DisplayedGestures[j])
                {
                    NotDisplayed = false;
                    break;
                }
            }

            if(NotDisplayed)
            {
                GUILayout.BeginHorizontal();
                // The button is drawn whenever playing, but a click acts only on a finished,
                // non-empty recording.
                if (Application.isPlaying && GUILayout.Button("+", GUILayout.MaxWidth(40)) && m_GS.m_ByteArray.Count != 0 && !m_GS.m_Record)
                {
                    // Adds the finished recording as another sample under this name and saves the
                    // file.
                    m_GS.SaveGesture(m_GS.m_ByteArray, m_GS.m_Gestures[i].Output);
                }
                GUILayout.Label(m_GS.m_Gestures[i].Output);
                // DeleteGesture removes every entry with this name, resets the recognized gesture
                // and saves. A deleted name is not recorded as displayed.
                if (GUILayout.Button("X", GUILayout.MaxWidth(40)))
                {
                    m_GS.DeleteGesture(m_GS.m_Gestures[i].Output);
                }
                else
                    DisplayedGestures.Add(m_GS.m_Gestures[i].Output);
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndScrollView();
    }



    /// <summary>
    /// Joins the directions with no separator, so 0, 4, 2 gives "042".
    /// </summary>
    string ListToString(List<int> List)
    {
        string temp = string.Empty;
        for (int i = 0; i < List.Count; i++)
            temp += List[i];
        return temp;
    }

    /// <summary>
    /// Returns the point under the cursor from a raycast of up to 2000 units, or Vector3.zero when
    /// nothing is hit.
    /// </summary>
    private Vector3 MouseWorldPos()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
            return hit.point;
        return Vector3.zero;
    }
}
