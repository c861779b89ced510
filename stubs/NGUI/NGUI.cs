// Stand-in for the NGUI widget kit: the widgets keep their state (text, value, colour, sprite, checked), and
// NGUITools.AddChild makes a real copy of a prefab under a parent. Nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public class Sprite { public string name; }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    /// <summary>The atlas's sprite of that name; no atlas, no sprite.</summary>
    public UIAtlas.Sprite sprite => atlas ? new UIAtlas.Sprite { name = spriteName } : null;
}

public class UISlider : MonoBehaviour
{
    float value = 1;
    /// <summary>The value, clamped to 0-1 as NGUI's slider does.</summary>
    public float sliderValue { get => value; set => this.value = Mathf.Clamp01(value); }
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
    public UISprite checkSprite;
}

public class UIPanel : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

public class UIButtonPlayAnimation : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>A copy of the prefab placed under the parent, with the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
