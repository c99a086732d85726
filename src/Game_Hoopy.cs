/*
 * Each fixed tick on hoop levels, waits for LoopScript.did_get_all_loops and then opens the exit
 * once. It puts the exit on the radar, moves the pickup marker onto it, activates it with beacons
 * and allows landing. didShowExitMessage blocks any repeat until cleanup clears it.
 */
using UnityEngine;

public class Game_Hoopy : MonoBehaviour
{
    public static bool didShowExitMessage = false;

    public static void fixedTick()
    {
        if(DeleteTestStuff.current == null || ! DeleteTestStuff.current.isHoopy)
            return;

        if(didShowExitMessage)
            return;
        
        if(LoopScript.did_get_all_loops)
        {
            didShowExitMessage = true;

            //spawn exit thingy
            MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);

            //move pickuptrigger onto exit
            if(BoardingTriggers.pickupTrigger != null)
                BoardingTriggers.pickupTrigger.transform.position = BoardingTriggers.exitTrigger.transform.position;

            BoardingTriggers.exitTrigger.gameObject.SetActive(true);

            BoardingTriggers.exitTrigger.SetActive(true);
            BoardingTriggers.exitTrigger.showBeacons();            

            LevelScript.canLand = true;

            Persistent.Toast("");
            Persistent.Toast("Now land safely!");
        }

    }

    public static void cleanup()
    {
        // Must run between levels, or the next hoop level never reopens its exit.
        didShowExitMessage = false;       
    }
}
