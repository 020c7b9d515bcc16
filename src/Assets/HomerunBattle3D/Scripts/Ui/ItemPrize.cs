/*
 * Runs the paid item-draw screen. A draw takes gold, counts the coin label down, then hands off to
 * CGachaManager. CGachaManager reports the drawn item back through a callback, which may show a
 * preview of it. The two auto flags let that callback start another draw after a delay. The auto
 * flags, GachaSpeed and the banner ad all change together, so refresh puts every one of them back
 * to idle.
 */
using UnityEngine;
using System.Collections;

public class CItemPrize : MonoBehaviour {
	/// <summary>
	/// At most one of is_auto and is_auto10 is true, because each toggle clears the other. They run
	/// repeated draws at GachaSpeed 1 or 15.
	/// </summary>
	public bool is_auto { get; private set; }
	public bool is_auto10 { get; private set; }
	/// <summary>
	/// Holds the labels of one result line. Which constructor is used decides which labels exist.
	/// </summary>
	public class PrizeInfo
	{
		public UILabel name;
		public UILabel level;
		public UILabel power;
		
		/// <summary>
		/// Leaves level and power null, so objects built this way are only used with set_visible.
		/// </summary>
		public PrizeInfo(UILabel txt)
		{
			name = txt;
		}
		
		/// <summary>
		/// Expects children named txt, lv and title. UILocalize is turned off on title so its
		/// localized key does not overwrite the text that refresh writes.
		/// </summary>
		public PrizeInfo(Transform target)
		{
			name = target.FindChild("txt").GetComponent<UILabel>();
			level = target.FindChild("lv").GetComponent<UILabel>();
			power = target.FindChild("title").GetComponent<UILabel>();
			power.GetComponent<UILocalize>().enabled = false;
		}
		
		/// <summary>
		/// idx indexes the item table, the owner's inventory levels and RefItem power alike. A
		/// power of 12 gives the localized title followed by "+12" in NGUI's colour tag.
		/// </summary>
		public void refresh(int idx)
		{
			string item_name = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
			name.text = item_name;
			string item_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[idx].ToString();
			string item_power = RefItem.get_power(idx).ToString();
			level.text = string.Format("LV {0}", item_level);
			power.text = string.Format("{0} [ffde00]+{1}[-]", Localization.Get("item_prize_power"), item_power);
		}
		
		public void set_visible(bool flag)
		{
			// Hides the parent object, so the whole result line disappears, not just the name
			// label.
			name.transform.parent.gameObject.SetActive(flag);
		}
	}
	PrizeInfo name, name_lv;
	UILabel num_coin;
	
	GameObject button_prize;
	UISprite button_auto, button_auto10;
	
	/// <summary>
	/// Gold taken per draw, both in the affordability check and in the deduction.
	/// </summary>
	readonly int gacha_cost = 300;
	
	private void Awake()
	{
		name = new PrizeInfo(transform.FindChild("name").FindChild("txt").GetComponent<UILabel>());
		name_lv = new PrizeInfo(transform.FindChild("name_lv"));
		
		num_coin = transform.FindChild("num_coin").GetComponent<UILabel>();
		
		button_prize = transform.FindChild("button_prize").gameObject;
		button_auto = transform.FindChild("button_auto").GetComponent<UISprite>();
		button_auto10 = transform.FindChild("button_auto10").GetComponent<UISprite>();
		
		// Button events are bound to method names as strings, so renaming on_prize, on_auto,
		// on_auto10 or on_back breaks these bindings.
		CUIManager.add_button_event(button_prize, base.gameObject, "on_prize");
		CUIManager.add_button_event(button_auto.gameObject, base.gameObject, "on_auto");
		CUIManager.add_button_event(button_auto10.gameObject, base.gameObject, "on_auto10");
		CUIManager.add_button_event(transform.FindChild("button_back").gameObject, base.gameObject, "on_back");
	}
	
	/// <summary>
	/// Returns the screen to idle. Result lines are hidden, both auto modes are off, speed is back
	/// to 1 and the banner is hidden.
	/// </summary>
	public void refresh()
	{
		button_prize.SetActive(true);
		
		CSingletonMonobehaviour<CGachaManager>.Instance.set_visible(true);
		CSingletonMonobehaviour<CGachaManager>.Instance.refresh();
		name.set_visible(false);
		name_lv.set_visible(false);
		
		num_coin.text = CSingleton<CUserManager>.Instance.owner.gold.ToString("N0");
		
		is_auto = false;
		button_auto.spriteName = is_auto ? "auto2" : "auto";
		is_auto10 = false;
		button_auto10.spriteName = is_auto10 ? "auto102" : "auto10";
		
		CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed = 1f;
		
		// 광고 제거
		CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
	}
	
	public static void show()
	{
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.ITEM_PRIZE);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemPrize>().refresh();
	}
	
	/// <summary>
	/// If gold is short, refresh also clears both auto flags, which ends any running auto loop.
	/// </summary>
	private void on_prize()
	{
		if(CSingleton<CUserManager>.Instance.owner.gold < gacha_cost)
		{
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_BYTTON_FAIL");
			refresh();
			return;
		}
		else
		{
			CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_BUTTON_BUY");
			CSingleton<CUserManager>.Instance.owner.update_gold(-gacha_cost);
			
			// Stops a coin count that has not finished, so two counts never write to num_coin at
			// once.
			StopAllCoroutines();
			// Counts from the old balance to the new one. With 1000 gold, the label runs from 1000
			// to 700 over one second.
			StartCoroutine(routine_label_count(CSingleton<CUserManager>.Instance.owner.gold + gacha_cost, CSingleton<CUserManager>.Instance.owner.gold, 1f));
		}
		
		button_prize.SetActive(false);
		
		CSingletonMonobehaviour<CGachaManager>.Instance.set_visible(true);
		CSingletonMonobehaviour<CGachaManager>.Instance.refresh();
		name.set_visible(false);
		name_lv.set_visible(false);
		
		// Set before prize() so the result comes back here. It is a static field, so each draw
		// overwrites it.
		CGachaManager.OnGachaFinished = on_prize_callback;
		CSingletonMonobehaviour<CGachaManager>.Instance.prize();
	}
	/// <summary>
	/// Types other than ITEM get a level and power preview. The draw button returns only when no
	/// auto mode is on.
	/// </summary>
	private void on_prize_callback(int idx)
	{
		// 특수 아이템이 나왔으니 프리뷰를 해주자
		if(CSingletonMonobehaviour<CTableManager>.Instance.items[idx].item_type != ITEM_TYPE.ITEM)
		{
			name_lv.refresh(idx);
			name_lv.set_visible(true);
		}
		
		// 자동 모드일 때에 다시 뽑아주기
		if(is_auto || is_auto10) {
			StartCoroutine(routine_auto());
		}
		else button_prize.SetActive(true);
	}
	
	/// <summary>
	/// Turning auto off does not cancel a routine_auto that is already waiting; that routine checks
	/// the flags again after its wait.
	/// </summary>
	private void on_auto()
	{
		is_auto = !is_auto;
		button_auto.spriteName = is_auto ? "auto2" : "auto";
		
		if(is_auto) {
			CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed = 1f;
			
			if(is_auto10) {
				is_auto10 = false;
				button_auto10.spriteName = is_auto10 ? "auto102" : "auto10";
			}
		}
		// 광고 제거
		else {
			CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
		}
	}
	private void on_auto10()
	{
		is_auto10 = !is_auto10;
		button_auto10.spriteName = is_auto10 ? "auto102" : "auto10";
		
		if(is_auto10) {
			// Auto10 draws at fifteen times speed, which also shortens the auto delay.
			CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed = 15f;
			
			if(is_auto) {
				is_auto = false;
				button_auto.spriteName = is_auto ? "auto2" : "auto";
			}
		}
		// 광고 제거
		else {
			// 일반뽑기로 돌아가기
			CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed = 1f;
			CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
		}
	}
	
	private IEnumerator routine_auto()
	{
		// With DelayAutoGacha 3 and GachaSpeed 15, the wait is 0.2 s.
		yield return new WaitForSeconds(CSingletonMonobehaviour<CPlayManager>.Instance.DelayAutoGacha / CSingletonMonobehaviour<CPlayManager>.Instance.GachaSpeed);
		
		if(is_auto || is_auto10) {
			CSingletonMonobehaviour<CAdMobManager>.Instance.ShowBanner();
		}
		else {
			CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
			button_prize.SetActive(true);
			yield break;
		}
		
		on_prize();
	}
	
	/// <summary>
	/// from_value and to_value are the balance before and after the purchase.
	/// </summary>
	private IEnumerator routine_label_count(int from_value, int to_value, float duration)
	{
		float begin = Time.time;
		while((Time.time - begin) < duration) {
			int value = (int)EasingUtil.linear(from_value, to_value, (Time.time - begin) / duration);
			num_coin.text = value.ToString("N0");
			yield return null;
		}
		
		// The loop stops before the fraction reaches 1, so the exact final value is written here.
		num_coin.text = to_value.ToString("N0");	// 확인 사살
	}
	
	private void on_back()
	{
		// Back is ignored while a draw is still animating.
		if(CSingletonMonobehaviour<CGachaManager>.Instance.is_playing)return;
		
		CSingletonMonobehaviour<CGachaManager>.Instance.set_visible(false);
		CMain.show();
	}
	private void on_backbutton()
	{
		on_back();
	}
}
