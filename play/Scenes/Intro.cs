using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>The scenes that play/ builds, one static method a scene, named as the game loads it.</summary>
    public static partial class Scenes
    {
        /// <summary>The splash: waits 6 s, then loads Setup.</summary>
        static void Intro()
        {
            Camera();
            Obj("Intro").Add<Intro>();
        }

        /// <summary>The battle intro: 15 s, then IntroCottage.</summary>
        static void IntroBattle()
        {
            Camera();
            Obj("IntroBattle").Add<IntroBattle>();
        }
    }
}
