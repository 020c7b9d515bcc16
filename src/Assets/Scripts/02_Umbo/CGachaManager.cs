/*
 * Runs one gacha draw. The first draw uses RefGacha.get_item_idx_char_only and sets the user's
 * game_gacha flag; later draws are random. prize grants the item, saves the user, shows it on the
 * CGachaObject created in Awake, and plays a timed animation sequence. is_playing blocks
 * overlapping draws, OnGachaFinished gets the item idx at the end, and refresh resets the view and
 * flags for the next draw.
 */
using UnityEngine;
using System.Collections;

public class CGachaManager : CSingletonMonobehaviour<CGachaManager>
{
	public bool is_playing { get; private set; }
	[SerializeField]		private CGachaObject	gacha_object = null;
	private bool is_done = false;
														
	public delegate void OnGachaDelegate(int idx);
	/// <summary>
	/// Static, so one handler list is shared by every instance; it fires only when a sequence ends,
	/// never when refresh stops it.
	/// </summary>
	public static OnGachaDelegate OnGachaFinished;
	
	private	void Awake()
	{
		// Replaces any serialized reference with a new instance loaded from Resources, turned and
		// hidden at start.
		gacha_object = Instantiate(Resources.Load<GameObject>("prefabs/ui/CGachaObject")).GetComponent<CGachaObject>();
		gacha_object.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
		set_visible(false);
	}
	
	public	void refresh()
	{
		// Stopping coroutines means a sequence cut short never raises OnGachaFinished, even though
		// prize already granted and saved the item.
		StopAllCoroutines();
		gacha_object.set_visible_dummy(true);
		gacha_object.set_visible_effect(false);
		gacha_object.play("ui_item_mot_001");
		is_playing = false;
		is_done = false;
	}
	
	public	void set_visible(bool flag)
	{
		gacha_object.gameObject.SetActive(flag);
	}
	
	public	void initialize()
	{
	}
	
	public	void prize()
	{
		// is_playing becomes true as the first step of routine_prize, and StartCoroutine runs that
		// step at once, so a second call in the same frame is already blocked.
		if (is_playing)
		{
			return;
		}
		
		//던전에서 캐릭터만 하나는 얻게 한다
		int idx = 0;
		// The flag is set before the item lookup below, so the guaranteed draw is used up even if
		// the chosen idx is missing from items.
		if (CSingleton<CUserManager>.Instance.owner.game_gacha == false)
		{
			idx = RefGacha.get_item_idx_char_only();
			CSingleton<CUserManager>.Instance.owner.game_gacha = true;
		}
		else
		{
			idx = RefGacha.get_random_item_idx();
		}

		RefItem ref_item = null;
		
		if (CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(idx))
		{
			ref_item = CSingletonMonobehaviour<CTableManager>.Instance.items[idx];
		}

		// An unknown idx grants nothing, shows nothing and raises no event.
		if (ref_item == null)
		{
			return;
		}

		//1. 캐릭터 추가
		set_prize_data(ref_item);

		//실제 설정
		gacha_object.set_item(idx);

		StopAllCoroutines();
		StartCoroutine(routine_prize(ref_item));
	}
	
	private void set_prize_data(RefItem item)
	{
		//1. 캐릭터 추가
		//인벤토리
		CSingleton<CUserManager>.Instance.owner.item_manager.set_item(item.idx, 1);
		
		// The item is saved at once, as the string from owner.ToString(), before any animation
		// plays.
		CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());
	}
	
	private IEnumerator routine_prize(RefItem ref_item)
	{
		is_playing = true;
		
		gacha_object.play("ui_item_mot_002");
		if (!CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemPrize>().is_auto10)
		{
			// Waits are divided by GachaSpeed, e.g. speed 2 turns this 1 s wait into 0.5 s; in
			// auto10 mode this wait and the effect are skipped.
			yield return new WaitForSeconds(1f / CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed);
			
			gacha_object.set_visible_effect(true);
		}
		gacha_object.set_visible_dummy(false);
		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_SHOP_GET_ITEM");
		
		gacha_object.play("ui_item_mot_003");
		yield return new WaitForSeconds(1.5f / CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed);
		
		gacha_object.set_visible_effect(false);
		gacha_object.play("ui_item_mot_004");
		
		if (OnGachaFinished != null)
		{
			OnGachaFinished(ref_item.idx);
		}
		
		is_playing = false;
		is_done = true;
	}
}
