/*
 * Drives the fixed in-game overlay: strike, hit and foul texts, homerun grades, critical and
 * magic-ball bonuses, new-record titles, and an animated homerun distance. Several calls also play
 * sounds and increase counters in play_record. show_homerun_distance starts four coroutines with
 * the same duration, which write the distance number, its font size, its colour and a run of tick
 * sounds. Awake looks up title_newrecord_total under the GAME_TOP UI, so that UI must already
 * exist when Awake runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 고정 UI의 이펙트 모듈셋
/// </summary>
public class CIngameTextEffect : MonoBehaviour {

	private UILabel critical, magic_ball, homerun_distance;
	private UILabel txt_strike, txt_hit, txt_foul;
	private UISprite txt_homerun;
	private UILabel grade_a, grade_b, grade_c;
	private UISprite title_newrecord, title_newrecord_combo;
	/// <summary>
	/// Only the getter is public; refresh hides this title directly.
	/// </summary>
	public UISprite title_newrecord_score { get; private set; }
	private UISprite title_newrecord_total;
	
	/// <summary>
	/// Seven colours indexed by the distance bands in apply_font_color, so their order matters.
	/// </summary>
	private List<Color> font_colors;
	
	private void Awake()
	{
		critical = transform.FindChild("critical").GetComponent<UILabel>();
		magic_ball = transform.FindChild("magic_ball").GetComponent<UILabel>();
		homerun_distance = transform.FindChild("homerun_distance").GetComponent<UILabel>();
		// Hidden until show_homerun_distance reveals it.
		homerun_distance.gameObject.SetActive(false);
		txt_strike = transform.FindChild("txt_strike").GetComponent<UILabel>();
		txt_hit = transform.FindChild("txt_hit").GetComponent<UILabel>();
		txt_foul = transform.FindChild("txt_foul").GetComponent<UILabel>();
		txt_homerun = transform.FindChild("txt_homerun").GetComponent<UISprite>();
		grade_a = transform.FindChild("grade_a").GetComponent<UILabel>();
		grade_b = transform.FindChild("grade_b").GetComponent<UILabel>();
		grade_c = transform.FindChild("grade_c").GetComponent<UILabel>();
		title_newrecord = transform.FindChild("title_newrecord").GetComponent<UISprite>();
		title_newrecord_combo = transform.FindChild("title_newrecord_combo").GetComponent<UISprite>();
		title_newrecord_total = CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.GAME_TOP).transform.FindChild("title_newrecord_total").GetComponent<UISprite>();
		title_newrecord_score = transform.FindChild("score").FindChild("title_newrecord").GetComponent<UISprite>();
		
		// Localization is turned off here so the bonus text written by show_critical and
		// show_magic_ball stays.
		critical.GetComponent<UILocalize>().enabled = false;
		magic_ball.GetComponent<UILocalize>().enabled = false;
		
		font_colors = new List<Color>();
		font_colors.Add(CMirotraUtility.hexToColor("ffffff"));
		font_colors.Add(CMirotraUtility.hexToColor("2b9eff"));
		font_colors.Add(CMirotraUtility.hexToColor("c6ff00"));
		font_colors.Add(CMirotraUtility.hexToColor("ffe400"));
		font_colors.Add(CMirotraUtility.hexToColor("ff9c00"));
		font_colors.Add(CMirotraUtility.hexToColor("ff5a00"));
		font_colors.Add(CMirotraUtility.hexToColor("ff0000"));
	}
	
	/// <summary>
	/// The three titles are hidden through coroutines, so those hides land after the coroutine's
	/// wait and not in this call. The score title and the other labels are hidden at once.
	/// </summary>
	public void refresh()
	{
		set_visible_newrecord(RECORD_TYPE.LONGEST, false);
		set_visible_newrecord(RECORD_TYPE.COMBO, false);
		set_visible_newrecord(RECORD_TYPE.BEST_SCORE, false);
		title_newrecord_score.gameObject.SetActive(false);

		set_visible_all(false);
	}
	
	/// <summary>
	/// Classic and one-out modes use DurationDistanceUp and speed mode uses
	/// Mode_100_DurationDistanceUp. Any other mode counts for one second.
	/// </summary>
	public void show_homerun_distance(int distance)
	{
		homerun_distance.gameObject.SetActive(true);
		
		// 여기서 일단 퍼져서 나타나는 연출을 막아둠
		homerun_distance.GetComponent<UITweener>().enabled = false;
		
		float duration = 1f;
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT) {
			duration = CSingletonMonobehaviour<CPlayManager>.Instance.DurationDistanceUp;
		}
		else if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_SPEED) {
			duration = CSingletonMonobehaviour<CPlayManager>.Instance.Mode_100_DurationDistanceUp;
		}
		
		StartCoroutine(routine_distance_up(distance, duration));
		StartCoroutine(routine_apply_font_size(distance, duration));
		StartCoroutine(routine_apply_font_color(distance, duration));
		StartCoroutine(routine_apply_sound(distance, duration));
	}
	/// <summary>
	/// Updates every frame. The "n0" format adds group separators, so 12345 shows as "12,345" under
	/// a culture that uses commas.
	/// </summary>
	private IEnumerator routine_distance_up(int distance, float duration)
	{
		float from = 0f;
		float begin = Time.time;
		
		while((Time.time - begin) < duration) {
			int current_distance = (int)EasingUtil.linear(from, distance, (Time.time - begin) / duration);
			homerun_distance.text = string.Format("{0:n0}", current_distance);
			yield return null;
		}
		
		homerun_distance.text = string.Format("{0:n0}", distance);	// 마지막 수치 확인사살
	}
	/// <summary>
	/// Resizes about thirty times a second rather than every frame. The tween is turned back on
	/// only once the count is done.
	/// </summary>
	private IEnumerator routine_apply_font_size(int distance, float duration)
	{
		float from = 0f;
		float begin = Time.time;
		
		while((Time.time - begin) < duration) {
			int current_distance = (int)EasingUtil.linear(from, distance, (Time.time - begin) / duration);
			apply_font_size(current_distance);
			
			yield return new WaitForSeconds(0.033333f);
		}
		
		// 이제 다시 퍼져나가는 연출로 읽어두기
		homerun_distance.GetComponent<UITweener>().enabled = true;
		
		apply_font_size(distance);	// 마지막 수치 확인사살
	}
	/// <summary>
	/// Colour changes only every 0.1 s, which is enough for the coarse bands.
	/// </summary>
	private IEnumerator routine_apply_font_color(int distance, float duration)
	{
		float from = 0f;
		float begin = Time.time;
		
		while((Time.time - begin) < duration) {
			int current_distance = (int)EasingUtil.linear(from, distance, (Time.time - begin) / duration);
			apply_font_color(current_distance);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		apply_font_color(distance);	// 마지막 수치 확인사살
	}
	
	/// <summary>
	/// Distances under 1000 and a zero duration get no ticks, and the zero check also keeps the
	/// division below off zero. The delay comes from the uncapped count: 2500 over 2 s gives 25
	/// ticks 0.08 s apart. 10000 over 2 s gives 100, so 0.02 s is raised to 0.033333 and the ticks
	/// stop at 50.
	/// </summary>
	private IEnumerator routine_apply_sound(int distance, float duration)
	{
		if(distance < 1000 || duration == 0f)yield break;
		
		int loop = (int)(distance * 0.01f);
		float delay = duration / loop;
		
		loop = (loop < 50) ? loop : 50;
		delay = (delay < 0.033333f) ? 0.033333f : delay;
		
		for(int i = 0, i_max = loop ; i < i_max ; ++i)
		{
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_NO");
			yield return new WaitForSeconds(delay);
		}
	}
	
	/// <summary>
	/// Size grows by FontSizePlus for each 100 of distance and is capped at FontSizeMax. With a
	/// default of 40 and a step of 2, 3000 gives 100 before the cap.
	/// </summary>
	private void apply_font_size(int distance)
	{
		int font_size = (int)(CSingletonMonobehaviour<CPlayManager>.Instance.FontSizeDefault + (distance / 100f) * CSingletonMonobehaviour<CPlayManager>.Instance.FontSizePlus);
		homerun_distance.fontSize = Mathf.Min(font_size, CSingletonMonobehaviour<CPlayManager>.Instance.FontSizeMax);
	}
	/// <summary>
	/// Bands start at 1000, 2000, 5000, 10000, 100000 and 1000000. For example 7500 picks index 3,
	/// and anything from 1000000 up picks index 6.
	/// </summary>
	private void apply_font_color(int distance)
	{
		int color_idx = 0;
		if(distance < 1000)									color_idx = 0;
		else if(1000 <= distance && distance < 2000)		color_idx = 1;
		else if(2000 <= distance && distance < 5000)		color_idx = 2;
		else if(5000 <= distance && distance < 10000)		color_idx = 3;
		else if(10000 <= distance && distance < 100000)		color_idx = 4;
		else if(100000 <= distance && distance < 1000000)	color_idx = 5;
		else color_idx = 6;
		
		homerun_distance.color = font_colors[color_idx];
	}
	
	public void hide_homerun_distance()
	{
		homerun_distance.gameObject.SetActive(false);
	}
	
	public void show_timing_on_homerun(CHittingManager.HIT_TIMING hit_timing, float delay)
	{
		StartCoroutine(routine_show_timing_on_homerun(hit_timing, delay));
	}
	/// <summary>
	/// Shows the grade, then after delay hides the homerun text and all three grades together.
	/// </summary>
	private IEnumerator routine_show_timing_on_homerun(CHittingManager.HIT_TIMING hit_timing, float delay)
	{
		show_timing_on_homerun(hit_timing);
		yield return new WaitForSeconds(delay);
		
		txt_homerun.gameObject.SetActive(false);
		grade_a.gameObject.SetActive(false);
		grade_b.gameObject.SetActive(false);
		grade_c.gameObject.SetActive(false);
	}
	/// <summary>
	/// The homerun text and sound play for every timing. Sectors A and B both show grade_a and
	/// count as perfect, C counts as great and D as nice. E to G only cheer, H adds nothing, and
	/// any other value hides the grades.
	/// </summary>
	public void show_timing_on_homerun(CHittingManager.HIT_TIMING hit_timing)
	{
		// 홈런!~ 텍스트와 사운드도 여기서
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HOMERUN");
		txt_homerun.gameObject.SetActive(true);
		switch(hit_timing) {
		case CHittingManager.HIT_TIMING.SECTOR_A:
			grade_a.gameObject.SetActive(true);
			++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_perfect_count;
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_GOOD");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_B:
			grade_a.gameObject.SetActive(true);
			++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_perfect_count;
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_GOOD");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_C:
			grade_b.gameObject.SetActive(true);
			++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_great_count;
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_GOOD");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_D:
			grade_c.gameObject.SetActive(true);
			++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.hit_nice_count;
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_NORMAL");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_E:
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_NORMAL");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_F:
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_NORMAL");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_G:
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_NORMAL");
			break;
		case CHittingManager.HIT_TIMING.SECTOR_H:
			break;
		default:
			grade_a.gameObject.SetActive(false);
			grade_b.gameObject.SetActive(false);
			grade_c.gameObject.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Classic and one-out show the strike text. Other modes get sound only, with the mitt sound
	/// played through play_range.
	/// </summary>
	public void show_strike()
	{
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT) {
			txt_strike.gameObject.SetActive(true);
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_STRIKE_BOO");
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_STRIKE_MITT");
		}
		else {
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_STRIKE_BOO");
			CSingletonMonobehaviour<CSoundManager>.Instance.play_range("FX_STRIKE_MITT", 0.2f);
		}
	}
	/// <summary>
	/// The text appears only in classic and one-out, but the sounds play in every mode.
	/// </summary>
	public void show_hit()
	{
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT) {
			txt_hit.gameObject.SetActive(true);
		}
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_BAD_01");
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_BAD");
	}
	public void show_foul()
	{
		if(CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_CLASSIC || CSingletonMonobehaviour<CPlayManager>.Instance.mode == CPlayManager.GAME_MODE.MODE_ONE_OUT) {
			txt_foul.gameObject.SetActive(true);
		}
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_BAD_01");
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_CHEER_BAD");
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_FOUL");
	}
	
	/// <summary>
	/// Also increases pitch_critical_count, so each call counts once.
	/// </summary>
	public void show_critical()
	{
		critical.gameObject.SetActive(true);
		critical.text = string.Format("{0} +{1}%", Localization.Get("game_critical"), CSingletonMonobehaviour<CPlayManager>.Instance.get_critical_plus_value().ToString());
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_ON_CRITICAL");
		++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_critical_count;
	}
	/// <summary>
	/// Also increases pitch_magic_count on every call.
	/// </summary>
	public void show_magic_ball()
	{
		magic_ball.gameObject.SetActive(true);
		magic_ball.text = string.Format("{0} +{1}%", Localization.Get("game_magic"), CSingletonMonobehaviour<CPlayManager>.Instance.get_magu_plus_value().ToString());
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_ON_RAGE");
		++CSingletonMonobehaviour<CPlayManager>.Instance.play_record.pitch_magic_count;
	}
	
	/// <summary>
	/// With the default delay of 0, the change still passes through a coroutine wait.
	/// </summary>
	public void set_visible_newrecord(RECORD_TYPE type, bool flag, float delay = 0f)
	{
		StartCoroutine(routine_set_visible_newrecord(type, flag, delay));
	}
	private IEnumerator routine_set_visible_newrecord(RECORD_TYPE type, bool flag, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		switch(type)
		{
		case RECORD_TYPE.LONGEST:
			// The sound plays only when a hidden title turns visible, so repeated calls with true
			// stay silent.
			if(!title_newrecord.gameObject.activeSelf && flag)CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_NEWRECORD");
			title_newrecord.gameObject.SetActive(flag);
			break;
		case RECORD_TYPE.COMBO:
			if(!title_newrecord_combo.gameObject.activeSelf && flag)CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_NEWRECORD");
			title_newrecord_combo.gameObject.SetActive(flag);
			break;
		case RECORD_TYPE.BEST_SCORE:
			if(!title_newrecord_total.gameObject.activeSelf && flag)CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_HIT_NEWRECORD");
			title_newrecord_total.gameObject.SetActive(flag);
			break;
		}
	}
	
	/// <summary>
	/// Leaves the distance label and the new-record titles alone; those have their own hide calls.
	/// </summary>
	public void set_visible_all(bool flag)
	{
		critical.gameObject.SetActive(flag);
		magic_ball.gameObject.SetActive(flag);
		txt_strike.gameObject.SetActive(flag);
		txt_hit.gameObject.SetActive(flag);
		txt_foul.gameObject.SetActive(flag);
		txt_homerun.gameObject.SetActive(flag);
		grade_a.gameObject.SetActive(flag);
		grade_b.gameObject.SetActive(flag);
		grade_c.gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// Other code can read the label's visibility as a flag for whether a magic ball is in effect.
	/// </summary>
	public bool is_magic_ball()
	{
		return magic_ball.gameObject.activeSelf;
	}
	public bool is_critical()
	{
		return critical.gameObject.activeSelf;
	}
}
