/*
 * Moves a pitched ball along a named iTweenPath and switches it to physics once it is hit.
 * move_to_begin_position puts it in THROWING state, makes it kinematic and starts the tween.
 * on_hitted moves it to FLYING once, drops the tween and applies the hit velocity. A delayed
 * coroutine then returns it to CBallObjectPool after 8 seconds. Entering an obstacle-tagged
 * trigger freezes and hides the ball and passes the obstacle a ray hit point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBall : MonoBehaviour
{
	private MeshRenderer ball_mesh_renderer = null;
	public float arrived_distance { get; private set; }
	public BALL_STATE ball_state { get; private set; }
	public List<GameObject> effects { get; private set; }

	void Awake()
	{
		//avoid iTween auto play
		GetComponent<iTweenEvent>().playAutomatically = false;
		ball_state = BALL_STATE.THROWING;
        // The mesh is found by child name; if that child is missing this throws, and set_visible
        // cannot work later.
        ball_mesh_renderer = transform.FindChild("BB_Ball_A001").GetComponent<MeshRenderer>();
		effects = new List<GameObject>();
		effects.Clear();
	}
	
	public void move_to_begin_position(string ball_type, float duration)
	{
		// The start position is the first node of the iTweenPath that has the same name as
		// ball_type.
		move_to_begin_position(ball_type, duration, iTweenPath.GetPath(ball_type)[0]);
	}
	
	public void move_to_begin_position(string ball_type, float duration, Vector3 begin_position)
	{
		ball_state = BALL_STATE.THROWING;
		GetComponent<iTweenEvent>().Values["path"] = ball_type;
		GetComponent<iTweenEvent>().Values["time"] = duration;
        GetComponent<iTweenEvent>().Values["easetype"] = CSingletonMonobehaviour<CPlayManager>.Instance.PitchingEaseType;
		transform.position = begin_position;
		// The body stays kinematic during the pitch so that the tween, not physics, moves it.
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		this.gameObject.SetActive(true);
		GetComponent<iTweenEvent>().Play();
		set_visible(true);
	}
    

    void OnTriggerEnter(Collider col)
    {
        //접촉되는 대상이 장애물 이라면
        if (col.gameObject.tag.Equals("obstacle"))
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The ray starts 10 units behind the ball and runs 20 units along +z, so it covers
            // from 10 behind to 10 ahead. on_broken runs only when the ray strikes something and
            // gets that point. With no hit the obstacle is not told, but the ball still stops and
            // hides.
            Vector3 r_origin = this.transform.position - new Vector3(0f, 0f, 10f);
            Ray ray = new Ray(r_origin, Vector3.forward);
            RaycastHit hit_info;
            if (Physics.Raycast(ray, out hit_info, 20f))
            {
                col.gameObject.GetComponent<CObstacleMovement>().on_broken(hit_info.point);
            }

            set_visible(false);
        }
    }
	
	public void on_hitted(CHittingManager.HIT_TIMING hit_timing, bool homerun, Vector3 velocity, float vertical_angle, float horizon_angle)
	{
		// Repeat hits are ignored while the ball is flying; only move_to_begin_position sets
		// THROWING again.
		if (ball_state == BALL_STATE.FLYING)
		{
			return;
		}
		
		ball_state = BALL_STATE.FLYING;
		
		// Cancels any coroutine still running on this ball before the new hit routine starts.
		StopAllCoroutines();
		
		StartCoroutine(routine_hit(hit_timing, homerun, velocity, vertical_angle, horizon_angle));
	}
	
	IEnumerator routine_hit(CHittingManager.HIT_TIMING hit_timing, bool homerun, Vector3 velocity, float vertical_angle, float horizon_angle)
	{
		// Removing the iTween stops the pitch tween from moving the transform while physics takes
		// over.
		Destroy(GetComponent<iTween>());
		
		//reset
		transform.localPosition = new Vector3(0.0f, 0.7056656f, 0.1701736f);
		
		if (homerun)
		{
			CSingletonMonobehaviour<CGameManager>.Instance.camera_shake();
		}
		
		//reset
		transform.rotation = Quaternion.identity;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Kinematic is turned off before AddForce; with VelocityChange the given vector becomes
		// the velocity directly, whatever the mass.
		GetComponent<Rigidbody>().isKinematic = false;
		
		//hit
		GetComponent<Rigidbody>().AddForce(velocity, ForceMode.VelocityChange);
		
		// arrived_distance is the length of the vector CTrajectoryUtility returns for this
		// velocity.
		Vector3 target = CTrajectoryUtility.calculate_position_to_arrive(velocity);
		this.arrived_distance = target.magnitude;
		
		// After 8 seconds the ball goes back to the pool, whether it has landed or not.
		var deactive_delay = 8.0f;
		StartCoroutine(routine_delayed_deactive(deactive_delay));
		
		set_visible(true);
		
		yield return null;
	}
	
	public void destroy_now()
	{
		// The pool takes the object back, deactivates it and resets its physics and tween.
		CSingletonMonobehaviour<CBallObjectPool>.Instance.push(this.gameObject);
	}
	
	IEnumerator routine_delayed_deactive(float delay)
	{
		yield return new WaitForSeconds(delay);
	
		destroy_now();
	}
	
	public void attach_to_hand(Transform hand)
	{
		transform.parent = hand;
	}
	
	public void detatch_from_hand()
	{
		transform.parent = null;
	}
	
	public void set_visible(bool flag)
	{
		ball_mesh_renderer.enabled = flag;
	}
}
