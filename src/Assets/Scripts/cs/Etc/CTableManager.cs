/*
 * Loads read-only game data from JSON text assets under Resources/tables into typed collections
 * that other code reads through this singleton. Awake creates every collection empty, and
 * initialize then parses each table once. Keyed tables become dictionaries indexed by each row's
 * idx, and the rest become lists in file order. Some loaders filter rows by what the current
 * user's inventory holds, so CUserManager's owner must be ready before initialize runs. The public
 * static helpers get_data and find_matched_type read raw Hashtable rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CTableManager : CSingletonMonobehaviour<CTableManager> {

	public CTableManager() { }

	/// <summary>
	/// The collections are created here rather than in initialize, so they exist, empty, as soon as
	/// the component wakes. initialize never clears them, so a second run would hit duplicate idx
	/// keys in the dictionaries and append every list again.
	/// </summary>
	private void Awake() {
		items = new Dictionary<int, RefItem>();

		consumable = new Dictionary<int, RefConsumable>();
		freegift = new Dictionary<int, RefFreeGift>();
		freegift_list = new List<RefFreeGiftList>();

		inapp_list = new Dictionary<int, RefInappList>();
		product_list = new Dictionary<int, RefProductList>();

		shop_character = new List<RefItem>();
		shop_bat = new List<RefItem>();
		shop_item = new List<RefItem>();
		gacha = new List<RefGacha>();
		gacha_pool_char_bat = new List<RefGachaPool>();
		gacha_pool_item = new List<RefGachaPool>();
		levels = new List<RefLevel>();
		level_of_item = new List<RefLevelItem>();
		sound = new List<RefSound>();
		achievement = new List<RefAchievement>();
		leaderboard = new List<RefLeaderboard>();
		animations = new Dictionary<ANIMATION_TYPE, RefAnimation>();

		bonus_stage = new List<RefBonusStage>();
		event_daily = new Dictionary<int, RefEventDaily>();

		nation_flag = new Dictionary<int, RefNationFlag>();
		network_tier = new List<RefNetworkTier>();
		network_reward = new List<RefNetworkReward>();

		character_size = new Dictionary<int, RefCharacterSize>();
	}

	/// <summary>
	/// Holds every item row, owned or not, keyed by idx; the three shop lists hold only the rows
	/// that pass the availability filter in load_item.
	/// </summary>
	public Dictionary<int, RefItem> items { get; private set; }

	public Dictionary<int, RefConsumable> consumable { get; private set; }
	public Dictionary<int, RefFreeGift> freegift { get; private set; }
	public List<RefFreeGiftList> freegift_list { get; private set; }

	public Dictionary<int, RefInappList> inapp_list { get; private set; }
	public Dictionary<int, RefProductList> product_list { get; private set; }

	public List<RefItem> shop_character { get; private set; }
	public List<RefItem> shop_bat { get; private set; }
	public List<RefItem> shop_item { get; private set; }
	public List<RefGacha> gacha { get; private set; }
	public List<RefGachaPool> gacha_pool_char_bat { get; private set; }
	public List<RefGachaPool> gacha_pool_item { get; private set; }
	public List<RefLevel> levels { get; private set; }
	public List<RefLevelItem> level_of_item { get; private set; }
	public List<RefSound> sound { get; private set; }
	public List<RefAchievement> achievement { get; private set; }
	public List<RefLeaderboard> leaderboard { get; private set; }
	public Dictionary<ANIMATION_TYPE, RefAnimation> animations { get; private set; }

	public List<RefBonusStage> bonus_stage { get; private set; }
	public Dictionary<int, RefEventDaily> event_daily { get; private set; }

	public Dictionary<int, RefNationFlag> nation_flag { get; private set; }
	public List<RefNetworkTier> network_tier { get; private set; }
	public List<RefNetworkReward> network_reward { get; private set; }

	public Dictionary<int, RefCharacterSize> character_size { get; private set; }

	/// <summary>
	/// The order matters where one loader reads another's output: load_gacha_pool_char_bat indexes
	/// items, so load_item must run first. Each loader throws if its asset is absent, because asset
	/// is null, or if the JSON root is not an array, because the as cast yields null.
	/// </summary>
	public void initialize() {
		load_item();

		load_consumable();
		load_freegift();
		load_freegift_list();

		load_inapp_list();
		load_product_list();

		load_gacha();
		load_gacha_pool_char_bat();
		load_gacha_pool_item();
		load_level();
		load_level_of_item();
		load_sound();
		load_achievement();
		load_leaderboard();
		load_animations();

		load_bonus_stage();
		load_event_daily();

		load_nation_flag();
		load_network_tier();
		load_network_reward();

		load_character_size();
	}

	/// <summary>
	/// Every row goes into items; visible rows are also sorted into the character, bat or item shop
	/// list by item_type, and rows of any other type stay only in items.
	/// </summary>
	private void load_item() {
		TextAsset asset = Resources.Load<TextAsset>("tables/item");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefItem ref_data = new RefItem(parsed_all_data[i] as System.Collections.Hashtable);

			// The key is read from the raw row, not from ref_data. If idx is absent, get_data
			// gives an empty string and int.Parse throws a FormatException. A repeated idx makes
			// Dictionary.Add throw.
			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			items.Add(key, ref_data);

			// An owned item is always listed, and an unowned one only when available is true. For
			// example, an unowned row with available false stays in items but never reaches a shop
			// list.
			if (!CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(ref_data.idx)) {
				if (!ref_data.available) {
					continue;
				}
			}

			if (ref_data.item_type == ITEM_TYPE.CHARACTER) {
				shop_character.Add(ref_data);
			}
			else if (ref_data.item_type == ITEM_TYPE.BAT) {
				shop_bat.Add(ref_data);
			}
			else if (ref_data.item_type == ITEM_TYPE.ITEM) {
				shop_item.Add(ref_data);
			}
		}

		// Characters and bats are ordered by slot_num, while shop_item keeps file order. List.Sort
		// is not stable, so rows that share a slot_num may come out in any order.
		shop_character.Sort((RefItem a1, RefItem a2) => {
			return a1.slot_num.CompareTo(a2.slot_num);
		});

		shop_bat.Sort((RefItem a1, RefItem a2) => {
			return a1.slot_num.CompareTo(a2.slot_num);
		});
	}

	private void load_consumable() {
		TextAsset asset = Resources.Load<TextAsset>("tables/consumable");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefConsumable ref_data = new RefConsumable(parsed_all_data[i] as System.Collections.Hashtable);

			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			consumable.Add(key, ref_data);
		}
	}

	private void load_freegift() {
		TextAsset asset = Resources.Load<TextAsset>("tables/free_gift");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefFreeGift ref_data = new RefFreeGift(parsed_all_data[i] as System.Collections.Hashtable);

			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			freegift.Add(key, ref_data);
		}
	}

	/// <summary>
	/// All rows are added first and linked afterwards, because each entry's update_prob call needs
	/// the previous entry to be present.
	/// </summary>
	private void load_freegift_list() {
		TextAsset asset = Resources.Load<TextAsset>("tables/free_gift_list");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefFreeGiftList ref_data = new RefFreeGiftList(parsed_all_data[i] as System.Collections.Hashtable);

			freegift_list.Add(ref_data);
		}

		// The first entry calls update_prob with no argument, and each later entry receives the
		// probs_by_id of the entry before it. With three rows, entry 2 gets entry 1's data, and
		// entry 1 got entry 0's, so the order of rows in the file decides what each call receives.
		for(int i = 0, count = freegift_list.Count; i < count; i++) {
			if(i == 0) {
				freegift_list[i].update_prob();
			}
			else {
				freegift_list[i].update_prob(freegift_list[i - 1].probs_by_id);
			}
		}
	}

	private void load_inapp_list() {
		TextAsset asset = Resources.Load<TextAsset>("tables/inapp_list");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefInappList ref_data = new RefInappList(parsed_all_data[i] as System.Collections.Hashtable);

			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			inapp_list.Add(key, ref_data);
		}
	}


	private void load_product_list() {
		TextAsset asset = Resources.Load<TextAsset>("tables/product_list");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefProductList ref_data = new RefProductList(parsed_all_data[i] as System.Collections.Hashtable);

			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			product_list.Add(key, ref_data);
		}
	}

	private void load_gacha() {
		TextAsset asset = Resources.Load<TextAsset>("tables/gacha");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefGacha ref_data = new RefGacha(parsed_all_data[i] as System.Collections.Hashtable);
			gacha.Add(ref_data);
		}

		// Uses the same chained update_prob pass as load_freegift_list.
		for(int i = 0, count = gacha.Count; i < count; i++) {
			if(i == 0) {
				gacha[i].update_prob();
			}
			else {
				gacha[i].update_prob(gacha[i - 1].probs_by_id);
			}
		}
	}

	/// <summary>
	/// The inventory filter runs before the probability chain is built, so the chain covers only
	/// the rows that pass the filter.
	/// </summary>
	private void load_gacha_pool_char_bat() {
		TextAsset asset = Resources.Load<TextAsset>("tables/gacha_char_bat");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefGachaPool ref_data = new RefGachaPool(parsed_all_data[i] as System.Collections.Hashtable);

			// An unowned entry is dropped when its item is not available or has product_type 1 or
			// 2, and an owned entry always stays. items[ref_data.ref_idx] throws
			// KeyNotFoundException if the pool names an idx that the item table lacks.
			if (!CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(ref_data.ref_idx)) {
				if (!items[ref_data.ref_idx].available) {
					continue;
				}
				if (items[ref_data.ref_idx].product_type == 1) {
					continue;
				}
				if(items[ref_data.ref_idx].product_type == 2) {
					continue;
				}
			}

			gacha_pool_char_bat.Add(ref_data);
		}

		for(int i = 0, count = gacha_pool_char_bat.Count; i < count; i++) {
			if(i == 0) {
				gacha_pool_char_bat[i].update_prob();
			}
			else {
				gacha_pool_char_bat[i].update_prob(gacha_pool_char_bat[i - 1].probs_by_id);
			}
		}
	}

	/// <summary>
	/// Unlike the char/bat pool, the item pool is not filtered by inventory or availability before
	/// its chain is built.
	/// </summary>
	private void load_gacha_pool_item() {
		TextAsset asset = Resources.Load<TextAsset>("tables/gacha_item");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefGachaPool ref_data = new RefGachaPool(parsed_all_data[i] as System.Collections.Hashtable);

			gacha_pool_item.Add(ref_data);
		}

		for(int i = 0, count = gacha_pool_item.Count; i < count; i++) {
			if(i == 0) {
				gacha_pool_item[i].update_prob();
			}
			else {
				gacha_pool_item[i].update_prob(gacha_pool_item[i - 1].probs_by_id);
			}
		}
	}

	/// <summary>
	/// Plain list loaders like this one keep every row in file order, with no key and no filtering.
	/// </summary>
	private void load_level() {
		TextAsset asset = Resources.Load<TextAsset>("tables/level");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefLevel ref_data = new RefLevel(parsed_all_data[i] as System.Collections.Hashtable);
			levels.Add(ref_data);
		}
	}

	private void load_level_of_item() {
		TextAsset asset = Resources.Load<TextAsset>("tables/level_item");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefLevelItem ref_data = new RefLevelItem(parsed_all_data[i] as System.Collections.Hashtable);
			level_of_item.Add(ref_data);
		}
	}

	private void load_sound() {
		TextAsset asset = Resources.Load<TextAsset>("tables/sound");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefSound ref_data = new RefSound(parsed_all_data[i] as System.Collections.Hashtable);
			sound.Add(ref_data);
		}
	}

	private void load_achievement() {
		TextAsset asset = Resources.Load<TextAsset>("tables/achievement");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefAchievement ref_data = new RefAchievement(parsed_all_data[i] as System.Collections.Hashtable);
			achievement.Add(ref_data);
		}
	}

	private void load_leaderboard() {
		TextAsset asset = Resources.Load<TextAsset>("tables/leaderboard");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefLeaderboard ref_data = new RefLeaderboard(parsed_all_data[i] as System.Collections.Hashtable);
			leaderboard.Add(ref_data);
		}
	}
	
	/// <summary>
	/// Several rows may share an animation_type. The first such row creates the RefAnimation, and
	/// each later row only passes its female and male columns to set_clips on that entry. A type
	/// string that is empty or names no ANIMATION_TYPE member falls back to NONE, so all such rows
	/// merge into the NONE entry.
	/// </summary>
	private void load_animations() {
		TextAsset asset = Resources.Load<TextAsset>("tables/animation");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			System.Collections.Hashtable data = parsed_all_data[i] as System.Collections.Hashtable;
			ANIMATION_TYPE type = (ANIMATION_TYPE)find_matched_type(data, "animation_type", ANIMATION_TYPE.NONE);

			if(animations.ContainsKey(type)) {
				animations[type].set_clips(
					get_data(data, "female").ToString(),
					get_data(data, "male").ToString()
				);
			}
			else {
				animations.Add(type, new RefAnimation(data));
			}
		}
	}

	private void load_bonus_stage() {
		TextAsset asset = Resources.Load<TextAsset>("tables/bonus_up_stage");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefBonusStage ref_data = new RefBonusStage(parsed_all_data[i] as System.Collections.Hashtable);
			bonus_stage.Add(ref_data);
		}
	}

	private void load_event_daily() {
		TextAsset asset = Resources.Load<TextAsset>("tables/event_daily");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefEventDaily ref_data = new RefEventDaily(parsed_all_data[i] as System.Collections.Hashtable);
			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			event_daily.Add(key, ref_data);
		}
	}

	private void load_nation_flag() {
		TextAsset asset = Resources.Load<TextAsset>("tables/nation_flag");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefNationFlag ref_data = new RefNationFlag(parsed_all_data[i] as System.Collections.Hashtable);
			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			nation_flag.Add(key, ref_data);
		}
	}

	private void load_network_tier() {
		TextAsset asset = Resources.Load<TextAsset>("tables/network_tier");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefNetworkTier ref_data = new RefNetworkTier(parsed_all_data[i] as System.Collections.Hashtable);
			network_tier.Add(ref_data);
		}
	}

	private void load_network_reward() {
		TextAsset asset = Resources.Load<TextAsset>("tables/network_reward");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefNetworkReward ref_data = new RefNetworkReward(parsed_all_data[i] as System.Collections.Hashtable);
			network_reward.Add(ref_data);
		}
	}

	private void load_character_size() {
		TextAsset asset = Resources.Load<TextAsset>("tables/character_size");
		System.Collections.ArrayList parsed_all_data = XUtil.MiniJSON.jsonDecode(asset.text) as System.Collections.ArrayList;

		for(int i = 0, count = parsed_all_data.Count; i < count; i++) {
			RefCharacterSize ref_data = new RefCharacterSize(parsed_all_data[i] as System.Collections.Hashtable);
			int key = int.Parse(get_data(parsed_all_data[i] as System.Collections.Hashtable, "idx").ToString());
			character_size.Add(key, ref_data);
		}
	}

	/// <summary>
	/// Returns string.Empty instead of null for an absent key or a null value, so callers can call
	/// ToString without checking for null. A value that is present is returned as the parser
	/// produced it.
	/// </summary>
	public static object get_data(System.Collections.Hashtable table, string key) {
		if(table[key] == null) {
			return string.Empty;
		}

		return table[key];
	}

	/// <summary>
	/// Compares the row's string, case-sensitively, with the member names of default_type's enum
	/// and returns the first match. An empty or absent field, or one that names no member, returns
	/// default_type; with default NONE, both the field "NONE" and an unmatched name give NONE. The
	/// caller casts the result back to the concrete enum.
	/// </summary>
	public static System.Enum find_matched_type(System.Collections.Hashtable table, string key, System.Enum default_type) {

		string type_name = get_data(table, key).ToString();
		if(type_name.Length <= 0) {
			return default_type;
		}

		foreach(System.Enum type in System.Enum.GetValues(default_type.GetType())) {
			if(type.ToString() == type_name) {
				return type;
			}
		}

		return default_type;
	}
}
