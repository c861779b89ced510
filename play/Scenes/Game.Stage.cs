using System.Linq;
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The stage and the story. Each enemy's set (off until SetBG shows it) has drifting clouds and an enemy layer
        /// with a bat that a sword kills for gold and health. The backdrop and skirt scroll with the set. The story has its
        /// enemies and two journeys, each a marker track leading to a destination that adds an enemy, tells its plot and sets
        /// the light. Each sword keeps its "Weapon" tag and has a blade tagged "Sword", as the bat looks for.</summary>
        static partial void StageParts(GameRefs g)
        {
            var puppets = g.puppetMaster.puppets;
            foreach (var w in puppets.SelectMany(p => p.GetComponent<PuppetScript>().allWeapons))
                if (w.GetComponent<Weapon>().weaponName.EndsWith("Sword")) Prefab(Obj("Blade", w, tag: "Sword")).Add<BoxCollider>();

            foreach (var set in g.setMaster.stageSets)
            {
                Obj("Clouds", set, 0, 95, 30).Add<SetPieceMover>(m => { m.leftBound = -150; m.rightBound = 150; m.myMoveSpeed = 5; });
                var layer = Obj("Enemy Layer", set, 0, 0, 14);
                layer.Add<SetLayerEnemyEmitter>(l => { l.layerBound = -200; l.loopAmount = 2; });
                var bat = Obj("Bat", layer, 150, 80);
                bat.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(8, 4, 4); });
                bat.Add<ScrollingEnemy>(e => { e.leftBound = -150; e.myMoveSpeed = 20; e.loopAmount = 3; e.startDelay = 2; e.hitpoints = 2; e.healthAdd = 10; e.goldAdd = 5; });
                set.SetActive(false);
            }
            g.story.stageBackdrop.gameObject.Add<BackdropUVMover>();
            g.story.stageSkirt.gameObject.Add<FloorskirtUVMover>();

            var s = g.story;
            s.allEnemies = puppets.Skip(2).ToArray();
            s.journeyIndex = s.destinationIndex = -1;
            string[] plots = { "The bandit holds the forest road.", "The dragon waits in his tower." };
            s.journey = new GameObject[plots.Length];
            s.destination = new GameObject[plots.Length];
            for (int i = 0; i < plots.Length; i++)
            {
                s.journey[i] = Obj("Journey " + i, g.stage);
                Obj("Track", s.journey[i]).Add<MarkerTrackScript>(m => { m.layerBound = -300; m.hasMarker = true; m.destinationMarker = -100; });
                var d = s.destination[i] = Obj("Destination " + i, g.stage);
                d.Add<DestinationScript>(x => { x.enemyPos = new[] { new Vector2(50, 70) }; x.enemyType = new float[] { i * 6 }; x.plotText = new[] { plots[i], "Fight!" }; });
                d.Add<DestinationMarker>(x => x.stopX = 50);
                d.Add<LightController>(x => { x.fadeIn = true; x.startColor = new Color(1, .7f, .5f); x.endColor = new Color(.3f, .3f, .6f); x.lightSpeed = .005f; });
                s.journey[i].SetActive(false);
                d.SetActive(false);
            }
        }
    }
}
