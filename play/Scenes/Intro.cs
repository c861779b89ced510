using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>The scenes that play/ builds, one static method a scene, named as the game loads it.</summary>
    public static partial class Scenes
    {
        /// <summary>The splash: waits 6 s, then loads Setup. The player's data object outlives the level loads.</summary>
        static void Intro()
        {
            Camera();
            Obj("Intro").Add<Intro>();
            var data = Obj("PlayerData");
            data.Add<PlayerData>();
            data.Add<DontDestroy>();
        }

        /// <summary>The battle intro: the knight and the black knight on their strings, a spot light that follows the knight
        /// and fades, lightning, a windmill and a spinning coin; 15 s, then IntroCottage.</summary>
        static void IntroBattle()
        {
            Camera(0, 28, -140);
            Obj("IntroBattle").Add<IntroBattle>();
            var knight = Puppets.Puppet(0, false);
            knight.transform.position = new Vector3(-30, 69, 14);
            var foe = Puppets.Puppet(7, false);
            foe.transform.position = new Vector3(30, 69, 14);
            foreach (var p in new[] { knight, foe })
            {
                var skeleton = p.transform.Find("skeleton");
                Transform Bone(string path) => skeleton.Find("head_bone/neck/" + path);
                p.Add<PuppetStrings>(s =>
                {
                    s.heroLeftElbow = Bone("left_up_arm/left_elbow"); s.heroRightElbow = Bone("right_up_arm/right_elbow");
                    s.heroLeftKnee = Bone("mid_spine/root/left_hip/left_knee"); s.heroRightKnee = Bone("mid_spine/root/right_hip/right_knee");
                    s.lineSize = .3f;
                });
                skeleton.gameObject.Add<PlayerSkeleton>(k => k.hitPoints = 100);
                p.Add<WeaponSwapper>();
            }
            var radar = Obj("Radar", knight);
            radar.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(60, 40, 20); });
            radar.Add<EnemyRadar>();

            var spot = Obj("Spot Light", null, 0, 120, -20).Add<Light>();
            spot.gameObject.Add<LookAt>(l => l.target = knight);
            spot.gameObject.Add<LightControl>(c => { c.spotLight = spot; c.startColor = Color.white; c.endColor = new Color(1, .5f, .3f); c.lightSpeed = .1f; });
            Obj("Lightning", null, -40, 0, 40).Add<Linerendereranimate>();
            var windmill = Obj("Windmill", null, 80, 60, 40);
            windmill.Add<di>(d => { d.objectToSpin = Obj("Sails", windmill, 0, 10).transform; d.spinZ = true; d.spinSpeed = 2; });
            Obj("Coin", null, -80, 50, 20).Add<Rotator>();
        }
    }
}
