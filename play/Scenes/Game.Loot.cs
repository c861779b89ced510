/*
 * Adds loot and combat pieces. A sparkle prefab is the effect for all five loot kinds and the
 * debris of each cut piece. A burst prefab with one cut piece is the debris for gold chests and
 * projectile loot. Each puppet gets an auto attack trigger, a reach trigger tagged EnemyAttack_1
 * and cuttable legs. The wizard's weapons fire projectiles that stick with electric damage.
 */
using System.Linq;
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Loot and weapons: the loot's effects, the chests' cut pieces, the killing floor, the puppets' auto attack and legs, the wizard's shooting and sticky weapons.</summary>
        static partial void LootParts(GameRefs g)
        {
            var s = g.setMaster;
            var sparkle = Prefab(Obj("LootSparkle"));
            sparkle.Add<TimeDeath>();
            var burst = Obj("LootDebris");
            burst.Add<ExplosionFX>();
            var piece = Obj("CutPiece", burst);
            piece.Add<BoxCollider>();
            piece.Add<Rigidbody>();
            piece.Add<CutCollider>();
            piece.Add<CutCollider_Original>(c => c.debris = sparkle);
            Prefab(burst);
            foreach (var loot in new[] { s.lootGoldChest, s.lootPowerUpPotion, s.lootHealthPotion, s.lootSpeedPotion, s.lootProjectile })
                loot.GetComponent<LootScript>().lootFX = sparkle;
            s.lootGoldChest.GetComponent<LootScript>().debrisFX = s.lootProjectile.GetComponent<LootScript>().debrisFX = burst;

            // A wide trigger under the stage, 10 above its origin.
            Obj("KillingFloor", g.stage, 0, 10).Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(400, 10, 100); });

            var sticky = Prefab(Obj("ElectricSticky"));
            sticky.Add<StickyDamage>(d => { d.damage = 5; d.isElectric = true; });
            foreach (var p in g.puppetMaster.puppets.Select(p => p.GetComponent<PuppetScript>()))
            {
                var auto = Prefab(Obj("AutoAttack", p.gameObject));
                // With the attackRange of 25 that Puppets sets, the box is 50 by 40 by 20.
                auto.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(p.attackRange * 2, 40, 20); });
                auto.Add<AutoAttackTrigger>();
                Prefab(Obj("AttackReach", p.gameObject, tag: "EnemyAttack_1")).Add<BoxCollider>(c => c.isTrigger = true);
                foreach (var knee in p.cuttableBones.Where(b => b.name.EndsWith("knee")))
                    knee.parent.gameObject.Add<LegCollider>(l => l.limbToCut = knee.gameObject);
                if (!p.isWizard) continue;
                for (int i = 1; i < 4; i++)
                    p.allWeapons[i].Add<Weapon>(w => { w.projectile = p.projectiles[i]; w.projectileCount = 1; w.hitParticleFX = sticky; });
            }
        }
    }
}
