/*
 * Pools ball instances cloned from a Resources prefab. pop hands out a clone and records it as
 * live; push and restore_all deactivate and reset balls and give them back to the pool. initialize
 * must run first, since every field starts null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBallObjectPool : CSingletonMonobehaviour<CBallObjectPool>
{
	GameObject prefab_ball = null;
	CGameObjectpool<GameObject> baseball_pool = null;
	List<GameObject> live_objects = null;
	
	public void initialize()
	{
		prefab_ball = Resources.Load("prefabs/ball") as GameObject;
		
		// Creates the pool with 5 and a factory that clones the prefab and leaves the clone
		// inactive.
		baseball_pool = new CGameObjectpool<GameObject>(5, prefab_ball,
			(GameObject original) =>
			{
				var clone = GameObject.Instantiate(original);
				clone.SetActive(false);
				return clone;
			});
		
		live_objects = new List<GameObject>();
	}
	
	public GameObject pop()
	{
		var obj = baseball_pool.pop();
		live_objects.Add(obj);
		return obj;
	}
	
	void restore(GameObject obj)
	{
		baseball_pool.push(obj);
		obj.SetActive(false);
		
		//reset values
		obj.GetComponent<Rigidbody>().isKinematic = true;			
		obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Destroy(obj.GetComponent<iTween>());
	}
	
	public void push(GameObject obj)
	{
		restore(obj);
		live_objects.Remove(obj);
	}
	
	public void restore_all()
	{
		// Restores each live ball without removing it from the list, then clears the list once;
		// calling push here would change the list inside the loop.
		for(int i = 0, max = live_objects.Count; i < max; ++i)
		{
			restore(live_objects[i]);
		}
		live_objects.Clear();
	}
}
