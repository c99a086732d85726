using UnityEngine;

/// <summary>
/// Herc levels (DeleteTestStuff.isHerc): the exit stays hidden until the way is clear, then the
/// player lands there. With isMissile the way is clear once the blockage near the exit is shot
/// away (Game_Missile.showEnd clears isMissile); with hercUsesDropPoint the cargo must first be
/// dropped in the drop zone. All state is static; LevelScript and Persistent both tick it, so a
/// tick does nothing that depends on how often it runs.
/// </summary>
public class Game_Herc : MonoBehaviour
{
	static bool started = false;
	static bool dropped = false;
	static bool exitOpen = false;

	public static void fixedTick()
	{
		if(! LevelScript.validState() || ! DeleteTestStuff.current.isHerc || BoardingTriggers.exitTrigger == null)
			return;

		if(! started)
		{
			started = true;

			GameObject dropPoint = DeleteTestStuff.current.droppoint;
			if(DeleteTestStuff.current.hercUsesDropPoint)
			{
				MeshRadar.registerTarget(dropPoint, false, true, false);
				BoardingTriggers.pickupTrigger.transform.position = dropPoint.transform.position;
				dropPoint.SetActive(true);

				Persistent.Toast("Get to the dropzone!");
			}
			else if(dropPoint != null)
			{
				dropPoint.SetActive(false);
			}

			BoardingTriggers.exitTrigger.SetActive(false);
		}

		if(! exitOpen && ! DeleteTestStuff.current.isMissile && (dropped || ! DeleteTestStuff.current.hercUsesDropPoint))
		{
			exitOpen = true;

			BoardingTriggers.exitTrigger.SetActive(true);
			BoardingTriggers.exitTrigger.showBeacons();
			BoardingTriggers.pickupTrigger.transform.position = BoardingTriggers.exitTrigger.transform.position;
			MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);

			LevelScript.canLand = true;

			Persistent.Toast("Now land safely!");
		}
	}

	/// <summary>
	/// BodyTrigger's "DropZone"; only the first drop counts.
	/// </summary>
	public static void attemptDrop()
	{
		if(! DeleteTestStuff.current.hercUsesDropPoint || dropped)
			return;

		dropped = true;

		DeleteTestStuff.current.droppoint.SetActive(false);
		MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);

		Persistent.Toast("Make your way to the exit landing zone!");
	}

	public static void cleanUp()
	{
		started = false;
		dropped = false;
		exitOpen = false;
	}
}
