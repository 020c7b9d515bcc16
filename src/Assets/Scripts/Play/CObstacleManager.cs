/*
 * Keeps pooled obstacle cubes alive under this object. Awake creates the pool from the prefab and
 * spawns one obstacle at each child's local position. While enabled, a coroutine adds another
 * obstacle every 3 seconds whenever fewer than 7 are live. destroy takes an obstacle off the live
 * list and returns it to the pool; removal must go through it for the count to drop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CObstacleManager : CSingletonMonobehaviour<CObstacleManager>
{
    [SerializeField]
    GameObject prefab_obstacle_cube;

    CGameObjectpool<GameObject> pool_obstacles;

    List<GameObject> live_objects;

    void Awake()
	{
		this.pool_obstacles = new CGameObjectpool<GameObject>(5, this.prefab_obstacle_cube, (original) => {
			GameObject obj = Instantiate(original);
			obj.SetActive(false);
			return obj;
		});
		this.live_objects = new List<GameObject> ();

		// Children are collected before any spawning, so newly parented obstacles are not
		// iterated. GetComponentsInChildren includes this transform itself, hence the skip below.
		Transform[] childs = this.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < childs.Length; i++) 
		{
			if (childs [i] == this.transform)
				continue;

			GameObject obj = this.generate ();
			obj.transform.localPosition = childs [i].localPosition;
		}
	}

    void OnEnable()
    {
        StartCoroutine(routine_generate());
    }

    IEnumerator routine_generate()
    {
        while (true)
        {
            yield return null;

            // Checked every frame, so at the cap the loop polls until destroy frees a slot.
            if (this.live_objects.Count >= 7)
                continue;

            this.generate();
            yield return new WaitForSeconds(3.0f);
        }
    }

    public GameObject generate()
    {
        CObstacleMovement movement = this.pool_obstacles.pop().GetComponent<CObstacleMovement>();
		this.live_objects.Add (movement.gameObject);
        // Parenting happens first, so the scale and random values apply in this object's local
        // space.
        movement.transform.parent = this.transform;

        float random_scale = Random.Range(7.0f, 10.0f);
        movement.transform.localScale = new Vector3(random_scale, random_scale, random_scale);

        movement.gameObject.SetActive(true);
        movement.apply_random_value();

        return movement.gameObject;
    }

    public void destroy(GameObject obstacle)
    {
        this.live_objects.Remove(obstacle);
		obstacle.SetActive (false);
		this.pool_obstacles.push (obstacle);
    }
}
