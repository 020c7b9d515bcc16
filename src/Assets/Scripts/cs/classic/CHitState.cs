/*
 * On entering, this state turns the current pitch into a hit result. It reads the swing timing
 * from the ball position, gets the angles and speed, builds a velocity, and asks CTrajectoryLine
 * whether the ball hits the ad balloon, clears the fence or strikes it. It then updates the hit
 * counters. A homerun with sector A or B timing, or with a new best distance, in classic or
 * one-out mode plays one of three random cutscenes and runs on_update only when the camera
 * animation calls back. Every other case runs on_update at once. on_update drives effects, records
 * and ball launch, and on_hit_finished later ends the game or returns to READY.
 */
using UnityEngine;
using System;
using System.Collections;

public class CHitState : MonoBehaviour, IPlayState
{
    /// <summary>
    /// Added in Awake and reused for every hit. It answers the ad balloon and result-type queries
    /// and supplies collision_distance, hit_point and hit_object afterwards.
    /// </summary>
    CTrajectoryLine trajectory_line;
    /// <summary>
    /// The fields below are filled in on_enter and read by on_update, which may run later from the
    /// cutscene callback. They must not be reset between those two points.
    /// </summary>
    CHittingManager.HIT_TIMING hit_timing;
    float vertical_angle;
    float horizon_angle;
    Vector3 direction;
    float speed_meter_per_sec;
    Vector3 velocity;
    Vector3 target;
    bool hit_adballoon;
    int dist;

    float flying_distance;
    bool homerun;

    void IPlayState.on_enter()
    {
		// Hides the hit point area as soon as the swing is resolved.
		CSingletonMonobehaviour<CPlayManager>.Instance.hitpoint_area.gameObject.SetActive (false);

		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.LONGEST, false, 0);
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
		{
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_all(false);
		}

		// The timing is judged from where the ball is at the moment of the swing, and it drives
		// both angles and the speed below.
		hit_timing = CSingletonMonobehaviour<CHittingManager>.Instance.check_hitting_timing(CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position);

		vertical_angle 		= CSingletonMonobehaviour<CHittingManager>.Instance.get_vertical_angle(hit_timing);
		horizon_angle		= CSingletonMonobehaviour<CHittingManager>.Instance.get_horizon_angle(hit_timing, -1, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position);

		// The result is a unit vector: with both angles at 0 it is Vector3.forward (+Z). The x
		// rotation uses vertical_angle and the y rotation uses horizon_angle.
		direction 			= Quaternion.Euler(new Vector3(vertical_angle, horizon_angle, 0)) * Vector3.forward;
		speed_meter_per_sec = CSingletonMonobehaviour<CPlayManager>.Instance.calculate_hit_speed(hit_timing);

		// Because direction has length 1, speed_meter_per_sec is the launch speed. For example, 40
		// gives a velocity of length 40.
		velocity = direction * speed_meter_per_sec;
		target 	 = CTrajectoryUtility.calculate_position_to_arrive(velocity);
		
		hit_adballoon = trajectory_line.get_hit_adballoon(velocity, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position);
		// The landing point's distance from the origin, truncated to whole meters (123.7 becomes
		// 123). This is the default flying distance unless a fence case below replaces it.
		dist 	 = (int)Math.Min(target.magnitude, System.Int32.MaxValue);
		flying_distance = dist;

		homerun 		= false;

		// Fouls skip classification and hit counting, so homerun stays false and flying_distance
		// stays the landing distance.
		if(CSingletonMonobehaviour<CPlayManager>.Instance.is_foul(horizon_angle) == false)
		{
			HIT_RESULT_TYPE result = trajectory_line.get_hit_result_type (velocity, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position);
			// HOMERUN keeps the landing distance. HOMERUN_INNER and COLLIDE_ON_FENSE report the
			// trajectory line's collision distance instead, and only HOMERUN_INNER counts as a
			// homerun.
			if (result == HIT_RESULT_TYPE.HOMERUN) 
			{
				homerun = true;
			}
			else if (result == HIT_RESULT_TYPE.HOMERUN_INNER) 
			{
				homerun = true;
				flying_distance = Math.Min(trajectory_line.collision_distance, System.Int32.MaxValue);				
			}
			else if(result == HIT_RESULT_TYPE.COLLIDE_ON_FENSE)
			{
				flying_distance = Math.Min(trajectory_line.collision_distance, System.Int32.MaxValue);
			}

			// The hit goes to the normal counter in BASIC play and to the bonus counter otherwise.
			if(CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
			{
				CSingletonMonobehaviour<CPlayManager>.Instance.increase_hit_count();
			}
			else
			{
				CSingletonMonobehaviour<CPlayManager>.Instance.increase_bonus_hit_count();
			}
			
			// Hits on magic or critical pitches are tallied in the play record as well as in the
			// general counters above.
			if(CSingletonMonobehaviour<CPlayManager>.Instance.throw_magic_ball)
			{
				CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_magic_count++;
			}

			if(CSingletonMonobehaviour<CPlayManager>.Instance.throw_critical)
			{
				CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_critical_count++;
			}
		}
		
		// This is true only when the distance beats both the owner's best_distance and
		// play_record.distance. For example, with best 120 and record 110, a 130 m hit gives true,
		// but 115 gives false because it does not beat 120.
		bool is_prev_distance = false;
		if (CSingleton<CUserManager>.Instance.owner.best_distance < flying_distance)
        {
			is_prev_distance = (CSingletonMonobehaviour<CPlayManager>.Instance.play_record.distance <flying_distance)?true:false;
        }

        // The cutscene path needs a homerun plus either sector A or B timing or a new best
        // distance. In other modes, or when the condition fails, on_update runs immediately.
        if (homerun && 
            (is_prev_distance ||
            hit_timing == CHittingManager.HIT_TIMING.SECTOR_A ||
            hit_timing == CHittingManager.HIT_TIMING.SECTOR_B))
        {
			if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || 
				CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
			{
				// During the cutscene the ball is hidden, its tween is removed and swinging is
				// blocked. on_hit_action_finished restores can_swing.
				CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.set_visible (false);
				Destroy (CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.GetComponent<iTween>());
                CSingletonMonobehaviour<CPlayManager>.Instance.can_swing = false;
				
				// The integer Range excludes its upper bound, so random is 0, 1 or 2 and exactly
				// one branch below runs.
				int random = UnityEngine.Random.Range (0, 3);

				if (random == 0) 
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.hitter.play_animation(ANIMATION_TYPE.HIT, 0);
					// The callback is set before the camera animation starts, so when it finishes
					// it runs on_update and the rest of the hit.
					CCameraAnimation.OnHitActionFinished = on_hit_action_finished;
					CSingletonMonobehaviour<CGameManager>.Instance.camera_animation (CCameraAnimation.CAMERA_ACTION.HOMERUN_001);
					CSingletonMonobehaviour<CSoundManager>.Instance.play ("FX_HOMERUN_MOVIE_01");

					// The cutscene vibration runs for option_vibe 1 or 2, while the plain
					// vibration in on_hit_began runs only for 1.
					if(CSingleton<CUserManager>.Instance.owner.option_vibe == 1 || CSingleton<CUserManager>.Instance.owner.option_vibe == 2)
					{
						CSingletonMonobehaviour<CGameManager>.Instance.camera_animation_vibrate(1.6f);
					}
				} 
				if (random == 1) 
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.hitter.play_animation(ANIMATION_TYPE.HIT, 1);
					CCameraAnimation.OnHitActionFinished = on_hit_action_finished;
					CSingletonMonobehaviour<CGameManager>.Instance.camera_animation (CCameraAnimation.CAMERA_ACTION.HONERUN_002);
					CSingletonMonobehaviour<CSoundManager>.Instance.play ("FX_HOMERUN_MOVIE_02");

					if(CSingleton<CUserManager>.Instance.owner.option_vibe == 1 || CSingleton<CUserManager>.Instance.owner.option_vibe == 2)
					{
						CSingletonMonobehaviour<CGameManager>.Instance.camera_animation_vibrate(0.01f);
						CSingletonMonobehaviour<CGameManager>.Instance.camera_animation_vibrate(0.8f);
						CSingletonMonobehaviour<CGameManager>.Instance.camera_animation_vibrate(1.4f);                        
					}
				} 
				if (random == 2) 
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.hitter.play_animation(ANIMATION_TYPE.HIT, 2);
					CCameraAnimation.OnHitActionFinished = on_hit_action_finished;
					CSingletonMonobehaviour<CGameManager>.Instance.camera_animation (CCameraAnimation.CAMERA_ACTION.HONERUN_003);
					CSingletonMonobehaviour<CSoundManager>.Instance.play ("FX_HOMERUN_MOVIE_03");

					if(CSingleton<CUserManager>.Instance.owner.option_vibe == 1 || CSingleton<CUserManager>.Instance.owner.option_vibe == 2)
					{
						CSingletonMonobehaviour<CGameManager>.Instance.camera_animation_vibrate(2.4f);
					}
				}
				
				CSingletonMonobehaviour<CEffectManager>.Instance.hide_magic_ball_effect(CSingletonMonobehaviour<CPlayManager>.Instance.current_ball);
			}
			else
			{
				on_update();
			}
		}
		else
		{
			on_update();
        }
    }
    void IPlayState.on_swing()
    {

    }
    void Awake()
    {
        this.trajectory_line = this.gameObject.AddComponent<CTrajectoryLine>();
    }
	/// <summary>
	/// Order matters. on_hit_began shows effects and records results first, then the ad balloon hit
	/// is scheduled, the ball is launched, optional camera work starts, and on_hit_finished
	/// schedules the next state.
	/// </summary>
	void on_update()
	{
		on_hit_began(hit_timing, homerun, flying_distance, horizon_angle);
		
		if (hit_adballoon)
		{				
			// This uses the z coordinate of the balloon hit point as the forward distance to it.
			float hitting_distance = trajectory_line.hit_point.z;

			float h_angle = horizon_angle * Mathf.Deg2Rad;
			// The denominator is the velocity's z component, speed·cos(v)·cos(h), and the time
			// assumes constant forward speed. For example, z = 30, speed 40 and both angles 0 give
			// 30 / 40 = 0.75 s.
			float hitting_time = hitting_distance / (speed_meter_per_sec * Mathf.Cos(h_angle) * Mathf.Cos(vertical_angle * Mathf.Deg2Rad));
			
			CSingletonMonobehaviour<CGameManager>.Instance.hit_adballoon(trajectory_line.hit_object, hitting_time);
		}
		
		// The ball is launched with the computed velocity and angles, whether or not a cutscene
		// played.
		CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.on_hitted(hit_timing, homerun, velocity, vertical_angle, horizon_angle);
		
		if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || 
			CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
		{
			// Follow-camera work needs the camera option, a homerun and timing in sectors A to D,
			// and it happens only in classic or one-out mode.
			if(CSingleton<CUserManager>.Instance.owner.option_camera_working == true && homerun)
			{
				if(hit_timing == CHittingManager.HIT_TIMING.SECTOR_A || 
				   hit_timing == CHittingManager.HIT_TIMING.SECTOR_B ||
				   hit_timing == CHittingManager.HIT_TIMING.SECTOR_C || 
				   hit_timing == CHittingManager.HIT_TIMING.SECTOR_D)
				{
					Camera.main.GetComponent<CHitCameraWorking>().start_camera_working(CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform);
				}
			}
		}
		
		on_hit_finished(homerun);
	}
    /// <summary>
    /// This is the cutscene callback. It finishes the deferred hit, returns the hitter to idle and
    /// re-enables swinging that on_enter disabled.
    /// </summary>
    void on_hit_action_finished()
    {
        on_update();

        CSingletonMonobehaviour<CPlayManager>.Instance.hitter.play_animation(ANIMATION_TYPE.IDLE, 0);
        CSingletonMonobehaviour<CPlayManager>.Instance.can_swing = true;
    }
    /// <summary>
    /// This updates effects, UI marks and records for one hit. Homeruns raise the combo and gauge,
    /// while fouls and plain hits reset the combo and latest-homerun flag.
    /// </summary>
    void on_hit_began(CHittingManager.HIT_TIMING hit_timing, bool homerun, float flying_distance, float horizon_angle)
    {
        if (homerun)
        {
			if(CSingletonMonobehaviour<CPlayManager>.Instance.mode != CPlayManager.GAME_MODE.MODE_SPEED)
			{
				// Speed mode skips the big hit effect and shows the timing text with a 0.8
				// argument.
				CSingletonMonobehaviour<CEffectManager>.Instance.show_hit_effect(flying_distance);
			}
            CSingletonMonobehaviour<CEffectManager>.Instance.show_tail_effect(flying_distance, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball);
            CSingletonMonobehaviour<CEffectManager>.Instance.show_trajectory_line(flying_distance, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball);

            // Each sound is played only when the effect manager returns a non-empty name for this
            // distance.
            string ball_hitting_sound = CSingletonMonobehaviour<CEffectManager>.Instance.get_ball_hitting_sound(flying_distance);
            if (String.IsNullOrEmpty(ball_hitting_sound) == false)
            {
                CSingletonMonobehaviour<CSoundManager>.Instance.play(ball_hitting_sound);
            }

            string ball_flying_sound = CSingletonMonobehaviour<CEffectManager>.Instance.get_ball_flying_sound(flying_distance);
            if (String.IsNullOrEmpty(ball_flying_sound) == false)
            {
                CSingletonMonobehaviour<CSoundManager>.Instance.play(ball_flying_sound);
            }
			
			if(CSingletonMonobehaviour<CPlayManager>.Instance.mode != CPlayManager.GAME_MODE.MODE_SPEED)
			{
				CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_timing_on_homerun(hit_timing);
			}
			else
			{
				CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_timing_on_homerun(hit_timing, 0.8f);
			}
			
            if(CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
            {
                // The mark index is pitch_count - 1 (or bonus_pitch_count - 1 in bonus play).
                CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_homerun_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.HOMERUN);
            }
            else
            {
                CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_bonus_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.HOMERUN);
            }
			
			CSingletonMonobehaviour<CPlayManager>.Instance.record_homerun(1);
			CSingletonMonobehaviour<CPlayManager>.Instance.set_latest_homerun(true);
			CSingletonMonobehaviour<CPlayManager>.Instance.record_combo(1);

			// The gauge grows by the flying distance, and the UI is refreshed from the resulting
			// ratio.
			CSingletonMonobehaviour<CPlayManager>.Instance.angry_gauge_manager.increase_gauge(flying_distance);
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().update_angry_gauge(CSingletonMonobehaviour<CPlayManager>.Instance.angry_gauge_manager.get_gauge_ratio(), true);
			
            if (CSingleton<CUserManager>.Instance.owner.option_vibe == 1)
            {
                CVibrate.play();
            }
        }
        else
        {
            if (CSingletonMonobehaviour<CPlayManager>.Instance.is_foul(horizon_angle))
            {
                CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_foul();
                if(CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
                {
                    CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_homerun_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.FOUL);

					// A foul adds a strike only while strike_count is below 2, so it can never
					// make the third strike. For example, 1 becomes 2 and the strike mark at index
					// 1 is set, but at 2 nothing changes. This happens only in BASIC play.
					if(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.strike_count < 2)
					{
						CSingletonMonobehaviour<CPlayManager>.Instance.play_record.update_strike_count(1);
						CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_mode_one_out_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.strike_count-1, CGameTopCountStrike.MARK_TYPE.STRIKE);
					}
                }
                else
                {
                    CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_bonus_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.FOUL);
                }
            }
            else
            {
                CSingletonMonobehaviour<CEffectManager>.Instance.show_trajectory_line(flying_distance, CSingletonMonobehaviour<CPlayManager>.Instance.current_ball);
                CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_hit();
				
				if(CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
				{
					CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_homerun_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.HIT);
				}
				else
				{
					CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_bonus_count(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count - 1, CGameTopCountHomerun.MARK_TYPE.HIT);
				}
            }
			
			CSingletonMonobehaviour<CPlayManager>.Instance.set_latest_homerun(false);
			CSingletonMonobehaviour<CPlayManager>.Instance.record_combo(0);
        }

        // A foul hides the distance text. Any other hit shows the distance and records score and
        // distance after a short delay.
        if (CSingletonMonobehaviour<CPlayManager>.Instance.is_foul(horizon_angle))
        {
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.hide_homerun_distance();
        }
        else
        {
            StartCoroutine(routine_show_distance(flying_distance)); 
        }
    }
	/// <summary>
	/// The old distance text is hidden first. The new value appears after 0.2 s in classic or
	/// one-out mode, or after Mode_100_ball_HitingDelay otherwise. Score and distance are recorded
	/// only at that point, using the same distance.
	/// </summary>
	IEnumerator routine_show_distance(float flying_distance)
	{
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.hide_homerun_distance();
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || 
		   CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
		{
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			yield return new WaitForSeconds(CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_HitingDelay);
		}
		
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_homerun_distance((int)flying_distance);
		CSingletonMonobehaviour<CPlayManager>.Instance.record_score(flying_distance);
		CSingletonMonobehaviour<CPlayManager>.Instance.record_distance(flying_distance);
	}
    /// <summary>
    /// The hit point area is stopped only if it still exists. A mode other than classic, one-out or
    /// speed starts no transition.
    /// </summary>
    void on_hit_finished(bool is_homerun)
    {
		if(CSingletonMonobehaviour<CPlayManager>.Instance.hitpoint_area != null)
		{
			CSingletonMonobehaviour<CPlayManager>.Instance.hitpoint_area.stop ();
		}
		if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || 
			CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
		{
			// A homerun waits CameraWorkingDuration so the camera work can play, and any other hit
			// waits HitingDelay.
			float duration = is_homerun? CSingletonMonobehaviour<CPlayManager>.Instance.CameraWorkingDuration : CSingletonMonobehaviour<CPlayManager>.Instance.HitingDelay;
			StartCoroutine(routine_moveto_next_state(duration, is_homerun));
		}
		else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
		{
			float duration = CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_HitingDelay;
			StartCoroutine(routine_moveto_next_state(duration, is_homerun));
		}
    }
    /// <summary>
    /// After the delay, the game ends when the pitch limit is reached. Classic mode uses the
    /// manager's checks, and speed mode compares pitch_count (or bonus_pitch_count) against its
    /// maximum with &gt;=. yield break stops the READY change after gameover. One-out mode only
    /// hides the texts.
    /// </summary>
    IEnumerator routine_moveto_next_state(float duration, bool is_homerun)
    {
        yield return new WaitForSeconds(duration);
		
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC)
		{
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_all(false);

			if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
			{
				if (CSingletonMonobehaviour<CPlayManager>.Instance.is_over_pitchingcount())
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1);
					yield break;
				}
			}
			else
			{
				if (CSingletonMonobehaviour<CPlayManager>.Instance.is_over_bonus_pitchingcount())
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1);
					yield break;
				}
			}
		}
		else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
		{
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_all(false);
		}
		else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
		{
			if(CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
			{
				if(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count >= CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxPitchingCount)
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1);
					yield break;
				}
			}
			else
			{
				if(CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count >= CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxBonusPitchingCount)
				{
					CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1);
					yield break;
				}
			}
		}
		
        CSingletonMonobehaviour<CPlayManager>.Instance.change_state (CPlayManager.PLAY_STATE.READY);
    }
}
