using UnityEngine;

namespace Play
{
    /// <summary>NGUI's level-loading button script: loads its level when clicked.</summary>
    public class LoadLevelOnClick : MonoBehaviour
    {
        public string levelName;

        void OnClick() => Application.LoadLevel(levelName);
    }
}
