/*
 * Runs a pin-collecting level. Each Game_Magnet adds itself to the shared cleanupList in Start,
 * flies to the bike's magnetObject once close enough, and sticks to it. When numLifted reaches the
 * list count, fixedTick counts exitTimer down, shows the drop zone and sets collectedAll.
 * attemptDrop then releases every pin as a physics body at the drop point, and once the instructor
 * is free fixedTick opens the exit and allows landing. Until collection finishes, fixedTick also
 * places the pickup marker on the nearest untouched pile each tick; cleanUp destroys the pins and
 * resets all shared statics between levels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Game_Magnet : MonoBase
{
    /// <summary>
    /// Every pin adds itself here in Start; the length is maxPins, attemptDrop walks it to release
    /// pins, and cleanUp destroys and clears it.
    /// </summary>
    public static List<Game_Magnet> cleanupList = new List<Game_Magnet>();
    /// <summary>
    /// Set only when the exitTimer countdown finishes; until then the pile hint keeps running each
    /// tick.
    /// </summary>
    static bool collectedAll = false;
    public static int maxPins
    {
        get
        {
            return cleanupList.Count;
        }
    }

    /// <summary>
    /// Incremented as each pin sticks; reaching maxPins starts exitTimer and lets attemptDrop
    /// succeed.
    /// </summary>
    public static int numLifted = 0;
    /// <summary>
    /// Largest pileID seen in Start, so fixedTick scans pile IDs 0 through this value inclusive.
    /// </summary>
    public static int highestPileID = 0;
    /// <summary>
    /// Set by a successful drop so fixedTick opens the exit only after Instructor.isBusy clears.
    /// </summary>
    public static bool doShowMessageAfterCinematic = false;
    public static bool hadValidDropoff = false;
    /// <summary>
    /// -1 means idle; otherwise fixedTick decrements it each tick and acts on reaching -1, so 40
    /// gives 41 ticks.
    /// </summary>
    public static int exitTimer = -1;
    /// <summary>
    /// Set by cleanUp so the first following fixedTick hides the drop point.
    /// </summary>
    public static bool firstFrame = false;

    /// <summary>
    /// A pin moves idle, then flying, then stuck, and never goes back.
    /// </summary>
    public enum PinState
    {
        idle = 0,
        flying,
        stuck
    }

    public PinState currentState;
    public int pileID;

	public static void clearCurrent()
	{
	
	}

    /// <summary>
    /// Ignored outright while an instructor message is showing.
    /// </summary>
    public static void attemptDrop()
    {
		if(Instructor.isBusy)
			return;
		
        // Succeeds once per level, only with every pin lifted. Example with 3 pins: at 2 lifted
        // this fails and toasts; at 3 it drops; a later call finds hadValidDropoff set and skips
        // the drop.
        if(! hadValidDropoff && numLifted == maxPins)
        {
            hadValidDropoff = true;
            DeleteTestStuff.current.droppoint.transform.gameObject.SetActive(false);

            CameraFollow2D.updatePositions(DeleteTestStuff.current.cam_dropping_looktarg.transform, DeleteTestStuff.current.cam_dropping_targpos.transform, true);

            if(DeleteTestStuff.current.doHeavy_dropping)
                CameraFollow2D.doHeavyReturn();

            Instructor.flashTimed("", 90);

            doShowMessageAfterCinematic = true;

            // The bike is snapped onto the drop point before release, so the pins fall there.
            Motorcycle_Controller.self.transform.position = DeleteTestStuff.current.droppoint.transform.position;
            Motorcycle_Controller.doStopDangling();

            // Each stuck pin regains its box collider, leaves the magnet and gets a new Rigidbody
            // (its old one was destroyed when it stuck), so it falls under physics.
            foreach(Game_Magnet mag in cleanupList)
            {
                mag.thisBoxCollider.enabled = true;
                mag.thisTransform.parent = null;
                mag.gameObject.AddComponent<Rigidbody>();
            }
            // Detaches the magnet itself; cleanUp reparents it to the bike for the next level.
            Motorcycle_Controller.self.magnetObject.transform.parent = null;
        }
        else if(! collectedAll)
        {
            Persistent.Toast("Collect everything first!");
        }
    }

    public void Start()
    {
        // Keeps each pin listed once; a duplicate would raise maxPins above the number of pins
        // that can ever stick.
        if(cleanupList.IndexOf(this) == -1)
            cleanupList.Add(this);

        // Unparented here; a pin is parented again only to the magnet when it sticks.
        transform.parent = null;

        if(pileID > highestPileID)
            highestPileID = pileID;

        MeshRadar.registerTarget(this.gameObject, true, false, false);

    }

    /// <summary>
    /// Destroys pins while the list still holds them, then clears it and resets every counter;
    /// firstFrame is armed for the next level.
    /// </summary>
    public static void cleanUp()
    {
        exitTimer = -1;

        firstFrame = true;

        for(int i = 0; i < cleanupList.Count; ++ i)
        {
            if(cleanupList[i] != null)
                GameObject.Destroy(cleanupList[i].gameObject);
        }

        // Reverses the detach done in attemptDrop so the magnet follows the bike again.
        if(Motorcycle_Controller.self != null && Motorcycle_Controller.self.magnetObject != null)
            Motorcycle_Controller.self.magnetObject.transform.parent = Motorcycle_Controller.self.transform;

        cleanupList.Clear();
        numLifted = 0;
        highestPileID = 0;
        doShowMessageAfterCinematic = false;
        hadValidDropoff = false;
        collectedAll = false;

    }

    public static void fixedTick()
    {
        if(DeleteTestStuff.current == null || ! DeleteTestStuff.current.isMagnet || Motorcycle_Controller.self == null)
            return;

        // Runs once after cleanUp, keeping the drop point hidden until all pins are collected.
        if(firstFrame)
        {
            firstFrame = false;
            DeleteTestStuff.current.droppoint.gameObject.SetActive(false);
        }

        // Waits for the drop message to finish, then clears the flag so the exit opens only once.
        if(! Instructor.isBusy && doShowMessageAfterCinematic)
        {
            doShowMessageAfterCinematic = false;

            // Tutorial or forced runs get a camera move and instructor message; otherwise only a
            // toast.
            if(DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit)
            {
                Instructor.flashTimed("Make your way to the exit landing zone!");

                CameraFollow2D.updatePositions(BoardingTriggers.exitTrigger.transform, DeleteTestStuff.current.cam_exit_targpos.transform, true);

                if(DeleteTestStuff.current.doHeavy_land)
                    CameraFollow2D.doHeavyReturn();
            }
            else
            {
                Persistent.Toast("Now land safely!");
            }

            //allow landing
            LevelScript.canLand = true;
            //show pod

            BoardingTriggers.exitTrigger.gameObject.SetActive(true);
            // The pickup marker is reused as the hint, so moving it onto the exit points the
            // player there.
            BoardingTriggers.pickupTrigger.transform.position = BoardingTriggers.exitTrigger.transform.position;
            MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);

            MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);
        }

        if(! collectedAll)
        {
            if(DeleteTestStuff.current != null && DeleteTestStuff.current.isMagnet)
            {
                {
                    // Finds the nearest pile still holding an idle pin, using the first idle pin
                    // listed for each pile as its position. Example: piles 0 and 2 have idle pins
                    // at distances 5 and 3, pile 1 has none; pile 1 is skipped and pile 2 wins.
                    int closestPileInt = -1;
                    float closestDist = -1;
                    Game_Magnet whichPin = null;
                    for(int i = 0; i <= highestPileID; ++ i)
                    {
                        Game_Magnet pin = anyPinFromPile(i, false, true);
                        if(pin != null)
                        {
                            float diff = (pin.transform.position - Motorcycle_Controller.self.transform.position).magnitude;
                            // -1 marks no candidate yet, so the first pile found always becomes
                            // the best so far.
                            if(closestDist == -1 || diff < closestDist)
                            {
                                closestPileInt = i;
                                closestDist = diff;
                                whichPin = pin;
                            }
                        }
                    }

                    // With no idle pin anywhere the marker stays where it was.
                    if(closestPileInt != -1)
                    {
                        //this is actually part of show hint stuff
                        BoardingTriggers.pickupTrigger.transform.position = whichPin.transform.position;
                    }

                    // Counts down the 40 set when the last pin sticks; reaching -1 shows the drop
                    // zone.
                    if(exitTimer > -1)
                    {
                        -- exitTimer;
                        
                        if(exitTimer == -1)
                        {
                            // The drop point goes on the radar and the marker moves onto it,
                            // replacing the pile hint.
                            MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false);
                            
                            BoardingTriggers.pickupTrigger.transform.position = DeleteTestStuff.current.droppoint.transform.position;
                            
                            DeleteTestStuff.current.droppoint.transform.gameObject.SetActive(true);
                            
                            if(DeleteTestStuff.showTutorial || DeleteTestStuff.current.doForceShowDropzone)
                            {
                                CameraFollow2D.updatePositions(DeleteTestStuff.current.droppoint.transform, DeleteTestStuff.current.cam_dropzone_targpos.transform, true);
                                
                                if(DeleteTestStuff.current.doHeavy_dropzone)
                                    CameraFollow2D.doHeavyReturn();
                                
                                Instructor.flashTimed("Get to the drop zone!");
                            }
                            else
                            {
                                Persistent.Toast("Get to the dropzone!");
                            }
                            
                            // Ends this whole block, so the pile hint and countdown stop for the
                            // rest of the level.
                            collectedAll = true;
                            
                        }
                    }

                }
            }
        }

    }

    /// <summary>
    /// Returns the first pin in cleanupList order with that pileID that passes the filter, or null.
    /// mustBePickedUp (stuck only) takes priority over mustBeUntouched (idle only); with both false
    /// any pin matches, and flying pins match neither filter.
    /// </summary>
    public static Game_Magnet anyPinFromPile(int inPile, bool mustBePickedUp, bool mustBeUntouched)
    {
        foreach(Game_Magnet item in cleanupList)
        {
            if(item.pileID == inPile)
            {
                if(mustBePickedUp)
                {
                    if(item.currentState == PinState.stuck)
                        return item;
                }
                else if(mustBeUntouched)
                {
                    if(item.currentState == PinState.idle)
                        return item;
                }
                else
                {
                    return item;
                }
            }       
        }

        return null;
    }

    void FixedUpdate()
    {
        if(DeleteTestStuff.current == null || ! DeleteTestStuff.current.isMagnet || Motorcycle_Controller.self == null)
            return;


        // Idle and flying are separate ifs, so a pin that starts flying this tick is already given
        // velocity below.
        if(currentState == PinState.idle)
        {
            Vector3 dir = Motorcycle_Controller.self.magnetObject.transform.position - transform.position;

            // Pickup starts once the magnet is within this distance; the pin leaves the radar and
            // hides its children.
            bool attract_to_player = (dir.magnitude < 1.2481632);

            if(attract_to_player)
            {
                MeshRadar.removeTarget(this.gameObject);
                currentState = PinState.flying;

                foreach(Transform child in thisTransform)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        if(currentState == PinState.flying)
        {
            Vector3 dir = Motorcycle_Controller.self.magnetObject.transform.position - transform.position;
            // Velocity scales with distance, so the pin slows as it closes: 1 unit away gives 20
            // units per second, 0.2 away gives 4.
            thisBody.velocity = dir * 20f;

            // Under 0.1 units the pin sticks: its Rigidbody is destroyed and collider disabled so
            // physics stops moving it, and it is parented to the magnet to ride along.
            if(dir.magnitude < 0.1f)
            {
                currentState = PinState.stuck;

                GameObject.Destroy(thisBody);
                thisCollider.enabled = false;
                transform.parent = Motorcycle_Controller.self.magnetObject.transform;

                // Each pin counts once since it never leaves the stuck state; the last one starts
                // the countdown in fixedTick.
                ++ numLifted;

                if(numLifted == maxPins)
                {
                    exitTimer = 40;
                }
            }

        }
    }
}
