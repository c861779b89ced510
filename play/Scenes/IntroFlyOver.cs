using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The dragon flies over with the damsel: screams at 1 s, breathes fire at 2 s and 5 s, then GameTraining; Skip goes at once.</summary>
        static void IntroFlyOver()
        {
            Camera(0, 28, -140);
            var dragon = Puppets.Puppet(Puppets.Count - 1, false);
            dragon.transform.position = new Vector3(-60, 69, 14);
            dragon.GetComponent<PuppetScript>().projectileIndex = 1;
            var intro = Obj("IntroFlyOver");
            intro.Add<IntroFlyOver>(i =>
            {
                i.dragon = dragon.GetComponent<PuppetScript>();
                i.scream = Obj("Scream", intro).Add<AudioSource>(s => s.clip = new AudioClip { name = "scream", length = 1.5f });
            });
            Button("Skip", intro, "Skip");
        }
    }
}
