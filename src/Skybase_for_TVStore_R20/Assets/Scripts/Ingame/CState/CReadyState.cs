/*
 * Runs the ready phase of a pitch. On entry it shows the hit area, stops the hit camera and picks
 * a random pitch. When the anger gauge is full or the stored "t_magu" flag is 1, the pitch becomes
 * one of three magic balls and the gauge is reset. A coroutine waits for the mode's pitching
 * delay, counts the pitch, plays the pitcher or pitching-machine animation and throws. A per-frame
 * check then turns a ball passing the catcher into a strike. A swing that check_hitting_timing
 * scores as anything but NONE switches to HIT instead.
 */
using UnityEngine;
using System.Collections;

public class CReadyState : MonoBehaviour, IPlayState
{
    void IPlayState.on_enter ()
	{
		CSingletonMonobehaviour<CPlayManager>.Instance.hitpoint_area.gameObject.SetActive (true);
		Camera.main.GetComponent<CHitCameraWorking>().stop();
		pitching ();
	}
	
	/// <summary>
	/// Ignores a swing when there is no ball or it is inactive, for example before the delayed
	/// throw. Only a timing other than NONE changes state.
	/// </summary>
	void IPlayState.on_swing ()
	{
		CBall ball = CSingletonMonobehaviour<CPlayManager>.Instance.current_ball;
		if (ball == null) return;
		if (!ball.gameObject.activeSelf) return;

		CHittingManager.HIT_TIMING hit_result = CSingletonMonobehaviour<CHittingManager>.Instance.check_hitting_timing (ball.transform.position);

		if (hit_result == CHittingManager.HIT_TIMING.NONE) return;

		CSingletonMonobehaviour<CPlayManager>.Instance.change_state (CPlayManager.PLAY_STATE.HIT);
	}
	
	/// <summary>
	/// Switches the play state to STRIKE, where counting and game-over checks happen.
	/// </summary>
	void on_fail()
	{
		CSingletonMonobehaviour<CPlayManager>.Instance.change_state(CPlayManager.PLAY_STATE.STRIKE);
    }

	/// <summary>
	/// Shows the strike text and removes the ball before handing over to the STRIKE state.
	/// </summary>
	void on_strike ()
	{
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_strike();
		CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.destroy_now();

		on_fail();
	}

	/// <summary>
	/// Clears both throw flags first, so each pitch starts as a plain one unless this call sets
	/// them again.
	/// </summary>
	void pitching ()
	{
		CSingletonMonobehaviour<CPlayManager>.Instance.throw_magic_ball = false;
        CSingletonMonobehaviour<CPlayManager>.Instance.throw_critical = false;

		// The integer range gives 0..3, so the four ordinary pitch types are equally likely.
		int type = Random.Range(0, 4);

        if( type == 0 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.fastball );
        else if ( type == 1 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.curve );
        else if ( type == 2 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.slider );
        else if ( type == 3 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.folk );

        // Called after the ordinary type is chosen. A magic ball chosen below can still replace
        // that type.
        CSingletonMonobehaviour<CPlayManager>.Instance.fired_random_critical();
        // The gauge is reset right after a magic type is chosen. The UI is then updated with the
        // new ratio, so the gauge shows empty for this throw.
        if (CSingletonMonobehaviour<CPlayManager>.Instance.angry_gauge_manager.is_max_gauge() || PlayerPrefs.GetInt("t_magu") == 1)
        {
            int magic_type = Random.Range(0, 3);

            if( magic_type == 0 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.magic );
            else if ( magic_type == 1 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.magic2 );
            else if ( magic_type == 2 ) CSingletonMonobehaviour<CPlayManager>.Instance.update_ball_type( CPlayManager.BALL_TYPE.magic3 );

            CSingletonMonobehaviour<CPlayManager>.Instance.angry_gauge_manager.reset();
            CSingletonMonobehaviour<CEffectManager>.Instance.ref_pitcher_magic_ball_effect.play();

            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().update_angry_gauge(
                CSingletonMonobehaviour<CPlayManager>.Instance.angry_gauge_manager.get_gauge_ratio(), false);
            CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.show_magic_ball();	
			CSingletonMonobehaviour<CPlayManager>.Instance.throw_magic_ball = true;
        }

		// The delay and flight duration come from CPlayManager. Speed mode replaces only the delay
		// with Mode_100_ball_PitchingDelay.
		float pitching_delay = CSingletonMonobehaviour<CPlayManager>.Instance.get_pitching_delay_time ();
        float throw_ball_duration = CSingletonMonobehaviour<CPlayManager>.Instance.get_ball_duration();
        if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
        {
            pitching_delay = CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_PitchingDelay;
        }
		StartCoroutine (routine_delayed_pitching (pitching_delay, throw_ball_duration));
	}

	/// <summary>
	/// A delay of 0 or less skips the wait. Any magic-ball effect still playing is stopped just
	/// before the throw.
	/// </summary>
	IEnumerator routine_delayed_pitching (float delay, float ball_duration)
	{
		if (0 < delay)
			yield return new WaitForSeconds (delay);

		if( CSingletonMonobehaviour<CEffectManager>.Instance.ref_pitcher_magic_ball_effect.is_play() ) {
			Debug.Log($"stop pitcher magic effect");
			CSingletonMonobehaviour<CEffectManager>.Instance.ref_pitcher_magic_ball_effect.stop();
		}

		// A basic pitch and a bonus pitch go to separate counters. CStrikeState later reads these
		// counters for its slot marks and game-over limits.
		if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
			CSingletonMonobehaviour<CPlayManager>.Instance.increase_pitching_count ();
		else
			CSingletonMonobehaviour<CPlayManager>.Instance.increase_bonus_pitching_count();
		
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop> ().update_mode_100_ball_count ();
        // Classic and one-out play the pitcher animation and wait 0.9 s so the release lines up
        // with the throw. Speed mode starts the machine animation and throws at once.
        if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC ||
            CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
        {
    		CSingletonMonobehaviour<CPlayManager>.Instance.pitcher.play_animation (ANIMATION_TYPE.PITCHING, 0);
			yield return new WaitForSeconds (0.9f);
		    CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_all(false);
        }
        else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
        {
            CSingletonMonobehaviour<CPlayManager>.Instance.pitching_machine.play_animation();
        }
        
		CSingletonMonobehaviour<CPlayManager>.Instance.throw_ball (ball_duration);
		CSingletonMonobehaviour<CPlayManager>.Instance.on_pitching_began ();

		// The coroutine is started by name so that this string-based stop can cancel an earlier
		// checker. This keeps at most one strike check per throw.
		StopCoroutine ("routine_check_strike");
		StartCoroutine ("routine_check_strike");
    }
    
    /// <summary>
    /// Checks once per frame. It hides the ball past InvisiblePosition on z and declares a strike
    /// past CatcherPosition. While the ball is inactive the loop keeps waiting; it ends only
    /// through the strike branch.
    /// </summary>
    IEnumerator routine_check_strike()
    {
        while( true ) 
        {
		    yield return null;

            if( CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.gameObject.activeSelf ) 
            {
			    if (CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position.z < CSingletonMonobehaviour<CPlayManager>.Instance.InvisiblePosition) {
				    CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.set_visible (false);
			    }

			    if (CSingletonMonobehaviour<CPlayManager>.Instance.current_ball.transform.position.z < CSingletonMonobehaviour<CPlayManager>.Instance.CatcherPosition)
			    {
				    on_strike();
                    break;
                }
            }
        }
    }
}
