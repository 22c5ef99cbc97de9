/*
 * Keeps a fixed set of clones of one object and lends them out by flag. CreatePool has to run
 * first. GetUnusedEntry marks and returns the first free clone, or null once all are lent, and
 * ReturnObjectToPool frees a clone again.
 */
using UnityEngine;

public class GameObjectPool
{
	private GameObject[] objects;
	private bool[] used;
	private int size;
	

	public void CreatePool (GameObject src, int num_size)
	{
		objects = new GameObject[num_size];
		used = new bool[num_size];
		size = num_size;
			
		GameObject parentObj = GameObject.Find("Platformer/__Runtime");

		for(int i = 0; i < num_size;i++)
		{
			objects[i] = (GameObject) Object.Instantiate(src);
			objects[i].transform.parent = parentObj.transform;
			// Clones start at the origin but keep the source's depth; lending only flips flags and
			// never activates or deactivates them.
			objects[i].transform.position = new Vector3(0.0f,0.0f,src.transform.position.z);
			used[i] = false;
		}
	}

	public GameObject GetUnusedEntry ()
	{
		for(int i = 0; i < size;i++)
		{
			if(used[i] == false)
			{
				used[i] = true;
				return objects[i];
			}
		
		}
		DebugSystem.Assert(false, "GameObjectPool limit reached");
		return null;
	}

	public GameObject ReturnObjectToPool (GameObject obj)
	{
		for(int i = 0; i < size;i++)
		{
			if(objects[i] == obj)
			{
				used[i] = false;
				// Both paths return null, so callers can clear their reference in one assignment.
				return null;
			}
		
		}
		DebugSystem.Assert(false, "failed to return object to the pool, object was not part of the pool");
		return null;
	}
	
}
