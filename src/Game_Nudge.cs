/*
 * Runs a nudge level. Every Game_Nudge adds its object to cleanupList on Start, and non-inert ones
 * also join nudges and the radar. Each instance's FixedUpdate watches for being shoved or hit
 * hard; then it marks itself moved, counts the hit in explodedTags, tosses its children loose as
 * physics bodies and, if non-inert, advances numNudged. The shared static fixedTick delays and
 * shows the intro, aims the pickup marker at the nearest unmoved nudge whenever doneFinalNudge is
 * cleared, and after the last nudge counts exitTimer down to open the exit. cleanup destroys
 * everything tracked and resets the statics.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_Nudge : MonoBehaviour
{
    public int myTag;
    
    /// <summary>
    /// Everything destroyed at cleanup: each Game_Nudge's object plus the children it tossed loose.
    /// </summary>
    public static List<GameObject> cleanupList = new List<GameObject>();
    /// <summary>
    /// Non-inert nudges only; its count is maxNudges, the number that must move before the exit
    /// opens.
    /// </summary>
    public static List<Game_Nudge> nudges = new List<Game_Nudge>();
    /// <summary>
    /// fixedTick shows the intro when this reaches -1, 61 ticks after cleanup sets 60.
    /// </summary>
    public static int triggerShowIntro = 60;

    public static int maxNudges
    {
        get
        {
            return nudges.Count;
        }
    }

    public static bool doneFinalNudge = false;
    public static int numNudged = 0;
    /// <summary>
    /// -1 is idle; the last nudge sets 40 and fixedTick opens the exit 41 ticks later.
    /// </summary>
    public static  int exitTimer = -1;
    public static  bool hiddenStuff = false;
    public static bool firstFrame = true;
    /// <summary>
    /// Position at the previous FixedUpdate, so movement is measured per tick, not from spawn.
    /// </summary>
    Vector3 lastPoint;
    /// <summary>
    /// Once set, the nudge is skipped by the hint and never counted again.
    /// </summary>
    bool hasBeenMoved;

    /// <summary>
    /// Compared as m_moveDistance * 2 against squared per-tick movement, so the default 1.0 needs
    /// more than about 1.41 units in one tick.
    /// </summary>
    public float m_moveDistance = 1.0f;
    public float m_collisionMag = 2.8f;

    public static void fixedTick()
    {
        if(DeleteTestStuff.current == null || ! DeleteTestStuff.current.isNudge || Motorcycle_Controller.self == null)
            return;
            
        if(! hiddenStuff)
        {
            hiddenStuff = true;
            
            if(BoardingTriggers.pickupTrigger != null)
                MeshRadar.removeTarget(BoardingTriggers.pickupTrigger.gameObject);

            if(BoardingTriggers.exitTrigger != null)
                BoardingTriggers.exitTrigger.SetActive(false);
        }

        // Counts down once per level; the intro shows only if the level asks for it or is a
        // tutorial.
        if(triggerShowIntro > -1)
        {
            triggerShowIntro --;
            if(triggerShowIntro == -1)
            {
                if(DeleteTestStuff.current.doShowIntro || DeleteTestStuff.current.isTutorial)
                {
                    Instructor.hideAllInstruction();

                    string txt = "";

                    #region register by level
                    txt = DeleteTestStuff.current.instructionText;
                    #endregion

                    Instructor.flashTimed(txt);

                    CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_intro_looktarg.transform, DeleteTestStuff.current.cam_intro_targpos.transform, true);
                    
                    if(DeleteTestStuff.current.doHeavy_intro)
                        CameraFollow2D.doHeavyReturn();
                }
            }
        }

        #region pickup pin logix master
        // doneFinalNudge makes this nearest-object hint run once, and again after each nudge that
        // leaves more to do.
        if(numNudged < maxNudges && ! doneFinalNudge)
        {
            doneFinalNudge = true;

            {
                float best = -1;
                Game_Nudge closestNudge = null;
                // Nearest unmoved nudge by squared distance, which ranks the same as distance
                // without a square root.
                foreach(Game_Nudge nudge in nudges)
                {
                    if(! nudge.hasBeenMoved)
                    {
                        float dist = (nudge.transform.position - Motorcycle_Controller.self.transform.position).sqrMagnitude;
                        if(best == -1 || dist < best)
                        {
                            closestNudge = nudge;
                            best = dist;
                        }
                    }
                }
                
                if(Motorcycle_Controller.self != null && Motorcycle_Controller.self.magnetObject != null)
                    Motorcycle_Controller.self.wreckingBall.transform.parent = Motorcycle_Controller.self.transform;
                
                // The pickup marker doubles as the hint; if every nudge is moved, a toast reports
                // no target.
                if(closestNudge != null)
                {
                    //this is actually part of show hint stuff
                    if(BoardingTriggers.pickupTrigger != null)
                        BoardingTriggers.pickupTrigger.transform.position = closestNudge.transform.position;
                }
                else
                {
                    Persistent.Toast("error getting next object...");
                }
            }
        }
        #endregion

        // When the countdown from the final nudge reaches -1, the exit goes on the radar and is
        // shown, the marker moves onto it, landing is allowed and dangling stops.
        if(exitTimer > -1)
        {
            -- exitTimer;
            
            if(exitTimer == -1)
            {
                #region spawn exit thingy
                MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);

                if(BoardingTriggers.pickupTrigger != null)
                    BoardingTriggers.pickupTrigger.transform.position = BoardingTriggers.exitTrigger.transform.position;
                BoardingTriggers.exitTrigger.gameObject.SetActive(true);
                #endregion

                #region allow landing
                LevelScript.canLand = true;
                #endregion
                
                #region set camera target

                Motorcycle_Controller.doStopDangling();

                if(DeleteTestStuff.showTutorial)
                {
                    CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_exit_looktarg.transform, DeleteTestStuff.current.cam_exit_targpos.transform, true);

                    if(DeleteTestStuff.current.doHeavy_land)
                        CameraFollow2D.doHeavyReturn();

                    Persistent.Toast("");
                    Instructor.flashTimed("Now land safely!");
                }
                else
                {
                    Persistent.Toast("Now land safely!");
                }
                #endregion
            }

        }

    }

    /// <summary>
    /// Destroys tracked objects before clearing the list, resets counters so the hint runs again,
    /// and rearms the 60-tick intro.
    /// </summary>
    public static void cleanup()
    {
        firstFrame = true;

        for(int i = 0; i < cleanupList.Count; ++ i)
        {
            if(cleanupList[i] != null)
            GameObject.Destroy(cleanupList[i]);
        }

        cleanupList.Clear();

        nudges.Clear();
        numNudged = 0;
        doneFinalNudge = false;

        hiddenStuff = false;
        exitTimer = -1;

        triggerShowIntro = 60;

        #region explody stuff

        // Separate from Game_Missile's explodedTags; allocated once and zeroed each level.
        if(explodedTags == null)
        {
            explodedTags = new int[explodedTagsMax];
        }

        for(int i = 0; i < explodedTagsMax; ++ i)
        {
            explodedTags[i] = 0;
        }
        #endregion
    }

    static int explodedTagsMax = 50;
    public static int[] explodedTags;

    /// <summary>
    /// Returns explodedTagsMax only for that exact argument value, otherwise 0.
    /// </summary>
    public static int getMaxTargs(int magicVal)
    {
        if(magicVal == 4242424)
            return explodedTagsMax;
        return 0;
    }

    public GameObject mySmokeObject;

    public bool inert;

    /// <summary>
    /// Inert nudges are still destroyed at cleanup and can still be knocked loose, but never count
    /// toward maxNudges or show on the radar.
    /// </summary>
    void Start()
    {
        cleanupList.Add(this.gameObject);

        lastPoint = transform.position;
        
        if(mySmokeObject != null)
            mySmokeObject.gameObject.SetActive(false);

        if(! inert)
        {
            #region nudge thing add : move to display shown targets
            nudges.Add(this);

            MeshRadar.registerTarget(this.gameObject, true, false, false);
            #endregion
        }
    }

    public float lastBigCollMagnitude;
    public bool bigColl;

    /// <summary>
    /// Only sets the flag; FixedUpdate acts on it after the warm-up, so an early hit is kept and
    /// handled then.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if(collision.relativeVelocity.magnitude > m_collisionMag)
        {
            lastBigCollMagnitude = collision.relativeVelocity.magnitude;

            bigColl = true;
        }
    }

    int fixedFrameCount;
    void FixedUpdate()
    {
        if(DeleteTestStuff.current == null || ! DeleteTestStuff.current.isNudge || Motorcycle_Controller.self == null)
            return;

        if(Game_Nudge.firstFrame)
        {
            Game_Nudge.firstFrame = false;
        }

        // Ignores the first 101 ticks so settling at spawn doesn't count. Example with
        // m_moveDistance 1: moving 1.5 units in a tick gives 2.25 > 2 and counts; 1.3 units gives
        // 1.69 and doesn't.
        if(fixedFrameCount > 100 && ! hasBeenMoved)
        {
            if((lastPoint - transform.position).sqrMagnitude > m_moveDistance * 2
                || bigColl)
            {
                #region remove from indicators
                MeshRadar.removeTarget(this.gameObject);
                #endregion

                hasBeenMoved = true;
                #region change material

                GetComponent<Collider>().material = Persistent.self.mat_notslippy;
                #endregion

                //record that tag has been touched
                #region count 'exploded' or nudged tags ... toss 'mats up in the air tho
                explodedTags[myTag] ++;

                #region toss them up in the air by dettaching and adding a rigid body
                // Runs backward because setting child.parent to null removes the child from this
                // transform and shifts later indices.
                for(int i = transform.childCount-1; i > -1; -- i)
                {
                    Transform child = transform.GetChild(i);

                    Collider col = child.GetComponent<Collider>();
                    if(col != null)
                        col.enabled = true;

                    child.gameObject.AddComponent<Rigidbody>();
                    // Loose children join cleanupList so cleanup destroys them too.
                    cleanupList.Add(child.gameObject);
                    child.parent = null;
                }
                #endregion

                #region if main target then unlock next
                // The last non-inert nudge starts exitTimer; any other clears doneFinalNudge so
                // fixedTick re-aims the hint at the next nearest.
                if(! inert)
                {
                    if(mySmokeObject != null)
                        mySmokeObject.gameObject.SetActive(true);

                    {
                        ++ Game_Nudge.numNudged;

                        if(Game_Nudge.numNudged == maxNudges)
                        {
                            Game_Nudge.exitTimer = 40;
                        }
                        else
                        {
                            Persistent.Toast("Get the next one!");
                            Game_Nudge.doneFinalNudge = false;
                            
                            MeshRadar.removeTarget(this.gameObject);
                        }
                    }
                }
                #endregion
                #endregion
            }
        }

        // Updated every tick, warm-up included, so the next check sees one tick's movement.
        lastPoint = transform.position;

        fixedFrameCount ++;
    }
}
