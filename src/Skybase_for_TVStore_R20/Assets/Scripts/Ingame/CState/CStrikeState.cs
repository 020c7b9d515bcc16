/*
 * Handles a missed pitch. It clears the homerun flag and the combo, marks the strike on the top UI
 * counters, and hides the distance and longest-record texts. After a mode-dependent pause it
 * either ends the game or returns to READY for the next pitch. The game-over rules differ by mode
 * and by basic or bonus play.
 */
using UnityEngine;
using System.Collections;

public class CStrikeState : MonoBehaviour, IPlayState
{
    void IPlayState.on_enter ()
	{
		CSingletonMonobehaviour<CPlayManager>.Instance.set_latest_homerun (false);
		CSingletonMonobehaviour<CPlayManager>.Instance.record_combo (0);

		// pitch_count is raised before the throw, so pitch_count - 1 is the zero-based slot of
		// this pitch. The strike count is raised first and then marked at strike_count - 1. For
		// example, the first strike makes the count 1 and marks slot 0.
		if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
		{
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_homerun_count(
				CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count - 1, 
				CGameTopCountHomerun.MARK_TYPE.STRIKE);

			CSingletonMonobehaviour<CPlayManager>.Instance.play_record.update_strike_count(1);
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_mode_one_out_count(
                                                                    CSingletonMonobehaviour<CPlayManager>.Instance.play_record.strike_count - 1, 
                                                                    CGameTopCountStrike.MARK_TYPE.STRIKE);
		}else
			CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameTop>().update_bonus_count(
				CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count -1, 
				CGameTopCountHomerun.MARK_TYPE.STRIKE);

		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.hide_homerun_distance();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.LONGEST, false);

		StartCoroutine (routine_moveto_next_state ());
    }

	/// <summary>
	/// Swings are ignored while the strike result is being shown.
	/// </summary>
	void IPlayState.on_swing ()
	{
	}

	/// <summary>
	/// Classic and one-out pause 1 s and speed mode does not pause. Any other mode keeps the 1 s
	/// default.
	/// </summary>
	IEnumerator routine_moveto_next_state ()
	{
		float duration_game_over = 1f;
        if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC ||
            CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
        {
            duration_game_over = 1f;
        }
        else if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
        {
            duration_game_over = 0.0f;
        }

        yield return new WaitForSeconds (duration_game_over);

        // Classic ends when the basic or bonus pitch limit is exceeded.
        if (CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC)
        {
		    if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC) {
			    if (CSingletonMonobehaviour<CPlayManager>.Instance.is_over_pitchingcount ()) {
                    CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                    yield break;
			    }
		    } else {
                if (CSingletonMonobehaviour<CPlayManager>.Instance.is_over_bonus_pitchingcount()) {
                    CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                    yield break;
			    }
		    }
        }
        else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT)
        {
            // In one-out, basic play ends when strikes reach Mode_One_Out_MaxStrikeCount. In bonus
            // play, a single strike ends the game.
            if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
            {
			    if (CSingletonMonobehaviour<CPlayManager>.Instance.play_record.strike_count >=
                    CSingletonMonobehaviour<CPlayManager>.Instance.Mode_One_Out_MaxStrikeCount)
			    {
                    CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                    yield break;
			    }
            }
            else {
                CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                yield break;
            }
        }
        else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED)
        {
            // Speed mode ends once the basic or bonus pitch count reaches its configured maximum.
            if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
            {
                if (CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count >=
                    CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxPitchingCount)
                {
                    CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                    yield break;
                }
            }
            else
            {
                if (CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count >= 
                    CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxBonusPitchingCount)
			    {
                    CSingletonMonobehaviour<CPlayManager>.Instance.gameover(1f);
                    yield break;
			    }
            }
        }
        // No limit was reached, so the texts are cleared and READY pitches again.
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().text_effect.set_visible_all (false);
        CSingletonMonobehaviour<CPlayManager>.Instance.change_state(CPlayManager.PLAY_STATE.READY);
	}
}
