/*
 * Shows how many pitches remain in speed mode. reset writes the full limit, and refresh writes the
 * limit minus the pitches already thrown.
 */
using UnityEngine;

public class CGameTopCountBall : MonoBehaviour
{
	private UILabel		count;
	
	private void Awake()
	{
		count = transform.FindChild("no").GetComponent<UILabel>();
	}
	
	public void reset()
	{
		count.text = CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxPitchingCount.ToString();
	}
	
	public void refresh()
	{
		if (gameObject.activeSelf == false) return;

		int		value = 0;
		// BASIC play counts against the main limit and every other play type against the bonus
		// limit. For example, a limit of 100 with 37 pitched shows 63.
		if (CSingletonMonobehaviour<CPlayManager>.Instance.play_type == CPlayManager.PLAY_TYPE.BASIC)
		{
			value	= CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxPitchingCount - CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_count;
		}
		else
		{
			value	= CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_ball_MaxBonusPitchingCount - CSingletonMonobehaviour<CPlayManager>.Instance.play_record.bonus_pitch_count;
		}
	
		count.text	= value.ToString();
	}
}
