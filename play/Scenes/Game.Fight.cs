/*
 * Equips the built puppets for fighting. Each puppet's head, root and arms get hit scripts. Each
 * hand becomes a fist weapon whose power is the puppet's fist attack points. Each weapon prefab is
 * tagged Weapon with a solid collider. Last, an End Tally button under the tally panel sends
 * EndTally to PuppetMaster.
 */
using System.Linq;
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The fight's parts: hit scripts on the puppets' bodies, fists and weapons that hit, and the tally panel's button.</summary>
        static partial void FightParts(GameRefs g)
        {
            foreach (var puppet in g.puppetMaster.puppets.Select(p => p.GetComponent<PuppetScript>()))
            {
                foreach (var body in new[] { puppet.headBone, puppet.rootBone, puppet.leftArmBone, puppet.rightArmBone }) body.gameObject.Add<HitCollider>();
                foreach (var hand in puppet.weaponBones) hand.gameObject.Add<Weapon>(w => w.weaponPower = puppet.fistAttackpoints);
                foreach (var weapon in puppet.allWeapons)
                {
                    weapon.tag = "Weapon";
                    // Puppets made these colliders triggers; here they become solid.
                    weapon.GetComponent<Collider>().isTrigger = false;
                }
            }
            Button("End Tally", g.puppetMaster.gameObject, "EndTally", parent: g.gui.tallyPanel.gameObject);
        }
    }
}
