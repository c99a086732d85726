using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pooled "missile" prefab. Game_Missile places it and calls launch; fixedTick then flies it
/// to its target, or straight on when it has none, until it hits or its time runs out. Either way
/// it reports itself done and goes back to the pool (inactive).
/// </summary>
public class Missile : MonoBehaviour, IPoolable
{
	static List<Missile> live = new List<Missile>();

	// 40 units a second for at most 150 fixed steps (3 s, 120 units).
	static float speed = 40f;
	static int maxTicks = 150;

	// The pair fired together takes 10 off their target, a target's default startHealth.
	static float damage = 5f;

	Game_Missile target;
	int ticks;

	public void launch(Game_Missile inTarget)
	{
		target = inTarget;

		// A target already destroyed is not chased.
		if(target != null && target.bombed)
			target = null;

		ticks = 0;
		live.Add(this);
	}

	public static void fixedTick()
	{
		// Backwards, since a missile that is done leaves the list.
		for(int i = live.Count - 1; i > -1; -- i)
		{
			live[i].tick();
		}
	}

	void tick()
	{
		float step = speed * Time.fixedDeltaTime;

		if(target != null)
		{
			Vector3 toTarget = target.transform.position - transform.position;

			if(toTarget.magnitude <= step)
			{
				transform.position = target.transform.position;

				target.health -= damage;
				TargetLocator.checkAllExploded();

				done();
				return;
			}

			transform.forward = toTarget.normalized;
		}

		transform.position += transform.forward * step;

		++ ticks;
		if(ticks >= maxTicks)
			done();
	}

	void done()
	{
		-- Game_Missile.numPendingMissiles;

		live.Remove(this);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Game_Missile.cleanup has already zeroed the pending count, so nothing is reported here.
	/// </summary>
	public static void cleanup()
	{
		foreach(Missile missile in live)
		{
			if(missile != null)
				missile.gameObject.SetActive(false);
		}

		live.Clear();
	}

	public void re_spawned()
	{
		ticks = 0;
	}

	public void re_pooled()
	{
		target = null;
	}
}
