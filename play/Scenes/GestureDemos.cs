using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Build index 0: draw with Fire1 held; a Circle or Square gesture spawns its prefab at Spawn.</summary>
        static void GameDemo()
        {
            var gs = GestureStage().Add<GestureSystem>();
            Obj("GameDemo").Add<GameDemo>(d =>
            {
                d.GS = gs;
                d.Circle = Prefab(Obj("Circle"));
                d.Square = Prefab(Obj("Square"));
                d.Spawn = Obj("Spawn", null, 0, 2, 0).transform;
                d.ParticlePrefab = Particle();
            });
        }

        /// <summary>Build index 1: record strokes and edit the stored gestures.</summary>
        static void TrainingDemo()
        {
            GestureStage().Add<InGameEDITGestureSystem>(e => e.m_Particle = Particle());
        }

        /// <summary>What both demos share: camera, a backdrop the mouse ray hits, a flickering light, a turning prop, the demo buttons; answers the gesture object.</summary>
        static GameObject GestureStage()
        {
            Camera();
            Obj("Backdrop").Add<BoxCollider>(c => c.size = new Vector3(40, 30, 1));
            Obj("Light", null, 0, 3, -2).Add<Light>().gameObject.Add<LightFlicker>();
            Obj("Prop", null, 3, 0, 0).Add<Rotate>(r => { r.axis = Vector3.up; r.rate = 90; });
            Obj("Demos").Add<Demos>();
            return Obj("GestureSystem");
        }

        static GameObject Particle() => Prefab(Obj("Particle")).Add<ParticleSystem>().gameObject;
    }
}
