using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of prefabs loaded from Resources. An instance is out while it is active; once
/// its owner deactivates it, it is back in the pool and the next make of the same name reuses it.
/// A component with IPoolable hears re_pooled when the pool takes an instance back and re_spawned
/// each time make hands it out.
/// </summary>
public class PoolManager
{
	class Pooled
	{
		public string name;
		public GameObject go;
		public bool isOut;
	}
	
	static List<Pooled> pool = new List<Pooled>();
	
	public static void init()
	{
		pool.Clear();
	}
	
	public static GameObject make(string inName)
	{
		Pooled use = null;
		// Destroyed instances are dropped. Deactivated ones are taken back first, so re_pooled
		// always comes before the next re_spawned.
		for(int i = pool.Count - 1; i > -1; i--)
		{
			Pooled p = pool[i];
			if(p.go == null)
			{
				pool.RemoveAt(i);
				continue;
			}
			if(p.isOut && !p.go.activeSelf)
			{
				p.isOut = false;
				IPoolable back = p.go.GetComponent<IPoolable>();
				if(back != null)
				{
					back.re_pooled();
				}
			}
			if(!p.isOut && p.name == inName)
			{
				use = p;
			}
		}
		
		if(use == null)
		{
			use = new Pooled();
			use.name = inName;
			use.go = (GameObject)Object.Instantiate(Resources.Load(inName, typeof(GameObject)));
			pool.Add(use);
		}
		
		use.isOut = true;
		use.go.SetActive(true);
		IPoolable poolable = use.go.GetComponent<IPoolable>();
		if(poolable != null)
		{
			poolable.re_spawned();
		}
		return use.go;
	}
}
