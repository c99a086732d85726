/*
 * Drives missile levels, including Herc levels flagged with hercAlsoMissile. Static fixedTick
 * hides the exit, shows the intro and, when the bike first comes within range, shows the fire hint
 * and enables targeting; from then on checkMissile handles the launch button, firing a pair of
 * pooled missiles. Each Game_Missile instance is also a target whose health setter, on reaching
 * zero, fires at it, hides it, counts a hit in explodedTags and smokes any linked AIDriver.
 * preShowEnd arms endTimer, whose countdown in fixedTick calls showEnd to open the exit. cleanup
 * resets all static state between levels.
 */
using UnityEngine;

public class Game_Missile : MonoBehaviour
{

    /// <summary>
    /// Missiles in flight; fireMissile increments it and a new pair can only be fired while it is
    /// 0.
    /// </summary>
    static public int numPendingMissiles;
    /// <summary>
    /// Reload countdown: fireMissile sets 40, checkMissile decrements each tick, and firing is
    /// allowed again at -1, 41 ticks later.
    /// </summary>
    public static int missileTimer = -1;
    /// <summary>
    /// Seconds left, reduced by Time.deltaTime in checkMissile and floored at 0.
    /// </summary>
    public static float missileCameraTime;
    /// <summary>
    /// Previous tick's range result, so the fire hint triggers only on the move from out of range
    /// to in range.
    /// </summary>
    static bool last_closeEnough;
    static bool shownFireHint;
    private static bool hiddenStuff;

    /// <summary>
    /// Called between levels, and the only place explodedTags is created, so it must run before any
    /// target's health reaches zero.
    /// </summary>
    public static void cleanup()
    {
        numPendingMissiles = 0;
        missileTimer = -1;
        missileCameraTime = 0;
        last_closeEnough = false;
        shownFireHint = false;
        hiddenStuff = false;
        didShowIntro = false;
        endTimer = -1;
        didShowFireMessage = false;

        #region explody stuff
        // Allocated once and reused; each level only zeroes the 50 counts.
        if(explodedTags == null)
            explodedTags = new int[explodedTagsMax];

        for(int i = 0; i < explodedTagsMax; ++ i)
        {
            explodedTags[i] = 0;
        }
        #endregion
    }

    static int endTimer = -1;
    public static int[] explodedTags;
    static int explodedTagsMax = 50;
    public static bool didShowIntro = false;
    public static bool didShowFireMessage = false;

    /// <summary>
    /// Returns explodedTagsMax only for that exact argument value, otherwise 0.
    /// </summary>
    static public int getMaxTargs(int magicVal)
    {
        if(magicVal == 4242424)
            return explodedTagsMax;
        return 0;
    }

    /// <summary>
    /// Does nothing unless the level is a missile level or a Herc level with hercAlsoMissile, and
    /// everything after that waits for LevelScript.validState().
    /// </summary>
    public static void fixedTick()
    {
        if(DeleteTestStuff.current == null)
            return;

        if(Motorcycle_Controller.self == null)
            return;

        if(! DeleteTestStuff.current.isMissile && ! DeleteTestStuff.current.hercAlsoMissile)
            return;

        if(LevelScript.validState())
        {
            // Counts down the 44 set by preShowEnd; reaching -1 calls showEnd once.
            if(endTimer > -1)
            {
                -- endTimer;
                if(endTimer == -1)
                    showEnd();
            }
        
            // Once per level, hides the exit and drops the pickup marker from the radar; showEnd
            // brings the exit back.
            if(! hiddenStuff)
            {
                hiddenStuff = true;
                    
                BoardingTriggers.exitTrigger.SetActive(false);
                MeshRadar.removeTarget(BoardingTriggers.pickupTrigger.gameObject);
            }

            // Targeting and firing stay off until the fire hint has set didShowFireMessage.
            if(didShowFireMessage)
            {
                TargetDisplay.showTargets(Motorcycle_Controller.self.gameObject,
                    Motorcycle_Controller.self.transform.forward,
                    Motorcycle_Controller.self.transform.up * -1);

                checkMissile();                
            }


        // Shows the level's instructionText and intro camera once per level, never on Herc levels.
        if(! didShowIntro && ! DeleteTestStuff.current.isHerc)
        {
            didShowIntro = true;

            Instructor.hideAllInstruction();

            string txt = "";

            #region register by level
            txt = DeleteTestStuff.current.instructionText;
            #endregion

            Instructor.flashTimed(txt);
            
            if(! DeleteTestStuff.current.isHerc)
            {
            missileCameraTime = 1f;
            CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_intro_looktarg.transform, DeleteTestStuff.current.cam_intro_targpos.transform, true);
            
            if(DeleteTestStuff.current.doHeavy_intro)
                CameraFollow2D.doHeavyReturn();
            
            missileCameraTime = 0;
            }
        }



            // Shown once, only while no target has exploded. Range is under 88 units from the
            // airport midpoint, or under 80 from the exit on Herc levels without hercAlsoMissile.
            if(! shownFireHint)
            {
                if(TargetLocator.numTargsExploded() == 0)
                {
                    bool isHerc = DeleteTestStuff.current.isHerc;
                    bool closeEnough = (Motorcycle_Controller.self.transform.position - AirportManager.currentMidPoint.transform.position).magnitude < 88;

                    if(isHerc && !DeleteTestStuff.current.hercAlsoMissile)
                    {
                        closeEnough = (Motorcycle_Controller.self.transform.position - BoardingTriggers.exitTrigger.transform.position).magnitude < 80;
                    }

                    // Example: distances 95 then 85 give false then true, so the hint shows on the
                    // second tick; starting inside range shows it on the first tick, since
                    // last_closeEnough starts false.
                    if(closeEnough)
                    {
                        if(! last_closeEnough)
                        {
                            // Both branches enable firing; the Herc-only one faces the exit with a
                            // longer prompt, the other faces the airport midpoint.
                            if(isHerc && !DeleteTestStuff.current.hercAlsoMissile)
                            {
                                didShowFireMessage = true;

                                if(DeleteTestStuff.current.doShowTutorial)
                                {
                                    Motorcycle_Controller.self.transform.LookAt(BoardingTriggers.exitTrigger.transform);

                            		Instructor.flashTimed("Shake or tap to clear the blockage!", 160);

                                    ControlHandler.self.throttleStick.pushup(true);
                                    ControlHandler.self.btn_fire.gameObject.SetActive(true);
                                }
                                else
                                {
                                    ControlHandler.showControls(false);
                                }                                
                            }
                            else
                            {
                                didShowFireMessage = true;

							#region show fire ball icon
                            if(DeleteTestStuff.showTutorial)
                            {
                                Motorcycle_Controller.self.transform.LookAt(AirportManager.currentMidPoint.transform);

								Instructor.flashTimed("Shake or tap to fire!", 60);

                                ControlHandler.self.throttleStick.pushup(true);
                                ControlHandler.self.btn_fire.gameObject.SetActive(true);
                            }
                            else
                            {
                                ControlHandler.showControls(false);
                            }
                            #endregion
                            }

                            // Set on both branches, so the range check never runs again this
                            // level.
                            shownFireHint = true;
                        }
                    }

                    last_closeEnough = closeEnough;
                }
            }

        }
    }

    /// <summary>
    /// Called each tick once firing is enabled; both timers advance here even when nothing is
    /// pressed.
    /// </summary>
    static void checkMissile()
    {
        if(missileTimer > -1)
            -- missileTimer;

        if(missileCameraTime > 0)
        {
            missileCameraTime -= Time.deltaTime;
            if(missileCameraTime < 0)
                missileCameraTime = 0;
        }

        if(ControlHandler.launchButtonPushed())
        {
            // A pair fires only when the reload has expired and no missiles are pending; otherwise
            // a toast says which, unless an instructor message is showing.
            if(missileTimer == -1)
            {
                if(numPendingMissiles == 0)
                {
                    // One missile per side, sign 1 to the right and -1 to the left; each call
                    // checks altitude on its own.
                    fireMissile(1);
                    fireMissile(-1);
                }
                else if(! Instructor.isBusy)
                    Persistent.Toast("Wait ...");
            }
            else if(! Instructor.isBusy)
                Persistent.Toast("Reloading...");
        }
    }

    /// <summary>
    /// Below this altitude it only toasts, leaving the reload timer and pending count unchanged.
    /// </summary>
    static void fireMissile(float inSign)
    {
        if(Motorcycle_Controller.altitude < 2.4816f)
        {
            Persistent.Toast("Too low!");
            return;
        }

        missileTimer = 40;
        missileCameraTime = 2.8f;

        GameObject go = PoolManager.make("missile");
        Missile missile = go.GetComponent<Missile>();

        // Spawn offset from the bike: 4.4 units along right times inSign, 1.4 below, 0.24 ahead;
        // inSign -1 mirrors it to the left.
        missile.transform.position = Motorcycle_Controller.self.transform.position
            + Motorcycle_Controller.self.transform.right * inSign * 4.4f
            + Motorcycle_Controller.self.transform.up * -1.4f
            + Motorcycle_Controller.self.transform.forward * 0.24f;

        missile.transform.forward = Motorcycle_Controller.self.transform.forward;

        missile.gameObject.SetActive(true);

        // Prefers TargetLocator's most central target and falls back to
        // TargetDisplay.lastValidMissileTarget.
        Game_Missile missileTarg = TargetLocator.most_central_target;
        #region set best target ...

        if(missileTarg == null)
            missileTarg = TargetDisplay.lastValidMissileTarget;
        
        #endregion


        missile.launch(missileTarg);

        ++ numPendingMissiles;
    }
	
	/// <summary>
	/// Starts the end delay only if none is running, so repeated calls don't restart it; showEnd
	/// runs 45 ticks later.
	/// </summary>
	public static void preShowEnd()
	{
		if(endTimer == -1)
			endTimer = 44;
	}

    public static void showEnd()
    {
        // Herc levels reactivate the exit with beacons and clear isMissile, so fixedTick keeps
        // running only with hercAlsoMissile set. Other levels allow landing, show the exit, move
        // the pickup marker onto it and add it to the radar.
        if(DeleteTestStuff.current.isHerc)
        {
            BoardingTriggers.exitTrigger.SetActive(true);
            BoardingTriggers.exitTrigger.showBeacons();
            DeleteTestStuff.current.isMissile = false;
        }
        else
        {
            LevelScript.canLand = true;
            BoardingTriggers.exitTrigger.gameObject.SetActive(true);
            BoardingTriggers.pickupTrigger.transform.position = BoardingTriggers.exitTrigger.transform.position;

            MeshRadar.registerTarget(BoardingTriggers.exitTrigger);
        }

        // The exit camera move and instructor message are only for non-Herc tutorial or forced
        // runs; every other case just toasts.
        if(! DeleteTestStuff.current.isHerc)
        {
            if(DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit)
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
        }
        else
        {
            Persistent.Toast("Now land safely!");
        }
    }

    /// <summary>
    /// Set directly in Start and cleanup_self, so resetting never runs the destruction logic in the
    /// setter.
    /// </summary>
    float _health;
    public float startHealth = 10;

    public float health
    {
        get
        {
            return _health;
        }

        // Destruction runs once: the first set to 0 or below does it and sets bombed; later sets
        // only store the value. Example: startHealth 10, sets to 4 then -2 destroy it; a further
        // set to -8 does nothing more.
        set
        {
            _health = value;

            if(_health <= 0)
            {
                if(! bombed)
                {
                    MissileHandler.fireAt(this.transform.position, this.transform.parent);
                    #region mark Aitarg as unregistered so he can't be shot again
                    MeshRadar.removeTarget(this.gameObject);
                    
                    #endregion
                    #region hide self, error check, and snap
                    
                    // Stops it being drawn or blocking while the object itself stays active.
                    GetComponent<Renderer>().enabled = false;
                    GetComponent<Collider>().isTrigger = true;
                    
                    foreach(Transform child in transform)
                    {
                        child.gameObject.SetActive(false);
                    }

                    
                    #region if in a snap, remove from area, and turn off the route turn indicator according to snap                    
                    // Under a SnapTo parent, the object named by its bubbleNuts is looked up by
                    // name, dropped from the radar and set smoking if it has an AIDriver.
                    if(transform.parent != null)
                    {
                        SnapTo inSnap = transform.parent.GetComponent<SnapTo>();
                        if(inSnap != null)
                        {
                            string finString = inSnap.bubbleNuts;
                            GameObject findGo = GameObject.Find(finString);

                            if(findGo != null)
                            {
                                MeshRadar.removeTarget(findGo);

                                AIDriver driver = findGo.GetComponent<AIDriver>();
                                if(driver != null)
                                    driver.setSmokeState(true);
                            }
                        }
                    }
                    #endregion
                    
                    #endregion
                    
                    // myTag must lie within 0 to 49 to index explodedTags.
                    explodedTags[myTag] ++;
                }

                bombed = true;
            }
        }
    }

    public int myTag;

    //unpool
    public bool bombed;
    /// <summary>
    /// Registers with TargetLocator so it can be picked as a missile target.
    /// </summary>
    void Start()
    {
        TargetLocator.registerTarget(this);

        bombed = false;
        _health = startHealth;
    }

    //pool
    public void cleanup_self()
    {
        bombed = false;
        _health = startHealth;

        if(this != null && this.gameObject != null)
            MeshRadar.removeTarget(this.gameObject);

    }
}
