using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
    /// <summary>Helpers that the scenes build their objects with.</summary>
    public static class Build
    {
        /// <summary>A new object, under a parent when one is given, at a local position.</summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, z);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>Adds a component and sets its fields.</summary>
        public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            var c = go.GetComponent<T>() ?? go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        /// <summary>A prefab kept aside for Instantiate; registered for Resources.Load under its name when asked.</summary>
        public static GameObject Prefab(GameObject go, bool resource = false)
        {
            Engine.KeepAside(go);
            if (resource) Engine.Resources[go.name] = go;
            return go;
        }

        /// <summary>The main camera.</summary>
        public static Camera Camera(float x = 0, float y = 0, float z = -10)
        {
            return Obj("Main Camera", null, x, y, z, "MainCamera").Add<Camera>();
        }

        /// <summary>A scene button with its label, sending method (with an argument, when given) to target; under a panel when one is given.</summary>
        public static SceneButton Button(string label, GameObject target, string method, object argument = null, GameObject parent = null)
        {
            return Obj("Button " + label, parent).Add<SceneButton>(b => { b.label = label; b.target = target; b.method = method; b.argument = argument; });
        }

        /// <summary>A scene slider: sets the slider's value, then sends method with it to target.</summary>
        public static SceneButton Slider(string label, UISlider slider, GameObject target, string method, GameObject parent = null)
        {
            var b = Button(label, target, method, parent: parent);
            b.slider = slider;
            return b;
        }

        /// <summary>A clip of that name and length.</summary>
        public static AnimationClip Clip(string name, float length = 1) => new AnimationClip { name = name, length = length };

        /// <summary>Fills every unset clip, material, texture, shader, skin and atlas field of the scene's scripts with a blank placeholder.</summary>
        public static void Placeholders()
        {
            foreach (var go in Engine.AllObjects)
                foreach (var c in go.GetComponents<Component>())
                    foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        var t = f.FieldType;
                        if (f.GetValue(c) != null) continue;
                        if (t == typeof(AudioClip) || t == typeof(AnimationClip) || t == typeof(Material) || t == typeof(Texture)
                            || t == typeof(GUISkin) || t == typeof(Shader) || t == typeof(UIAtlas))
                        {
                            var blank = t == typeof(UIAtlas) ? Prefab(new GameObject("Atlas")).AddComponent<UIAtlas>() : (UnityEngine.Object)Activator.CreateInstance(t);
                            blank.name = f.Name;
                            f.SetValue(c, blank);
                        }
                    }
        }
    }
}
