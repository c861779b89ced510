/*
 * Builds puppets from the Data table. Puppet makes a root with a camera target, a bone tree from
 * the limb paths, colliders and bodies on chosen bones, and a kinematic string hinged to the head.
 * It then fills PuppetScript with the row's stats plus fixed combat values. Weapon makes each
 * weapon and projectile as its own prefab, registered for Resources. The dragon row alone gets a
 * jaw, a breath animation and breath projectiles.
 */
using System.Linq;
using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>The game's nine puppets, each built as PuppetMaster and PuppetScript find their parts.</summary>
    public static class Puppets
    {
        /// <summary>Per puppet: prefab name, shown name, profile, hit points, aggression, defense, move speed, weapons 0-3, projectiles 0-3.</summary>
        static readonly (string name, string title, string info, float hp, float aggression, float defense, float speed, string weapons, string projectiles)[] Data =
        {
            ("KarateKnight", "Karate Knight", "A knight of fists and feet, sworn to save the damsel.", 100, 5, 5, 5, "Fists,Sword,Battle Axe,Broadsword", "Pebble,Throwing Star,Dagger,Bomb"),
            ("Damsel", "Damsel", "Rescued from the dragon, she fights back.", 80, 4, 3, 6, "Fists,Rolling Pin,Frying Pan,Parasol", "Pebble,Flower,Teacup,Perfume"),
            ("Bandit", "Bandit", "A robber of the forest road.", 90, 4, 2, 4, "Fists,Club,Dagger,Cutlass", "Pebble,Knife,Sling Stone,Bomb"),
            ("Leo", "Leo", "A lion of the arena.", 110, 5, 3, 5, "Claws,Spear,Trident,Net", "Pebble,Bone,Spear Head,Bomb"),
            ("Pirate", "Pirate", "A sea dog far from the sea.", 120, 6, 4, 5, "Fists,Hook,Cutlass,Anchor", "Pebble,Cannonball,Bottle,Bomb"),
            ("Ninja", "Ninja", "Quick and quiet.", 120, 7, 5, 7, "Fists,Nunchaku,Katana,Staff", "Pebble,Shuriken,Kunai,Smoke Bomb"),
            ("Wizard", "Wizard", "A caster of every spell.", 130, 6, 6, 5, "Fists,Wand,Staff,Orb", "Spark,Fireball,Ice Bolt,Lightning"),
            ("BlackKnight", "Black Knight", "The dragon's champion.", 150, 7, 7, 6, "Fists,Mace,Flail,Great Sword", "Pebble,Throwing Axe,Javelin,Bomb"),
            ("Dragon", "Dragon", "The dragon who took the damsel.", 200, 8, 4, 6, "Claws,Claws,Claws,Claws", "Smoke,Fire Breath,Ice Breath,Lightning Breath"),
        };

        /// <summary>
        /// Valid indices for Puppet run from 0 to Count − 1.
        /// </summary>
        public static int Count => Data.Length;

        /// <summary>The limbs from the skeleton down; PuppetMaster finds the elbows and knees by these paths.</summary>
        static readonly string[] Limbs =
        {
            "head_bone/neck/left_up_arm/left_elbow/left_hand", "head_bone/neck/right_up_arm/right_elbow/right_hand",
            "head_bone/neck/mid_spine/root/left_hip/left_knee/left_foot", "head_bone/neck/mid_spine/root/right_hip/right_knee/right_foot"
        };

        /// <summary>
        /// The upper arms, elbows and knees. Each gets a thin collider in Puppet and goes into
        /// cuttableBones in this order.
        /// </summary>
        static readonly string[] Cuttable = { "head_bone/neck/left_up_arm", "head_bone/neck/right_up_arm", "head_bone/neck/left_up_arm/left_elbow",
            "head_bone/neck/right_up_arm/right_elbow", "head_bone/neck/mid_spine/root/left_hip/left_knee", "head_bone/neck/mid_spine/root/right_hip/right_knee" };

        /// <summary>The puppet of that index: a prefab kept aside, or a live puppet in the scene when prefab is false.</summary>
        public static GameObject Puppet(int index, bool prefab = true)
        {
            var d = Data[index];
            // The dragon is recognised by its prefab name alone.
            bool dragon = d.name == "Dragon";
            var go = Obj(d.name);
            Obj("CamTarget", go, 0, 20);
            var skeleton = Obj("skeleton", go);
            skeleton.Add<Animation>();
            foreach (var path in Limbs)
            {
                var t = skeleton.transform;
                // Each path reuses parts that already exist and creates missing ones 4 units below
                // their parent. Shared prefixes such as head_bone/neck are built once, so the four
                // paths make 16 bones.
                foreach (var part in path.Split('/')) t = t.Find(part) ?? Obj(part, t.gameObject, 0, -4).transform;
            }
            Transform Bone(string path) => skeleton.transform.Find(path);
            // Add reuses existing components, so a bone passed to Body twice keeps one collider
            // and one body.
            Rigidbody Body(string path) { var b = Bone(path).gameObject; b.Add<BoxCollider>(c => c.size = new Vector3(4, 4, 4)); return b.Add<Rigidbody>(); }
            // The upper arms also go through Body later, which finds this collider and resizes it
            // from 2×4×2 to 4×4×4.
            foreach (var path in Cuttable) Bone(path).gameObject.Add<BoxCollider>(c => c.size = new Vector3(2, 4, 2));
            // The full first two limb paths, so these are left_hand and right_hand.
            var hands = new[] { Bone(Limbs[0]), Bone(Limbs[1]) };
            // Each hand gets a Weapon tag, a default collider and an inactive trail, which later
            // become bodyTrails.
            foreach (var hand in hands) { hand.tag = "Weapon"; hand.gameObject.Add<BoxCollider>(); Obj("trail", hand.gameObject).SetActive(false); }
            var head = Body("head_bone");
            var mainString = Obj("main_string", go, 0, 40);
            // The string sits 40 above the root and is kinematic. The hinge added to it below is
            // connected to the head, so the head hangs from it.
            mainString.Add<Rigidbody>(r => r.isKinematic = true);
            var jaw = dragon ? Obj("jaw", head.gameObject, 6, -2) : null;
            // Each list needs at least four comma-separated entries, since only indices 0 to 3 are
            // read.
            var w = d.weapons.Split(',');
            var p = d.projectiles.Split(',');
            // Add runs this setter at once, after every bone above exists.
            go.Add<PuppetScript>(s =>
            {
                s.puppetNumber = index; s.puppetName = d.title; s.puppetInfo = d.info;
                s.skeleton = skeleton.transform;
                s.headBone = head; s.rootBone = Body("head_bone/neck/mid_spine/root");
                s.leftArmBone = Body("head_bone/neck/left_up_arm"); s.rightArmBone = Body("head_bone/neck/right_up_arm");
                s.mainString = mainString.Add<HingeJoint>(j => j.connectedBody = head);
                s.weaponBones = hands;
                s.cuttableBones = Cuttable.Select(Bone).ToArray();
                s.bodyTrails = hands.Select(h => h.Find("trail").gameObject).ToArray();
                s.maxHitpoints = d.hp; s.attackpoints = 10; s.fistAttackpoints = 5; s.fistLength = 10;
                s.aggressionBias = d.aggression; s.defenseBias = d.defense; s.moveSpeed = d.speed;
                s.attackDuration = .2f; s.attackRange = 25; s.blockDuration = 1; s.blockInterval = 1; s.projectileDropBias = 5;
                // allWeapons and availableWeapons hold the same array instance.
                s.allWeapons = s.availableWeapons = Enumerable.Range(0, 4).Select(i => Weapon(d.name, w[i], false, false)).ToArray();
                s.projectiles = Enumerable.Range(0, 4).Select(i => Weapon(d.name, p[i], true, dragon)).ToArray();
                s.forwardSwipeAnims = new[] { Clip("forward_swipe_1", .5f), Clip("forward_swipe_2", .5f) };
                s.combo1 = new[] { "Forward", "Forward", "Up" }; s.combo2 = new[] { "Down", "Up", "Forward" }; s.combo3 = new[] { "Up", "Up", "Down" };
                s.voiceOverSFX = new[] { new AudioClip { name = d.name + " voice" } };
                s.musicLibrary_1_intro = Music(d.name, "intro"); s.musicLibrary_1_low = Music(d.name, "low");
                s.musicLibrary_1_mid = Music(d.name, "mid"); s.musicLibrary_1_hi = Music(d.name, "hi");
                s.isDragon = dragon; s.isWizard = d.name == "Wizard";
                if (dragon)
                {
                    s.dragonJaw = jaw.transform;
                    // Only the dragon sets a projectile count here.
                    s.projectileCount = 4;
                    s.dragonBreathAnim = jaw.Add<Animation>(a => a.clip = Clip("breath", .5f));
                }
            });
            // The weapons are prefabs either way; the flag decides only whether the puppet itself
            // is kept aside.
            return prefab ? Prefab(go) : go;
        }

        /// <summary>
        /// One 120-long clip named after the puppet and position, e.g. "Ninja hi".
        /// </summary>
        static AudioClip[] Music(string puppet, string position) => new[] { new AudioClip { name = puppet + " " + position, length = 120 } };

        /// <summary>A weapon or projectile prefab with its sprite, registered for Resources.Load by its name; a dragon's breath stays at the jaw.</summary>
        static GameObject Weapon(string puppet, string title, bool projectile, bool breath)
        {
            // Spaces are dropped from the name, which is also the Resources key: KarateKnight and
            // Battle Axe give "KarateKnight_BattleAxe".
            var go = Obj(puppet + "_" + title.Replace(" ", ""));
            // The sprite is a prefab of its own, not a child of the weapon.
            var sprite = Prefab(Obj(title + " sprite"));
            sprite.Add<UISprite>(s => s.spriteName = title);
            go.Add<Rigidbody>();
            // A trigger here; FightParts later makes weapon colliders solid.
            go.Add<BoxCollider>(c => c.isTrigger = true);
            var trail = Obj("trail", go);
            go.Add<Weapon>(x =>
            {
                x.weaponName = title; x.weaponSprite = sprite; x.weaponTrail = trail;
                x.weaponRange = 30; x.weaponPower = 10; x.weaponStartTime = .02f; x.attackDuration = .2f;
                x.SFXSword = !projectile; x.isProjectile = projectile;
                x.attackAudioClipIndex = 1; x.blockAudioClipIndex = 2; x.impactAudioClipIndex = 3;
            });
            // Melee weapons drop themselves.
            if (!projectile) go.Add<WeaponDrop>(d => d.weaponToDrop = go);
            if (projectile)
            {
                // Breath gets a particle system and no string; other projectiles keep their
                // string.
                if (breath) go.Add<ParticleSystem>();
                go.Add<ProjectileScript>(x => { x.noString = breath; x.isDragonBreath = breath; x.lineSize = .3f; });
            }
            return Prefab(go, true);
        }
    }
}
