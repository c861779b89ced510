using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class GestureSystem : MonoBehaviour {

    public bool m_Record;

    public List<int> m_ByteArray = new List<int>();
    int m_LastDirection = -1;
    Vector3 m_LastMousePosition = Vector3.zero;

    public Gesture[] m_Gestures;
    public int RecognicedGesture = -1;
    bool LastGestureUsed;

    /// <summary>
    /// SaveFileName = the in resources folder saved txt file
    /// </summary>
    public float MaxCostToMatchGesture = 5;
    public string SaveFileName = "Gestures";


    #region basic-usage
    void Awake()
    {
        Load();
    }

    /// <summary>
    /// returns the current recognised gesture. reurns "none" if the gesture will used again
    /// </summary>
    /// <returns></returns>
    public string GetCurrentGesture()
    {
        // Consumes the result: later calls return "none" until the next StopMouseRecord.
        if (RecognicedGesture == -1 || LastGestureUsed)
        {
            return "none";
        }
        LastGestureUsed = true;
        return m_Gestures[RecognicedGesture].Output;
    }

    /// <summary>
    /// returns "none" if there is no gesture. if last gesture is still used again it will be returned
    /// </summary>
    /// <returns>last gesture output</returns>
    public string GetLastRecognicedGesture()
    {
        if (RecognicedGesture == -1)
        {
            return "none";
        }
        return m_Gestures[RecognicedGesture].Output;
    }

    /// <summary>
    /// start mouse recording
    /// </summary>
    public void StartMouseRecord()
    {
        m_ByteArray.Clear();
        // Reset so the first direction of the new stroke is always added.
        m_LastDirection = -1;
        m_LastMousePosition = Input.mousePosition;
        m_Record = true;
    }

    /// <summary>
    /// stop mouse recording and start gesture comparing
    /// </summary>
    public void StopMouseRecord()
    {
        m_Record = false;
        // Clearing the used flag before matching lets GetCurrentGesture return the new result
        // once.
        LastGestureUsed = false;
        RecognicedGesture = GetGesture();
    }

    void Update()
    {
        if (m_Record)
        {
            RecordMouseMovement();
        }
    }

    /// <summary>
    /// calculates the direction
    /// </summary>
    void RecordMouseMovement()
    {
        Vector3 MovementPerFrame = Input.mousePosition - m_LastMousePosition;

        // The baseline moves only once the cursor is more than 40 pixels from it, so small
        // movements add up instead of being dropped.
        if (MovementPerFrame != Vector3.zero &&
            MovementPerFrame.magnitude > 40)
        {
            // Vector3.Angle is unsigned 0..180; leftward moves are mirrored to 180..360, giving a
            // clockwise angle from up.
            float angle = Vector3.Angle(Vector3.up, MovementPerFrame);
            if (Input.mousePosition.x < m_LastMousePosition.x)
                angle = 360 - angle;

            // Sector k covers roughly 45k to 45k+45 degrees, result 0..7; e.g. 100 degrees gives
            // 77.5/45 = 1.72, rounded to 2.
            AddDirection(Mathf.Abs(Mathf.RoundToInt((angle - 22.5f) / 45f)));

            m_LastMousePosition = Input.mousePosition;
        }
    }
    void AddDirection(int Dir)
    {
        // Repeats collapse, so a straight stroke adds one code however long it is.
        if (m_LastDirection != Dir)
        {
            m_LastDirection = Dir;
            m_ByteArray.Add(Dir);
        }
    }
    #endregion
    #region Gestures
    /// <summary>
    /// saves a gesture
    /// </summary>
    /// <param name="ByteArray">the recorded bytes</param>
    /// <param name="Output">the wished output command</param>
    public void SaveGesture(List<int> ByteArray, string Output, bool savetofile = true)
    {
        int[] tempO = new int[ByteArray.Count];
        // Copies the values, so clearing m_ByteArray for the next recording leaves the stored
        // sample unchanged.
        ByteArray.CopyTo(tempO); 
        SaveGesture(tempO, Output, savetofile);
    }
    /// <summary>
    /// saves a gesture
    /// </summary>
    /// <param name="ByteArray">the recorded bytes</param>
    /// <param name="Output">the wished output command</param>
    public void SaveGesture(int[] ByteArray, string Output, bool savetofile = true)
    {
        Gesture tempGesture = new Gesture();
        // Stores the given array itself, not a copy.
        tempGesture.ByteArray = ByteArray;
        tempGesture.Output = Output;

        // Duplicate names are kept as extra samples of the same gesture.
        List<Gesture> temp = new List<Gesture>(m_Gestures);
        temp.Add(tempGesture);
        m_Gestures = new Gesture[temp.Count];
        temp.CopyTo(m_Gestures);

        // Load passes false so reading the file does not rewrite it.
        if(savetofile)
            Save();
    }



    int GetGesture()
    {
        List<float> ResultLD = new List<float>();
        int[] tempByteArray = new int[0];
        tempByteArray = new int[m_ByteArray.Count];
        m_ByteArray.CopyTo(tempByteArray);
        for (int i = 0; i < m_Gestures.Length; i++)
        {
            // Every sample is compared separately, including several sharing one name.
            ResultLD.Add(Distance.LD(tempByteArray, m_Gestures[i].ByteArray));
        }


        //itterate through all gestures and return the best one
        int Best = -1;
        // Start above any realistic distance; -1 is returned when no sample passes.
        float Amount = 100000;
        for (int i = 0; i < ResultLD.Count; i++)
        {
            // is new gesture better than best one
            if(ResultLD[i] < Amount)
                // is new gesture good enough to be a match?
                if(ResultLD[i] < 1 + (m_Gestures[i].ByteArray.Length * 0.35f))
                    if (ResultLD[i] < MaxCostToMatchGesture)
                    {
                        Amount = ResultLD[i];
                        Best = i;
                    }
        }

        return Best;
    }
    #endregion


    #region save/load
    /// <summary>
    /// save all matches in a txt.file. with put txt in resources you can use it in different builds without savename search
    /// </summary>
    public void Save()
    {
        // One line per sample, name, space, digits; names must not contain spaces or newlines,
        // since Load splits on both.
        string temp = string.Empty;
        for (int i = 0; i < m_Gestures.Length; i++)
        {
            temp += m_Gestures[i].Output;
            temp += " ";
            temp += ArrayToString(m_Gestures[i].ByteArray);
            temp += "\n";
        }

        // The editor writes into the project's Resources folder; players write to
        // persistentDataPath, which Load reads first.
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            File.WriteAllText(Application.dataPath + "/GestureSystem/Resources/" + SaveFileName + ".txt", temp);
        else
            File.WriteAllText(Application.persistentDataPath + "/" + SaveFileName + ".txt", temp);
    }

    /// <summary>
    /// loads the file wich contains the gesture data. if there is no file in persistent path, the standart gestrues are used 
    /// </summary>
    public void Load()
    {
        // Start empty, because SaveGesture appends to m_Gestures.
        m_Gestures = new Gesture[0];
        string text = string.Empty;
        // The leading space tells whether the read added anything: text still " " means no file or
        // an empty one.
        text += " ";
        // A read error such as a missing file is ignored and falls back to the Resources asset.
        try
        {
            text += File.ReadAllText(Application.persistentDataPath + "/" + SaveFileName + ".txt");
        }
        catch
        { }
        if (text == " ")
        {
            TextAsset temp = Resources.Load(SaveFileName) as TextAsset;
            if (temp != null)
                text = temp.text;
        }
        else
            text = text.Substring(1);
        // Newlines become spaces so tokens alternate name, digits, name, digits.
        text = text.Replace("\n", " ");
        string[] TempDatoSplit = text.Split(' ');

        int[] ByteA = new int[0];
        string Out = string.Empty;
        for(int i = 0; i < TempDatoSplit.Length; i++)
        {
            if (i % 2 == 0)
            {
                Out = TempDatoSplit[i];
            }
            else
            {
                // Skips pairs whose name token is empty, as produced by doubled separators.
                if (Out != string.Empty && Out != " ")
                {
                    ByteA = new int[TempDatoSplit[i].Length];
                    for(int j = 0; j < TempDatoSplit[i].Length; j++)
                    {
                        // Each character is parsed as its own code, so codes are single digits.
                        ByteA[j] = int.Parse(TempDatoSplit[i][j].ToString());
                    }
                    SaveGesture(ByteA, Out, false);
                }
            }
        }
    }

    string ArrayToString(int[] List)
    {
        string temp = string.Empty;
        for (int i = 0; i < List.Length; i++)
            temp += List[i];
        return temp;
    }

    /// <summary>
    /// delete a gesture with its name
    /// </summary>
    /// <param name="Gesture">the name of the gesture</param>
    public void DeleteGesture(string Gesture)
    {
        List<Gesture> temp = new List<Gesture>(m_Gestures);
        // Walks backwards so RemoveAt does not shift unvisited entries.
        for (int i = temp.Count - 1; i >= 0; i--)
        {
            if (temp[i].Output == Gesture)
                temp.RemoveAt(i);
        }
        m_Gestures = new Gesture[temp.Count];
        temp.CopyTo(m_Gestures);
        RecognicedGesture = -1;

        Save();
    }
    #endregion
}
