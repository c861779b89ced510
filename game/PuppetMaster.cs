/*
 * Runs a one-on-one puppet fight: it reads layout, difficulty and progress from PlayerPrefs,
 * spawns the two puppets, turns touch or keyboard input into hero movement and attacks, drives a
 * computer opponent in one-player mode, and scores hits into rounds and matches. Awake sets up the
 * screen and player mode; Start clears the per-round flags; StartFight places the puppets and
 * starts the BeginBattle and enemy coroutines; Update then feeds input every frame. Hits pass
 * through ReceivedHit, Damage, Death and Victory or Defeat, then TimeEndRound and ResetRound,
 * until MatchWon or MatchLost saves progress and reloads the scene. The GUI, camera and set
 * objects are driven by SendMessage, so their method names must match the strings used here, and
 * several flags are static so other scripts can read them.
 */
using System;
using System.Collections;
using System.Linq;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class PuppetMaster : MonoBehaviour
{
    public GameObject storeController;
    /// <summary>
    /// Static, so it is shared with other scripts and keeps its value across scene reloads. Start
    /// sets it false and BeginBattle sets it true three seconds after a fight starts; while it is
    /// false Update ignores input and the drop, regen and enemy-lerp loops pause or end.
    /// </summary>
    [NonSerialized]
    public static  bool isBattleOn;
    [NonSerialized]
    public static  bool isJourneyOn;
    [NonSerialized]
    public static  bool isJoystick;
    /// <summary>
    /// Static life flag for the hero. Start clears it, ChooseFight and StartFight set it, and Death
    /// clears it. While it is true, Update redraws the hero strings and reads input.
    /// </summary>
    [NonSerialized]
    public static  bool heroIsAlive;
    /// <summary>
    /// True for the hero's attackDuration inside Attack. AttackA, AttackC, AttackD, AttackB,
    /// keyboard input and swipes all refuse a new hero attack while it is set.
    /// </summary>
    public  bool heroIsAttacking;
    public  bool enemyIsAttacking;
    /// <summary>
    /// Set for 1.5 seconds by Block, and cleared at once when the hero starts an attack.
    /// </summary>
    [NonSerialized]
    public static  bool heroIsBlocking;
    /// <summary>
    /// Block("enemy") only runs while this is false, so a running enemy block is never restarted or
    /// stretched.
    /// </summary>
    [NonSerialized]
    public static  bool enemyIsBlocking;
    [NonSerialized]
    public static  bool enemyIsAlive;
    public string useKamcord;
    /// <summary>
    /// Hit window for the hero. ReceivedHit counts damage on the enemy only while this is true, and
    /// Attack holds it true for exactly the hero's attackDuration.
    /// </summary>
    public  bool heroHitLock;
    /// <summary>
    /// Hit window for the enemy, mirrored: damage on the hero only counts while the enemy's Attack
    /// coroutine is in its wait.
    /// </summary>
    public  bool enemyHitLock;
    public GameObject player;
    /// <summary>
    /// Chooses Set1Player or Set2Player in Awake. In one-player mode BeginEnemy starts the computer
    /// opponent and every hero attack gives the enemy a chance to block; in two-player mode
    /// JoyKeyMove moves the enemy from enemyMoveXY instead.
    /// </summary>
    public  bool is2Player;
    public GameObject guiController;
    public  bool isUnlocked;
    public GameObject heroTransform;
    /// <summary>
    /// Component of the spawned hero puppet. AddHero sets it and AddEnemy sets enemyScript, and
    /// most of this class dereferences both without null checks, so both puppets must exist before
    /// StartFight or Update runs a battle.
    /// </summary>
    public PuppetScript heroScript;
    public GameObject enemyTransform;
    public PuppetScript enemyScript;
    public SetMaster setMaster;
    public GameObject dummyPuppet;
    public Transform storyTeller;
    /// <summary>
    /// AddHero and AddEnemy set the current and maximum values to maxHitpoints *
    /// hitPointLevelModifier * masterLevel. For example 100 * 2 * 1.5 gives 300.
    /// </summary>
    public float heroHitpoints;
    public float enemyHitpoints;
    public float heroMaxHitpoints;
    public float enemyMaxHitpoints;
    /// <summary>
    /// Hit points as a fraction of the maximum. StartFight sets it to 1 and Damage and the heal
    /// methods update it. It drives the health bar, the 0.3 alert and health-drop threshold, and
    /// the below-0.1 condition for a powered-up spin.
    /// </summary>
    float heroHitFloat;
    float enemyHitFloat;
    public GUIText testText;
    public  int healthPotionTrigger = 5;
    public  int healthPotionRnd = 10;
    public  int walkFloor;
    public  int walkCeiling;
    public  bool useOneSwipe;
    /// <summary>
    /// Fraction of screen width, measured from the left, in which a new touch becomes the move
    /// finger; touches further right become the attack finger. Start sets 0.5, or 1 when
    /// useOneSwipe is true, though Awake always clears useOneSwipe.
    /// </summary>
    public float screenWidthLimit;
    public  int heroIndex;
    public  int enemyIndex;
    public GameObject[] puppets;
    public GameObject damselPuppet;
    public GameObject knightPuppet;
    public Transform puppetPieces;
    /// <summary>
    /// The y clamps for both puppets. Hero clamps snap to ceilingHeight - 1 from above and to
    /// floorHeight from below.
    /// </summary>
    public  int ceilingHeight;
    public  int floorHeight;
    /// <summary>
    /// Left x limit for the hero (and leftBounds + 10 for the enemy), set per aspect by
    /// AdjustForScreens. It is a float while rightBounds is an int.
    /// </summary>
    public  float leftBounds;
    public  int rightBounds;
    public GameObject leftStageCollider;
    public GameObject rightStageCollider;
    /// <summary>
    /// Right x limit used by every hero clamp. StartFight copies it from rightBounds, so screen
    /// changes made later only reach the hero at the next StartFight.
    /// </summary>
    public  int heroRightBound;
    public Transform curtainRod;
    public GameObject ceilingCollider;
    /// <summary>
    /// Lives shown by the GUI. StartFight sets both to 3 only when GAMESTATE is NEWMATCH; Defeat
    /// and Victory lower them and push the new count to the GUI.
    /// </summary>
    public  int heroLives;
    public  int enemyLives;
    public  int roundNumber;
    /// <summary>
    /// Match count stored under "MATCH". ResetPrefs sets it to 1 and ResetMatch increments and
    /// saves it before reloading the scene.
    /// </summary>
    public  int matchNumber;
    /// <summary>
    /// Joint transforms found by path in AddHero and AddEnemy. They are the lower ends of the
    /// puppet strings and stay null if a puppet's skeleton lacks the path.
    /// </summary>
    Transform heroLeftElbow;
    Transform heroRightElbow;
    Transform heroLeftKnee;
    Transform heroRightKnee;
    Transform enemyLeftElbow;
    Transform enemyRightElbow;
    Transform enemyLeftKnee;
    Transform enemyRightKnee;
    /// <summary>
    /// One LineRenderer per joint, each on its own child object of the puppet so it is removed with
    /// the puppet. Death destroys these components when that puppet dies.
    /// </summary>
    LineRenderer heroStringLeftElbow;
    LineRenderer heroStringRightElbow;
    LineRenderer heroStringLeftKnee;
    LineRenderer heroStringRightKnee;
    LineRenderer enemyStringLeftElbow;
    LineRenderer enemyStringRightElbow;
    LineRenderer enemyStringLeftKnee;
    LineRenderer enemyStringRightKnee;
    public Material lineMaterial;
    public float lineSize;

    /// <summary>
    /// Converts touch pixels to world units for steering. AdjustForScreens sets 0.3, SpeedUp raises
    /// it to 0.5 for its duration.
    /// </summary>
    public float moveSwipeSpeed;
    public float keyboardMoveY;
    public float keyboardMoveX;
    /// <summary>
    /// Amount JoyKeyMove takes off each component of heroMoveXY and enemyMoveXY per frame. Start
    /// sets it to 0.1.
    /// </summary>
    public float keyboardMovementDecel;
    object emptyMesh;
    object emptyMaterial;
    public int gold;
    public int bitsPieces;
    /// <summary>
    /// Screen position where the current attack swipe is measured from. It is reset after each
    /// recognised swipe, so one long drag can fire several attacks in a row.
    /// </summary>
    Vector2 beganAttackTouch;
    /// <summary>
    /// Offset between the scaled finger position and the hero at touch start. Subtracting it later
    /// moves the hero by the finger's motion rather than snapping the hero under the finger.
    /// </summary>
    Vector2 beganMoveTouch;
    bool gamePaused;
    float jumpDir = 0.5f;
    int blockTimer;
    /// <summary>
    /// Only ever reset to zero by TapUp.
    /// </summary>
    int holdTimer;
    float walkYbias = 0.7f;
    int enemyMoveToX;
    int enemyMoveToY;
    /// <summary>
    /// Target point that EnemyTranslate lerps the enemy toward every frame. MoveEnemy, EnemyRush,
    /// EnemyRetreat, EnemyAttack, EnemyThrow and ThrowEnemy all write it.
    /// </summary>
    public Vector3 enemyMoveToVec;
    bool roundComplete;
    bool isMounted;
    bool canControl;
    int episodeNumber;
    int punchCounter;
    int kickCounter;
    public GameObject[] heros;
    bool isSwipe;
    bool isButton;
    Vector2 mouseDownOrigin;
    int mouseSwingTimer;
    bool mouseSwingLock = true;
    /// <summary>
    /// Per-frame displacement that JoyKeyMove adds to the hero's position, then decays toward zero.
    /// JoyKeyInput overwrites it from the input axes, and releasing the move finger sets it to the
    /// last swipe direction.
    /// </summary>
    public Vector2 heroMoveXY;
    /// <summary>
    /// Last frame delta of the move finger. It is normalised into heroMoveXY when that finger
    /// lifts.
    /// </summary>
    Vector2 lastMoveXY;
    Vector2 lastAttackXY;
    public Vector2 enemyMoveXY;
    /// <summary>
    /// 99 marks "no finger assigned". The move id returns to 99 when its finger ends; the attack id
    /// keeps its last finger until another touch on the attack side starts.
    /// </summary>
    int moveTouchId = 99;
    int attackTouchId = 99;
    /// <summary>
    /// World target for touch steering. On release it is also the fling force, scaled by 7.
    /// EnemyAttack's eighth case overwrites it with a fixed point.
    /// </summary>
    Vector3 touchPos;
    /// <summary>
    /// Empty during a round. Death sets it to "Enemy" or "Hero", and "Hero" ends the MoveEnemy
    /// loop.
    /// </summary>
    string winnerIs;
    /// <summary>
    /// Rounds won in this match. Reaching 3 ends the match. A double death cancels the round for
    /// both sides. ResetMatch zeroes both counters.
    /// </summary>
    int heroRoundCounter;
    int enemyRoundCounter;
    /// <summary>
    /// Number shown in the "Round n" alert. It starts at 1 and ResetRound increments it.
    /// </summary>
    int roundCounter = 1;
    /// <summary>
    /// Per-round result flags. ChooseFight clears them; Death ignores a second death once the other
    /// side has won the round, and both being true marks a double death.
    /// </summary>
    bool heroWon;
    bool enemyWon;
    /// <summary>
    /// Set by TimeEndRound as soon as it starts, so a second Victory or Defeat in the same round
    /// does not start another round end. ResetRound clears it.
    /// </summary>
    bool roundEnded;
    /// <summary>
    /// Running sum of the integer damage the hero has dealt, before Damage applies the masterLevel
    /// scaling.
    /// </summary>
    int matchPoints;
    bool heroInRange;
    bool enemyInRange;
    public GUIText testDisplay;
    /// <summary>
    /// Lerp rate factor for touch steering. Start sets it to 6.
    /// </summary>
    int moveSpeed;
    /// <summary>
    /// Label of the latest attack input ("Down", "Forward", "Up", "Back", "Throw", "Block" or a
    /// combo name). Damage reads it for tutorial steps and meter tracking, and enemy calls of
    /// AttackD also write it.
    /// </summary>
    public string lastAttackString;
    string lastAttackStringEnemy;
    public string deviceScreenSize;
    public Vector3 lastHeroDamagePoint;
    public Vector3 lastEnemyDamagePoint;
    /// <summary>
    /// Multiplies the raw damage of every counted hit in ReceivedHit.
    /// </summary>
    public  int  weaponLevelModifier;
    /// <summary>
    /// Power meters. They are added straight to damage in ReceivedHit, so a full meter of 6 during
    /// a power-up adds 6 damage per hit. Hits, blocks and finished attacks raise or drain them.
    /// </summary>
    float powerUpModifierHero;
    float powerUpModifierEnemy;
    public float powerUpModifierHeroAdd;
    public float powerUpModifierEnemyAdd;
    /// <summary>
    /// Scales the puppets' base hit points in AddHero and AddEnemy.
    /// </summary>
    public  int  hitPointLevelModifier;
    int powerUpCountHero;
    int powerUpCountEnemy;
    /// <summary>
    /// True while HeroPowerUp or EnemyPowerUp is running. It stops Damage from building that side's
    /// meter and, for the hero, stops EnemyBlock from rolling.
    /// </summary>
    public  bool isHeroPoweredUp;
    public  bool isEnemyPoweredUp;
    /// <summary>
    /// Length of a power-up in seconds.
    /// </summary>
    public  int  powerUpTimeLimit;
    public int powerUpStartTime;
    public float heroRegenRate = 1;
    public float enemyRegenRate = 1;
    bool isTracking = false;
    /// <summary>
    /// Global scale read from "MASTERLEVEL". It multiplies hit points, the final damage in Damage,
    /// gold and bits.
    /// </summary>
    public float masterLevel;
    /// <summary>
    /// Three-slot ring of move labels for combo matching. TrackCombo indexes 0 to 2, so the array
    /// must have at least three entries.
    /// </summary>
    public string[] moveTrackArray;
    public int moveTrackCount = 0;
    public string currentHeroAttack;

    public  bool heroBlockPowerUpAwarded;
    public  bool enemyBlockPowerUpAwarded;
    public  int  totalPoints;
    public  bool heroBlockAnimControl = true;
    public  bool enemyBlockAnimControl = true;
    public GameObject blockDebrisFX;
    /// <summary>
    /// Swipe distance in pixels that triggers an attack: a third of the screen dpi, truncated. For
    /// example 326 dpi gives 107 pixels.
    /// </summary>
    public  int  screenDPI;
    public  bool isSwipingHero;
     public bool isSwipingEnemy;
     public int inputAxisSpeed;
    /// <summary>
    /// Last defence roll from EnemyBlock. A value of 1 starts an enemy block, and the trace display
    /// shows it.
    /// </summary>
    int randomEnemyDefense;
    bool traceOn = false;
    /// <summary>
    /// Nonzero while a tutorial step is active. It disables health and power-up drops, enemy throws
    /// and deaths, and Damage advances it through GUI messages. ResetRound sets it back to 0.
    /// </summary>
    public  int  tutorialCounter;
    /// <summary>
    /// Set two seconds after the enemy dies by WaitForHeroSpinLock, and cleared by StartFight.
    /// While set, a powered-up forward attack no longer spins the hero.
    /// </summary>
    bool heroSpinLock;
    bool enemySpinLock;
    public int heroProjectileDropAmount;

    public  int  heroProjectileDropLimit;

    /// <summary>
    /// Free spins granted by a power-up. Each forward attack spends one, spinning the puppet and
    /// making its next counted hit deal four times the damage.
    /// </summary>
    public  int  heroFreeSpins;
    /// <summary>
    /// Quadruples the next counted hit in ReceivedHit and is cleared by that hit. For the enemy it
    /// only applies in two-player mode.
    /// </summary>
    public  bool  heroFreeSpinsExtraDamage;
    public  int  enemyFreeSpins;
    public  bool  enemyFreeSpinsExtraDamage;
    bool damselRescued;
    /// <summary>
    /// Set after a match win so Attack and Block stop turning the hero back to face 180 degrees.
    /// ResetMatch clears it.
    /// </summary>
    public  bool  heroDance;
    /// <summary>
    /// Edge trigger for the contact shove. The shove fires once when the puppets close to 13 units,
    /// then again only after they have moved apart.
    /// </summary>
    public  bool pushBackLock;
    public  bool enemyPushBackLock;
    /// <summary>
    /// Set by AdjustForDifficulty to 1.2, 2.2 or 3.3. It multiplies the enemy's power meter before
    /// that meter is added to the enemy's damage.
    /// </summary>
    public float enemyDifficultyModifier;
    /// <summary>
    /// Seconds that ThrowHero and ThrowEnemy let the matching push coroutine run.
    /// </summary>
    float heroBlowBack;
    float enemyBlowBack;

        // Called by Unity when the script is instantiated.
        public virtual void Awake()
        {
            // Puppet slots 0 and 1 are taken as the knight and damsel, so the puppets array needs
            // at least two entries, and MatchWon and ResetPrefs need at least three.
            knightPuppet = puppets[0];
            damselPuppet = puppets[1];
            // For example 326 dpi * 0.33 = 107.58, which truncates to a 107-pixel swipe threshold.
            screenDPI = (int)(Screen.dpi * .33f);
            useOneSwipe = false;

            // Lighter gravity until the fight. StartFight and Death raise it to -150.
            Physics.gravity = new Vector3(0, -100, 0);
            episodeNumber = PlayerPrefs.GetInt("EpisodeNumber");
            deviceScreenSize = PlayerPrefs.GetString("DeviceAspect");

            // Running UnlockAll on every launch while the stored flag is set rewrites the unlocked
            // state before the layout and player mode are applied.
            if (PlayerPrefs.GetString("UNLOCKED")=="true") UnlockAll();
            AdjustForScreens();

            // Set1Player also applies the stored difficulty. Two-player mode skips that, so
            // enemyDifficultyModifier keeps its default.
            if (is2Player == false) Set1Player();
            else Set2Player();
        }

        /// <summary>
        /// Applies the layout for the stored aspect string: bounds, swipe speed, camera distance
        /// and field of view, curtain rod height and stage collider positions. Any other string
        /// leaves those values as they were, but the colliders are still switched off at the end.
        /// </summary>
        public virtual void AdjustForScreens()
        {
            //small 
            if (deviceScreenSize == "3:2")
            {
                leftBounds = -55;
                rightBounds = 40;
                moveSwipeSpeed = .3f;
                // Transform.position returns a copy of the vector, so the position is edited in a
                // local and written back; assigning to position.z directly would not compile.
                float cameraZ =-140;
                Vector3 cameraPosition = Camera.main.transform.position;
                cameraPosition.z = cameraZ;
                Camera.main.transform.position = cameraPosition;
                Camera.main.fieldOfView = 35;
                int rodY =39;
                Vector3 rodPosition =curtainRod.position;
                rodPosition.y = rodY;
                curtainRod.position = rodPosition;
                leftStageCollider.transform.localPosition = new Vector3(155, 67, -10);
                rightStageCollider.transform.localPosition = new Vector3(-150, 67, -10);
            }
            //med
            if (deviceScreenSize == "4:3")
            {
                leftBounds = -50;
                rightBounds = 40;
                moveSwipeSpeed = .3f;
                 float cameraZ= -115;
                Vector3 cameraPosition = Camera.main.transform.position;
                cameraPosition.z = cameraZ;
                Camera.main.transform.position = cameraPosition;
                Camera.main.fieldOfView = 43;
                int rodY =38;
                Vector3 rodPosition = curtainRod.position;
                rodPosition.y = rodY;
                curtainRod.position = rodPosition;
                leftStageCollider.transform.localPosition = new Vector3(150, 67, -10);
                rightStageCollider.transform.localPosition = new Vector3(-140, 67, -10);
            }
            //large
            if (deviceScreenSize == "16:9")
            {
                leftBounds = -70;
                rightBounds = 50;
                moveSwipeSpeed = .3f;
                float cameraZ  = -140;
                Vector3 cameraPosition = Camera.main.transform.position;
                cameraPosition.z = cameraZ;
                Camera.main.transform.position = cameraPosition;
                Camera.main.fieldOfView = 35;
                int rodY =39;
                Vector3 rodPosition =curtainRod.position;
                rodPosition.y = rodY;
                curtainRod.position = rodPosition;
                leftStageCollider.transform.localPosition = new Vector3(165, 67, -10);
                rightStageCollider.transform.localPosition = new Vector3(-165, 67, -10);
            }

            // The stage colliders stay off outside a fight. StartFight turns them on and
            // TimeEndRound turns them off again.
            leftStageCollider.SetActive(false);
            rightStageCollider.SetActive(false);

        }

        /// <summary>
        /// Each stored value maps to one multiplier. An unknown or empty value leaves the previous
        /// multiplier in place, which is 0 if none was ever set, and then the enemy's power meter
        /// adds nothing to its damage.
        /// </summary>
        public virtual void AdjustForDifficulty()
        {
            if (PlayerPrefs.GetString("DIFFICULTY")=="easy") enemyDifficultyModifier = 1.2f;
            if (PlayerPrefs.GetString("DIFFICULTY") == "medium") enemyDifficultyModifier = 2.2f;
            if (PlayerPrefs.GetString("DIFFICULTY") == "hard") enemyDifficultyModifier = 3.3f;
        
        }

        /// <summary>
        /// In one-player mode the enemy is pushed back longer than the hero. At 60 frames per
        /// second, 0.125 seconds is about 7 frames of 3 units each, against about 4 frames for the
        /// hero.
        /// </summary>
        public virtual void Set1Player()
        {
            is2Player = false;
            heroBlowBack = .075f;
            enemyBlowBack = .125f;
            AdjustForDifficulty();
        }

        /// <summary>
        /// Equal pushback for both sides. Difficulty is not applied here.
        /// </summary>
        public virtual void Set2Player()
        {
            is2Player = true;
            heroBlowBack = .1f;
            enemyBlowBack = .1f;
        }

        /// <summary>
        /// Only changes the field. Start reloads deviceScreenSize from "DeviceAspect" on every
        /// round reset, which replaces this choice.
        /// </summary>
        public virtual void SetSmallScreen()
        {
            deviceScreenSize = "3:2";
            AdjustForScreens();
        }

        public virtual void SetMediumScreen()
        {
            deviceScreenSize = "4:3";
            AdjustForScreens();
        }

        public virtual void SetLargeScreen()
        {
            deviceScreenSize = "16:9";
            AdjustForScreens();
        }
        
        /// <summary>
        /// Toggle. The first call raises the curtain rod to 46 and asks the camera to follow; the
        /// next call goes through NoTrackHero, which restores the per-aspect layout.
        /// </summary>
        public virtual void TrackHero()
        {
            if(isTracking == false){

                float rodY = 46;
                Vector3 rodPosition = curtainRod.transform.position;
                rodPosition.y = rodY;
                curtainRod.transform.position = rodPosition;
                Camera.main.SendMessage("TrackCamera");
                isTracking = true;
                return;

            }
            else{

                NoTrackHero();
            }


        }

        /// <summary>
        /// Calling AdjustForScreens resets the curtain rod height that TrackHero raised, and also
        /// switches the stage colliders off.
        /// </summary>
        public virtual void NoTrackHero()
        {


            isTracking = false;
            Camera.main.SendMessage("NoTrackCamera");
            AdjustForScreens();

        }

        /// <summary>
        /// Unity runs Start as a coroutine when the scene loads, and ResetRound starts it again
        /// each round. The code before the first yield runs immediately, so it clears the flags
        /// before ResetRound's following StartFight sets them; three seconds later ChooseFight
        /// marks both fighters alive.
        /// </summary>
        public virtual IEnumerator Start()
        {
            Debug.Log(PlayerPrefs.GetString("GAMESTATE"));
             traceOn = false;
             deviceScreenSize = PlayerPrefs.GetString("DeviceAspect");
            // A single-swipe layout gives the whole screen to steering; otherwise the left half
            // steers and the right half attacks.
            if (useOneSwipe) screenWidthLimit = 1;
            else screenWidthLimit = .5f;
            useKamcord = PlayerPrefs.GetString("UseKamcord");
            heroIndex = PlayerPrefs.GetInt("HeroIndex");
            enemyIndex = PlayerPrefs.GetInt("EnemyIndex");
            masterLevel = PlayerPrefs.GetFloat("MASTERLEVEL");
            matchNumber = PlayerPrefs.GetInt("MATCH");
            heroIsAlive = false;
            enemyIsAlive = false;
            roundEnded = false;
            heroWon = false;
            enemyWon = false;
            ResetGUI();
            roundComplete = false;
            heroIsAttacking = false;
            // Stays false until BeginBattle's three-second delay ends, so input is ignored while
            // the curtain and intro play.
            isBattleOn = false;
            winnerIs = string.Empty;
            keyboardMovementDecel = .1f;
            moveSpeed = 6;
            ceilingCollider.SetActive(true);
            powerUpModifierHeroAdd = .15f;
            powerUpModifierEnemyAdd = .30f;
            AdjustForScreens();
            // The three-second wait runs in scaled time.
            yield return new WaitForSeconds(3);
            ChooseFight();
        }

        public virtual void ResetGUI()
        {

            guiController.SendMessage("ResetGUI");

        }

        /// <summary>
        /// Toggles the debug overlay that Update writes. When it turns off, the text is cleared
        /// once because Update stops refreshing it.
        /// </summary>
        public virtual void TraceOn()
        {


            if (traceOn != true)
            {
                traceOn = true;
            }

            else
            {
                traceOn = false;
                testDisplay.text = "";
            }



        }

        /// <summary>
        /// Writes fresh-game defaults: match 1, story mode, hero 0 against enemy 2, level 1 and
        /// default volumes. It then zeroes every hero and hero-enemy level key and grants level 1
        /// to the first hero and to its pairing with puppet 2, so puppets needs at least three
        /// entries.
        /// </summary>
        public virtual void ResetPrefs()
        {
            PlayerPrefs.SetInt("MATCH", 1);
            PlayerPrefs.SetInt("MatchCounter", 0);
            PlayerPrefs.SetString("FIRSTFIGHT", "true");
            PlayerPrefs.SetString("STORYMODE", "true");
            PlayerPrefs.SetInt("UnlockedPuppetIndex", 0);

            PlayerPrefs.SetInt("HeroIndex", 0);
            PlayerPrefs.SetInt("EnemyIndex", 2);
            PlayerPrefs.SetInt("HighHeroIndex", 0);
            PlayerPrefs.SetInt("HighEnemyIndex", 2);
            PlayerPrefs.SetInt("UnlockedWeaponAmount", 0);
            PlayerPrefs.SetInt("UnlockedProjectileAmount",0);
            PlayerPrefs.SetInt("HEROLEVEL", 1);
            PlayerPrefs.SetInt("ENEMYLEVEL", 1);
            PlayerPrefs.SetString("GAMESTATE", "CHOOSEHERO");
            PlayerPrefs.SetInt("CurrentProjectileIndex", 0);
            PlayerPrefs.SetInt("CurrentWeaponIndex", 0);
            PlayerPrefs.SetFloat("SFXVolume", .6f);
            PlayerPrefs.SetFloat("MusicVolume", .4f);

            matchNumber = 1;
            heroIndex = PlayerPrefs.GetInt("HeroIndex");
            enemyIndex = PlayerPrefs.GetInt("EnemyIndex");

            ClearHeroLevels();
            ClearAllEnemylevels();
            damselRescued = false;

            // Key format is "HEROLEVEL_" followed by the puppet's object name, so renaming a
            // puppet prefab separates it from its saved levels.
            AssignHeroLevel(puppets[0].name, 1);
            AssignEnemyLevel(puppets[0].name, puppets[2].name, 1);

        }

        /// <summary>
        /// Marks the game unlocked and leaves story mode. It sets every hero to level 1, every
        /// hero-enemy pair to 1, and every chosen and unlocked weapon and projectile index to 3.
        /// Awake calls it again on each launch while "UNLOCKED" is "true".
        /// </summary>
        public virtual void UnlockAll()
        {

            PlayerPrefs.SetString("UNLOCKED", "true");
            isUnlocked = true;
            PlayerPrefs.SetString("STORYMODE", "false");
            PlayerPrefs.SetInt("UnlockedPuppetIndex", 8);

            // Levels are keyed by object name, while the weapon and projectile keys below are
            // keyed by array index.
            for (int i = 0; i<puppets.Length; i++)
            {
                PlayerPrefs.SetInt(("HEROLEVEL_" + puppets[i].name), 1);
            }


            for (int x = 0; x < puppets.Length; x++)
            {
                PlayerPrefs.SetInt("ChoosenWeaponIndex_" + x, 3);
                PlayerPrefs.SetInt("ChoosenProjectileIndex_" + x, 3);

                for (int i = 0; i < puppets.Length; i++)
                {

                    PlayerPrefs.SetInt("HERO_" + puppets[x].name + "ENEMYLEVEL_" + puppets[i].name, 1);
                    // These per-index counts do not depend on x, so each one is written
                    // puppets.Length times with the same value.
                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + i, 3);
                    PlayerPrefs.SetInt("UnlockedProjectileAmount_" + i, 3);
                }

            }

        }
  
        /// <summary>
        /// Sets every hero's level key to 0, which ResetPrefs uses before granting level 1 to the
        /// first hero.
        /// </summary>
        public virtual void ClearHeroLevels()
        {
            for (int i = 0; i < puppets.Length; i++)
            {
                PlayerPrefs.SetInt(("HEROLEVEL_" + puppets[i].name), 0);
            }
        }

        /// <summary>
        /// Key is "HEROLEVEL_" plus the given name, the same format UnlockAll and ClearHeroLevels
        /// use.
        /// </summary>
        public virtual void AssignHeroLevel(string heroPrefName, int heroPrefLevel)
        {
            PlayerPrefs.SetInt(("HEROLEVEL_" + heroPrefName), heroPrefLevel);
        }

        /// <summary>
        /// Zeroes all puppets.Length squared hero-enemy keys, including each puppet paired with
        /// itself.
        /// </summary>
        public virtual void ClearAllEnemylevels()
        {
            for (int i = 0; i < puppets.Length; i++)
            {

                for (int x = 0; x < puppets.Length; x++)
                {
                    PlayerPrefs.SetInt("HERO_" + puppets[i].name + "ENEMYLEVEL_" + puppets[x].name, 0);
                }
            }
        }

        /// <summary>
        /// Key is "HERO_" + hero name + "ENEMYLEVEL_" + enemy name with no separator. For names A
        /// and B it becomes "HERO_AENEMYLEVEL_B".
        /// </summary>
        public virtual void AssignEnemyLevel(string heroPrefName, string enemyPrefName, int enemyPrefLevel)
        {
            PlayerPrefs.SetInt("HERO_" + heroPrefName + "ENEMYLEVEL_" + enemyPrefName, enemyPrefLevel);
        }

        // Called by Unity when the screen updates
        public virtual void Update()
        {
            
            //controller for android and windows
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is also the Android back button in Unity, so back quits the app.
                Application.Quit();
            }

            //positions to track the dynamic lines
            if (heroIsAlive == true) { MoveHeroStrings(); }
            // The strings are redrawn every frame while each puppet is alive, also before and
            // after the battle flag is set. Death clears the flag before destroying the renderers.
            if (enemyIsAlive == true) { MoveEnemyStrings(); }

            //movements
            if(isBattleOn == true){
                
                // Debug overlay. The "out of" figure is the upper end of EnemyBlock's defence roll
                // range.
                if(traceOn){ testDisplay.text =
                         "  deviceScreenSize " + 
                        deviceScreenSize + 
                        "   dpi " + 
                        screenDPI +
                        "  res " +
                        Screen.width +
                        " / " +
                        Screen.height +
                    "  enemyIsBlocking " + 
                        enemyIsBlocking +
                    "  defense bias " + 
                        enemyScript.defenseBias +
                        " defense random " +
                        randomEnemyDefense +
                        " out of " +
                    (16 - enemyScript.defenseBias) + 
                    "\n" +
                    "  masterLevel " + 
                        masterLevel + 
                    "  swipeSpeed " + 
                        moveSwipeSpeed +
                        "   difficulty " +
                    PlayerPrefs.GetString("DIFFICULTY") +

               "  currentHeroWeapon is  " + 
                    heroScript.currentWeaponIndex +
                    "  choosen weapon index  " + 
                    PlayerPrefs.GetInt(("ChoosenWeaponIndex_" + heroIndex)) +
                    "  high unlocked hero " + 
                    PlayerPrefs.GetInt("UnlockedPuppetIndex");

                }

                // Touch steering always runs during battle. The keyboard path runs only in the
                // editor and is called after touch, so in the editor its axis values overwrite
                // heroMoveXY each frame.
                if (heroIsAlive == true && heroTransform)
                {
                    TouchMoveHero();
                    if (Application.isEditor){

                        JoyKeyInput();
                        JoyKeyMove();
                }
            }


        }
        }

        /// <summary>
        /// Only resets the round flags and marks both fighters alive. Start calls it three seconds
        /// after each round start, after StartFight has already set the same flags.
        /// </summary>
        public virtual void ChooseFight()
        {



            heroWon = false;
            enemyWon = false;
            heroIsAlive = true;
            enemyIsAlive = true;


        }

        /// <summary>
        /// Sets up a round with the puppets that AddHero and AddEnemy created. It must run after
        /// those calls, and after Start's synchronous reset, because it sets the flags Start
        /// clears.
        /// </summary>
        public virtual void StartFight()
        {

            // Lives are reset only at the start of a match. Changing GAMESTATE here makes later
            // rounds keep the lives that Defeat and Victory lowered.
            if (PlayerPrefs.GetString("GAMESTATE")=="NEWMATCH")
            {
                heroLives = 3;
                enemyLives = 3;
                PlayerPrefs.SetString("GAMESTATE", "CHOOSEENEMY");
            }

            //correct position of the puppets before the match begins
            Quaternion playerQuat = Quaternion.identity;
            // Fixed facings at round start: the hero at 180 degrees and the enemy at 0. Attack and
            // Block restore these same angles before each move.
            playerQuat.eulerAngles = new Vector3(0, 180, 0);
            heroTransform.transform.rotation = playerQuat;
            Quaternion enemyQuat = Quaternion.identity;
            enemyQuat.eulerAngles = new Vector3(0, 0, 0);
            enemyTransform.transform.rotation = enemyQuat;
            Physics.gravity = new Vector3(0, -150, 0);
            // Spawn x of ±40 and z of 14. EnemyTranslate also forces the enemy's z to 14, and
            // MoveEnemy uses (40, 69, 14) as the enemy's home point.
            heroTransform.transform.position = (new Vector3(-40, 69, 14));
            enemyTransform.transform.position = (new Vector3(40, 69, 14));

            //keep the puppets on the stage plane
            heroScript.headBone.constraints = RigidbodyConstraints.FreezePositionZ;
            // Freezing z on the head and root bones keeps the ragdoll on the stage plane. AddHero
            // and AddEnemy had set the head to unconstrained.
            enemyScript.headBone.constraints = RigidbodyConstraints.FreezePositionZ;
            heroScript.rootBone.constraints = RigidbodyConstraints.FreezePositionZ;
            enemyScript.rootBone.constraints = RigidbodyConstraints.FreezePositionZ;
            heroIsAlive = true;
            enemyIsAlive = true;
            heroScript.isAlive = true;
            enemyScript.isAlive = true;
            roundComplete = false;
            heroSpinLock = false;
            enemySpinLock = false;
            pushBackLock = false;
            heroFreeSpinsExtraDamage = false;
            enemyFreeSpinsExtraDamage = false;
            //begin animations

            setMaster.SendMessage("OpenCurtain");
            setMaster.SendMessage("DropBackdrop");

            // GUI messages. SendMessage with default options logs an error if no component on
            // guiController has the named method.
            guiController.SendMessage("DisplayAlert", "Round " + roundCounter);
            guiController.SendMessage("ClearHeroProjectileBadges");
            guiController.SendMessage("ClearEnemyProjectileBadges");
            guiController.SendMessage("SetHeroLivesAmountBadges", heroLives);
            guiController.SendMessage("SetEnemyLivesAmountBadges", enemyLives);

            // Saves the current pairing so the next scene load restores it.
            PlayerPrefs.SetInt("HeroIndex", heroIndex);
            PlayerPrefs.SetInt("EnemyIndex", enemyIndex);

            // Health fractions restart full, which resets the low-health drop and spin conditions.
            enemyHitFloat = 1;
            heroHitFloat = 1;
            // Copies the aspect's right limit into the hero's clamp value.
            heroRightBound = rightBounds;
            Camera.main.SendMessage("musicPositionIntro");
            leftStageCollider.SetActive(true);
            rightStageCollider.SetActive(true);
            // BeginBattle sets isBattleOn after three seconds. A power-up is dropped right away,
            // and the enemy AI starts at once in one-player mode; the AI coroutines gate their own
            // movement on the battle flag.
            StartCoroutine(BeginBattle());
            setMaster.SendMessage("PowerUpDrop");
            if (is2Player == false) BeginEnemy();

        }


        /// <summary>
        /// Delays the battle by three seconds, then opens the in-game panel and starts the drop
        /// loop.
        /// </summary>
        public virtual IEnumerator BeginBattle()
        {
            beganMoveTouch = heroTransform.transform.position;
            // beganMoveTouch is overwritten with the hero's position before any finger touches
            // down.
            yield return new WaitForSeconds(3);
            guiController.SendMessage("InGamePanel");
            guiController.SendMessage("CheckTutorial");
            isBattleOn = true;
            // StartDropManager is started by name so that StopCoroutine with the same name can end
            // an earlier instance. Coroutines started with an IEnumerator cannot be stopped by
            // name.
            StopCoroutine("StartDropManager");
            StartCoroutine("StartDropManager");


        }

        /// <summary>
        /// Starts the three enemy loops by name, stopping any earlier copies first so repeated
        /// calls never run them twice. MoveEnemy picks targets every 0.85 seconds, EnemyTranslate
        /// moves toward them every frame, and EnemyAttack rolls attacks every 0.25 seconds.
        /// </summary>
        public virtual void BeginEnemy()
        {
            StopCoroutine("MoveEnemy");
            StopCoroutine("EnemyTranslate");
            StopCoroutine("EnemyAttack");
            if (enemyTransform)
            {

                 StartCoroutine("MoveEnemy");
                 StartCoroutine("EnemyTranslate");
                StartCoroutine("EnemyAttack");
            }
        }

        /// <summary>
        /// Replaces the hero puppet. It spawns the prefab, computes hit points, builds four string
        /// renderers as children, and finds the joints the strings hang from. Destroy is deferred
        /// to the end of the frame, so the old puppet is still present until then.
        /// </summary>
        public virtual void AddHero(int xPos)
        {
            //remove the old
            if (heroTransform) Destroy(heroTransform);

            Quaternion playerQuat = Quaternion.identity;
            playerQuat.eulerAngles = new Vector3(0, -90, 0);

            // An index of 99 or more spawns a random puppet. For example an index of 99 with 9
            // puppets picks one of slots 0 to 8.
            if (heroIndex < 99) heroTransform = (GameObject)Instantiate(puppets[heroIndex], new Vector3(xPos, 69, -20), playerQuat);
            else heroTransform = (GameObject)Instantiate(puppets[UnityEngine.Random.Range(0, puppets.Length)], new Vector3(xPos, 69, -20), playerQuat);
            heroScript = heroTransform.GetComponent("PuppetScript") as PuppetScript;

            heroTransform.name = "Hero";
            heroTransform.tag = "Hero";
            // Both values start equal, so the hero enters with a full bar.
            heroMaxHitpoints = heroScript.maxHitpoints * (hitPointLevelModifier*masterLevel);
            heroHitpoints = heroScript.maxHitpoints * (hitPointLevelModifier*masterLevel);
            GameObject leftElbowStringObject = new GameObject("LeftElbowStringObject");
            GameObject rightElbowStringObject = new GameObject("RightElbowStringObject");
            GameObject leftKneeStringObject = new GameObject("LeftKneeStringObject");
            GameObject rightKneeStringObject = new GameObject("RightKneeStringObject");

            heroStringLeftElbow = (LineRenderer)leftElbowStringObject.AddComponent(typeof(LineRenderer));
            heroStringRightElbow = (LineRenderer)rightElbowStringObject.AddComponent(typeof(LineRenderer));
            heroStringLeftKnee = (LineRenderer)leftKneeStringObject.AddComponent(typeof(LineRenderer));
            heroStringRightKnee = (LineRenderer)rightKneeStringObject.AddComponent(typeof(LineRenderer));

            // Parenting the string objects to the puppet means they are destroyed with it when
            // AddHero or AddEnemy replaces it.
            leftElbowStringObject.transform.parent = heroTransform.transform;
            rightElbowStringObject.transform.parent = heroTransform.transform;
            leftKneeStringObject.transform.parent = heroTransform.transform;
            rightKneeStringObject.transform.parent = heroTransform.transform;

            heroStringLeftElbow.SetWidth(lineSize, lineSize);
            heroStringLeftElbow.material = lineMaterial;
            heroStringRightElbow.SetWidth(lineSize, lineSize);
            heroStringRightElbow.material = lineMaterial;
            heroStringLeftKnee.SetWidth(lineSize, lineSize);
            heroStringLeftKnee.material = lineMaterial;
            heroStringRightKnee.SetWidth(lineSize, lineSize);
            heroStringRightKnee.material = lineMaterial;

            // Transform.Find returns null when the path is missing. MoveHeroStrings checks each
            // joint before using it.
            heroLeftElbow = heroTransform.transform.Find("skeleton/head_bone/neck/left_up_arm/left_elbow");
            heroRightElbow = heroTransform.transform.Find("skeleton/head_bone/neck/right_up_arm/right_elbow");
            heroLeftKnee = heroTransform.transform.Find("skeleton/head_bone/neck/mid_spine/root/left_hip/left_knee");
            heroRightKnee = heroTransform.transform.Find("skeleton/head_bone/neck/mid_spine/root/right_hip/right_knee");
            // The head bone is left unconstrained until StartFight freezes it on the stage plane.
            heroScript.headBone.constraints = RigidbodyConstraints.None;
            

        }

        /// <summary>
        /// Same setup as AddHero for the enemy. The backdrop is chosen first from the raw
        /// enemyIndex, so an index of 99 or more reaches SetBG unchanged.
        /// </summary>
        public virtual void AddEnemy(int xPos)
        {

          setMaster.SetBG(enemyIndex);

            if (enemyTransform) Destroy(enemyTransform);

            Quaternion enemyQuat = Quaternion.identity;
            enemyQuat.eulerAngles = new Vector3(0, -90, 0);
            if (enemyIndex < 99)
            {

                enemyTransform = (GameObject)Instantiate(puppets[enemyIndex], new Vector3(xPos, 69, -20), enemyQuat);
            }
            else { enemyTransform = (GameObject)Instantiate(puppets[UnityEngine.Random.Range(0, puppets.Length)], new Vector3(xPos, 69, -20), enemyQuat); }

            // GetComponent by string returns null if the prefab has no PuppetScript, and the next
            // lines would then throw.
            enemyScript = enemyTransform.GetComponent("PuppetScript") as PuppetScript;
            enemyTransform.name = "Enemy";
            enemyTransform.tag = "Enemy";
            enemyMaxHitpoints = enemyScript.maxHitpoints * (hitPointLevelModifier*masterLevel);
            enemyHitpoints =  enemyScript.maxHitpoints *(hitPointLevelModifier*masterLevel);
            GameObject leftElbowStringObject = new GameObject("LeftElbowStringObject");
            GameObject rightElbowStringObject = new GameObject("RightElbowStringObject");
            GameObject leftKneeStringObject = new GameObject("LeftKneeStringObject");
            GameObject rightKneeStringObject = new GameObject("RightKneeStringObject");

            enemyStringLeftElbow = (LineRenderer)leftElbowStringObject.AddComponent(typeof(LineRenderer));
            enemyStringRightElbow = (LineRenderer)rightElbowStringObject.AddComponent(typeof(LineRenderer));
            enemyStringLeftKnee = (LineRenderer)leftKneeStringObject.AddComponent(typeof(LineRenderer));
            enemyStringRightKnee = (LineRenderer)rightKneeStringObject.AddComponent(typeof(LineRenderer));

            leftElbowStringObject.transform.parent = enemyTransform.transform;
            rightElbowStringObject.transform.parent = enemyTransform.transform;
            leftKneeStringObject.transform.parent = enemyTransform.transform;
            rightKneeStringObject.transform.parent = enemyTransform.transform;

            enemyStringLeftElbow.SetWidth(lineSize, lineSize);
            enemyStringLeftElbow.material = lineMaterial;
            enemyStringRightElbow.SetWidth(lineSize, lineSize);
            enemyStringRightElbow.material = lineMaterial;
            enemyStringLeftKnee.SetWidth(lineSize, lineSize);
            enemyStringLeftKnee.material = lineMaterial;
            enemyStringRightKnee.SetWidth(lineSize, lineSize);
            enemyStringRightKnee.material = lineMaterial;

            enemyLeftElbow = enemyTransform.transform.Find("skeleton/head_bone/neck/left_up_arm/left_elbow");
            enemyRightElbow = enemyTransform.transform.Find("skeleton/head_bone/neck/right_up_arm/right_elbow");
            enemyLeftKnee = enemyTransform.transform.Find("skeleton/head_bone/neck/mid_spine/root/left_hip/left_knee");
            enemyRightKnee = enemyTransform.transform.Find("skeleton/head_bone/neck/mid_spine/root/right_hip/right_knee");
            // The enemy head bone stays unconstrained until StartFight freezes its z.
            enemyScript.headBone.constraints = RigidbodyConstraints.None;
         

        }


        //drops
        public virtual IEnumerator StartDropManager()
        {
            // Waits four seconds, then rolls every two seconds while the battle runs. No drops
            // happen during a tutorial or after the enemy dies.
            yield return new WaitForSeconds(4);
            int dropRandom;

            int whichDrop = 1;
            while (isBattleOn)
            {
                if(enemyIsAlive && tutorialCounter == 0){
         
                    // Range with int arguments excludes the maximum, so the roll is 0 to 99.
                    dropRandom = Mathf.Abs(UnityEngine.Random.Range(0, 100));
                    // 20 percent per tick, and only while the hero is below 30 percent health. For
                    // example at 0.25 health a health pickup drops on average every 10 seconds.
                    if (dropRandom < 20) { if(heroHitFloat < .3f) setMaster.SendMessage("HealthUpDrop"); }
                    // Rolls 96 to 99, a 4 percent chance per tick, drop a power-up, and only while
                    // the hero holds no projectiles.
                    if (dropRandom > 95 && heroScript.projectileCount < 1) setMaster.SendMessage("PowerUpDrop");
              
                
                }

                yield return new WaitForSeconds (2);

            }

        }


        public virtual void SmartProjectileDropper()
        {


        }

        /// <summary>
        /// Adds enemyRegenRate to the enemy every two seconds while the battle runs. It only checks
        /// that the value is below the maximum before adding, so a maximum of 100 with 99.5 and
        /// rate 1 ends at 100.5.
        /// </summary>
        public virtual IEnumerator StartHealthRegen()
        {
           

            while (isBattleOn)
            {
				if(enemyIsAlive && enemyHitpoints < enemyMaxHitpoints){
					
					enemyHitpoints += enemyRegenRate;
					guiController.SendMessage("SetEnemyHealth", new Vector2(enemyHitpoints, enemyMaxHitpoints));
					
				}
                yield return new WaitForSeconds(2);
            }

        }

        //non-mobile controls

        public virtual void JoyKeyInput()
        {

            // Arrow keys map to attacks: right is forward (AttackB), down is AttackA, up is
            // AttackC and left is AttackD. They are ignored while the hero is attacking. Space
            // blocks at any time.
            if (heroIsAttacking == false)
            {
                if (Input.GetKeyDown("right")) { AttackB("hero"); }
                if (Input.GetKeyDown("down")) { AttackA("hero"); }
                if (Input.GetKeyDown("up")) { AttackC("hero"); }
                if (Input.GetKeyDown("left")) { AttackD("hero"); }

            }
            if (Input.GetKeyDown(KeyCode.Space)) { BlockA("hero"); }
            // The axis values replace heroMoveXY every frame instead of adding to it, scaled by
            // inputAxisSpeed.
            heroMoveXY.y = Input.GetAxis("Vertical") * inputAxisSpeed;
            heroMoveXY.x = Input.GetAxis("Horizontal") * inputAxisSpeed;

        }

        /// <summary>
        /// Applies heroMoveXY and enemyMoveXY as per-frame displacements, decays them toward zero,
        /// and then clamps the puppets to the stage and to a 13-unit gap from each other.
        /// </summary>
        public virtual void JoyKeyMove(){


            //hero
            if (heroIsAlive == true)
            {

                // Displacement is per frame, not per second, so the speed depends on the frame
                // rate.
                heroTransform.transform.position = new Vector3(heroTransform.transform.position.x + heroMoveXY.x, heroTransform.transform.position.y + heroMoveXY.y, heroTransform.transform.position.z);

                //deceleration xpos
                if (heroMoveXY.x < 0)
                {
                    // A velocity change on the root bone along the direction of travel makes the
                    // hanging body lag behind the move.
                    heroScript.rootBone.AddForce(Vector3.left * 100, ForceMode.VelocityChange);
                    // Decay toward zero, stopping at 0 so it never flips sign. For example 0.25
                    // becomes 0.15, then 0.05, then 0 instead of -0.05.
                    heroMoveXY.x = heroMoveXY.x + keyboardMovementDecel;
                    if (heroMoveXY.x > 0)

                        heroMoveXY.x = 0;


                }
                //deceleration xneg
                if (heroMoveXY.x > 0)
                {
                    heroScript.rootBone.AddForce(Vector3.right * 100, ForceMode.VelocityChange);
                    heroMoveXY.x = heroMoveXY.x - keyboardMovementDecel;
                    if (heroMoveXY.x < 0) { heroMoveXY.x = 0; }

                }

                //deceleration ypos
                if (heroMoveXY.y < 0)
                {

                    heroMoveXY.y = heroMoveXY.y + keyboardMovementDecel;

                    if (heroMoveXY.y > 0)

                        heroMoveXY.y = 0;
                }
                //deceleration ypos
                if (heroMoveXY.y > 0)
                {

                    heroMoveXY.y = heroMoveXY.y - keyboardMovementDecel;

                    if (heroMoveXY.y < 0)

                        heroMoveXY.y = 0;
                }

                //stage bounds
                if (heroTransform.transform.position.x > heroRightBound) { heroTransform.transform.position = new Vector3(heroRightBound, heroTransform.transform.position.y, heroTransform.transform.position.z); }
                // With the check above, this keeps the hero within leftBounds to heroRightBound
                // and floorHeight to ceilingHeight - 1. The ceiling snaps one unit below so the
                // same check does not fire again next frame.
                if (heroTransform.transform.position.x < leftBounds) { heroTransform.transform.position = new Vector3(leftBounds, heroTransform.transform.position.y, heroTransform.transform.position.z); }
                if (heroTransform.transform.position.y > ceilingHeight) { heroTransform.transform.position = new Vector3(heroTransform.transform.position.x, ceilingHeight-1, heroTransform.transform.position.z); }
                if (heroTransform.transform.position.y < floorHeight) { heroTransform.transform.position = new Vector3(heroTransform.transform.position.x, floorHeight, heroTransform.transform.position.z); }

                // The hero may come no closer than 13 units to the left of the enemy. The snap
                // applies only while the enemy lives, but the shove applies either way.
                if (heroTransform.transform.position.x > enemyTransform.transform.position.x - 13)
                {

                    if(enemyIsAlive) heroTransform.transform.position = new Vector3(enemyTransform.transform.position.x - 13, heroTransform.transform.position.y, heroTransform.transform.position.z);

                    // One shove of 300 apart per contact. The lock clears only once the gap is
                    // more than 13 units again.
                    if (pushBackLock == false){
                                    enemyScript.headBone.AddForce(Vector3.right * 300, ForceMode.VelocityChange);
                                        heroScript.headBone.AddForce(Vector3.left * 300, ForceMode.VelocityChange);
                    pushBackLock = true;
                    }
                }
                else{
                    pushBackLock = false;
                }
            }

            //enemy
            if (is2Player == true && enemyIsAlive == true)
            {

                // Two-player counterpart of the hero block. It uses the enemy's own displacement,
                // decay and push lock.
                enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x + enemyMoveXY.x, enemyTransform.transform.position.y + enemyMoveXY.y, enemyTransform.transform.position.z);

                //deceleration xpos
                if (enemyMoveXY.x < 0)
                {
                    enemyScript.rootBone.AddForce(Vector3.left * 100, ForceMode.VelocityChange);
                    enemyMoveXY.x = enemyMoveXY.x + keyboardMovementDecel;
                    if (enemyMoveXY.x > 0)

                        enemyMoveXY.x = 0;


                }
                //deceleration xneg
                if (enemyMoveXY.x > 0)
                {
                    enemyScript.rootBone.AddForce(Vector3.right * 100, ForceMode.VelocityChange);
                    enemyMoveXY.x = enemyMoveXY.x - keyboardMovementDecel;
                    if (enemyMoveXY.x < 0) { enemyMoveXY.x = 0; }

                }

                //deceleration ypos
                if (enemyMoveXY.y < 0)
                {

                    enemyMoveXY.y = enemyMoveXY.y + keyboardMovementDecel;

                    if (enemyMoveXY.y > 0)

                        enemyMoveXY.y = 0;
                }

                //deceleration ypos
                if (enemyMoveXY.y > 0)
                {

                    enemyMoveXY.y = enemyMoveXY.y - keyboardMovementDecel;

                    if (enemyMoveXY.y < 0)

                        enemyMoveXY.y = 0;
                }

                //bounds
                if (enemyTransform.transform.position.x > rightBounds + 15) { enemyTransform.transform.position = new Vector3(rightBounds + 15, enemyTransform.transform.position.y, enemyTransform.transform.position.z); }
                // The enemy may never be left of the hero, and the check below then keeps it at
                // least 13 units to the hero's right.
                if (enemyTransform.transform.position.x < heroTransform.transform.position.x) { enemyTransform.transform.position = new Vector3(heroTransform.transform.position.x, enemyTransform.transform.position.y, enemyTransform.transform.position.z); }
                if (enemyTransform.transform.position.y > ceilingHeight) { enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x, ceilingHeight-1, enemyTransform.transform.position.z); }
                if (enemyTransform.transform.position.y < floorHeight) { enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x, floorHeight, enemyTransform.transform.position.z); }
                // Mirror of the hero gap check. It shares enemyPushBackLock with EnemyTranslate,
                // so a shove from either place blocks the other until the puppets separate.
                if (enemyTransform.transform.position.x < heroTransform.transform.position.x + 13)
                {

                    if (heroIsAlive) enemyTransform.transform.position = new Vector3(heroTransform.transform.position.x+13, enemyTransform.transform.position.y, enemyTransform.transform.position.z);

                    // Same 300 shove as the hero side; EnemyTranslate uses 400.
                    if (enemyPushBackLock == false){
                                    enemyScript.headBone.AddForce(Vector3.right * 300, ForceMode.VelocityChange);
                                        heroScript.headBone.AddForce(Vector3.left * 300, ForceMode.VelocityChange);
                    enemyPushBackLock = true;




                    }
                }else{
                        enemyPushBackLock = false;
                }
            }


        }

        /// <summary>
        /// Handles every active touch. A touch that starts left of screenWidthLimit steers, and
        /// other touches attack by swipe or block by double tap. Steering follows the finger
        /// through a lerp, and attack swipes fire once they pass screenDPI pixels.
        /// </summary>
        public virtual void TouchMoveHero()
        {
            foreach (var t in Input.touches)
            {
                {
                    //begining of move
                    if (t.phase == TouchPhase.Began)
                    {
                        // Only the starting position decides which role a finger takes. After that
                        // the finger id is followed wherever it moves.
                        if (t.position.x < (Screen.width * screenWidthLimit))
                        {
                            moveTouchId = t.fingerId;
                            Debug.Log("begininng move ID is .. " + moveTouchId.ToString());
                            // Records the offset. For example a finger at x = 1000 pixels with
                            // swipe speed 0.3 gives 300, and with the hero at -40 the offset is
                            // 340.
                            beganMoveTouch.x = (t.position.x * moveSwipeSpeed) - heroTransform.transform.position.x;
                            beganMoveTouch.y = (t.position.y * moveSwipeSpeed) - heroTransform.transform.position.y;
                        }
                        else

                        {
                            // The attack origin is the touch point. Swipes are measured from here
                            // until a swipe fires and moves it.
                            beganAttackTouch = t.position;
                            attackTouchId = t.fingerId;
                            Debug.Log("begininng attack ID is .. " + attackTouchId.ToString());
                        }
                    }


                    if (t.phase == TouchPhase.Moved)
                    {
                        if (t.fingerId == moveTouchId)
                        {

                            lastMoveXY = t.deltaPosition;

                            // Continuing the example: the finger moves to x = 1100, giving 330 -
                            // 340 = -10, so the target is 30 units right of where the hero
                            // started.
                            touchPos = new Vector3((t.position.x * moveSwipeSpeed) - (beganMoveTouch.x), (t.position.y * moveSwipeSpeed) - beganMoveTouch.y, heroTransform.transform.position.z);

                            // Moves a share of the remaining distance each frame. At 60 frames per
                            // second with moveSpeed 6 that is 0.1 of the gap.
                            heroTransform.transform.position = Vector3.Lerp(heroTransform.transform.position, touchPos, Time.deltaTime * moveSpeed);


                            //stage bounds
                            if (heroTransform.transform.position.x > heroRightBound) { heroTransform.transform.position = new Vector3(heroRightBound, heroTransform.transform.position.y, heroTransform.transform.position.z); }
                            if (heroTransform.transform.position.x < leftBounds) { heroTransform.transform.position = new Vector3(leftBounds, heroTransform.transform.position.y, heroTransform.transform.position.z); }
                            if (heroTransform.transform.position.y > ceilingHeight) { heroTransform.transform.position = new Vector3(heroTransform.transform.position.x, ceilingHeight-1, heroTransform.transform.position.z); }
                            if (heroTransform.transform.position.y < floorHeight) { heroTransform.transform.position = new Vector3(heroTransform.transform.position.x, floorHeight, heroTransform.transform.position.z); }


                            // Same 13-unit contact rule and single shove as JoyKeyMove, sharing
                            // pushBackLock with it.
                            if (heroTransform.transform.position.x > enemyTransform.transform.position.x - 13)
                            {

                                if(enemyIsAlive) heroTransform.transform.position = new Vector3(enemyTransform.transform.position.x - 13, heroTransform.transform.position.y, heroTransform.transform.position.z);

                                if (pushBackLock == false){
                                    enemyScript.headBone.AddForce(Vector3.right * 300, ForceMode.VelocityChange);
                                    heroScript.headBone.AddForce(Vector3.left * 300, ForceMode.VelocityChange);
                                pushBackLock = true;
                                }
                            }
                            else{
                                pushBackLock = false;
                            }



                        }
                    }

                    if (t.phase == TouchPhase.Ended)
                    {
                        if (t.fingerId == moveTouchId)
                        {
                            // On release the root bone gets a velocity change of seven times the
                            // last target position. The root's z is frozen by StartFight.
                            heroScript.rootBone.AddForce((touchPos*7), ForceMode.VelocityChange);
                        // Keeps a unit step in the last swipe direction; JoyKeyMove decays it by
                        // 0.1 per frame in the editor path, which calls JoyKeyMove.
                        heroMoveXY = lastMoveXY.normalized;
                            // Frees the move role so the next left-side touch can take it.
                            moveTouchId = 99;
                         
                        }

                    }

                    //double tap block
                    if (t.phase == TouchPhase.Began)
                    {
                        // A repeated tap on the right half blocks, but only when the hero's
                        // skeleton animation is idle.
                        if (t.position.x > (Screen.width * .5f))

                            if (t.tapCount > 1  && heroScript.skeleton.animation.isPlaying == false)
                            {
                                BlockA("hero");
                            }

                    }


                    // Swipe attacks read only the attack finger, and only while the hero is not
                    // already attacking.
                    if (useOneSwipe == false)
                    {

                            if (t.fingerId == attackTouchId && heroIsAttacking == false)
                            {

                                // Displacement in pixels from the current swipe origin. It is
                                // computed in every phase but only acted on when the finger moves.
                                lastAttackXY.x = t.position.x - beganAttackTouch.x;
                                lastAttackXY.y = t.position.y - beganAttackTouch.y;


                                if (t.phase == TouchPhase.Moved)
                                {
                                            if (t.position.x > (Screen.width * .5f))
                                            {

                                                // Checked in a fixed order: right, up, down, left. A
                                                // diagonal drag past the threshold on both axes
                                                // always fires the first match. For example with a
                                                // threshold of 107, a drag of 120 pixels right and
                                                // 110 up fires AttackB.
                                                if (lastAttackXY.x > screenDPI)
                                                {
                                                    beganAttackTouch = t.position;
                                                    AttackB("hero");
                                                    // The return leaves the whole method, so any
                                                    // remaining touches are not processed this frame.
                                                    return;
                                                }
                                                if (lastAttackXY.y > screenDPI)
                                                {
                                                    beganAttackTouch = t.position;

                                                    AttackC("hero");
                                                    return;
                                                }
                                                if (lastAttackXY.y < (screenDPI * -1))
                                                {
                                                    beganAttackTouch = t.position;
                                                    AttackA("hero");
                                                    return;
                                                }
                                                if (lastAttackXY.x < (screenDPI * -1))
                                                {
                                                    beganAttackTouch = t.position;

                                                    AttackD("hero");
                                                    return;
                                                }

                                    }

                                }
                                // SingleTap has no body.
                                if (t.phase == TouchPhase.Began)
                                {
                                    if (t.position.x > (Screen.width * .5f))

                                            SingleTap();
                                }
                                // Lifting the attack finger on the right half resets holdTimer.
                                if (t.phase == TouchPhase.Ended)
                                {
                                    if (t.position.x > (Screen.width * .5f))

                                        TapUp();
                                }
                                if (t.phase == TouchPhase.Began)
                                {
                                    if (t.position.x > (Screen.width * .5f))
                                        beganAttackTouch = t.position;
                                }
                            }

                        }
                }


            }
        }

        /// <summary>
        /// Each string runs from a joint up to a point 80 units above the puppet's origin, at the
        /// joint's own z. The knee strings are offset 15 units in x so they hang apart from the arm
        /// strings.
        /// </summary>
        public virtual void MoveHeroStrings()
        {

            // Each joint is checked because Transform.Find left it null when the skeleton path is
            // missing.
            if (heroLeftElbow) heroStringLeftElbow.SetPosition(0, heroLeftElbow.position);
            if (heroLeftElbow) heroStringLeftElbow.SetPosition(1, new Vector3(heroTransform.transform.position.x, heroTransform.transform.position.y + 80, heroLeftElbow.transform.position.z));

            if (heroRightElbow) heroStringRightElbow.SetPosition(0, heroRightElbow.position);
            if (heroRightElbow) heroStringRightElbow.SetPosition(1, new Vector3(heroTransform.transform.position.x, heroTransform.transform.position.y + 80, heroRightElbow.transform.position.z));

            if (heroLeftKnee) heroStringLeftKnee.SetPosition(0, heroLeftKnee.position);
            if (heroLeftKnee) heroStringLeftKnee.SetPosition(1, new Vector3(heroTransform.transform.position.x + 15, heroTransform.transform.position.y + 80, heroLeftKnee.transform.position.z));

            if (heroRightKnee) heroStringRightKnee.SetPosition(0, heroRightKnee.position);
            if (heroRightKnee) heroStringRightKnee.SetPosition(1, new Vector3(heroTransform.transform.position.x + 15, heroTransform.transform.position.y + 80, heroRightKnee.transform.position.z));



        }

        //enemy
        public virtual IEnumerator MoveEnemy()
        {
            // Sets the hero's move origin and the enemy's home target before the first decision.
            beganMoveTouch = heroTransform.transform.position;
            // Home point, the same spot StartFight places the enemy.
            enemyMoveToVec = new Vector3(40, 69, 14);


            // Ends when the enemy dies, is destroyed, or the hero is declared winner. Death also
            // stops this coroutine by name.
            while (enemyIsAlive == true && enemyTransform && winnerIs != "Hero")
            {



                // Int Range excludes the maximum, so the roll is 1 to 9. An aggressionBias of 6
                // rushes on rolls 1 to 6, a 6 in 9 chance each 0.85 seconds.
                int enemyRandomMover = UnityEngine.Random.Range(1, 10);

                if (enemyScript.aggressionBias >= enemyRandomMover) EnemyRush();
                else EnemyRetreat();

                // Decision interval. EnemyTranslate keeps moving toward the chosen point between
                // decisions.
                yield return new WaitForSeconds(.85f);

            }

        }

        /// <summary>
        /// Sends the enemy back to x = 40 at a random height from 50 to 79.
        /// </summary>
        public virtual void EnemyRetreat()
        {
            enemyMoveToVec = new Vector3(40, UnityEngine.Random.Range(50, 80), 14);
        }

        /// <summary>
        /// Picks a point just right of the hero: x offset 7 to attackRange - 6 and y offset -5 to
        /// 4. For example attackRange 20 gives offsets 7 to 14.
        /// </summary>
        public virtual void EnemyRush()
        {
            enemyMoveToX = UnityEngine.Random.Range(7, enemyScript.attackRange - 5);
            enemyMoveToY = UnityEngine.Random.Range(-5, 5);

            // Keeps the enemy's current z so the lerp does not pull it off its plane.
            if (enemyIsAlive) enemyMoveToVec = new Vector3(heroTransform.transform.position.x + enemyMoveToX, heroTransform.transform.position.y + enemyMoveToY, enemyTransform.transform.position.z);
        }

        /// <summary>
        /// Rolls an enemy action every 0.25 seconds while both fighters live, but only when the
        /// enemy is within attackRange of the hero and not already attacking.
        /// </summary>
        public virtual IEnumerator EnemyAttack()
        {
            int randomAttack = 0;


            while (enemyIsAlive && heroIsAlive == true)
            {

                float distToHero = Vector3.Distance(heroTransform.transform.position, enemyTransform.transform.position);


                if (distToHero < enemyScript.attackRange && enemyIsAttacking == false)
                {
                    // A float range is inclusive, and the cast truncates. With aggressionBias 10
                    // the roll is 0 to 10: 0 and 1 are AttackA, 2 and 3 AttackB, 4 and 5 AttackC,
                    // 6 a throw, 7 a power-up, 8 a retreat, and 9 and 10 nothing. A higher bias
                    // shrinks the range, so attacks come more often. A bias of 0 or less skips the
                    // roll and reuses the last value, 0 at first.
                    if (enemyScript.aggressionBias > 0) randomAttack = (int)Mathf.Abs(UnityEngine.Random.Range(0f, 20 - enemyScript.aggressionBias));


                    if (randomAttack == 0) StartCoroutine(Attack("enemy", "AttackA"));
                    lastAttackStringEnemy = "Down";
                    if (randomAttack == 1) StartCoroutine(Attack("enemy", "AttackA"));
                    lastAttackStringEnemy = "Down";
                    if (randomAttack == 2) StartCoroutine(Attack("enemy", "AttackB"));
                    lastAttackStringEnemy = "Forward";
                    if (randomAttack == 3) StartCoroutine(Attack("enemy", "AttackB"));
                    lastAttackStringEnemy = "Forward";
                    if (randomAttack == 4) StartCoroutine(Attack("enemy", "AttackC"));
                    lastAttackStringEnemy = "Up";
                    if (randomAttack == 5) StartCoroutine(Attack("enemy", "AttackC"));
                    lastAttackStringEnemy = "Up";
                    // The throw needs a projectile in stock, a projectile type selected, and no
                    // tutorial running.
                    if (randomAttack == 6 && enemyScript.projectileCount > 0 && enemyScript.projectileIndex > 0 && tutorialCounter == 0) EnemyThrow();
                    // The enemy powers up on its own only once its meter passes 0.7.
                    if (randomAttack == 7 && powerUpModifierEnemy > .7f) StartCoroutine(EnemyPowerUp());
                    // Retreat: sends the enemy home and moves the shared touchPos target.
                    if (randomAttack == 8)
                    {
                        touchPos = new Vector3(-55, 20, 14);
                        enemyMoveToVec = new Vector3(40, 69, 14);

                    }

                }


                yield return new WaitForSeconds(.25f);

            }

        }

        /// <summary>
        /// Sends the enemy home and plays AttackD through Attack directly, bypassing AttackD's
        /// projectile bookkeeping in this class.
        /// </summary>
        public virtual void EnemyThrow()
        {
            //look, aim, throw
            enemyMoveToVec = new Vector3(40, 69, 14);
            lastAttackStringEnemy = "Throw";
            StartCoroutine(Attack("enemy", "AttackD"));


        }

        /// <summary>
        /// One-player defence roll, called at the start of each hero attack. It does not run while
        /// the hero is powered up.
        /// </summary>
        public virtual void EnemyBlock()
        {
            if(enemyIsAlive && !isHeroPoweredUp){
                       // With defenseBias 6 the roll is uniform over 0 to 10, and only values from
                       // 1 up to 2 truncate to 1, so the enemy blocks about 10 percent of attacks.
                       // A higher bias shrinks the range and raises that chance. A bias of 0 or
                       // less skips the roll and reuses the previous value.
                       if (enemyScript.defenseBias > 0) randomEnemyDefense = (int)Mathf.Abs(UnityEngine.Random.Range(0f, 16 - enemyScript.defenseBias));
            // Block itself ignores the call while the enemy is already blocking.
            if (randomEnemyDefense == 1) StartCoroutine(Block("enemy")); 
            }


			
		}

        /// <summary>
        /// Moves the enemy every frame. It clamps the enemy to its area, lerps toward
        /// enemyMoveToVec during battle, pins z to 14, and enforces the 13-unit gap from the hero.
        /// It ends when the enemy dies or is destroyed.
        /// </summary>
        public virtual IEnumerator EnemyTranslate()
        {
            // The lerp rate is fixed when the loop starts. For example moveSpeed 10 gives 3, which
            // at 60 frames per second closes 5 percent of the gap each frame.
            float enemyMoveSpeed = enemyScript.moveSpeed * .3f;

            while (enemyIsAlive && enemyTransform)
            {
                //keep in open space
                if (enemyTransform.transform.position.x < leftBounds + 10) enemyTransform.transform.position = new Vector3(leftBounds + 10, enemyTransform.transform.position.y, enemyTransform.transform.position.z);
                // The enemy's area is leftBounds + 10 to rightBounds in x and floorHeight to
                // ceilingHeight in y.
                if (enemyTransform.transform.position.x > rightBounds) enemyTransform.transform.position = new Vector3(rightBounds, enemyTransform.transform.position.y, enemyTransform.transform.position.z);
                if (enemyTransform.transform.position.y > ceilingHeight) enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x, ceilingHeight, enemyTransform.transform.position.z);
                if (enemyTransform.transform.position.y < floorHeight) enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x, floorHeight, enemyTransform.transform.position.z);

                //let it move all the time
                if (isBattleOn == true) enemyTransform.transform.position = Vector3.Lerp(enemyTransform.transform.position, enemyMoveToVec, Time.deltaTime * enemyMoveSpeed);
                //keep the z axis in control, otherwise lerping can force off axis
                enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x, enemyTransform.transform.position.y, 14);

                //force enemy back in bounds if hero gets too close
                if (enemyTransform.transform.position.x <= heroTransform.transform.position.x + 13)
                {

                    // Snaps the enemy to 13 units right of the hero. The shove below is stronger
                    // (400) than the input paths' 300.
                    enemyTransform.transform.position = new Vector3(heroTransform.transform.position.x + 13, enemyTransform.transform.position.y, enemyTransform.transform.position.z);

                    if (enemyPushBackLock == false){
                        enemyScript.headBone.AddForce(Vector3.right * 400, ForceMode.VelocityChange);
                        heroScript.headBone.AddForce(Vector3.left * 400, ForceMode.VelocityChange);
                    enemyPushBackLock = true;




                    }
                }else{
                        enemyPushBackLock = false;
                }

                // Yielding null resumes next frame, so the clamps and lerp run once per frame.
                yield return null;

            }



        }

		//script ref to allow other bounces
		public virtual IEnumerator BounceEnemy(){

			// Pulls the head down every 0.6 seconds with no exit condition. It runs until it is
			// stopped or this component's object is disabled or destroyed.
			while(true){

                enemyScript.headBone.AddForce(Vector3.down * 400, ForceMode.VelocityChange);
				yield return new WaitForSeconds(.6f);
			}

		}

		public virtual IEnumerator BounceHero(){
			
			// Hero counterpart of BounceEnemy, with the same infinite loop.
			while(true){

                heroScript.headBone.AddForce(Vector3.down * 400, ForceMode.VelocityChange);
				yield return new WaitForSeconds(.6f);
			}
			
		}

        /// <summary>
        /// Mirror of MoveHeroStrings for the enemy. The right elbow and left knee anchors are
        /// offset 15 units to the left. Each line checks that its renderer still exists.
        /// </summary>
        public virtual void MoveEnemyStrings()
        {
            if (enemyStringLeftElbow) enemyStringLeftElbow.SetPosition(0, enemyLeftElbow.position);
            if (enemyStringLeftElbow) enemyStringLeftElbow.SetPosition(1, new Vector3(enemyTransform.transform.position.x, enemyTransform.transform.position.y + 80, enemyLeftElbow.transform.position.z));

            if (enemyStringRightElbow) enemyStringRightElbow.SetPosition(0, enemyRightElbow.position);
            if (enemyStringRightElbow) enemyStringRightElbow.SetPosition(1, new Vector3(enemyTransform.transform.position.x - 15, enemyTransform.transform.position.y + 80, enemyRightElbow.transform.position.z));

            if (enemyStringLeftKnee) enemyStringLeftKnee.SetPosition(0, enemyLeftKnee.position);
            if (enemyStringLeftKnee) enemyStringLeftKnee.SetPosition(1, new Vector3(enemyTransform.transform.position.x - 15, enemyTransform.transform.position.y + 80, enemyLeftKnee.transform.position.z));

            if (enemyStringRightKnee) enemyStringRightKnee.SetPosition(0, enemyRightKnee.position);
            if (enemyStringRightKnee) enemyStringRightKnee.SetPosition(1, new Vector3(enemyTransform.transform.position.x, enemyTransform.transform.position.y + 80, enemyRightKnee.transform.position.z));



        }

        //move puppets back when hit by forces
        public virtual IEnumerator ThrowHero()
        {
            // Started by name so it can be stopped by name. It pushes the hero left for
            // heroBlowBack seconds, for example 0.075 seconds at 60 frames per second is 4 to 5
            // frames of 3 units.
            StartCoroutine("DoThrowHero");
            yield return new WaitForSeconds(heroBlowBack);
            StopCoroutine("DoThrowHero");

        }

        /// <summary>
        /// Pushes the enemy right for enemyBlowBack seconds, then makes its current position the
        /// lerp target so EnemyTranslate does not pull it back.
        /// </summary>
        public virtual IEnumerator ThrowEnemy()
        {

            StartCoroutine("DoThrowEnemy");

            yield return new WaitForSeconds(enemyBlowBack);
            StopCoroutine("DoThrowEnemy");
            enemyMoveToVec = enemyTransform.transform.position;
        }

        /// <summary>
        /// Moves the hero 3 units left per frame, never past leftBounds, until ThrowHero stops it.
        /// The distance depends on the frame rate.
        /// </summary>
        public virtual IEnumerator DoThrowHero()
        {
            while (true)
            {
                heroTransform.transform.position = new Vector3(heroTransform.transform.position.x - 3, heroTransform.transform.position.y, heroTransform.transform.position.z);
                if (heroTransform.transform.position.x < leftBounds) heroTransform.transform.position = new Vector3(leftBounds, heroTransform.transform.position.y, heroTransform.transform.position.z);
                yield return null;
            }

        }

        /// <summary>
        /// Moves the enemy 3 units right per frame with no clamp here. While EnemyTranslate runs,
        /// it pulls the enemy back inside rightBounds on its next frame.
        /// </summary>
        public virtual IEnumerator DoThrowEnemy()
        {
            while (true)
            {



                enemyTransform.transform.position = new Vector3(enemyTransform.transform.position.x + 3, enemyTransform.transform.position.y, enemyTransform.transform.position.z);

                yield return null;
            }

        }

        /// <summary>
        /// No body.
        /// </summary>
        public virtual void SingleTap()
        {

        }
        /// <summary>
        /// Forces an enemy death and a match win. Death ignores the call while tutorialCounter is
        /// nonzero or the hero already won the round, but MatchWon still starts.
        /// </summary>
        public virtual void Test()
        {

            Death("Enemy");
            StartCoroutine(MatchWon());

        }



		/// <summary>
		/// Down attack. The hero is refused while already attacking; calls for the enemy are not
		/// checked here.
		/// </summary>
		public virtual void AttackA(string who)
        {
            if (who == "hero" && heroIsAttacking == true) return;
            lastAttackString = "Down";
            StartCoroutine(Attack(who, "AttackA"));


        }

        /// <summary>
        /// Forward attack, which may also start a spin. A free spin is spent if one is available
        /// and the puppet is not a dragon. A powered-up attacker also spins when the opponent is
        /// below 10 percent health and its spin lock is off. The attack always starts after any
        /// spin.
        /// </summary>
        public virtual void AttackB(string who)
        {
            if (who == "hero" && heroIsAttacking == true) return;
            lastAttackString = "Forward";


            // Spending a spin sets the next counted hit to deal four times the damage.
            if (who == "hero" && heroFreeSpins > 0 && heroScript.isDragon == false)
            {

                heroFreeSpins -= 1;
                heroFreeSpinsExtraDamage = true;

                // StopCoroutine by name stops every running SpinPuppet on this component,
                // including a spin of the other puppet.
                StopCoroutine("SpinPuppet");
                StartCoroutine("SpinPuppet","hero");

            }

            // This spin does not spend a free spin. For example an enemy at 0.08 health while the
            // hero is powered up spins the hero on every forward attack until the spin lock turns
            // on two seconds after the enemy dies.
            if (who == "hero" && isHeroPoweredUp == true && heroSpinLock == false && enemyHitFloat <  .1f)
                {
                heroFreeSpinsExtraDamage = true;
                StopCoroutine("SpinPuppet");
                StartCoroutine("SpinPuppet","hero");
                }

            //enemy
            if (who == "enemy" && enemyFreeSpins > 0 && is2Player==true && enemyScript.isDragon == false)
                        {

                            // Enemy free spins are spent only in two-player mode.
                            enemyFreeSpins -= 1;
                            enemyFreeSpinsExtraDamage = true;

                            StopCoroutine("SpinPuppet");
                            StartCoroutine("SpinPuppet","enemy");

                        }

            // The enemy's finishing spin, used when the hero is below 10 percent health.
            if (who == "enemy" && isEnemyPoweredUp == true && enemySpinLock == false && heroHitFloat  <  .1f)
                        {
                            enemyFreeSpinsExtraDamage = true;
                            StopCoroutine("SpinPuppet");
                            StartCoroutine("SpinPuppet","enemy");
                        }
            // Runs even when the spin checks above fired, so a spin and the forward attack play
            // together.
            StartCoroutine(Attack(who, "AttackB"));
        }

        /// <summary>
        /// Up attack, with the same hero guard as AttackA.
        /// </summary>
        public virtual void AttackC(string who)
        {
            if (who == "hero" && heroIsAttacking == true) return;
            lastAttackString = "Up";
            StartCoroutine(Attack(who, "AttackC"));


        }

        /// <summary>
        /// There is no attacking check, so a block can start during an attack. Attack clears the
        /// block flag when the next attack starts.
        /// </summary>
        public virtual void BlockA(string who)
        {
            lastAttackString = "Block";
            StartCoroutine(Block(who));


        }

        /// <summary>
        /// Back attack, which is a throw when projectiles are left. The attack starts before the
        /// count is checked, so with no projectiles it stays a plain "Back" move.
        /// </summary>
        public virtual void AttackD(string who)
        {
            
            if (who == "hero" && heroIsAttacking == true) return;
            lastAttackString = "Back";

            // Attack runs up to its first yield immediately, so the hero's attack flags are set
            // before the bookkeeping below.
            StartCoroutine(Attack(who, "AttackD"));

            // Uses up one projectile and updates the badges. The count never goes below 0 here
            // because of the > 0 check.
            if (who == "hero" && heroScript.projectileCount > 0)
            {

                heroScript.projectileCount -= 1;
                guiController.SendMessage("RemoveHeroProjectile");
                lastAttackString = "Throw";

            }

            if (who == "enemy" && enemyScript.projectileCount > 0)
            {

                enemyScript.projectileCount -= 1;
                guiController.SendMessage("RemoveEnemyProjectile");
                lastAttackString = "Throw";

            }


        }

        /// <summary>
        /// Starts the "Special" attack type without the attacking guard the other attack methods
        /// use.
        /// </summary>
        public virtual void AttackSpecial(string who)
        {
            lastAttackString = "Special";
            StartCoroutine(Attack(who, "Special"));
        }

        /// <summary>
        /// Clears the hold counter when the attack finger lifts.
        /// </summary>
        public virtual void TapUp()
        {
                holdTimer = 0;
        }

        public virtual void Hold() { }

        /// <summary>
        /// Starts a grab and snaps the hero to the contact distance, 13 units left of the enemy at
        /// the enemy's height and depth. testText must be assigned or the first line throws.
        /// </summary>
        public virtual IEnumerator Grab()
        {
            testText.text = "grab";
            StartCoroutine(Attack("hero", "grab"));

            // The hero also takes the enemy's z here.
            heroTransform.transform.position = new Vector3(enemyTransform.transform.position.x - 13, enemyTransform.transform.position.y, enemyTransform.transform.position.z);

            yield return new WaitForSeconds(2.5f);
            
        }

        /// <summary>
        /// Spins a puppet one full turn, 35 degrees per frame, keeping the root bone centred. The
        /// who argument must be "hero" or "enemy"; any other value leaves puppetToSpin null and the
        /// next line throws.
        /// </summary>
        public virtual IEnumerator SpinPuppet(string who)
        {
            PuppetScript puppetToSpin = null;
            GameObject transformToSpin = null;
            int yRot = 0;

            // The starting angle matches each puppet's round-start facing: 180 for the hero and 0
            // for the enemy.
            if (who == "hero")
            {  puppetToSpin = heroScript;
                transformToSpin = heroTransform;
                yRot = 180;
            }

            if (who == "enemy")
            {
                puppetToSpin = enemyScript;
                transformToSpin = enemyTransform;
                yRot = 0;

            }
            // Cleared before the spin starts, including when a spin is already marked as running.
            puppetToSpin.forwardCounter = 0;

            // If a stopped earlier spin left isSpinning true, the loop is skipped and only the
            // cleanup below runs. A second call during a spin therefore ends it and snaps the
            // puppet to its base angle.
            if (puppetToSpin.isSpinning == false)
                    {
                        puppetToSpin.isSpinning = true;

                        puppetToSpin.rootBone.transform.localPosition = new Vector3(0, puppetToSpin.rootBone.transform.localPosition.y, 0);

                        // The spin runs until the angle reaches the current facing plus 360. For
                        // the hero at 180 that is 540, and steps of 35 from 180 pass it after 11
                        // frames, at 565.
                        int endRot = (int)(transformToSpin.transform.eulerAngles.y + 360);
                        while (yRot < endRot)
                        {
                            // Recentring the root bone every frame stops the ragdoll from drifting
                            // off the spinning body's axis.
                            yRot += 35;
                puppetToSpin.rootBone.transform.localPosition = new Vector3(0, puppetToSpin.rootBone.transform.localPosition.y, 0);
                             transformToSpin.transform.eulerAngles = new Vector3(transformToSpin.transform.eulerAngles.x, yRot, transformToSpin.transform.eulerAngles.z);
                            yield return null;

                        }


                        // One more frame before the cleanup runs.
                        yield return null;

                    }

                    //Cleanup
                puppetToSpin.isSpinning = false;
                 // Leaves the root bone centred and sets the final angle that the loop reached.
                 puppetToSpin.rootBone.transform.localPosition = new Vector3(0, puppetToSpin.rootBone.transform.localPosition.y, 0);
                        transformToSpin.transform.eulerAngles = new Vector3(transformToSpin.transform.eulerAngles.x, yRot, transformToSpin.transform.eulerAngles.z);

        }

        /// <summary>
        /// Runs one attack: it raises the attacker's flags and hit lock, hands the move to the
        /// puppet, waits the puppet's attackDuration, then releases the flags. Only "hero" and
        /// "enemy" do anything.
        /// </summary>
        public virtual IEnumerator Attack(string attacker, string attackType)
        {
            //parse a type and preform it

            if (attacker == "hero")
            {
                // Attacking drops any block, and the hit lock opens the window in which
                // ReceivedHit counts damage on the enemy.
                heroIsBlocking = false;
                heroIsAttacking = true;
                heroHitLock = true;

                heroScript.Attack(attackType);
                // The hero faces the enemy for every attack, unless it is dancing after a match
                // win.
                if (heroDance == false)
                {
                     heroTransform.transform.eulerAngles = new Vector3(heroTransform.transform.eulerAngles.x, 180, heroTransform.transform.eulerAngles.z);
               
                }
                // Recentring the root bone in x and z keeps the swing aligned with the puppet's
                // transform.
                heroScript.rootBone.transform.localPosition = new Vector3(0, heroScript.rootBone.transform.localPosition.y, 0);
                heroScript.BlockOff();
                // Each hero attack gives the computer enemy a chance to block.
                if (is2Player == false) EnemyBlock();
                currentHeroAttack = attackType;
                // The hit window lasts exactly the puppet's attackDuration.
                yield return new WaitForSeconds(heroScript.attackDuration);
                heroIsAttacking = false;
                heroHitLock = false;
                // A finished attack drains the hero's meter by 0.1, except the "hit" type.
                if (currentHeroAttack != "hit") TrackHeroAttack();
            }

            // Enemy version. Its meter drains at the start of the attack instead of the end.
            if (attacker == "enemy")
            {
                enemyIsBlocking = false;
                enemyIsAttacking = true;
                enemyHitLock = true;
                enemyTransform.transform.eulerAngles = new Vector3(enemyTransform.transform.eulerAngles.x, 0, enemyTransform.transform.eulerAngles.z);
                enemyScript.rootBone.transform.localPosition = new Vector3(0, enemyScript.rootBone.transform.localPosition.y, 0);
                // Drains the enemy meter as the attack begins.
                TrackEnemyAttack();
                enemyScript.BlockOff();
                enemyScript.Attack(attackType);
                
                // The enemy's hit window also lasts its puppet's attackDuration.
                yield return new WaitForSeconds(enemyScript.attackDuration);
                enemyIsAttacking = false;
                enemyHitLock = false;

            }

        }

        /// <summary>
        /// Raises a timed guard: 1.5 seconds for the hero and 1 second for the enemy. The enemy
        /// version cannot restart while already blocking, and it cancels the enemy's attacking
        /// flag.
        /// </summary>
        public virtual IEnumerator Block(string blocker)
        {
            // The hero has no guard against a block already running, so each call starts its own
            // 1.5-second timer.
            if (blocker == "hero")
            {
                if (heroDance == false)
                {
                     heroTransform.transform.eulerAngles = new Vector3(heroTransform.transform.eulerAngles.x, 180, heroTransform.transform.eulerAngles.z);
           
                }

                heroIsBlocking = true;
                heroScript.BlockOn();
                heroBlockAnimControl = true;
                // The block turns itself off after this wait, unless an attack has already cleared
                // it.
                yield return new WaitForSeconds(1.5f);
                heroIsBlocking = false;
                heroScript.BlockOff();

            }
            if (blocker == "enemy"&& enemyIsBlocking == false)
            {

                enemyTransform.transform.eulerAngles = new Vector3(enemyTransform.transform.eulerAngles.x, 0, enemyTransform.transform.eulerAngles.z);
                // Clearing the attacking flag lets EnemyAttack roll again right after the block.
                enemyIsAttacking = false;
                enemyIsBlocking = true;
                enemyScript.BlockOn();
                enemyBlockAnimControl = true;
                yield return new WaitForSeconds(1);
                enemyIsBlocking = false;
                enemyScript.BlockOff();

            }

        }

        

        //how much damage is registered by a hit landed during the attacker's attack
        public virtual void ReceivedHit(string receiver, float receivedDamage)
        {

            // Callers name the receiver with a capital letter, while the attack methods use lower
            // case. Hits on the hero only count during the enemy's hit window: raw damage times
            // weaponLevelModifier, plus the enemy meter times difficulty, at least 1, times 4 for
            // a two-player spin bonus.
            if (receiver == "Hero" && enemyHitLock == true)
            {
                // For example raw 3 with modifier 2 gives 6, plus meter 0.4 times difficulty 2.2
                // is 6.88, which the int cast below truncates to 6.
                receivedDamage = receivedDamage * weaponLevelModifier;
                receivedDamage += (powerUpModifierEnemy*enemyDifficultyModifier);
                if (receivedDamage < 1) receivedDamage = 1;
                // The spin bonus applies to one counted hit only, because the flag is cleared
                // right after.
                if (enemyFreeSpinsExtraDamage == true && is2Player==true) receivedDamage *= 4;

                StartCoroutine(Damage(receiver, (int)receivedDamage));
                // Cleared after the first counted hit, even when the bonus did not apply in
                // one-player mode.
                enemyFreeSpinsExtraDamage = false;



            }
            else if (receiver == "Enemy" && heroHitLock == true)
            {

                // Hits on the enemy only count during the hero's hit window. With raw 3 and
                // modifier 2, a powered-up meter of 6 makes 12, and a spin bonus makes 48.
                receivedDamage = receivedDamage * weaponLevelModifier;
                receivedDamage += powerUpModifierHero;
                if (receivedDamage < 1) receivedDamage = 1;
                // Unlike the enemy's bonus, the hero's spin bonus applies in both player modes.
                if (heroFreeSpinsExtraDamage == true) receivedDamage *= 4;

                StartCoroutine(Damage(receiver, (int)receivedDamage));
                // matchPoints gets the pre-scale damage; Damage adds the scaled value times 10 to
                // totalPoints.
                matchPoints += (int)receivedDamage;
                heroFreeSpinsExtraDamage = false;

            }

        }

        /// <summary>
        /// Applies a hit: scales it by masterLevel, lowers hit points, updates the GUI and music,
        /// checks for death, may drop a weapon, and builds the attacker's power meter.
        /// </summary>
        public virtual IEnumerator Damage(string defender, int damageAmount)
        {

            // The cast truncates. For example 6 * 1.5 = 9, and 5 * 1.5 = 7.5 becomes 7.
            damageAmount = (int)(damageAmount * masterLevel);


            // Hero damage: the bar, a floating number, a pulse below 30 percent, and death at 0 or
            // below.
            if (defender == "Hero")
            {
                heroHitpoints -= damageAmount;
                heroHitFloat = heroHitpoints / heroMaxHitpoints;
                guiController.SendMessage("SetHeroHealth", heroHitFloat);
                guiController.SendMessage("SetHeroHUDText", damageAmount.ToString());
                // The pulse restarts on every hit below 0.3. Only the heal methods stop it.
                if (heroHitFloat < .3f) HeroHealthAlert();

                // The alive check stops repeated hits at 0 or below from calling Death again.
                if (heroHitpoints <= 0 && heroIsAlive == true)  Death(defender);
                // Int Range(0, 10) gives 0 to 9, so each hit has a 1 in 10 chance of knocking the
                // weapon loose.
                if (UnityEngine.Mathf.Abs(UnityEngine.Random.Range(0, 10)) == 0) StartCoroutine(heroScript.DropWeapon());

                //track power up build
                if (isEnemyPoweredUp == false) TrackPowerUpEnemy(lastAttackString);
                // Each branch ends here, so the one-second wait at the bottom is reached only for
                // other defender names.
                yield break;

            }
            else if (defender == "Enemy")
            {

                // Each tutorial step advances only when the matching attack lands: forward at step
                // 1, down at step 2, up at step 3.
                if (tutorialCounter == 3 && lastAttackString == "Up") guiController.SendMessage("TutorialAttack4");
                if (tutorialCounter == 2 && lastAttackString == "Down") guiController.SendMessage("TutorialAttack3");
                if (tutorialCounter == 1 && lastAttackString == "Forward") guiController.SendMessage("TutorialAttack2");

                // Score is ten points per point of scaled damage.
                totalPoints+=(damageAmount*10);
                enemyHitpoints -= damageAmount;
                enemyHitFloat = enemyHitpoints / enemyMaxHitpoints;
                guiController.SendMessage("SetEnemyHealth", enemyHitFloat);
                guiController.SendMessage("SetEnemyHUDText", damageAmount.ToString());

                // Every hit sends the low music cue, and later cues replace it. For example a
                // fraction of 0.5 sends low and then mid, and 0.2 sends low, mid and high.
                if(enemyHitFloat <= 1) Camera.main.SendMessage("musicPositionLow");
                if (enemyHitFloat < .65f) Camera.main.SendMessage("musicPositionMid");

                if (enemyHitFloat < .3f) { EnemyHealthAlert(); Camera.main.SendMessage("musicPositionHi"); }

                // Death is called once, at the first hit that takes the enemy to 0 or below.
                if (enemyHitpoints <= 0 && enemyIsAlive == true) Death(defender);
                if (UnityEngine.Mathf.Abs(UnityEngine.Random.Range(0, 10)) == 0) StartCoroutine(enemyScript.DropWeapon());

                //track power up build
                if (isHeroPoweredUp == false) TrackPowerUpHero(lastAttackString);
                // The hero's meter grows by 0.4 per landed hit unless the hero is already powered
                // up.
                yield break;
            }

            // Reached only for a defender that is neither "Hero" nor "Enemy".
            yield return new WaitForSeconds(1);

        }
        //alert player what what is going on

        public virtual void HeroHealthAlert()
        {
            guiController.SendMessage("StartPulseHeroHealth");

        }

        public virtual void EnemyHealthAlert()
        {
            guiController.SendMessage("StartPulseEnemyHealth");
        }


        //power up player according to attack used
        public virtual void TrackHeroAttack()
        {
            // The GUI gets the meter before the floor below is applied. A negative result is
            // replaced by 0.1, not 0: for example 0.05 sends -0.05 and stores 0.1.
            powerUpModifierHero -= .1f;
            guiController.SendMessage("SetHeroPowerUpMeter", powerUpModifierHero);
            // The meter never stays negative after a finished attack.
            if (powerUpModifierHero < 0) powerUpModifierHero = .1f;
        }

        public virtual void TrackEnemyAttack()
        {
            // Same drain for the enemy, applied as each enemy attack starts.
            powerUpModifierEnemy -= .1f;
            guiController.SendMessage("SetEnemyPowerUpMeter", powerUpModifierEnemy);
            if (powerUpModifierEnemy < 0) powerUpModifierEnemy = .1f;
        }

        /// <summary>
        /// A successful hero block empties the enemy meter and adds 0.2 to the hero's. Going past
        /// 0.95 powers the hero up, for example from 0.8 to 1.0.
        /// </summary>
        public virtual void HeroBlockPowerUp()
        {
            // Emptying the opponent's meter also removes that meter's bonus from the opponent's
            // damage.
            powerUpModifierEnemy = 0;
            guiController.SendMessage("SetEnemyPowerUpMeter", powerUpModifierEnemy);

            powerUpModifierHero += .2f;
            // Unlike Damage, this path does not check isHeroPoweredUp before starting a power-up.
            if (powerUpModifierHero > .95f)
            {

                heroBlockPowerUpAwarded = true;
                Debug.Log("hero powers up from block");
                StartCoroutine(HeroPowerUp());

            }

        }

        /// <summary>
        /// Powers the hero up for powerUpTimeLimit seconds: the meter is set to 6, which adds 6
        /// damage per hit, and the hero gets one free spin and trails. Afterward the meter drops to
        /// 0.
        /// </summary>
        public virtual IEnumerator HeroPowerUp()
        {
            guiController.SendMessage("StartPulseHeroPower");

            // 6 is the flat bonus ReceivedHit adds to every hero hit while the power-up lasts.
            powerUpModifierHero = 6;
            isHeroPoweredUp = true;
            heroFreeSpins = 1;
            heroScript.TrailsOn();
            // Scaled time, so SpeedUp's slow motion also stretches the power-up.
            yield return new WaitForSeconds(powerUpTimeLimit);
            heroScript.TrailsOff();
            isHeroPoweredUp = false;
            powerUpModifierHero = 0;
            guiController.SendMessage("SetHeroPowerUpMeter", powerUpModifierHero);
            heroBlockPowerUpAwarded = false;
            guiController.SendMessage("StopPulseHeroPower");
        }

        /// <summary>
        /// Enemy block reward: it empties the hero's meter and adds 0.1 to the enemy's. The award
        /// flag is set on every call, and the enemy powers up past 0.9.
        /// </summary>
        public virtual void EnemyBlockPowerUp()
        {
            powerUpModifierHero = 0;
            guiController.SendMessage("SetHeroPowerUpMeter", powerUpModifierHero);

            powerUpModifierEnemy += .1f;
            // Set whether or not this block reaches the power-up threshold.
            enemyBlockPowerUpAwarded = true;
            if (powerUpModifierEnemy > .90f) StartCoroutine(EnemyPowerUp());
        }

        /// <summary>
        /// Enemy version of HeroPowerUp, with the same meter of 6, one free spin and trails for
        /// powerUpTimeLimit seconds. In one-player mode that free spin is never spent, because
        /// AttackB only spends enemy spins in two-player mode.
        /// </summary>
        public virtual IEnumerator EnemyPowerUp()
        {
            guiController.SendMessage("StartPulseEnemyPower");
            
            powerUpModifierEnemy = 6;
            isEnemyPoweredUp = true;
           enemyFreeSpins = 1;
            enemyScript.TrailsOn();
            yield return new WaitForSeconds(powerUpTimeLimit);
            enemyScript.TrailsOff();
            isEnemyPoweredUp = false;
            powerUpModifierEnemy = 0;
            guiController.SendMessage("SetEnemyPowerUpMeter", powerUpModifierEnemy);
            guiController.SendMessage("StopPulseEnemyPower");
        }

        /// <summary>
        /// Adds 0.4 per landed hero hit, and Attack then drains 0.1 when that attack ends. From 0
        /// this gives 0.3, then 0.6, and the third hit reaches 1.0 during its attack and powers the
        /// hero up.
        /// </summary>
        public virtual void TrackPowerUpHero(string type)
        {
            powerUpModifierHero += .4f;
            guiController.SendMessage("SetHeroPowerUpMeter", powerUpModifierHero);
            // A strict greater-than, so a meter of exactly 0.9 does not trigger.
            if (powerUpModifierHero > .9f) StartCoroutine(HeroPowerUp());
        }

        /// <summary>
        /// Same build for the enemy, fed by hits that land on the hero.
        /// </summary>
        public virtual void TrackPowerUpEnemy(string type)
        {
            powerUpModifierEnemy += .4f;
            guiController.SendMessage("SetEnemyPowerUpMeter", powerUpModifierEnemy);
            if (powerUpModifierEnemy > .9f) StartCoroutine(EnemyPowerUp());
        }

        /// <summary>
        /// Writes the move into a three-slot ring and tests for a combo once slot 2 is filled. The
        /// index moves before writing, so the first call fills slot 1.
        /// </summary>
        public virtual void TrackCombo(string type)
        {

            // After calls a, b, c the slots hold [c, a, b]: a goes to 1, b to 2, and c wraps to 0.
            // TestComboArray compares in slot order, so it sees c, a, b.
            moveTrackCount++;
            if (moveTrackCount > 2) moveTrackCount = 0;
            moveTrackArray[moveTrackCount] = type;

            string testString = moveTrackArray[0] + "  " + moveTrackArray[1] + "  " + moveTrackArray[2];

            guiController.SendMessage("DisplayTest", testString);

            // Testing starts when slot 2 is first filled, while slot 0 may still be empty.
            if (moveTrackArray[2] != "") TestComboArray();

        }

        /// <summary>
        /// Checks the ring against the hero's three combos in order, and the first full match wins.
        /// With no match, the hero's last attack type is played again.
        /// </summary>
        public virtual void TestComboArray()
        {

            // Each combo array on the puppet needs at least three entries.
            if (moveTrackArray[0] == heroScript.combo1[0] && moveTrackArray[1] == heroScript.combo1[1] && moveTrackArray[2] == heroScript.combo1[2]) StartCoroutine(DoCombo("combo1"));
            else if (moveTrackArray[0] == heroScript.combo2[0] && moveTrackArray[1] == heroScript.combo2[1] && moveTrackArray[2] == heroScript.combo2[2]) StartCoroutine(DoCombo("combo2"));
            else if (moveTrackArray[0] == heroScript.combo3[0] && moveTrackArray[1] == heroScript.combo3[1] && moveTrackArray[2] == heroScript.combo3[2]) StartCoroutine(DoCombo("combo3"));
            else heroScript.Attack(currentHeroAttack);
        }


        /// <summary>
        /// Clears the ring so the next combo starts fresh, shows the combo name, then attacks with
        /// that name as the attack type after half a second.
        /// </summary>
        public virtual IEnumerator DoCombo(string whichCombo)
        {
            guiController.SendMessage("DisplayTest", whichCombo);
            moveTrackArray[0] = "";
            moveTrackArray[1] = "";
            moveTrackArray[2] = "";
            moveTrackCount = 0;
            // The half-second pause separates the combo from the move that completed it.
            yield return new WaitForSeconds(.5f);

            // Attack runs to its first yield before lastAttackString changes, so the combo label
            // is in place for any hit the attack lands.
            StartCoroutine(Attack("hero", whichCombo));
            if (whichCombo == "combo1") lastAttackString = "combo1";
            if (whichCombo == "combo2") lastAttackString = "combo2";
            if (whichCombo == "combo3") lastAttackString = "combo3";
            guiController.SendMessage("DisplayTest", "");

        }

        /// <summary>
        /// Handles a puppet dying. The snap sound plays even when the death is ignored: during a
        /// tutorial, or when the other side already won the round. The hero's death leads to Defeat
        /// and the enemy's to Victory.
        /// </summary>
        public virtual void Death(string whoDied)
        {
            // Always plays, before any of the checks.
            Camera.main.SendMessage("PlayLineSnapFX");

            Physics.gravity = new Vector3(0, -150, 0);
            // Only the first death per side in a round counts, and none count while a tutorial
            // step is active.
            if (whoDied == "Hero" && enemyWon == false && tutorialCounter == 0)
            {
                heroScript.isAlive = false;
                if (heroScript.currentWeaponIndex > 0) StartCoroutine(heroScript.DropWeapon());
                heroScript.Death();
                heroIsAlive = false;
                // Destroying the renderer components removes the strings, while their child
                // objects stay under the puppet until it is replaced.
                Destroy(heroStringLeftElbow);
                Destroy(heroStringRightElbow);
                Destroy(heroStringLeftKnee);
                Destroy(heroStringRightKnee);
                winnerIs = "Enemy";
                Defeat();

            }
            // Enemy death. Only MoveEnemy is stopped by name; EnemyTranslate and EnemyAttack end
            // on their own once enemyIsAlive turns false below.
            if (whoDied == "Enemy" && heroWon == false && tutorialCounter == 0)
            {
                // MoveEnemy was started by name in BeginEnemy, so it can be stopped by name here.
                StopCoroutine("MoveEnemy");
                enemyScript.isAlive = false;

                if (enemyScript.currentWeaponIndex > 0) StartCoroutine(enemyScript.DropWeapon());
                enemyScript.Death();

                Destroy(enemyStringLeftElbow);
                Destroy(enemyStringRightElbow);
                Destroy(enemyStringLeftKnee);
                Destroy(enemyStringRightKnee);
                // Victory runs before enemyIsAlive is cleared, so it still sees the enemy as
                // alive.
                if (roundComplete == false) Victory();

                winnerIs = "Hero";
                enemyIsAlive = false;
                // After two seconds the hero's powered-up finishing spin is locked off.
                StartCoroutine(WaitForHeroSpinLock());

            }

        }

        /// <summary>
        /// Locks the hero's spin two seconds after the enemy dies. StartFight unlocks it for the
        /// next round.
        /// </summary>
        public virtual IEnumerator WaitForHeroSpinLock()
        {
            yield return new WaitForSeconds(2);
            heroSpinLock = true;
        }

        public virtual IEnumerator WaitForEnemySpinLock()
        {
            yield return new WaitForSeconds(2);
            enemySpinLock = true;
        }

        public virtual void EquipBody()
        {
            heroScript.EquipBody();
        }

        /// <summary>
        /// Counts a round loss: the enemy wins the round, the hero loses a life, and the match ends
        /// at three enemy rounds. Otherwise the round end is timed unless another result already
        /// started it.
        /// </summary>
        public virtual void Defeat()
        {

            Camera.main.SendMessage("PlayLoserAudio");
            // Marks the round as the enemy's, so a later hero death in the same round is ignored
            // by Death.
            enemyWon = true;
            enemyRoundCounter++;
            heroLives--;
            guiController.SendMessage("DisplayAlert", "LOSER!");
            guiController.SendMessage("RemoveHeroLives", heroLives);

            // Both fighters died in one round: both round counters are undone, so no one gains the
            // round, but both lives stay lost.
            if (heroWon == true)
            {
                //DoubleDeath
                heroRoundCounter--;
                enemyRoundCounter--;
                guiController.SendMessage("DisplayAlert", "DOUBLE \nDEATH!");
                
                

            }
            else if (enemyRoundCounter == 3)
            {
                //EndMatch
                StartCoroutine(MatchLost());
            }
            else if (!roundEnded) StartCoroutine(TimeEndRound());

        }

        /// <summary>
        /// Counts a round win: it drops gold, takes an enemy life and adds a hero round. A double
        /// death cancels the round as in Defeat. At three rounds the match is won; otherwise the
        /// round end is timed once.
        /// </summary>
        public virtual void Victory()
        {
            
            heroScript.isWinner = true;
            heroWon = true;
            // Gold appears every round the hero wins, including a double death.
            setMaster.GoldDrop();
            enemyLives--;
            heroRoundCounter++;
            guiController.SendMessage("DisplayAlert", "WINNER!");
            guiController.SendMessage("RemoveEnemyLives", enemyLives);
            guiController.SendMessage("AutoHelpOff");
            // Defeat ran first in this round, so both round counters are undone.
            if (enemyWon == true)
            {
                //DoubleDeath
                heroRoundCounter--;
                enemyRoundCounter--;
                guiController.SendMessage("DisplayAlert", "DOUBLE \nDEATH!");

            }
            // Checked after any double-death correction. For example rounds at 3 that a double
            // death brings back to 2 do not end the match.
            if (heroRoundCounter == 3) StartCoroutine(MatchWon());
            else if (roundEnded == false) StartCoroutine(TimeEndRound());

        }

        /// <summary>
        /// Ends a round: it plays the win sting, waits, hides the panel, gives hero-won rounds five
        /// extra seconds, switches the stage colliders off and resets the round.
        /// </summary>
        public virtual IEnumerator TimeEndRound()
        {
            Camera.main.SendMessage("PlayWinRound");
            // Set first, so a result reported in the same round does not start a second round end.
            roundEnded = true;
            yield return new WaitForSeconds(3);
            guiController.SendMessage("InGamePanelOut");

            // Turns on camera tracking when this coroutine runs with the hero's round count at
            // three.
            if (heroWon == true && heroRoundCounter == 3)
                TrackHero();

            // The extra pause only follows rounds the hero won.
            if (heroWon == true) yield return new WaitForSeconds(5);
            leftStageCollider.SetActive(false);
            rightStageCollider.SetActive(false);
            ResetRound();

        }

        /// <summary>
        /// Rebuilds the round: it ends the tutorial and camera tracking, clears debris, spawns
        /// fresh puppets, and runs Start's reset before StartFight. Lives carry over because
        /// StartFight resets them only while GAMESTATE is NEWMATCH.
        /// </summary>
        public virtual void ResetRound()
        {
            tutorialCounter = 0;
            if (isTracking) NoTrackHero();
            // Debris is cleared before the puppets are replaced.
            ClearPuppetPieces();
            // The spawn x values are temporary; StartFight moves the puppets to -40 and 40.
            AddHero(-20);
            AddEnemy(20);

            roundCounter++;
            roundEnded = false;
            // Start's code up to its first yield runs now, clearing the flags that StartFight sets
            // on the next line. Three seconds later it calls ChooseFight.
            StartCoroutine(Start());
            // StartFight needs the puppets spawned above.
            StartFight();
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so childCount and the child indexes stay
        /// fixed while the loop runs.
        /// </summary>
        public virtual void ClearPuppetPieces()
        {
            //clear all previously instantiated puppet parts
            for (int i = 0; i < puppetPieces.childCount; i++) Destroy(puppetPieces.GetChild(i).gameObject);
        }

        /// <summary>
        /// Ends a won match: it picks and records the next opponent, raises the saved indexes,
        /// plays the winner scene with the hero dancing, and shows the tally. The scene is only
        /// reset when EndTally runs.
        /// </summary>
        public virtual IEnumerator MatchWon()
        {
            //check for dragon
            if (enemyScript.isDragon == true){
                Debug.Log("beat dragon");
                Camera.main.SendMessage("PlayDefeatDragonAudio");
                // Only hero 0 beating a dragon rescues the damsel. The ceiling collider is
                // removed, and in an unlocked game the next state is the store.
                if (heroIndex == 0)
                    {

                        Debug.Log("rescued damsel");
                        ceilingCollider.SetActive(false);
                        damselRescued = true;
                        // The store state is set only when the game is unlocked.
                        if(PlayerPrefs.GetString("UNLOCKED") == "true")PlayerPrefs.SetString("GAMESTATE", "SHOWSTORE");

                        
                        Camera.main.SendMessage("PlaySaveDamsel");
                        
                    }
                // Beating a dragon sends the opponent back to slot 0.
                enemyIndex = 0;
            }
            else
            {
                Camera.main.SendMessage("PlayWinMatch");
                // Runs before enemyIndex changes, so the unlock check sees the opponent just
                // beaten.
                CheckAssetUnlock();
                
                // Moves to the next opponent and wraps at the end of the array. For example with 9
                // puppets, index 8 becomes 0.
                enemyIndex += 1;
                Debug.Log("enemy index " + enemyIndex);
                if (enemyIndex > puppets.Length-1) enemyIndex = 0;
            }

            // Slot 1, the damsel puppet set in Awake, is never an opponent, so it is skipped.
            if (enemyIndex == 1) enemyIndex = 2;
            if (enemyIndex >= puppets.Length) enemyIndex = 0;
            // Saved before the adjustment on the next line, which changes only the in-memory
            // index.
            PlayerPrefs.SetInt("EnemyIndex", enemyIndex);

            // Hero 1 does not get slot 0 as its next opponent.
            if (heroIndex == 1 && enemyIndex == 0) enemyIndex = 2;

            //record what the hero has defeated so far
            Debug.Log("hero " + heroIndex + "  unlocks enemy " + enemyIndex);
            // Grants level 1 for this hero against the new opponent, marking it as reached.
            AssignEnemyLevel(puppets[heroIndex].name, puppets[enemyIndex].name, 1);

            //assign the future opponent
            int nextEnemyIndex = enemyIndex + 1;
            // If the new opponent is the hero's own puppet, the one after it is unlocked too. For
            // example hero 3 with opponent 3 also unlocks 4, and slot 1 is skipped as before.
            if (nextEnemyIndex == 1) nextEnemyIndex = 2;
            if (nextEnemyIndex >= puppets.Length) nextEnemyIndex = 0;

            // Only applies when the hero would fight its own puppet.
            if (heroIndex == enemyIndex) AssignEnemyLevel(puppets[heroIndex].name, puppets[nextEnemyIndex].name, 1);

            int tempHeroIndex = PlayerPrefs.GetInt("HeroIndex");
            int tempEnemyIndex = PlayerPrefs.GetInt("EnemyIndex");

            // The saved indexes only ever rise here.
            if (tempHeroIndex < heroIndex) PlayerPrefs.SetInt("HeroIndex", heroIndex);
            if (tempEnemyIndex < enemyIndex) PlayerPrefs.SetInt("EnemyIndex", enemyIndex);


            // Highest hero index ever played.
            if (heroIndex > PlayerPrefs.GetInt("HighHeroIndex")) PlayerPrefs.SetInt("HighHeroIndex", heroIndex);

            Camera.main.SendMessage("PlayWinnerAudio");
            guiController.SendMessage("InGamePanelOut");
            // Pause for the winner audio before the effects start.
            yield return new WaitForSeconds(3);
            setMaster.SendMessage("DoWinnerFX");

            // Turns the hero to 270 degrees. heroDance stops Attack and Block from turning it
            // back.
            Quaternion heroRotation = Quaternion.identity;
            heroRotation.eulerAngles = new Vector3(0, 270, 0);
            heroTransform.transform.rotation = heroRotation;
            // Cleared in ResetMatch.
            heroDance = true;

            // The rescue is handed to the set once and the flag is cleared.
            if (damselRescued == true)
                    {
                       damselRescued = false;
                        setMaster.DamselRescued();
                    }

            // Five seconds of celebration before the score tally.
            yield return new WaitForSeconds(5);
            TallyScore();

            

        }

        /// <summary>
        /// Shows the tally panel with this match's points.
        /// </summary>
        public virtual void TallyScore()
        {
            guiController.SendMessage("TallyPanel", totalPoints);
            Debug.Log("tally score");
        
        }

        /// <summary>
        /// Closes the tally and reloads the game scene through ResetMatch.
        /// </summary>
        public virtual void EndTally()
        {
            Debug.Log("end tally");
            guiController.SendMessage("EndTally");
            // Reloading the scene rebuilds every component, so only PlayerPrefs and static fields
            // carry over.
            ResetMatch();
        }

        /// <summary>
        /// Ends a lost match. Nothing is written to progress; ResetMatch still raises the match
        /// number and reloads the scene.
        /// </summary>
        public virtual IEnumerator MatchLost()
        {
            Camera.main.SendMessage("PlayLoserAudio");
            guiController.SendMessage("DisplayAlert", "LOSER!");
            yield return new WaitForSeconds(3);
            guiController.SendMessage("InGamePanelOut");
            // The match counter rises after a loss too.
            ResetMatch();



        }

        /// <summary>
        /// Unlocks gear step by step. Each hero has three opponent indexes that unlock weapon tiers
        /// 1, 2 and 3, and each tier needs the previous one. A new tier sets GAMESTATE to
        /// UNLOCKASSET and, except for hero 8, selects the new weapon.
        /// </summary>
        public virtual void CheckAssetUnlock()
        {
            Debug.Log("checking unlock asset");

            //get currently unlocked assessts for the hero, otherwise it will override
            int unlockedWeaponAmount = PlayerPrefs.GetInt("UnlockedWeaponAmount_" + heroIndex);
            // Both counts are read once before any branch. With one enemyIndex per call, at most
            // one tier unlocks per match.
            int unlockedProjectileAmount = PlayerPrefs.GetInt("UnlockedProjectileAmount_" + heroIndex);


            // Hero 0 unlocks at opponents 2, 4 and 6. For example beating 4 with no weapon
            // unlocked yet does nothing, because tier 2 needs an unlocked count of 1.
            if (heroIndex == 0)
            {
                // Selecting the new weapon changes the hero's chosen weapon right away.
                if (enemyIndex == 2 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 4 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }
            // Hero 1 uses the same opponents as hero 0: 2, 4 and 6.
            if (heroIndex == 1)
            {
                if (enemyIndex == 2 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");
                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 4 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }

            // Heroes 2 and 3 unlock at opponents 0, 4 and 6.
            if (heroIndex == 2)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 4 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }

            if (heroIndex == 3)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 4 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }
            // Heroes 4 and 5 unlock at opponents 0, 3 and 6.
            if (heroIndex == 4)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 3 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }

            if (heroIndex == 5)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 3 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 6 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }
            // Heroes 6 and 7 unlock at opponents 0, 3 and 5.
            if (heroIndex == 6)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 3 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 5 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }
            if (heroIndex == 7)
            {
                if (enemyIndex == 0 && unlockedWeaponAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 1);
                }
                if (enemyIndex == 3 && unlockedWeaponAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 2);
                }
                if (enemyIndex == 5 && unlockedWeaponAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("ChoosenWeaponIndex_" + heroIndex, 3);
                }
            }
            // Hero 8 also uses opponents 0, 3 and 5, but gates on the projectile count. It raises
            // both the projectile and weapon counts and leaves the chosen weapon alone. A random
            // hero index of 99 matches no branch.
            if (heroIndex == 8)
            {
                if (enemyIndex == 0 && unlockedProjectileAmount == 0)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    // The weapon count is written together with the projectile count, so the two
                    // stay equal.
                    PlayerPrefs.SetInt("UnlockedProjectileAmount_" + heroIndex, 1);
                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 1);
                }
                if (enemyIndex == 3 && unlockedProjectileAmount == 1)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedProjectileAmount_" + heroIndex, 2);
                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 2);
                }
                if (enemyIndex == 5 && unlockedProjectileAmount == 2)
                {

                    PlayerPrefs.SetString("GAMESTATE", "UNLOCKASSET");

                    PlayerPrefs.SetInt("UnlockedProjectileAmount_" + heroIndex, 3);
                    PlayerPrefs.SetInt("UnlockedWeaponAmount_" + heroIndex, 3);
                }
            }

        }

        //prepare for the next match
        public virtual void ResetMatch()
        {
            // Round counters and dancing are reset on this component, then the match number is
            // saved before the reload.
            Debug.Log("resetting match");
            heroRoundCounter = 0;
            enemyRoundCounter = 0;
            heroDance = false;
            // Saved as "MATCH" on the next lines, so the count survives the reload.
            matchNumber++;
            ceilingCollider.SetActive(true);
            PlayerPrefs.SetInt("MATCH", matchNumber);

            // Static flags such as isBattleOn survive the reload, and the reloaded Start clears
            // them again.
            Application.LoadLevel("Game");

        }

        //Hero weapon interactions
        public virtual void WeaponDamaged(float weaponHealth)
        {
            // A negative value destroys the weapon before the GUI update. Exactly 0 only reports
            // the damage.
            if (weaponHealth < 0) WeaponDestroyed();
            guiController.SendMessage("WeaponDamaged", weaponHealth);
        }

        /// <summary>
        /// Puts the hero back on its bare body and drops loot.
        /// </summary>
        public virtual void WeaponDestroyed()
        {
            heroScript.EquipBody();
            this.WeaponDrop();


        }

        public virtual void WeaponDrop()
        {
            // Always drops the puppet's second available weapon, whichever weapon was in use.
            setMaster.LootDrop(heroScript.availableWeapons[1]);
        }

        /// <summary>
        /// Puts the new projectile type in slot 1 and selects it. who is capitalised here, "Hero"
        /// or "Enemy".
        /// </summary>
        public virtual void AddProjectileType(string who, GameObject type)
        {

            if (who == "Hero")
            {
                // Slot 1 is replaced, so a second pickup overwrites the first.
                heroScript.projectiles[1] = type;

                heroScript.projectileIndex = 1;

            }
            if (who == "Enemy")
            {
                enemyScript.projectiles[1] = type;
                enemyScript.projectileIndex = 1;
            }
        }

        /// <summary>
        /// Selects a projectile slot without checking that the slot exists.
        /// </summary>
        public virtual void AddProjectileIndex(string who, int index)
        {

            if (who == "Hero")
            {


                heroScript.projectileIndex = index;

            }
            if (who == "Enemy")
            {


                enemyScript.projectileIndex = index;

            }
        }

        /// <summary>
        /// Adds projectiles up to a cap of 3 and updates the badges. For example 2 + 2 stores 3. A
        /// negative amount is not floored here.
        /// </summary>
        public virtual void AddProjectileAmount(string who, int amount)
        {
            if (who == "Hero")
            {
                heroScript.projectileCount += amount;

                // Three is the most projectiles a puppet can hold.
                if(heroScript.projectileCount >3) heroScript.projectileCount = 3;

                guiController.SendMessage("SetHeroProjectileAmountBadges", heroScript.projectileCount);
            }
            if (who == "Enemy")
            {
                enemyScript.projectileCount += amount;
                if (enemyScript.projectileCount > 3) enemyScript.projectileCount = 3;
                guiController.SendMessage("SetEnemyProjectileAmountBadges", enemyScript.projectileCount);
            }
        }

        /// <summary>
        /// Heals 30 percent of the maximum, capped at full. For example max 300 and 50 left gives
        /// 140, a fraction of 0.47, which also stops the low-health pulse.
        /// </summary>
        public virtual void HeroHealthUp()
        {

            // The heal is a share of the maximum, so it scales with masterLevel and the level
            // modifier.
            heroHitpoints += (heroMaxHitpoints * .3f);
            if (heroHitpoints > heroMaxHitpoints) heroHitpoints = heroMaxHitpoints;
            heroHitFloat = heroHitpoints / heroMaxHitpoints;
            guiController.SendMessage("SetHeroHealth", heroHitFloat);
            if (heroHitFloat > .3f) guiController.SendMessage("StopPulseHeroHealth");


        }

        /// <summary>
        /// Enemy version: 30 percent of the maximum, capped, and the pulse stops once the enemy is
        /// above 30 percent.
        /// </summary>
        public virtual void EnemyHealthUp()
        {

            enemyHitpoints += (enemyMaxHitpoints * .3f);
            if (enemyHitpoints > enemyMaxHitpoints) enemyHitpoints = enemyMaxHitpoints;
            enemyHitFloat = enemyHitpoints / enemyMaxHitpoints;
            guiController.SendMessage("SetEnemyHealth", enemyHitFloat);
            if (enemyHitFloat > .3f) guiController.SendMessage("StopPulseEnemyHealth");


        }

        /// <summary>
        /// Scaled by masterLevel and truncated. For example 15 * 1.5 = 22.5 gives 22.
        /// </summary>
        public virtual void AddGold(int howMuch)
        {
            gold = (int)(gold + (howMuch * masterLevel));
        }

        /// <summary>
        /// A fixed 50 bits scaled by masterLevel, so 1.5 gives 75.
        /// </summary>
        public virtual void AddBitsPieces()
        {

            bitsPieces = (int)(bitsPieces + (50 * masterLevel));

        }


		/// <summary>
		/// Slow motion: time runs at 0.3 and swipes move faster for two seconds of game time.
		/// </summary>
		public virtual IEnumerator SpeedUp()
		{

			Debug.Log("speed up");

			// The old swipe speed is restored at the end, which replaces any value
			// AdjustForScreens set in between.
			float swipeSpeed = moveSwipeSpeed;
			moveSwipeSpeed = .5f; 
			// Slows physics, animation and every WaitForSeconds in this class by the same factor.
			Time.timeScale = .3f;
			// Counted in scaled time, so at 0.3 this lasts about 6.7 real seconds.
			yield return new WaitForSeconds (2);

			Time.timeScale = 1;

			moveSwipeSpeed = swipeSpeed;
		}

        /// <summary>
        /// Flat heal, capped at full, with the same pulse check as HeroHealthUp.
        /// </summary>
        public virtual void AddHealth(int howMuch)
        {
            // A negative amount is not floored here and can take hit points below zero without
            // triggering Death.
            heroHitpoints += howMuch;
            if (heroHitpoints > heroMaxHitpoints) heroHitpoints = heroMaxHitpoints;
            heroHitFloat = heroHitpoints / heroMaxHitpoints;
            guiController.SendMessage("SetHeroHealth", heroHitFloat);
            if (heroHitFloat > .3f) guiController.SendMessage("StopPulseHeroHealth");
        }

        public virtual void HealthDrop()
        {
        }

        /// <summary>
        /// Ends both puppets' search for a dropped weapon. StopCoroutine by name only stops
        /// coroutines those scripts started by name.
        /// </summary>
        public virtual void WeaponPickedUp()
        {
            // Called on both puppets, whichever one picked the weapon up.
            heroScript.StopCoroutine("FindDroppedWeapon");
            enemyScript.StopCoroutine("FindDroppedWeapon");
        }


        //full game controls
        public virtual void PauseGame()
        {

            // Only sets a flag and closes the curtain. Time.timeScale is unchanged, so physics and
            // coroutines keep running.
            gamePaused = true;
            setMaster.SendMessage("CloseCurtain");


        }

        /// <summary>
        /// Reopens the curtain and clears the flag. Time scale is unchanged here as well.
        /// </summary>
        public virtual void ResumeGame()
        {
            gamePaused = false;
            setMaster.SendMessage("OpenCurtain");

        }


		public virtual void POVCamera()
		{
			
			
		}

        /// <summary>
        /// Loads the "Setup" scene. The PlayerPrefs and static fields are kept.
        /// </summary>
        public virtual void Restart()
        {
            Application.LoadLevel("Setup");

        }

        public virtual void Main()
        {

        }

    }
