using UnityEngine;
using System;

/// <summary>
/// Script to be attached to a Transform to implement a spawn system
/// </summary>
public class RandomSpawns : MonoBehaviour {
	
	public Transform[] spawns;
	
	
	void Awake () 
	{
		// The fallback includes this object's own transform, because GetComponentsInChildren
		// returns self too.
		if (spawns == null || spawns.Length == 0)
			spawns = GetComponentsInChildren<Transform>();
	}
	
	/// <summary>
	/// Gets the spawn, checking if there's no physic collider body overlapping in the respective spawn
	/// </summary>
	/// <returns>
	/// The spawn.
	/// </returns>
	public Transform GetSpawn()
	{
		// Starts at a random index and tries each spawn once in cyclic order, accepting the first
		// with no collider within radius 1.
		int index = UnityEngine.Random.Range(0, spawns.Length);
		for (int i = 0; i < spawns.Length; i++) {
			Transform t = spawns[index];
			Collider[] c = Physics.OverlapSphere(t.position, 1);
			if(c.Length == 0)
				return t;
			index = (index + 1) % spawns.Length;
		}
		
		// When every spawn is occupied, the first one is used anyway.
		return spawns[0];
	}
	
}
