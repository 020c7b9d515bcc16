using UnityEngine;
using System.Collections.Generic;


public class CTrajectoryLine : MonoBehaviour {

	public Vector3 hit_point { get; private set; }
	public float collision_distance { get; private set; }
	public GameObject hit_object { get; private set; }

	List<Vector3> segments_positions;

	void Awake()
	{
		segments_positions = new List<Vector3>();
	}

	public HIT_RESULT_TYPE get_hit_result_type(Vector3 velocity, Vector3 ball_begin_position)
	{
		segments_positions = CTrajectoryUtility.calculate_segments_positions(ball_begin_position, velocity, 50);

		RaycastHit hit;

		GameObject collide;

		//1.stadium
		collide = CTrajectoryUtility.get_collision_object(segments_positions, "stadium", out hit);

		if(collide != null) {
			hit_point = hit.point;

			Vector3 b = hit_point;
			b.y = 0;

			collision_distance = (b - ball_begin_position).magnitude;

			return HIT_RESULT_TYPE.HOMERUN_INNER;
		}

		//2.homerun
		collide = CTrajectoryUtility.get_collision_object(segments_positions, "homerun", out hit);

		if(collide != null) {

			hit_point = hit.point;

			return HIT_RESULT_TYPE.HOMERUN;
		}

		//3.fense
		collide = CTrajectoryUtility.get_collision_object(segments_positions, "fense", out hit);

		if(collide != null) {
			hit_point = hit.point;

			Vector3 b = hit_point;

			b.y = 0;

			collision_distance = (b - ball_begin_position).magnitude;

			return HIT_RESULT_TYPE.COLLIDE_ON_FENSE;
		}

		return HIT_RESULT_TYPE.ELSE;
	}

	public bool get_hit_adballoon(Vector3 velocity, Vector3 ball_begin_position )
	{
		segments_positions = CTrajectoryUtility.calculate_segments_positions(ball_begin_position, velocity, 50);

		RaycastHit hit;

		GameObject collide = CTrajectoryUtility.get_collision_object(segments_positions, "adballoon", out hit);

		if(collide != null) {
			hit_point = hit.point;

			Vector3 temp = hit_point;
			temp.y = 0;
			collision_distance = (temp - ball_begin_position).magnitude;

			hit_object = hit.transform.gameObject;

			return true;
		}

		return false;
	}

    public void set_segments(List<Vector3> segments)
    {
        segments_positions = segments;
    }
} 
