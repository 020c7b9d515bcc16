/*
 * Drives a shop screen where the player browses characters or bats in a cover-flow carousel, sees
 * details for the centered one, and can equip, buy with real money, buy with trophies, or open
 * upgrade and level-change popups. Entering through show sets the shop type, which runs the full
 * sort: old slots are destroyed, a filtered item list is built, and a coroutine clones one slot
 * and one HUD per item. After a frame the coroutine focuses the scroll view and calls refresh.
 * From then on, Update calls refresh whenever the carousel's centered object changes, and refresh
 * rebuilds the info panels and buttons for that item from the user's inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CItemSelect : MonoBehaviour {

	public enum SHOP_TYPE : byte
	{
		CHARACTER,
		BAT,
		ITEM,
	}

	public enum SORT_TYPE : byte
	{
		ALL,
		NEW,
		NO_HAVE,
		TROPHY,
	}

	/// <summary>
	/// Chooses which table list the sort handlers read, which item type on_play equips, and which
	/// counts update_have_count shows.
	/// </summary>
	SHOP_TYPE shop_type;
	SORT_TYPE sort_type;

	/// <summary>
	/// Set in Awake from the child CCoverFlow; its current object is the item every button handler
	/// acts on.
	/// </summary>
	public CCoverFlow coverflow { get; private set; }
	/// <summary>
	/// Slots built for the character shop; hide_all destroys their objects and empties the list
	/// before each rebuild.
	/// </summary>
	public List<CCoverFlowSlot> slots_character { get; private set; }
	public List<CCoverFlowSlot> slots_bat { get; private set; }

	UIScrollView scroll_view;
	UIGrid root;
	/// <summary>
	/// Hidden template slot that every carousel entry is cloned from.
	/// </summary>
	GameObject original_slot;
	/// <summary>
	/// The slot refresh last applied; Update compares it with the carousel's centered object to
	/// decide when to refresh again.
	/// </summary>
	GameObject current_slot;
	
	GameObject button_play;
	GameObject button_buy;
	GameObject button_trophy;
	GameObject button_levelup;
	GameObject button_levelchange;

	UILabel number_all;
	UILabel number_no;
	UILabel num_trophy;

	/// <summary>
	/// Panel shown for an unowned item whose in-app reward gold is positive: item name plus the
	/// coin reward.
	/// </summary>
	public class CItemSelectCoin
	{
		public GameObject go;
		public UILabel item_name;
		public UILabel rewarded_coin;

		public CItemSelectCoin(Transform target)
		{
			go = target.gameObject;
			item_name = target.FindChild("txt").GetComponent<UILabel>();
			rewarded_coin = target.FindChild("no").GetComponent<UILabel>();
		}

		public void refresh(int idx)
		{
			string name = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
			// Both tables are looked up by the same item id, so the id must exist in items and in
			// inapp_list; a reward of 12000 is shown as "+ 12,000" where the culture groups with
			// commas.
			string reward_gold_string = string.Format("+ {0}", CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].reward_coin.ToString("N0"));

			item_name.text = name;
			rewarded_coin.text = reward_gold_string;
		}

		public void set_visible(bool flag)
		{
			go.SetActive(flag);
		}
	}

	/// <summary>
	/// Panel with only the item name, used for unowned items with no coin reward and for the two
	/// ids refresh handles apart.
	/// </summary>
	public class CItemSelectName
	{
		public GameObject go;
		public UISprite name;
		public UILabel item_name;

		public CItemSelectName(Transform target)
		{
			go = target.gameObject;
			name = target.GetComponent<UISprite>();
			item_name = target.FindChild("txt").GetComponent<UILabel>();
		}

		public void refresh(int idx)
		{
			string name_string = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
			item_name.text = name_string;
			// The background sprite depends on whether the inventory holds the item.
			name.spriteName = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx) ? "back_name4" : "back_name";
		}

		public void set_visible(bool flag)
		{
			go.SetActive(flag);
		}
	}

	/// <summary>
	/// Panel for owned items other than the two special ids: name, level, power bonus, a star for
	/// the highest level of its type, and an experience bar.
	/// </summary>
	public class CItemSelectNameLv
	{
		public GameObject go;
		public UILabel item_name;
		public UILabel level;
		public UILabel power;
		public UISprite star;
		public UISlider exp_level_slider;
		public UILabel exp_level_txt;

		public CItemSelectNameLv(Transform target)
		{
			go = target.gameObject;
			item_name = target.FindChild("txt").GetComponent<UILabel>();
			level = target.FindChild("lv").GetComponent<UILabel>();
			power = target.FindChild("title").GetComponent<UILabel>();
			star = target.FindChild("star").GetComponent<UISprite>();
			exp_level_slider = target.FindChild("level").GetComponent<UISlider>();
			exp_level_txt = target.FindChild("level").FindChild("txt").GetComponent<UILabel>();
			// Disables localization on the power label so the text refersh writes in code is not
			// replaced by its localized key text.
			power.GetComponent<UILocalize>().enabled = false;
		}

		public void refersh(int idx)
		{
			string name = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
			int lv = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[idx];
			int power_scala = RefItem.get_power(idx);

			item_name.text = name;
			// A level equal to the inventory's MAX_ITEM_QUANTITY prints "MAX"; any other level
			// prints as, say, "LV  3".
			if (lv == CSingleton<CUserManager>.Instance.owner.item_manager.inventory.MAX_ITEM_QUANTITY)
			{
				level.text = "MAX";
			}
			else
			{
				level.text = string.Format("LV  {0}", lv.ToString());
			}
			level.color = CMirotraUtility.hexToColor(CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level_to_color(lv));
			// The bonus is wrapped in NGUI color tags so only "+N" appears in yellow after the
			// localized power caption.
			power.text = string.Format("{0} [ffde00]+{1}[-]", Localization.Get("item_select_power"), power_scala.ToString());

			star.gameObject.SetActive(false);
			RefItem item_info = CSingletonMonobehaviour<CTableManager>.Instance.items[idx];
			// The star shows only when the item is owned and its level equals the highest level
			// the inventory reports for the same item type.
			if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(item_info.idx))
			{
				int item_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(item_info.idx);
				int highset_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_highest_level(item_info.item_type);

				if (highset_level == item_level)
				{
					star.gameObject.SetActive(true);
				}
			}

			// These two ids get no experience bar update, matching refresh, which shows the plain
			// name panel for them.
			if (idx != 101009 && idx != 500001)
			{
				int current_level = 0;
				if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
				{
					current_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(idx);
				}

				// At the table's maximum level the bar is drawn full with no text, and no
				// experience requirement is looked up.
				if (current_level == RefLevelItem.get_max_level())
				{
					exp_level_slider.value = 1;
					exp_level_txt.text = string.Empty;
				}
				else
				{
					int current_exp = CSingleton<CUserManager>.Instance.owner.item_manager.item_option_container.get_option(idx, "exp");
					int require_exp = RefLevelItem.get_require_exp(current_level);
					// The bar is the fraction of experience toward the next level: 150 of 600
					// gives 0.25 and the text "150/600".
					exp_level_slider.value = (float)current_exp / require_exp;
					exp_level_txt.text = string.Format("{0:N0}/{1:N0}", current_exp, require_exp);
				}
			}
		}

		public void set_visible(bool flag)
		{
			go.SetActive(flag);
		}
	}


	CItemSelectCoin coin;
	CItemSelectName name;
	CItemSelectNameLv name_lv;

	/// <summary>
	/// Caches child widgets, wires button callbacks by method name, and prepares the slot and level
	/// templates that routine_sort_product_list clones.
	/// </summary>
	void Awake()
	{
		button_play = transform.FindChild("button_play").gameObject;
		button_buy = transform.FindChild("button_buy").gameObject;
		button_trophy = transform.FindChild("button_trophy").gameObject;
		button_levelup = transform.FindChild("button_levelup").gameObject;
		button_levelchange = transform.FindChild("button_levelchange").gameObject;

		number_all = transform.FindChild("number").FindChild("all").GetComponent<UILabel>();
		number_no = transform.FindChild("number").FindChild("no").GetComponent<UILabel>();
		num_trophy = transform.FindChild("num_trophy").GetComponent<UILabel>();

		coin = new CItemSelectCoin(transform.FindChild("coin"));
		name = new CItemSelectName(transform.FindChild("name"));
		name_lv = new CItemSelectNameLv(transform.FindChild("name_lv"));

		CUIManager.add_button_event(button_play, gameObject, "on_play");
		CUIManager.add_button_event(button_buy, gameObject, "on_buy");
		CUIManager.add_button_event(button_trophy, gameObject, "on_buy_trophy");
        // These calls find the buttons again by name instead of reusing the cached fields; the
        // result is the same objects.
        CUIManager.add_button_event(transform.FindChild("button_levelup").gameObject, gameObject, "on_levelup");
        CUIManager.add_button_event(transform.FindChild("button_levelchange").gameObject, gameObject, "on_levelchange");

        CUIManager.add_button_event(transform.FindChild("button_item").gameObject, gameObject, "on_item");

		CUIManager.add_button_event(transform.FindChild("b_all").gameObject, gameObject, "on_sort_all");
		CUIManager.add_button_event(transform.FindChild("b_new").gameObject, gameObject, "on_sort_new");
		CUIManager.add_button_event(transform.FindChild("b_nohave").gameObject, gameObject, "on_sort_nohave");
		CUIManager.add_button_event(transform.FindChild("b_trophy").gameObject, gameObject, "on_sort_trophy");

		CUIManager.add_button_event(transform.FindChild("button_back").gameObject, gameObject, "on_back");

		scroll_view = gameObject.GetComponentInChildren<UIScrollView>();
		root = gameObject.GetComponentInChildren<UIGrid>();
		// This width spaces the slots both when they are laid out and when set_scroll_focus
		// scrolls to one.
		root.cellWidth = 200.0f; // 선택UI에서 초상화 배치 간격.
        root.GetComponent<UICenterOnChild>().springStrength = 4.0f;

		coverflow = gameObject.GetComponentInChildren<CCoverFlow>();
		// The first CCoverFlowSlot found under this object becomes the clone template.
		original_slot = gameObject.GetComponentInChildren<CCoverFlowSlot>().gameObject;

		product_type_new = transform.FindChild("new").GetComponent<UISprite>();
		product_type_limited = transform.FindChild("limited").GetComponent<UISprite>();

		// 드래그 영역에 대한 거리를 조정함.
		transform.FindChild("Scroll Zone").GetComponent<BoxCollider>().size = new Vector3(800.0f, 800.0f);

		slots_character = new List<CCoverFlowSlot>();
		slots_bat = new List<CCoverFlowSlot>();
		item_shadow = Resources.Load<GameObject>("prefabs/ui_shadow");
		original_level = transform.FindChild("level").gameObject;

		// The template's parent is read before the template is moved, since clones must go under
		// this parent and afterwards the template's parent is the scroll view.
		scroll_root = original_slot.transform.parent;
		original_slot.SetActive(false);
		// Moving the hidden template under the scroll view keeps it out of the parent that holds
		// the cloned slots.
		original_slot.transform.parent = scroll_view.transform;
		original_level.SetActive(false);
	}

	void Update()
	{
		// 커버 오브젝트가 적용한 것에서 바뀌면 갱신해 줌.
		if (current_slot == coverflow.get_current_object()) return;

		refresh();
	}

	/// <summary>
	/// Called by show after set_shop_type; it only fills the trophy label, since the slot rebuild
	/// is already started by then.
	/// </summary>
	public void initialize()
	{
		update_trophy_count();
	}

	/// <summary>
	/// Resets every panel and button to hidden, then turns on only those that fit the centered
	/// item, so nothing from the previous item stays visible.
	/// </summary>
	public void refresh()
	{
		coin.set_visible(false);
		name.set_visible(false);
		name_lv.set_visible(false);
		product_type_new.gameObject.SetActive(false);
		product_type_limited.gameObject.SetActive(false);

		button_play.SetActive(false);
		button_buy.SetActive(false);
		button_trophy.SetActive(false);
		button_levelup.SetActive(false);
		button_levelchange.SetActive(false);

		// The slot that was centered before gets its normal look and HUD back before the new slot
		// takes over.
		if (current_slot != null)
		{
			current_slot.GetComponent<CCoverFlowSlot>().refresh();
			current_slot.transform.FindChild("select_hud").GetComponent<CItemSelectHUD>().show();
		}

		current_slot = coverflow.get_current_object();
		// With no centered slot, for example an empty filtered list, everything stays hidden and
		// no sound plays.
		if (current_slot == null) return;

		// The centered slot's own HUD is hidden, since the info panels on the screen show the same
		// item.
		current_slot.transform.FindChild("select_hud").GetComponent<CItemSelectHUD>().hide_once();

		RefItem item_info = current_slot.GetComponent<CCoverFlowSlot>().ref_item;
		// Product type 1 shows the "new" badge and 2 the "limited" badge; other values show
		// neither.
		if (item_info.product_type == 1)
		{
			product_type_new.gameObject.SetActive(true);
		}
		else if (item_info.product_type == 2)
		{
			product_type_limited.gameObject.SetActive(true);
		}

		bool have = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items.ContainsKey(item_info.idx);
		// 아이템을 가지고있으면
		if (have)
		{
			// Owned special ids only play; other owned items also offer level up, and level change
			// when below the highest level of their type.
			if (item_info.idx == 101009 || item_info.idx == 500001)
			{
				name.refresh(item_info.idx);
				name.set_visible(true);
			}
			else
			{
				name_lv.refersh(item_info.idx);
				name_lv.set_visible(true);
				button_levelup.SetActive(true);

				int lv = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(item_info.idx);
				if (lv < CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_highest_level(item_info.item_type))
				{
					button_levelchange.SetActive(true);
				}
			}

			button_play.SetActive(true);
		}
		// 아이템을 가지고있지 않으면
		else
		{
			// Unowned items with positive in-app reward gold show the coin panel; otherwise just
			// the name.
			if (0 < RefInappList.get_reward_gold(item_info.idx))
			{
				coin.refresh(item_info.idx);
				coin.set_visible(true);
			}
			else
			{
				name.refresh(item_info.idx);
				name.set_visible(true);
			}

			if (item_info.buy_type == BUY_TYPE.INAPP)
			{
				button_buy.SetActive(true);
				CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_UPGRADE);

				string price_string = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[item_info.idx].localized_price_string;
				button_buy.transform.FindChild("txt").GetComponent<UILabel>().text = price_string;

				// An empty localized price string disables the buy button and shows its loading
				// child in place of the price.
				if (string.IsNullOrEmpty(price_string))
				{
					button_buy.GetComponent<UIButton>().isEnabled = false;
					button_buy.transform.FindChild("txt").gameObject.SetActive(false);
					button_buy.transform.FindChild("loading").gameObject.SetActive(true);
				}
				else
				{
					button_buy.GetComponent<UIButton>().isEnabled = true;
					button_buy.transform.FindChild("txt").gameObject.SetActive(true);
					button_buy.transform.FindChild("loading").gameObject.SetActive(false);
				}
			}
			else if (item_info.buy_type == BUY_TYPE.TROPHY)
			{
				// Trophy items show the product table's price with thousands grouping on the
				// trophy button.
				string price_string = RefProductList.get_buy_price(item_info.idx).ToString("N0");
				button_trophy.transform.FindChild("txt").GetComponent<UILabel>().text = price_string;
				button_trophy.SetActive(true);
			}
		}

		// The centered slot is refreshed again after ownership is settled, so its visuals follow
		// the same state as the panels.
		current_slot.GetComponent<CCoverFlowSlot>().refresh();

		CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_ITEM_SELECT");
	}

	/// <summary>
	/// Entry point from other screens: closes all UI, opens this one, and sets the shop type before
	/// initialize.
	/// </summary>
	public static void show(CItemSelect.SHOP_TYPE type)
	{
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.ITEM_SELECT);

		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().set_shop_type(type);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().initialize();
	}

	/// <summary>
	/// Scrolls so the given slot lines up at the origin: slot 3 with width 200 moves the view to x
	/// -600 and the clip offset to 600; zero or a negative index, such as a FindIndex miss, leaves
	/// both at 0.
	/// </summary>
	void set_scroll_focus(int slot_num)
	{
		float pos_x = 0.0f;
		if (0 < slot_num) pos_x = root.cellWidth * slot_num;

		scroll_view.transform.localPosition = new Vector3(-pos_x, 0, 0);
		scroll_view.GetComponent<UIPanel>().clipOffset = new Vector2(pos_x, 0);
	}

	/// <summary>
	/// Changing the type always rebuilds the carousel with the unfiltered list.
	/// </summary>
	public void set_shop_type(CItemSelect.SHOP_TYPE type)
	{
		shop_type = type;
		on_sort_all();
	}

	/// <summary>
	/// Shows total slots and owned count for the current type; any type other than CHARACTER uses
	/// the bat numbers.
	/// </summary>
	public void update_have_count()
	{
		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			number_all.text = slots_character.Count.ToString();
			number_no.text = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have_count(ITEM_TYPE.CHARACTER).ToString();
		}
		else
		{
			number_all.text = slots_bat.Count.ToString();
			number_no.text = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have_count(ITEM_TYPE.BAT).ToString();
		}
	}

	public void update_trophy_count()
	{
		num_trophy.text = CSingleton<CUserManager>.Instance.owner.trophy.ToString("N0");
	}

	/// <summary>
	/// Destroys every built slot object and empties both lists so the next build starts fresh.
	/// </summary>
	void hide_all()
	{
		foreach (CCoverFlowSlot slot in slots_character)
		{
			Destroy(slot.gameObject);
		}

		foreach (CCoverFlowSlot slot in slots_bat)
		{
			Destroy(slot.gameObject);
		}

		slots_character.Clear();
		slots_bat.Clear();
	}

	/// <summary>
	/// For an owned item the current hitter is destroyed, the item equipped as character or bat,
	/// and a new hitter instanced; the user data is then saved and the main screen opened in every
	/// case.
	/// </summary>
	void on_play()
	{
		RefItem item_info = coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;
		if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items.ContainsKey(item_info.idx))
		{
			// 캐릭터 인스턴스해서 갱신.
			CSingletonMonobehaviour<CCharacterManager>.Instance.destroy(CSingletonMonobehaviour<CPlayManager>.Instance.hitter.gameObject);

			if (shop_type == SHOP_TYPE.CHARACTER)
			{
				CSingleton<CUserManager>.Instance.owner.item_manager.equip(ITEM_TYPE.CHARACTER, item_info.idx);
			}
			else if (shop_type == SHOP_TYPE.BAT)
			{
				CSingleton<CUserManager>.Instance.owner.item_manager.equip(ITEM_TYPE.BAT, item_info.idx);
			}

			CSingletonMonobehaviour<CPlayManager>.Instance.instance_hitter();
		}
		else
		{
			// 유료
		}
		CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());

		CMain.show();
	}

	/// <summary>
	/// Starts an in-app purchase with the product id from inapp_list, only when the item is not
	/// owned and has an entry there.
	/// </summary>
	void on_buy()
	{
		RefItem item_info = coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;
		if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items.ContainsKey(item_info.idx))
		{
			// 아이템 수령한 적이 있는지?
		}
		else
		{
			string product_id = string.Empty;
			if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(item_info.idx))
			{
				product_id = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[item_info.idx].product_id;
				CSingletonMonobehaviour<CInAppPurchaseManager>.Instance.buy_product_id(product_id);
			}
			else
			{
				// 에러.
			}
		}
	}

	/// <summary>
	/// Buys the centered item with trophies and updates the UI, the save, and the trophy
	/// leaderboard.
	/// </summary>
	void on_buy_trophy()
	{
		RefItem item_info = coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;
		if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items.ContainsKey(item_info.idx))
		{
			return;
		}

		// Used as the price when no product_list entry refers to this item; a matching entry's
		// buy_price replaces it.
		int trophy = 300;

		foreach (var pair in CSingletonMonobehaviour<CTableManager>.Instance.product_list)
		{
			if (pair.Value.ref_idx == item_info.idx)
			{
				trophy = pair.Value.buy_price;
				break;
			}
		}

		// 트로피 소모.
		if (CSingleton<CUserManager>.Instance.owner.is_enough_trophy(trophy) == false) return;

		// Order matters: the item is granted at level 1 and trophies deducted only after the
		// balance check passes, then the state is saved before the UI is redrawn.
		CSingleton<CUserManager>.Instance.owner.item_manager.set_item(item_info.idx, 1);
		CSingleton<CUserManager>.Instance.owner.update_trophy(-trophy);
		string json = CSingleton<CUserManager>.Instance.owner.ToString();
		CSingleton<CSaveFileManager>.Instance.save(json);

		refresh();
		update_have_count();
		update_trophy_count();

		// The leaderboard gets the number of trophy-bought items the user now owns, not a trophy
		// total.
		CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.TROPHY, CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have_count_of_buy_type(BUY_TYPE.TROPHY));
	}


	// 아이템 강화는 강화 UI가 따로 나와서 처리를 하기로 합니다
	void on_levelup()
	{
		// An unowned item counts as level 0, which always opens the upgrade popup when the limit
		// is above 0.
		RefItem item_info = coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item;

		int lv = 0;
		if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(item_info.idx))
		{
			lv = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(item_info.idx);
		}

		// 강화가 가능한지 판단함.
		if (lv < CSingleton<CUserManager>.Instance.owner.item_manager.inventory.MAX_ITEM_QUANTITY)
		{
			CPopupUpgrade.show();
		}
		else
		{
			// 강화 불가 메시지.
		}
	}

	void on_levelchange()
	{
		// 레벨을 변경한다.
		CPopupChangeLevel.show();
	}

	/// <summary>
	/// Switches between the character and bat shops, rebuilding the carousel, and closes any open
	/// upgrade popup.
	/// </summary>
	void on_bat()
	{
		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			set_shop_type(SHOP_TYPE.BAT);
		}
		else
		{
			set_shop_type(SHOP_TYPE.CHARACTER);
		}

		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_UPGRADE);
	}

	/// <summary>
	/// Opens the prize screen and switches the 3D and background UI cameras to it.
	/// </summary>
	void on_item()
	{
		CItemPrize.show();
		CCameraRoot_UI_3D.Instance.set_view(CCameraRoot_UI_3D.CameraView.PRIZE);
		CCameraRoot_UI_3D.trans.gameObject.SetActive(true);
		CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds the carousel from the full table list for the current type and focuses the slot of
	/// the equipped item.
	/// </summary>
	void on_sort_all()
	{
		hide_all();

		List<RefItem> list = new List<RefItem>();
		list.Clear();

		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			// The table's list itself is used, not a copy; the build routine only reads it.
			list = CSingletonMonobehaviour<CTableManager>.Instance.shop_character;
		}
		else if (shop_type == SHOP_TYPE.BAT)
		{
			list = CSingletonMonobehaviour<CTableManager>.Instance.shop_bat;
		}

		int focus_idx = 0;
		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			int mount_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
			// FindIndex gives -1 when the equipped id is not in the shop list, which
			// set_scroll_focus treats as slot 0.
			focus_idx = CSingletonMonobehaviour<CTableManager>.Instance.shop_character.FindIndex(x => x.idx == mount_idx);
		}
		else if (shop_type == SHOP_TYPE.BAT)
		{
			int mount_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
			focus_idx = CSingletonMonobehaviour<CTableManager>.Instance.shop_bat.FindIndex(x => x.idx == mount_idx);
		}

		// Stopping coroutines first keeps an earlier build from running its scroll reset and
		// refresh after this one starts.
		StopAllCoroutines();
		StartCoroutine(routine_sort_product_list(shop_type, list, focus_idx));
	}

	/// <summary>
	/// Keeps only items whose product type is not 0, that is, items marked with a badge.
	/// </summary>
	void on_sort_new()
	{
		hide_all();

		List<RefItem> list = new List<RefItem>();
		list.Clear();

		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_character)
			{
				if (item.product_type == 0)
					continue;

				list.Add(item);
			}
		}
		else if (shop_type == SHOP_TYPE.BAT)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_bat)
			{
				if (item.product_type == 0)
					continue;

				list.Add(item);
			}
		}

		int focus_idx = 0;
		StopAllCoroutines();
		StartCoroutine(routine_sort_product_list(shop_type, list, focus_idx));
	}

	/// <summary>
	/// Keeps only items the inventory does not hold.
	/// </summary>
	void on_sort_nohave()
	{
		hide_all();

		List<RefItem> list = new List<RefItem>();
		list.Clear();

		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_character)
			{
				if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(item.idx))
					continue;

				list.Add(item);
			}
		}
		else if (shop_type == SHOP_TYPE.BAT)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_bat)
			{
				if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(item.idx))
					continue;

				list.Add(item);
			}
		}

		int focus_idx = 0;
		StopAllCoroutines();
		StartCoroutine(routine_sort_product_list(shop_type, list, focus_idx));
	}

	/// <summary>
	/// Keeps only items bought with trophies.
	/// </summary>
	void on_sort_trophy()
	{
		hide_all();

		List<RefItem> list = new List<RefItem>();
		list.Clear();

		if (shop_type == SHOP_TYPE.CHARACTER)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_character)
			{
				if (item.buy_type != BUY_TYPE.TROPHY)
					continue;

				list.Add(item);
			}
		}
		else if (shop_type == SHOP_TYPE.BAT)
		{
			foreach (var item in CSingletonMonobehaviour<CTableManager>.Instance.shop_bat)
			{
				if (item.buy_type != BUY_TYPE.TROPHY)
					continue;

				list.Add(item);
			}
		}

		int focus_idx = 0;
		StopAllCoroutines();
		StartCoroutine(routine_sort_product_list(shop_type, list, focus_idx));
	}

	GameObject original_level;
	GameObject item_shadow;

	/// <summary>
	/// Clones one slot and one HUD per item, places them a cell width apart, enables and refreshes
	/// them, then after the frame ends resets and focuses the scroll view and refreshes the panels.
	/// </summary>
	IEnumerator routine_sort_product_list(SHOP_TYPE type, List<RefItem> list, int focus_num)
	{
		if (type == SHOP_TYPE.CHARACTER)
		{
			for (int i = 0, i_max = list.Count; i < i_max; ++i)
			{
				GameObject obj = Instantiate(original_slot);
				obj.transform.SetParent(scroll_root);
				// Slot i sits at x = cellWidth * i, so with 200 the third slot is at x 400,
				// matching set_scroll_focus.
				obj.transform.localPosition = new Vector3((root.cellWidth * i), 0, 0);
				obj.transform.localEulerAngles = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.name = string.Format("char_{0}", i);
				obj.SetActive(true);

				CCoverFlowSlot slot = obj.GetComponent<CCoverFlowSlot>();

				Vector3 pos = new Vector3(0, -40.0f, 0);
				Vector3 rot = new Vector3(0, -90.0f, 0);
				Vector3 scale = new Vector3(200.0f, 200.0f, 200.0f);

				// A character with a size entry has its model scale multiplied by that ratio: 1.2
				// turns 200 into 240 on each axis.
				if (CSingletonMonobehaviour<CTableManager>.Instance.character_size.ContainsKey(list[i].idx)) scale *= CSingletonMonobehaviour<CTableManager>.Instance.character_size[list[i].idx].ratio;

				slot.set_offset(pos, rot, scale);
				slot.set_item(list[i], item_shadow);
				slots_character.Add(slot);

				CItemSelectHUD select_hud = Instantiate(original_level).AddComponent<CItemSelectHUD>();
				select_hud.transform.SetParent(obj.transform);
				select_hud.transform.localPosition = new Vector3(0, 128, 0);
				select_hud.transform.localEulerAngles = new Vector3(0, -90.0f, 0);
				select_hud.transform.localScale = Vector3.one;
				// refresh and the enable loops look the HUD up by this exact name.
				select_hud.name = "select_hud";
				select_hud.gameObject.SetActive(true);
				select_hud.initialize(list[i].idx);
			}
			// Slots are enabled and refreshed only after all are created, so each refresh sees the
			// complete list.
			for (int i = 0, i_max = slots_character.Count; i < i_max; ++i)
			{
				slots_character[i].set_enable(true);
				slots_character[i].refresh();
				slots_character[i].transform.FindChild("select_hud").GetComponent<CItemSelectHUD>().show();
			}
		}
		else if (type == SHOP_TYPE.BAT)
		{
			for (int i = 0, i_max = list.Count; i < i_max; ++i)
			{
				GameObject obj = Instantiate(original_slot);
				obj.transform.SetParent(scroll_root);
				obj.transform.localPosition = new Vector3((root.cellWidth * i), 0, 0);
				obj.transform.localEulerAngles = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.name = string.Format("bat_{0}", i);
				obj.SetActive(true);
				CCoverFlowSlot slot = obj.GetComponent<CCoverFlowSlot>();

				// Bats all use one fixed offset, rotation and scale, with no per-item size table.
				slot.set_offset(new Vector3(-145.0f, -177.0f, -70.0f), new Vector3(10.0f, 35.0f, -13.0f), new Vector3(272.0f, 272.0f, 272.0f));
				slot.set_item(list[i], item_shadow);
				slots_bat.Add(slot);

				CItemSelectHUD select_hud = Instantiate(original_level).AddComponent<CItemSelectHUD>();
				select_hud.transform.SetParent(obj.transform);
				select_hud.transform.localPosition = new Vector3(0, 140, 32);
				select_hud.transform.localEulerAngles = new Vector3(0, -90.0f, 0);
				select_hud.transform.localScale = Vector3.one;
				select_hud.name = "select_hud";
				select_hud.gameObject.SetActive(true);
				select_hud.initialize(list[i].idx);
			}
			for (int i = 0, i_max = slots_bat.Count; i < i_max; ++i)
			{
				slots_bat[i].set_enable(true);
				slots_bat[i].refresh();
				slots_bat[i].transform.FindChild("select_hud").GetComponent<CItemSelectHUD>().show();
			}
		}

		// 스크롤뷰의 위치를 리셋시켜줌.
		yield return new WaitForEndOfFrame();
		scroll_view.transform.localPosition = Vector3.zero;
		scroll_view.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		set_scroll_focus(focus_num);

		// The carousel is recentered before refresh so the centered object refresh reads matches
		// the focused slot.
		coverflow.recenter();
		refresh();
		update_have_count();
	}

	void on_back()
	{
		CMain.show();
	}

	/// <summary>
	/// Callback for the back button that performs the same return as on_back.
	/// </summary>
	void on_backbutton()
	{
		on_back();
	}

	UISprite product_type_new;
	UISprite product_type_limited;
	Transform scroll_root;
}
